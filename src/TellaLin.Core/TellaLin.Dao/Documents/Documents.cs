namespace TellaLin.Dao.Documents
{
    using System;
    using PrilaVia.Data;
    using Common.DataAccess;
    using Dao.Groups;
    using Dao.Projects;
    using Dao.TimeEntries;
    using Dao.Users;
    using User = Dao.Users.User;
    using TellaLin.Enums.CustomFields;
    using TellaLin.Enums.Documents;
    using Module.Infrastructure.DatabaseProvider;

    /// <summary>
    /// Document attached to an ActiveTimeEntry; deleting the entry cascades to its documents. The
    /// parent id joins folder and name in the shared unique group, so one entry cannot hold two
    /// files with the same name in the same folder.
    /// </summary>
    [Serializable]
    [Table("TP_ACTIVE_ENTRIES_DOC")]
    public class ActiveTimeEntryDocument : Document
    {
        /// <summary>
        /// Each concrete document type returns its own type here, so the mapper materialises rows
        /// from this table as ActiveTimeEntryDocument and not as the abstract base.
        /// </summary>
        public override IValueObject CreateNewObject() => new ActiveTimeEntryDocument();

        /// <summary>
        /// References the parent element
        /// </summary>
        [PropertyName("PARENT_ID")]
        [Required]
        [ForeignKey(typeof(ActiveTimeEntry), Reference = nameof(ActiveTimeEntry.Id), Delete = DeleteCascade.Cascade)]
        [Unique(DOC_UNIQUE_GROUP)]
        public override Guid ParentId { get; set; }
    }

    /// <summary>
    /// Document attached to a Customer and removed with it through the cascading foreign key.
    /// </summary>
    [Serializable]
    [Table("TP_CUSTOMERS_DOC")]
    public class CustomerDocument : Document
    {
        public override IValueObject CreateNewObject() => new CustomerDocument();

        /// <summary>
        /// References the parent element
        /// </summary>
        [PropertyName("PARENT_ID")]
        [Required]
        [ForeignKey(typeof(Customers.Customer), Reference = nameof(Customers.Customer.Id), Delete = DeleteCascade.Cascade)]
        [Unique(DOC_UNIQUE_GROUP)]
        public override Guid ParentId { get; set; }
    }

    /// <summary>
    /// Base for all per-parent document tables. Subclasses redeclare ParentId with their own
    /// foreign key but must keep it in DOC_UNIQUE_GROUP, or the parent, folder and name uniqueness
    /// is lost for that table.
    /// </summary>
    [Serializable]
    public abstract class Document : AuditEntity, IDocument
    {
        /// <summary>
        /// Shared unique group id: ParentId, FolderId and Name form one composite key, so a name
        /// may repeat across folders or parents but not within one. A subclass that drops the group
        /// on ParentId narrows the key to folder and name.
        /// </summary>
        protected const int DOC_UNIQUE_GROUP = 50;

        /// <summary>
        /// References the parent element
        /// </summary>
        [Unique(DOC_UNIQUE_GROUP)]
        public abstract Guid ParentId { get; set; }

        /// <summary>
        /// Gets or sets the folder path to represent the location in the folder tree.
        /// </summary>
        [PropertyName("FOLDER_ID")]
        [Unique(DOC_UNIQUE_GROUP)]
        [ForeignKey(typeof(Folder), Reference = nameof(Folder.Id), Delete = DeleteCascade.Cascade)]
        [Required]
        public Guid FolderId { get; set; }

        /// <summary>
        /// Gets or sets the file name.
        /// </summary>
        [PropertyName("NAME")]
        [PropertyLength(255)]
        [Unique(DOC_UNIQUE_GROUP)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the MIME type.
        /// </summary>
        [PropertyName("MIME_TYPE")]
        [PropertyLength(255)]
        public string MimeType { get; set; }

        /// <summary>
        /// Gets or sets the size of the document content in byte.
        /// </summary>
        [PropertyName("FILE_SIZE")]
        public long Size { get; set; }

        /// <summary>
        /// Gets or sets the related <see cref="DocumentContent"/> for the binary content.
        /// </summary>
        [PropertyName("CONTENT_ID")]
        [ForeignKey(typeof(DocumentContent), Reference = nameof(DocumentContent.Id))]
        [Required]
        public Guid ContentId { get; set; }

        /// <summary>
        /// Gets or sets the permission required to access the document.
        /// </summary>
        [PropertyName("ACCESS_PERMISSION")]
        [System.ComponentModel.DefaultValue("core@logon")]
        [Required]
        public string AccessPermission { get; set; }

        /// <summary>
        /// Gets or sets the permission required to delete the document.
        /// </summary>
        [PropertyName("MANAGE_PERMISSION")]
        [System.ComponentModel.DefaultValue("timeEntries@manage")]
        [Required]
        public string ManagePermission { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="DocumentType"/> for this document.
        /// </summary>
        [PropertyName("DOC_TYPE")]
        [ForeignKey(typeof(DocumentType), Reference = nameof(DocumentType.Id))]
        public Guid DocumentTypeId { get; set; }

        /// <summary>
        /// Nullable: null means no deletion date has been worked out for this document.
        /// </summary>
        [PropertyName("DELETE_DATE")]
        public DateTime? EstimatedDeleteDate { get; set; }

        /// <summary>
        /// Nullable timestamp; null means the document is not under legal hold.
        /// </summary>
        [PropertyName("LEGAL_HOLD")]
        public DateTime? LegalHold { get; set; }

        /// <summary>
        /// Id of whoever set the legal hold; null together with LegalHold when no hold exists.
        /// </summary>
        [PropertyName("LEGAL_HOLD_BY")]
        public Guid? LegalHoldBy { get; set; }

        /// <summary>
        /// Stored as the enum value, so reordering or renumbering DocumentState members changes the
        /// meaning of rows already saved.
        /// </summary>
        [PropertyName("DOC_STATE")]
        public DocumentState DocumentState { get; set; }

        /// <summary>
        /// Audit entries show only the file name, so two documents with the same name in different
        /// folders read the same in the log.
        /// </summary>
        public string ToAuditString() => Name;
    }

    /// <summary>
    /// Binary content stored once per hash. Many Document rows can point at one row through
    /// ContentId, and that key does not cascade, so content rows are not removed together with
    /// their documents.
    /// </summary>
    [Serializable]
    [Table("TP_DOCUMENT_CONTENT")]
    public class DocumentContent : Entity, IDocumentContent
    {
        /// <summary>
        /// Gets or sets the document binary content.
        /// </summary>
        [Required]
        [PropertyName("CONTENT")]
        public byte[] Content { get; set; }

        /// <summary>
        /// Gets or sets the hash value of the document.
        /// </summary>
        [Required]
        [Unique]
        [PropertyName("HASH")]
        [PropertyLength(64)]
        public string Hash { get; set; }

        /// <summary>
        /// Hash is unique and limited to 64 characters, so a second upload of identical content
        /// must reuse the existing row instead of inserting a new one, or the insert fails.
        /// </summary>
        public override IValueObject CreateNewObject() => new DocumentContent();
    }

    /// <summary>
    /// Named document category whose retention period is read by documents and folders through
    /// DocumentTypeId.
    /// </summary>
    [Serializable]
    [Table("TP_DOCUMENT_TYPES")]
    public class DocumentType : Entity, IDocumentType
    {
        /// <summary>
        /// Maps to column NAME although the property is called TypeName.
        /// </summary>
        [PropertyName("NAME")]
        public string TypeName { get; set; }

        /// <summary>
        /// Stored as a plain integer without a unit in this type; zero is the default when unset.
        /// </summary>
        [PropertyName("RETENTION_PERIOD")]
        public int RetentionPeriod { get; set; }
        public override IValueObject CreateNewObject() => new DocumentType();
    }

    /// <summary>
    /// Document attached to a User; the table name stays TP_ANWENDER_DOC.
    /// </summary>
    [Serializable]
    [Table("TP_ANWENDER_DOC")]
    public class EmployeeDocument : Document
    {
        public override IValueObject CreateNewObject() => new EmployeeDocument();

        /// <summary>
        /// References the parent element
        /// </summary>
        [PropertyName("PARENT_ID")]
        [Required]
        [ForeignKey(typeof(User), Reference = nameof(User.Id), Delete = DeleteCascade.Cascade)]
        [Unique(DOC_UNIQUE_GROUP)]
        public override Guid ParentId { get; set; }
    }

    /// <summary>
    /// Folder tree node. RelatedTo and Path form one unique key, so the same path may exist once
    /// per source data kind.
    /// </summary>
    [Serializable]
    [Table("TP_DOCUMENT_FOLDER")]
    public class Folder : Entity, IFolder
    {
        /// <summary>
        /// Separate unique group for folders, kept apart from DOC_UNIQUE_GROUP so the two composite
        /// keys never merge.
        /// </summary>
        private const int UNIQUE_FOLDER = 51;
        public override IValueObject CreateNewObject() => new Folder();

        /// <summary>
        /// Gets or sets the path root element
        /// </summary>
        [PropertyName("STATIC_DATA")]
        [Required]
        [Unique(UNIQUE_FOLDER)]
        public SourceData RelatedTo { get; set; }

        /// <summary>
        /// Gets or sets the path to the document
        /// </summary>
        [PropertyName("PATH")]
        [Required]
        [Unique(UNIQUE_FOLDER)]
        public string Path { get; set; }

        /// <summary>
        /// Gets whether the folder is marked as deleted.
        /// </summary>
        [PropertyName("DELETED")]
        [Required]
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Gets or sets the permission required to access the document.
        /// </summary>
        [PropertyName("ACCESS_PERMISSION")]
        [System.ComponentModel.DefaultValue("core@logon")]
        [Required]
        public string AccessPermission { get; set; }

        /// <summary>
        /// Gets or sets the permission required to delete the document.
        /// </summary>
        [PropertyName("MANAGE_PERMISSION")]
        [System.ComponentModel.DefaultValue("timeEntries@manage")]
        [Required]
        public string ManagePermission { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="DocumentType"/> for this folder.
        /// </summary>
        [PropertyName("DOCUMENT_TYPE")]
        [ForeignKey(typeof(DocumentType), Reference = nameof(DocumentType.Id))]
        public Guid DocumentTypeId { get; set; }
    }

    /// <summary>
    /// Read-only mapping onto a view that sums file sizes per folder; rows come from the database
    /// and are not meant to be inserted.
    /// </summary>
    [Serializable]
    [View("TP_DOCSIZE_BY_FOLDER")]
    public class FolderSize : Entity, IFolderSize
    {
        /// <summary>
        /// Needed so the mapper can materialise view rows; values from the view are never written
        /// back.
        /// </summary>
        public override IValueObject CreateNewObject() => new FolderSize();

        /// <summary>
        /// Gets or sets the path root element
        /// </summary>
        [PropertyName("STATIC_DATA")]
        public SourceData RelatedTo { get; set; }

        /// <summary>
        /// Gets or sets the path to the document
        /// </summary>
        [PropertyName("PATH")]
        public string FolderPath { get; set; }

        /// <summary>
        /// Gets or sets the size in bytes.
        /// </summary>
        [PropertyName("FILE_SIZE")]
        public long FileSize { get; set; }
    }

    /// <summary>
    /// Document attached to a Project and deleted with it through the cascade.
    /// </summary>
    [Serializable]
    [Table("TP_PROJECTS_DOC")]
    public class ProjectDocument : Document
    {
        public override IValueObject CreateNewObject() => new ProjectDocument();

        /// <summary>
        /// References the parent element
        /// </summary>
        [PropertyName("PARENT_ID")]
        [Required]
        [ForeignKey(typeof(Project), Reference = nameof(Project.Id), Delete = DeleteCascade.Cascade)]
        [Unique(DOC_UNIQUE_GROUP)]
        public override Guid ParentId { get; set; }
    }

    /// <summary>
    /// Document attached to a Summary and deleted with it through the cascade.
    /// </summary>
    [Serializable]
    [Table("TP_SUMMARY_DOC")]
    public class SummaryDocument : Document
    {
        public override IValueObject CreateNewObject() => new SummaryDocument();

        /// <summary>
        /// References the parent element
        /// </summary>
        [PropertyName("PARENT_ID")]
        [Required]
        [ForeignKey(typeof(Summary), Reference = nameof(Summary.Id), Delete = DeleteCascade.Cascade)]
        [Unique(DOC_UNIQUE_GROUP)]
        public override Guid ParentId { get; set; }
    }

    /// <summary>
    /// Document attached to a Task and deleted with it through the cascade.
    /// </summary>
    [Serializable]
    [Table("TP_TASKS_DOC")]
    public class TaskDocument : Document
    {
        public override IValueObject CreateNewObject() => new TaskDocument();

        /// <summary>
        /// References the parent element
        /// </summary>
        [PropertyName("PARENT_ID")]
        [Required]
        [ForeignKey(typeof(Task), Reference = nameof(Task.Id), Delete = DeleteCascade.Cascade)]
        [Unique(DOC_UNIQUE_GROUP)]
        public override Guid ParentId { get; set; }
    }

    /// <summary>
    /// Document attached to a booked TimeEntry; ActiveTimeEntry documents live in a separate table.
    /// </summary>
    [Serializable]
    [Table("TP_ENTRIES_DOC")]
    public class TimeEntryDocument : Document
    {
        public override IValueObject CreateNewObject() => new TimeEntryDocument();

        /// <summary>
        /// References the parent element
        /// </summary>
        [PropertyName("PARENT_ID")]
        [Required]
        [ForeignKey(typeof(TimeEntry), Reference = nameof(TimeEntry.Id), Delete = DeleteCascade.Cascade)]
        [Unique(DOC_UNIQUE_GROUP)]
        public override Guid ParentId { get; set; }
    }

    /// <summary>
    /// Document attached to a UserGroup and deleted with it through the cascade.
    /// </summary>
    [Serializable]
    [Table("TP_USERGROUP_DOC")]
    public class UserGroupDocument : Document
    {
        public override IValueObject CreateNewObject() => new UserGroupDocument();

        /// <summary>
        /// References the parent element
        /// </summary>
        [PropertyName("PARENT_ID")]
        [Required]
        [ForeignKey(typeof(UserGroup), Reference = nameof(UserGroup.Id), Delete = DeleteCascade.Cascade)]
        [Unique(DOC_UNIQUE_GROUP)]
        public override Guid ParentId { get; set; }
    }
}
