/*
 * Serializable, audited implementation of IDocument holding document metadata. It covers the
 * parent and folder ids, name, MIME type and size, a content id, and access and manage
 * permissions. It also covers the document type, an optional estimated delete date, optional legal
 * hold data and the document state.
 */
using TellaLin.Dao.Core;
using PrilaVia.Data;
using System;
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
    [Serializable]
    public class DocumentStub : AuditEntityStub, IDocument
    {
        public Guid ParentId { get; set; }
        public Guid FolderId { get; set; }
        public string Name { get; set; }
        public string MimeType { get; set; }
        /// <summary>
        /// Declared as long so sizes beyond the int range fit.
        /// </summary>
        public long Size { get; set; }
        public Guid ContentId { get; set; }
        public string AccessPermission { get; set; }
        public string ManagePermission { get; set; }
        public Guid DocumentTypeId { get; set; }
        public DateTime? EstimatedDeleteDate { get; set; }
        /// <summary>
        /// Both legal hold fields are nullable and set independently; nothing here ties one to the
        /// other.
        /// </summary>
        public DateTime? LegalHold { get; set; }
        public Guid? LegalHoldBy { get; set; }
        public DocumentState DocumentState { get; set; }
    }
}
