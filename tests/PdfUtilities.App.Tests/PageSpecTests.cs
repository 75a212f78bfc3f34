/*
 * Checks both page-spec parsers: the unique form expands ranges, drops repeats and sorts, while
 * the ordered form keeps entry order and repeats; malformed entries raise
 * InvalidOperationException with a fixed message.
 */
namespace PdfUtilities.App.Tests;

/// <summary>The page-spec parser that Extract Pages and Edit PDF read their fields with.</summary>
public sealed class PageSpecTests
{
    [Fact]
    public void UniqueSpecExpandsRangesDropsRepeatsAndSorts()
    {
        // Blank entries and spaces around numbers are ignored; 5-8 expands to 5, 6, 7, 8, and the
        // second 3 is dropped.
        Assert.Equal([1, 3, 5, 6, 7, 8], PdfOperations.ParseUniquePageSpec(" 5-8, 3 ,, 1, 3 "));
    }

    [Fact]
    public void OrderedSpecKeepsInputOrderAndRepeats()
    {
        Assert.Equal([3, 1, 2, 3], PdfOperations.ParseOrderedPageSpec("3, 1 - 2, 3"));
        Assert.Empty(PdfOperations.ParseOrderedPageSpec("  "));
    }

    [Theory]
    [InlineData("3-4-5", "Use page numbers like 1, 3, or ranges like 5-8.")]
    [InlineData("-2", "Use page numbers like 1, 3, or ranges like 5-8.")]
    [InlineData("2, x", "Page numbers must be positive integers.")]
    [InlineData("0-2", "Page numbers must be positive integers.")]
    [InlineData("8-5", "Page ranges must go from low to high.")]
    public void MalformedSpecsGiveTheirErrors(string spec, string message)
    {
        var error = Assert.Throws<InvalidOperationException>(() => PdfOperations.ParseOrderedPageSpec(spec));
        Assert.Equal(message, error.Message);
    }
}
