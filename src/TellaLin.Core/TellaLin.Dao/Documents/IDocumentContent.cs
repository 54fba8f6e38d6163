/*
 * Entity contract holding a document's raw content bytes together with a hash string, kept apart
 * from the metadata in IDocument.
 */
using System;
using PrilaVia.Data;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.Groups;
using TellaLin.Dao.Projects;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Enums.CustomFields;
using TellaLin.Enums.Documents;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Documents
{
    /// <summary>
    /// Contract of DocumentContent.
    /// </summary>
    public interface IDocumentContent : IEntity
    {
        byte[] Content { get; set; }
        string Hash { get; set; }
    }
}
