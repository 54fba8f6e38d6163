/*
 * Serializable holder for the document store's per-file and total database size limits.
 */
using System;

namespace TellaLin.Dao.Documents
{
    [Serializable]
    public class DocumentStoreConfigurationStub : IDocumentStoreConfiguration
    {
        public int MaxFileSizeMB { get; set; }
        public int MaxDatabaseSizeGB { get; set; }
    }
}
