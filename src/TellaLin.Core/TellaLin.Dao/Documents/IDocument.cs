/*
 * Audited entity contract for document metadata, implemented by DocumentStub. The bytes are not
 * here; ContentId is a Guid reference. It also carries placement, permissions, type, optional
 * deletion and legal hold data, and a state.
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
    /// Contract of Document.
    /// </summary>
    public interface IDocument : IAuditEntity
    {
        Guid ParentId { get; set; }
        Guid FolderId { get; set; }
        string Name { get; set; }
        string MimeType { get; set; }
        long Size { get; set; }
        Guid ContentId { get; set; }
        string AccessPermission { get; set; }
        string ManagePermission { get; set; }
        Guid DocumentTypeId { get; set; }
        DateTime? EstimatedDeleteDate { get; set; }
        DateTime? LegalHold { get; set; }
        Guid? LegalHoldBy { get; set; }
        DocumentState DocumentState { get; set; }
    }
}
