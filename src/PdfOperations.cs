/*
 * Implements the app's PDF tools: merging, splitting, extracting, rotating, recompressing and
 * editing pages, turning PDF text into a Word file, and running OCR. The page-copying operations
 * open each source in import mode and copy its pages into a fresh document built by
 * CreateCompressedPdfDocument. SavePdfDocument then creates the parent folder and writes the
 * result. Compression by rasterizing and OCR go through RenderPdfPages, which writes page PNGs
 * into a temporary folder held by the returned RenderedPdfSet; the caller's using block disposes
 * it. Every input problem surfaces as an InvalidOperationException whose message is meant for the
 * user.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Docnet.Core;
using Docnet.Core.Models;
using Docnet.Core.Readers;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using PdfSharp.Snippets.Font;
using Tesseract;

namespace PdfUtilities.App;

internal static class PdfOperations
{
    /// <summary>
    /// Turns a render DPI into a Docnet scale factor. For example, 150 dpi gives 150 / 72 ≈ 2.083,
    /// so a 612 pt wide page renders 1275 pixels wide.
    /// </summary>
    private const double PointsPerInch = 72d;
    // A PDF holds at most 8,388,607 indirect objects and every page is one of them, so no
    // document has a page past this number.
    private const int MaxPdfPageNumber = 8_388_607;

    /// <summary>
    /// Runs before any member of this class is first used, so the font settings are in place before
    /// any XFont is created.
    /// </summary>
    static PdfOperations()
    {
        // PDFsharp resolves no font unless told where fonts come from: Windows' own fonts under
        // Windows, and its failsafe substitute everywhere else.
        GlobalFontSettings.UseWindowsFontsUnderWindows = true;
        GlobalFontSettings.FallbackFontResolver = new FailsafeFontResolver();
    }

    /// <summary>
    /// Pages are appended in the order of inputPaths. Each path is checked only when its turn
    /// comes, so a bad third path throws after the first two were copied. The output is never saved
    /// in that case, because saving is the last step.
    /// </summary>
    public static void MergePdfs(IReadOnlyList<string> inputPaths, string outputPath)
    {
        if (inputPaths.Count < 2)
        {
            throw new InvalidOperationException("Choose at least two PDF files to merge.");
        }

        EnsureOutputPath(outputPath, "Choose where to save the merged PDF.");

        using var output = CreateCompressedPdfDocument();
        foreach (var inputPath in inputPaths)
        {
            EnsureInputFile(inputPath, "Choose valid PDF files to merge.");
            // Import mode is what lets PDFsharp copy this document's pages into another document
            // through AddPage.
            using var input = PdfReader.Open(inputPath, PdfDocumentOpenMode.Import);
            for (var index = 0; index < input.PageCount; index++)
            {
                output.AddPage(input.Pages[index]);
            }
        }

        SavePdfDocument(output, outputPath);
    }

    /// <summary>
    /// Writes one single-page PDF per source page and returns how many pages the source had. A
    /// zero-page source writes nothing and returns 0.
    /// </summary>
    public static int SplitPdf(string inputPath, string outputDirectory)
    {
        EnsureInputFile(inputPath, "Choose a PDF file to split.");
        if (string.IsNullOrWhiteSpace(outputDirectory))
        {
            throw new InvalidOperationException("Choose an output folder for split files.");
        }

        Directory.CreateDirectory(outputDirectory);
        using var input = PdfReader.Open(inputPath, PdfDocumentOpenMode.Import);
        var baseName = Path.GetFileNameWithoutExtension(inputPath);

        for (var index = 0; index < input.PageCount; index++)
        {
            using var output = CreateCompressedPdfDocument();
            output.AddPage(input.Pages[index]);
            // File numbers are 1-based. Page index 0 of "report.pdf" becomes "report_page_1.pdf".
            var outputPath = Path.Combine(outputDirectory, $"{baseName}_page_{index + 1}.pdf");
            SavePdfDocument(output, outputPath);
        }

        return input.PageCount;
    }

    /// <summary>
    /// The spec is parsed before the PDF is opened, so a malformed spec fails without reading the
    /// file.
    /// </summary>
    public static void ExtractPages(string inputPath, string outputPath, string pageSpec)
    {
        EnsureInputFile(inputPath, "Choose a source PDF for page extraction.");
        EnsureOutputPath(outputPath, "Choose where to save the extracted pages PDF.");

        // Duplicates are dropped and the pages are sorted. For example, "3,1,3" extracts pages 1
        // then 3, whatever order was typed.
        var pageNumbers = ParseUniquePageSpec(pageSpec);
        if (pageNumbers.Count == 0)
        {
            throw new InvalidOperationException("Enter at least one page number or range.");
        }

        using var input = PdfReader.Open(inputPath, PdfDocumentOpenMode.Import);
        // Checks every requested page against the real page count before anything is copied, so
        // the "- 1" index below stays in range.
        ValidatePagesExist(pageNumbers, input.PageCount);

        using var output = CreateCompressedPdfDocument();
        foreach (var pageNumber in pageNumbers)
        {
            output.AddPage(input.Pages[pageNumber - 1]);
        }

        SavePdfDocument(output, outputPath);
    }

    /// <summary>
    /// The same value is assigned to every page's Rotate. It replaces whatever rotation each
    /// imported page had rather than adding to it.
    /// </summary>
    public static void RotatePdf(string inputPath, string outputPath, int rotation)
    {
        EnsureInputFile(inputPath, "Choose a source PDF to rotate.");
        EnsureOutputPath(outputPath, "Choose where to save the rotated PDF.");

        using var input = PdfReader.Open(inputPath, PdfDocumentOpenMode.Import);
        using var output = CreateCompressedPdfDocument();
        for (var index = 0; index < input.PageCount; index++)
        {
            var page = output.AddPage(input.Pages[index]);
            page.Rotate = rotation;
        }

        SavePdfDocument(output, outputPath);
    }

    /// <summary>
    /// Reads only the text layer through Docnet; images and layout are not carried over.
    /// </summary>
    public static void ConvertPdfToWord(string inputPath, string outputPath)
    {
        EnsureInputFile(inputPath, "Choose a PDF file to convert to Word.");
        EnsureOutputPath(outputPath, "Choose where to save the Word document.");

        var pageTexts = ExtractTextPages(inputPath);
        // All() is true for an empty list, so a zero-page PDF also gets this error.
        if (pageTexts.All(string.IsNullOrWhiteSpace))
        {
            throw new InvalidOperationException("No extractable text was found. Try the OCR tab for scanned PDFs.");
        }

        CreateWordDocument(outputPath, pageTexts);
    }

    public static void CompressPdf(string inputPath, string outputPath, CompressionProfile profile)
    {
        EnsureInputFile(inputPath, "Choose a PDF file to compress.");
        EnsureOutputPath(outputPath, "Choose where to save the compressed PDF.");

        // Light only re-saves the pages with the compression options, so text and vectors stay
        // intact.
        if (profile == CompressionProfile.Light)
        {
            using var source = PdfReader.Open(inputPath, PdfDocumentOpenMode.Import);
            using var output = CreateCompressedPdfDocument();
            for (var index = 0; index < source.PageCount; index++)
            {
                output.AddPage(source.Pages[index]);
            }

            SavePdfDocument(output, outputPath);
            return;
        }

        // Medium renders at 150 dpi and every other profile at 110 dpi, always in grayscale. Each
        // page becomes a flat image, so text is no longer selectable and colour is lost.
        var dpi = profile == CompressionProfile.Medium ? 150 : 110;
        using var rendered = RenderPdfPages(inputPath, dpi, grayscale: true);
        using var final = CreateCompressedPdfDocument();

        foreach (var renderedPage in rendered.Pages)
        {
            using var image = XImage.FromFile(renderedPage.ImagePath);
            var page = final.AddPage();
            // The page is sized in points from the rendered page, so the output keeps the source
            // page dimensions while the picture fills it.
            page.Width = XUnit.FromPoint(renderedPage.WidthPoints);
            page.Height = XUnit.FromPoint(renderedPage.HeightPoints);

            using var graphics = XGraphics.FromPdfPage(page);
            graphics.DrawImage(image, 0, 0, renderedPage.WidthPoints, renderedPage.HeightPoints);
        }

        SavePdfDocument(final, outputPath);
    }

    /// <summary>
    /// Pages are copied in the order BuildEditedPageSelection returns. Overlays are drawn only
    /// after every page is in the output.
    /// </summary>
    public static void EditPdf(string inputPath, string outputPath, PdfEditOptions editOptions)
    {
        EnsureInputFile(inputPath, "Choose a PDF file to edit.");
        EnsureOutputPath(outputPath, "Choose where to save the edited PDF.");

        if (!editOptions.HasChanges)
        {
            throw new InvalidOperationException("Choose at least one edit action before saving.");
        }

        using var source = PdfReader.Open(inputPath, PdfDocumentOpenMode.Import);
        var selectedPages = BuildEditedPageSelection(source.PageCount, editOptions);
        using var output = CreateCompressedPdfDocument();

        foreach (var pageNumber in selectedPages)
        {
            output.AddPage(source.Pages[pageNumber - 1]);
        }

        // Running this after all pages are added means "of N" in the page numbers is the final
        // page count, after removals and reordering.
        ApplyEditOverlays(output, editOptions);
        SavePdfDocument(output, outputPath);
    }

    public static void OcrPdf(string inputPath, string outputPath, OcrOutputFormat outputFormat)
    {
        EnsureInputFile(inputPath, "Choose a scanned PDF for OCR.");
        EnsureOutputPath(outputPath, "Choose where to save the OCR output.");
        // Checked before rendering, so a missing language file fails before any temporary images
        // are written.
        EnsureTessdataReady();

        using var rendered = RenderPdfPages(inputPath, 200, grayscale: true);
        // One engine serves every page. It reads eng.traineddata from the same folder
        // EnsureTessdataReady checked.
        using var engine = new TesseractEngine(GetTessdataPath(), "eng", EngineMode.Default);
        engine.DefaultPageSegMode = PageSegMode.Auto;

        if (outputFormat == OcrOutputFormat.Docx)
        {
            var pageTexts = new List<string>();
            foreach (var renderedPage in rendered.Pages)
            {
                using var pageImage = Pix.LoadFromFile(renderedPage.ImagePath);
                using var result = engine.Process(pageImage);
                pageTexts.Add(result.GetText());
            }

            CreateWordDocument(outputPath, pageTexts);
            return;
        }

        // The PDF output keeps each page as its scanned image and lays the recognized words over
        // it as text.
        using var outputDocument = CreateCompressedPdfDocument();
        foreach (var renderedPage in rendered.Pages)
        {
            using var pageImage = Pix.LoadFromFile(renderedPage.ImagePath);
            using var result = engine.Process(pageImage);
            // The same PNG is loaded twice: as a Pix for Tesseract and as an XImage for drawing.
            using var image = XImage.FromFile(renderedPage.ImagePath);

            var page = outputDocument.AddPage();
            page.Width = XUnit.FromPoint(renderedPage.WidthPoints);
            page.Height = XUnit.FromPoint(renderedPage.HeightPoints);

            using var graphics = XGraphics.FromPdfPage(page);
            graphics.DrawImage(image, 0, 0, renderedPage.WidthPoints, renderedPage.HeightPoints);
            OverlayRecognizedText(graphics, result, renderedPage);
        }

        SavePdfDocument(outputDocument, outputPath);
    }

    /// <summary>
    /// Example: "5-7,2,6" yields 5,6,7,2,6 from ParsePageSequence and then 2,5,6,7 here.
    /// </summary>
    public static List<int> ParseUniquePageSpec(string pageSpec)
    {
        return ParsePageSequence(pageSpec)
            .Distinct()
            .OrderBy(static value => value)
            .ToList();
    }

    /// <summary>
    /// Keeps typed order and duplicates. For example, "3,1,1" stays 3,1,1.
    /// </summary>
    public static List<int> ParseOrderedPageSpec(string pageSpec)
    {
        return ParsePageSequence(pageSpec);
    }

    /// <summary>
    /// A null or blank spec gives an empty list. Empty comma segments such as "1,,2" are skipped.
    /// Any segment containing '-' is treated as a range, so "-3" splits into "" and "3" and fails
    /// with the format message, not the positive-number one.
    /// </summary>
    private static List<int> ParsePageSequence(string pageSpec)
    {
        if (string.IsNullOrWhiteSpace(pageSpec))
        {
            return [];
        }

        var values = new List<int>();
        var segments = pageSpec.Split(',').Select(static part => part.Trim()).Where(static part => part.Length > 0);

        foreach (var segment in segments)
        {
            if (segment.IndexOf('-') >= 0)
            {
                // Splitting into at most two parts makes "1-2-3" become "1" and "2-3". The second
                // part does not parse, so it is rejected as malformed.
                var bounds = segment.Split(new[] { '-' }, 2).Select(static bound => bound.Trim()).ToArray();
                if (bounds.Length != 2 || !int.TryParse(bounds[0], out var start) || !int.TryParse(bounds[1], out var end))
                {
                    throw new InvalidOperationException("Use page numbers like 1, 3, or ranges like 5-8.");
                }

                // Catches ranges such as "0-4".
                if (start <= 0 || end <= 0)
                {
                    throw new InvalidOperationException("Page numbers must be positive integers.");
                }

                if (start > end)
                {
                    throw new InvalidOperationException("Page ranges must go from low to high.");
                }

                // Ranges are expanded page by page before any page-count check runs, so an upper
                // bound past any document's last page is refused here.
                ValidatePagesExist([end], MaxPdfPageNumber);

                // "5-8" adds 5, 6, 7, 8. Because end is at most MaxPdfPageNumber, page++ can never
                // overflow int here.
                for (var page = start; page <= end; page++)
                {
                    values.Add(page);
                }

                continue;
            }

            // A plain segment must parse to an integer of 1 or more. "0" and text such as "a" are
            // refused.
            if (!int.TryParse(segment, out var pageNumber) || pageNumber <= 0)
            {
                throw new InvalidOperationException("Page numbers must be positive integers.");
            }

            values.Add(pageNumber);
        }

        return values;
    }

    /// <summary>
    /// Removals are de-duplicated and must all exist. When PageOrder is given it becomes the whole
    /// selection as typed: pages left out of it are dropped and repeated pages appear twice.
    /// Otherwise the original order is kept minus removals. For example, 5 pages with removals 2
    /// and 4 give 1,3,5. If every page is removed, the selection is empty.
    /// </summary>
    private static List<int> BuildEditedPageSelection(int totalPages, PdfEditOptions editOptions)
    {
        var removedPages = editOptions.RemovePages
            .Distinct()
            .OrderBy(static value => value)
            .ToList();
        ValidatePagesExist(removedPages, totalPages);

        if (editOptions.PageOrder.Count > 0)
        {
            ValidatePagesExist(editOptions.PageOrder, totalPages);

            // Rejects an order such as 3,2 when page 2 is also marked for removal.
            if (editOptions.PageOrder.Any(removedPages.Contains))
            {
                throw new InvalidOperationException("New page order cannot include pages that are also marked for removal.");
            }

            return editOptions.PageOrder.ToList();
        }

        return Enumerable.Range(1, totalPages)
            .Where(pageNumber => !removedPages.Contains(pageNumber))
            .ToList();
    }

    /// <summary>
    /// Append mode draws on top of each page's existing content. The watermark is drawn before the
    /// page number, so the number lands above it.
    /// </summary>
    private static void ApplyEditOverlays(PdfDocument document, PdfEditOptions editOptions)
    {
        for (var index = 0; index < document.PageCount; index++)
        {
            var page = document.Pages[index];
            using var graphics = XGraphics.FromPdfPage(page, options: XGraphicsPdfPageOptions.Append);

            if (!string.IsNullOrWhiteSpace(editOptions.WatermarkText))
            {
                DrawWatermark(graphics, page, editOptions.WatermarkText);
            }

            if (editOptions.AddPageNumbers)
            {
                DrawPageNumber(graphics, page, index + 1, document.PageCount);
            }
        }
    }

    /// <summary>
    /// Save and Restore keep the translate and rotate from reaching DrawPageNumber, which uses the
    /// same XGraphics. The origin moves to the page centre and turns 35° counter-clockwise. The
    /// text box runs the full page width and 60 pt high, centred on that origin. The grey fill has
    /// alpha 40 of 255, so it stays faint.
    /// </summary>
    private static void DrawWatermark(XGraphics graphics, PdfPage page, string watermarkText)
    {
        var state = graphics.Save();
        graphics.TranslateTransform(page.Width.Point / 2d, page.Height.Point / 2d);
        graphics.RotateTransform(-35d);

        var font = new XFont("Arial", 34, XFontStyleEx.Bold);
        var brush = new XSolidBrush(XColor.FromArgb(40, 120, 120, 120));
        var rect = new XRect(-page.Width.Point / 2d, -30d, page.Width.Point, 60d);
        graphics.DrawString(watermarkText, font, brush, rect, XStringFormats.Center);

        graphics.Restore(state);
    }

    /// <summary>
    /// The text sits in a full-width band 16 pt tall whose top is 26 pt above the page bottom,
    /// leaving 10 pt below it. On a 792 pt page that band spans y 766 to 782.
    /// </summary>
    private static void DrawPageNumber(XGraphics graphics, PdfPage page, int currentPage, int totalPages)
    {
        var font = new XFont("Arial", 10, XFontStyleEx.Regular);
        var brush = new XSolidBrush(XColor.FromArgb(180, 70, 70, 70));
        var rect = new XRect(0, page.Height.Point - 26d, page.Width.Point, 16d);
        graphics.DrawString($"Page {currentPage} of {totalPages}", font, brush, rect, XStringFormats.Center);
    }

    /// <summary>
    /// Walks the OCR result word by word. Each word's box is scaled by the page's ScaleX and ScaleY
    /// and the word is drawn there at a height matching the box, with a 6 pt minimum. The brush
    /// alpha of 1 of 255 leaves the text practically invisible over the image but still present for
    /// search and selection.
    /// </summary>
    private static void OverlayRecognizedText(XGraphics graphics, Page ocrPage, RenderedPdfPage renderedPage)
    {
        using var iterator = ocrPage.GetIterator();
        iterator.Begin();

        do
        {
            var text = iterator.GetText(PageIteratorLevel.Word);
            // In a do-while, continue still evaluates Next, so blank words and words without a box
            // are skipped without ending the walk.
            if (string.IsNullOrWhiteSpace(text) || !iterator.TryGetBoundingBox(PageIteratorLevel.Word, out var bounds))
            {
                continue;
            }

            var fontSize = Math.Max(6, bounds.Height * renderedPage.ScaleY);
            var font = new XFont("Arial", fontSize, XFontStyleEx.Regular);
            var brush = new XSolidBrush(XColor.FromArgb(1, 0, 0, 0));
            var rect = new XRect(
                bounds.X1 * renderedPage.ScaleX,
                bounds.Y1 * renderedPage.ScaleY,
                Math.Max(1, bounds.Width * renderedPage.ScaleX),
                Math.Max(1, bounds.Height * renderedPage.ScaleY));

            graphics.DrawString(text, font, brush, rect, XStringFormats.TopLeft);
        }
        while (iterator.Next(PageIteratorLevel.Word));
    }

    /// <summary>
    /// Returns one string per page in page order. Pages without text give empty strings. Scale 1 is
    /// enough because only text is read.
    /// </summary>
    private static List<string> ExtractTextPages(string inputPath)
    {
        var pages = new List<string>();
        var pageDimensions = new PageDimensions(1);

        using var reader = DocLib.Instance.GetDocReader(inputPath, pageDimensions);
        for (var index = 0; index < reader.GetPageCount(); index++)
        {
            using var pageReader = reader.GetPageReader(index);
            pages.Add(pageReader.GetText());
        }

        return pages;
    }

    /// <summary>
    /// Each line of a page becomes its own paragraph, with "\r\n" first normalised to "\n". A
    /// page-break paragraph goes between pages, never after the last one. A null page text counts
    /// as empty.
    /// </summary>
    private static void CreateWordDocument(string outputPath, IReadOnlyList<string> pageTexts)
    {
        EnsureParentDirectory(outputPath);

        using var document = WordprocessingDocument.Create(outputPath, WordprocessingDocumentType.Document);
        var mainPart = document.AddMainDocumentPart();
        mainPart.Document = new Document();
        var body = new Body();

        for (var pageIndex = 0; pageIndex < pageTexts.Count; pageIndex++)
        {
            var pageText = pageTexts[pageIndex] ?? string.Empty;
            var lines = pageText.Replace("\r\n", "\n").Split('\n');
            for (var lineIndex = 0; lineIndex < lines.Length; lineIndex++)
            {
                body.AppendChild(CreateWordParagraph(lines[lineIndex]));
            }

            if (pageIndex < pageTexts.Count - 1)
            {
                body.AppendChild(new Paragraph(new Run(new Break { Type = BreakValues.Page })));
            }
        }

        mainPart.Document.Append(body);
        mainPart.Document.Save();
    }

    private static Paragraph CreateWordParagraph(string text)
    {
        // An empty line becomes a single space so the paragraph still has a run. Preserve keeps
        // leading, trailing and repeated spaces as they were in the line.
        var safeText = string.IsNullOrEmpty(text) ? " " : text;
        return new Paragraph(
            new Run(new Text(safeText) { Space = SpaceProcessingModeValues.Preserve }));
    }

    /// <summary>
    /// Each call gets its own GUID-named folder under the system temp path, so parallel calls do
    /// not collide. Page sizes come back from Docnet in pixels and are divided by scale to get
    /// points. At 200 dpi, 1700 px ÷ 2.78 ≈ 612 pt.
    /// </summary>
    private static RenderedPdfSet RenderPdfPages(string inputPath, int dpi, bool grayscale)
    {
        var tempDirectory = Path.Combine(Path.GetTempPath(), "pdf-utilities", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(tempDirectory);

        var scale = dpi / PointsPerInch;
        var pageDimensions = new PageDimensions(scale);
        var renderedPages = new List<RenderedPdfPage>();

        try
        {
            using var reader = DocLib.Instance.GetDocReader(inputPath, pageDimensions);

            for (var index = 0; index < reader.GetPageCount(); index++)
            {
                using var pageReader = reader.GetPageReader(index);
                var width = pageReader.GetPageWidth();
                var height = pageReader.GetPageHeight();
                var bytes = grayscale ? pageReader.GetImage(RenderFlags.Grayscale) : pageReader.GetImage();
                var pngPath = Path.Combine(tempDirectory, $"page_{index + 1}.png");

                SaveBgraAsPng(bytes, width, height, pngPath);

                renderedPages.Add(
                    new RenderedPdfPage(
                        index + 1,
                        pngPath,
                        width,
                        height,
                        width / scale,
                        height / scale));
            }

            // From here the returned set holds the folder; the caller disposes it once it is
            // finished with the PNGs.
            return new RenderedPdfSet(tempDirectory, renderedPages);
        }
        catch
        {
            TryDeleteDirectory(tempDirectory);
            throw;
        }
    }

    /// <summary>
    /// Format32bppArgb stores pixels in memory as B, G, R, A bytes, the same order as Docnet's
    /// rendered buffer, so the bytes are copied in as they are.
    /// </summary>
    private static void SaveBgraAsPng(byte[] bgraBytes, int width, int height, string outputPath)
    {
        using var bitmap = new System.Drawing.Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
        var rect = new System.Drawing.Rectangle(0, 0, width, height);
        var data = bitmap.LockBits(
            rect,
            System.Drawing.Imaging.ImageLockMode.WriteOnly,
            System.Drawing.Imaging.PixelFormat.Format32bppArgb);

        try
        {
            System.Runtime.InteropServices.Marshal.Copy(bgraBytes, 0, data.Scan0, bgraBytes.Length);
        }
        finally
        {
            bitmap.UnlockBits(data);
        }

        EnsureParentDirectory(outputPath);
        bitmap.Save(outputPath, System.Drawing.Imaging.ImageFormat.Png);
    }

    /// <summary>
    /// Every PDF these operations write comes from here, so these options decide how each output is
    /// compressed.
    /// </summary>
    private static PdfDocument CreateCompressedPdfDocument()
    {
        var document = new PdfDocument();
        document.Options.CompressContentStreams = true;
        document.Options.NoCompression = false;
        document.Options.FlateEncodeMode = PdfFlateEncodeMode.BestCompression;
        document.Options.UseFlateDecoderForJpegImages = PdfUseFlateDecoderForJpegImages.Automatic;
        return document;
    }

    /// <summary>
    /// Pages are 1-based and inclusive of totalPages. The method throws on the first number out of
    /// range. An empty list passes.
    /// </summary>
    private static void ValidatePagesExist(IEnumerable<int> pageNumbers, int totalPages)
    {
        foreach (var pageNumber in pageNumbers)
        {
            if (pageNumber < 1 || pageNumber > totalPages)
            {
                throw new InvalidOperationException($"Page {pageNumber} is outside the document range.");
            }
        }
    }

    private static void EnsureInputFile(string inputPath, string errorMessage)
    {
        if (string.IsNullOrWhiteSpace(inputPath) || !File.Exists(inputPath))
        {
            throw new InvalidOperationException(errorMessage);
        }
    }

    /// <summary>
    /// Only rejects a blank path. Missing folders are created later by EnsureParentDirectory.
    /// </summary>
    private static void EnsureOutputPath(string outputPath, string errorMessage)
    {
        if (string.IsNullOrWhiteSpace(outputPath))
        {
            throw new InvalidOperationException(errorMessage);
        }
    }

    private static void EnsureParentDirectory(string path)
    {
        // A bare file name has no directory part, so nothing is created and the file is written
        // relative to the current directory.
        var directory = Path.GetDirectoryName(path);
        if (!string.IsNullOrWhiteSpace(directory))
        {
            Directory.CreateDirectory(directory);
        }
    }

    private static void SavePdfDocument(PdfDocument document, string outputPath)
    {
        EnsureParentDirectory(outputPath);
        document.Save(outputPath);
    }

    private static void EnsureTessdataReady()
    {
        // Tesseract looks up the language "eng" as this file inside the tessdata folder.
        var trainedDataPath = Path.Combine(GetTessdataPath(), "eng.traineddata");
        if (!File.Exists(trainedDataPath))
        {
            throw new InvalidOperationException(
                "OCR needs the free Tesseract language file 'eng.traineddata'. Place it in the app's tessdata folder and try again.");
        }
    }

    /// <summary>
    /// The tessdata folder is expected next to the application's own files, not in the working
    /// directory.
    /// </summary>
    private static string GetTessdataPath()
    {
        return Path.Combine(AppContext.BaseDirectory, "tessdata");
    }

    /// <summary>
    /// Cleanup is best-effort. Errors are swallowed so that a failed delete in RenderPdfPages'
    /// catch does not replace the exception being rethrown.
    /// </summary>
    private static void TryDeleteDirectory(string directoryPath)
    {
        try
        {
            if (Directory.Exists(directoryPath))
            {
                Directory.Delete(directoryPath, recursive: true);
            }
        }
        catch
        {
        }
    }
}
