/*
 * Tells a document entry from a folder entry; Document is 0 and Folder is 1.
 */
namespace TellaLin.Enums.Documents
{
    public enum FileSystemEntryType
    {
        Document,
        Folder
    }
}
