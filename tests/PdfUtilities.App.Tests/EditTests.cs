/*
 * Exercises Edit PDF on a three-page input (Alpha, Bravo, Charlie). The removal and order fields
 * go through the same page-spec parsers the edit reads. Then EditPdf runs, and each output page's
 * text is read back, or the exception message is checked for an invalid combination.
 */
namespace PdfUtilities.App.Tests;

/// <summary>Edit PDF: page removal and order, watermark and page numbers, and its checks.</summary>
public sealed class EditTests : IDisposable
{
    private readonly TestPdf pdf = new();

    public void Dispose() => pdf.Dispose();

    private string Edit(string removePages, string pageOrder, string? watermark, bool pageNumbers)
    {
        var input = pdf.Create("input.pdf", "Alpha", "Bravo", "Charlie");
        var output = pdf.PathOf("edited.pdf");
        // A null watermark passes through with the null-forgiving operator, so the no-watermark
        // case reaches the options as null.
        var options = new PdfEditOptions(
            PdfOperations.ParseUniquePageSpec(removePages),
            PdfOperations.ParseOrderedPageSpec(pageOrder),
            watermark!,
            pageNumbers);
        PdfOperations.EditPdf(input, output, options);
        return output;
    }

    [Fact]
    public void RemovingAPageWithWatermarkAndNumbersNumbersTheRest()
    {
        var output = Edit("2", "", "DRAFT", pageNumbers: true);

        var texts = TestPdf.ReadTexts(output);
        Assert.Equal(2, texts.Count);
        Assert.Contains("Alpha", texts[0]);
        Assert.Contains("DRAFT", texts[0]);
        // Numbering counts the pages left after removal: with page 2 of 3 removed the output has
        // two pages, so Alpha carries Page 1 of 2, not of 3.
        Assert.Contains("Page 1 of 2", texts[0]);
        Assert.Contains("Charlie", texts[1]);
        Assert.Contains("Page 2 of 2", texts[1]);
    }

    [Fact]
    public void NewOrderMayRepeatPages()
    {
        var output = Edit("", "3, 1, 3", null, pageNumbers: false);

        Assert.Equal(["Charlie", "Alpha", "Charlie"], TestPdf.ReadTexts(output));
    }

    /// <summary>
    /// In the empty-and-empty case there is also no watermark and no numbering, so no edit is asked
    /// for at all.
    /// </summary>
    [Theory]
    [InlineData("2", "1-2", "New page order cannot include pages that are also marked for removal.")]
    [InlineData("", "", "Choose at least one edit action before saving.")]
    [InlineData("4", "", "Page 4 is outside the document range.")]
    [InlineData("", "1, 5", "Page 5 is outside the document range.")]
    public void InvalidEditsGiveTheirErrors(string removePages, string pageOrder, string message)
    {
        var error = Assert.Throws<InvalidOperationException>(() => Edit(removePages, pageOrder, null, pageNumbers: false));
        Assert.Equal(message, error.Message);
    }
}
