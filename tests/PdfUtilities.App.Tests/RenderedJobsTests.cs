/*
 * Covers the jobs that read or render pages through PDFium: PDF to Word, Medium and Strong
 * compression, and OCR to a searchable PDF or .docx. Inputs come from TestPdf with large drawn
 * text. Outputs are checked three ways: paragraphs through the Open XML SDK, page sizes and
 * resources through PdfSharp, and text layers through PDFium.
 */
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace PdfUtilities.App.Tests;

/// <summary>PDF -> Word, Compress Medium and Strong, and OCR, which read pages through PDFium.</summary>
public sealed class RenderedJobsTests : IDisposable
{
    private readonly TestPdf pdf = new();

    public void Dispose() => pdf.Dispose();

    [Fact]
    public void WordHasEachPagesTextWithBreaksBetweenPagesOnly()
    {
        var input = pdf.Create("input.pdf", "Alpha", "Bravo");
        var output = pdf.PathOf("out/text.docx");

        PdfOperations.ConvertPdfToWord(input, output);

        var paragraphs = ReadParagraphs(output);
        // Pairs each body paragraph with its index and keeps the indices of paragraphs holding a
        // page-type break; two input pages must give exactly one, so no break follows the last
        // page.
        var breaks = paragraphs.Select((paragraph, index) => (paragraph, index))
            .Where(item => item.paragraph.Descendants<Break>().Any(b => b.Type?.Value == BreakValues.Page))
            .Select(item => item.index)
            .ToList();
        var pageBreak = Assert.Single(breaks);
        // Alpha must appear before the break and Bravo only after it, so each page's text lands on
        // its own side.
        Assert.Contains(paragraphs.Take(pageBreak), paragraph => paragraph.InnerText.Contains("Alpha"));
        Assert.Contains(paragraphs.Skip(pageBreak + 1), paragraph => paragraph.InnerText.Contains("Bravo"));
        Assert.DoesNotContain(paragraphs.Take(pageBreak), paragraph => paragraph.InnerText.Contains("Bravo"));
    }

    [Fact]
    public void WordRejectsAPdfWithoutText()
    {
        // Two blank pages give a PDF with no text layer at all.
        var input = pdf.Create("blank.pdf", "", "");

        var error = Assert.Throws<InvalidOperationException>(() => PdfOperations.ConvertPdfToWord(input, pdf.PathOf("blank.docx")));
        Assert.Equal("No extractable text was found. Try the OCR tab for scanned PDFs.", error.Message);
    }

    [Theory]
    [InlineData(nameof(CompressionProfile.Medium))]
    [InlineData(nameof(CompressionProfile.Strong))]
    public void CompressMediumAndStrongRasteriseAtTheSourcePageSize(string profileName)
    {
        // The theory data carries the profile name, so it is parsed back into the enum value here.
        var profile = (CompressionProfile)Enum.Parse(typeof(CompressionProfile), profileName);
        var input = pdf.Create("input.pdf", "Alpha", "Bravo");
        var output = pdf.PathOf("compressed.pdf");

        PdfOperations.CompressPdf(input, output, profile);

        using (var document = TestPdf.Open(output))
        {
            Assert.Equal(2, document.PageCount);
            foreach (var page in document.Pages.Cast<PdfSharp.Pdf.PdfPage>())
            {
                // The size is taken back from whole pixels, so it may be short by part of one.
                Assert.InRange(page.Width.Point, 611d, 612.01d);
                Assert.InRange(page.Height.Point, 791d, 792.01d);
                // Together with the empty text layers read below, the /XObject resource shows each
                // page was replaced by an image.
                Assert.NotNull(page.Resources.Elements.GetDictionary("/XObject"));
            }
        }

        Assert.Equal(["", ""], TestPdf.ReadTexts(output));
    }

    [Fact]
    public void OcrToSearchablePdfAddsTheRecognisedWords()
    {
        var input = pdf.Create("scan.pdf", "Quick brown fox");
        var output = pdf.PathOf("searchable.pdf");

        PdfOperations.OcrPdf(input, output, OcrOutputFormat.SearchablePdf);

        using (var document = TestPdf.Open(output))
        {
            var page = Assert.Single(document.Pages.Cast<PdfSharp.Pdf.PdfPage>());
            // Rounding absorbs the pixel round-trip, and the searchable page must come back at 612
            // by 792 points.
            Assert.Equal((612d, 792d), (Math.Round(page.Width.Point), Math.Round(page.Height.Point)));
        }

        // The recognised words must be in the output's text layer, where PDFium reads them like
        // drawn text.
        var text = Assert.Single(TestPdf.ReadTexts(output));
        Assert.Contains("Quick", text);
        Assert.Contains("fox", text);
    }

    [Fact]
    public void OcrToDocxWritesTheRecognisedWords()
    {
        var input = pdf.Create("scan.pdf", "Quick brown fox");
        var output = pdf.PathOf("ocr.docx");

        PdfOperations.OcrPdf(input, output, OcrOutputFormat.Docx);

        // For Docx the whole recognised phrase must sit within one paragraph.
        Assert.Contains(ReadParagraphs(output), paragraph => paragraph.InnerText.Contains("Quick brown fox"));
    }

    private static List<Paragraph> ReadParagraphs(string path)
    {
        // Opened read-only; Elements takes only paragraphs directly under the body, not ones
        // nested in tables.
        using var document = WordprocessingDocument.Open(path, false);
        return document.MainDocumentPart!.Document!.Body!.Elements<Paragraph>().ToList();
    }
}
