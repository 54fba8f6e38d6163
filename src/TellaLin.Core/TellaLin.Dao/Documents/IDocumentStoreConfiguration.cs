/*
 * Size limits of the document store, per file and database total.
 */
namespace TellaLin.Dao.Documents
{
  public interface IDocumentStoreConfiguration
  {
    int MaxFileSizeMB { get; set; }
    int MaxDatabaseSizeGB { get; set; }
  }
}
