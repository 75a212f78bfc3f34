/*
 * Holds requested page removals, page order, watermark text and page numbering.
 */
namespace PdfUtilities.App;

internal sealed record PdfEditOptions(
    IReadOnlyList<int> RemovePages,
    IReadOnlyList<int> PageOrder,
    string WatermarkText,
    bool AddPageNumbers)
{
    /// <summary>
    /// True if any edit is requested; a whitespace-only watermark counts as none.
    /// </summary>
    public bool HasChanges =>
        RemovePages.Count > 0 ||
        PageOrder.Count > 0 ||
        !string.IsNullOrWhiteSpace(WatermarkText) ||
        AddPageNumbers;
}
