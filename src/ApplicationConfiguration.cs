namespace PdfUtilities.App;

/// <summary>
/// The start-up settings that the .NET 6+ source generator writes; written by hand for net48.
/// </summary>
internal static class ApplicationConfiguration
{
    public static void Initialize()
    {
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
    }
}
