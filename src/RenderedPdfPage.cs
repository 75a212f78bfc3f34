/*
 * Describes one rendered page image with its pixel and point sizes.
 */
namespace PdfUtilities.App;

internal sealed record RenderedPdfPage(
    int PageNumber,
    string ImagePath,
    int WidthPixels,
    int HeightPixels,
    double WidthPoints,
    double HeightPoints)
{
    /// <summary>
    /// PDF points per image pixel, e.g. 612 points over 1224 pixels gives 0.5.
    /// </summary>
    public double ScaleX => WidthPoints / WidthPixels;
    public double ScaleY => HeightPoints / HeightPixels;
}
