/*
 * Three compression levels as enum values 0, 1 and 2.
 */
namespace PdfUtilities.App;

internal enum CompressionProfile
{
    Light,
    Medium,
    Strong
}
