using System.Runtime.CompilerServices;
using Docnet.Core;
using Docnet.Core.Models;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PdfUtilities.App.Tests;

/// <summary>
/// Makes the input PDFs for the tests and reads their output back. Each instance owns a temporary
/// folder that disposing deletes.
/// </summary>
public sealed class TestPdf : IDisposable
{
    static TestPdf()
    {
        // The program's font setup lives in PdfOperations; the inputs drawn here need it too.
        RuntimeHelpers.RunClassConstructor(typeof(PdfOperations).TypeHandle);
    }

    public string Folder { get; } = Path.Combine(Path.GetTempPath(), "pdf-utilities-tests", Guid.NewGuid().ToString("N"));

    public string PathOf(string name) => Path.Combine(Folder, name);

    /// <summary>
    /// Writes a Letter-size PDF with one page per entry, each page's text drawn large; an empty
    /// entry leaves its page blank.
    /// </summary>
    public string Create(string name, params string[] pageTexts)
    {
        Directory.CreateDirectory(Folder);
        using var document = new PdfDocument();
        foreach (var text in pageTexts)
        {
            var page = document.AddPage();
            page.Width = XUnit.FromPoint(612);
            page.Height = XUnit.FromPoint(792);
            if (text.Length > 0)
            {
                using var graphics = XGraphics.FromPdfPage(page);
                graphics.DrawString(text, new XFont("Arial", 40, XFontStyleEx.Regular), XBrushes.Black, new XPoint(60, 200));
            }
        }

        var path = PathOf(name);
        document.Save(path);
        return path;
    }

    /// <summary>Each page's text layer, trimmed, as PDFium reads it.</summary>
    public static List<string> ReadTexts(string path)
    {
        using var reader = DocLib.Instance.GetDocReader(path, new PageDimensions(1));
        return Enumerable.Range(0, reader.GetPageCount())
            .Select(index =>
            {
                using var pageReader = reader.GetPageReader(index);
                return pageReader.GetText().Trim();
            })
            .ToList();
    }

    public static PdfDocument Open(string path) => PdfReader.Open(path, PdfDocumentOpenMode.Import);

    public void Dispose()
    {
        if (Directory.Exists(Folder))
        {
            Directory.Delete(Folder, recursive: true);
        }
    }
}
