/*
 * Runs MainForm's Windows Forms message loop on a single-threaded apartment thread.
 */
namespace PdfUtilities.App;

internal static class Program
{
    [STAThread]
    private static void Main()
    {
        ApplicationConfiguration.Initialize();
        Application.Run(new MainForm());
    }
}
