/*
 * Ties rendered page records to the temporary directory holding their images; disposing the set
 * deletes that directory with everything inside it.
 */
namespace PdfUtilities.App;

internal sealed class RenderedPdfSet : IDisposable
{
    public RenderedPdfSet(string tempDirectory, IReadOnlyList<RenderedPdfPage> pages)
    {
        TempDirectory = tempDirectory;
        Pages = pages;
    }

    public string TempDirectory { get; }

    public IReadOnlyList<RenderedPdfPage> Pages { get; }

    public void Dispose()
    {
        // Any deletion error, such as a locked file, is swallowed, so Dispose does not throw.
        try
        {
            if (Directory.Exists(TempDirectory))
            {
                Directory.Delete(TempDirectory, recursive: true);
            }
        }
        catch
        {
            // Best-effort cleanup for temporary files.
        }
    }
}
