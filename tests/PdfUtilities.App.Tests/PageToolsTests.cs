/*
 * Runs the page-level tools of PdfOperations against small generated PDFs with one word per page,
 * so page order and content show in each output page's text. Each test gets its own TestPdf
 * folder, deleted on dispose.
 */
namespace PdfUtilities.App.Tests;

/// <summary>Merge, Split, Extract Pages, Rotate and Compress Light, through PdfOperations.</summary>
public sealed class PageToolsTests : IDisposable
{
    private readonly TestPdf pdf = new();

    public void Dispose() => pdf.Dispose();

    [Fact]
    public void MergeKeepsEveryPageInInputOrder()
    {
        var first = pdf.Create("first.pdf", "Alpha");
        var second = pdf.Create("second.pdf", "Bravo", "Charlie");
        // The output sits in a subfolder that does not exist yet, so the merge has to create it.
        var output = pdf.PathOf("out/merged.pdf");

        // Files are passed second-first to show that output order follows the list, not the file
        // names.
        PdfOperations.MergePdfs([second, first], output);

        Assert.Equal(["Bravo", "Charlie", "Alpha"], TestPdf.ReadTexts(output));
    }

    [Fact]
    public void MergeNeedsTwoFiles()
    {
        var only = pdf.Create("only.pdf", "Alpha");

        var error = Assert.Throws<InvalidOperationException>(() => PdfOperations.MergePdfs([only], pdf.PathOf("merged.pdf")));
        Assert.Equal("Choose at least two PDF files to merge.", error.Message);
    }

    [Fact]
    public void SplitWritesOneFilePerPage()
    {
        var input = pdf.Create("report.pdf", "Alpha", "Bravo", "Charlie");
        var folder = pdf.PathOf("split");

        // The split folder is not created beforehand either; the count must match the files
        // written.
        var count = PdfOperations.SplitPdf(input, folder);

        Assert.Equal(3, count);
        // Each file is named from the input's name without extension, then _page_ and the 1-based
        // page number.
        Assert.Equal(["report_page_1.pdf", "report_page_2.pdf", "report_page_3.pdf"],
            Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(name => name));
        Assert.Equal(["Bravo"], TestPdf.ReadTexts(Path.Combine(folder, "report_page_2.pdf")));
    }

    [Fact]
    public void ExtractTakesTheSpecifiedPagesSortedOnce()
    {
        var input = pdf.Create("input.pdf", "Alpha", "Bravo", "Charlie", "Delta", "Echo");
        var output = pdf.PathOf("extract.pdf");

        // 5, 1-2, 2 becomes pages 1, 2, 5: the repeated 2 is dropped and the pages are sorted, not
        // kept in typed order.
        PdfOperations.ExtractPages(input, output, "5, 1-2, 2");

        Assert.Equal(["Alpha", "Bravo", "Echo"], TestPdf.ReadTexts(output));
    }

    [Fact]
    public void ExtractRejectsAPageOutsideTheDocument()
    {
        var input = pdf.Create("input.pdf", "Alpha", "Bravo");
        var output = pdf.PathOf("extract.pdf");

        var error = Assert.Throws<InvalidOperationException>(() => PdfOperations.ExtractPages(input, output, "1, 3"));
        Assert.Equal("Page 3 is outside the document range.", error.Message);
        // A rejected page spec must leave no output file behind.
        Assert.False(File.Exists(output));
    }

    [Fact]
    public void RotateSetsEveryPagesRotation()
    {
        var input = pdf.Create("input.pdf", "Alpha", "Bravo");
        var output = pdf.PathOf("rotated.pdf");

        // 270 is set on every page and read back here as each page's Rotate value.
        PdfOperations.RotatePdf(input, output, 270);

        using var document = TestPdf.Open(output);
        Assert.Equal([270, 270], document.Pages.Cast<PdfSharp.Pdf.PdfPage>().Select(page => page.Rotate));
    }

    [Fact]
    public void CompressLightKeepsPagesAndText()
    {
        var input = pdf.Create("input.pdf", "Alpha", "Bravo");
        var output = pdf.PathOf("light.pdf");

        PdfOperations.CompressPdf(input, output, CompressionProfile.Light);

        Assert.Equal(["Alpha", "Bravo"], TestPdf.ReadTexts(output));
    }
}
