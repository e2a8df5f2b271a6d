/*
 * Document file kinds, written in lowercase like file extensions.
 */
namespace BellaTo.Utils.Enums
{
    public enum DocumentTypes
    {
        pdf,
        png,
        jpeg,
        jpg
    }
}
