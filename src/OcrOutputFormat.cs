namespace PdfUtilities.App;

/// <summary>
/// Target format for OCR processing.
/// </summary>
internal enum OcrOutputFormat
{
    /// <summary>The scanned PDF with an invisible text layer.</summary>
    SearchablePdf,

    /// <summary>Editable Word document with the recognized text.</summary>
    Docx
}
