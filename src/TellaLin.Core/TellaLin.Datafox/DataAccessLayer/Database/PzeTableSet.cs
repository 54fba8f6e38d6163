/*
 * Abstract base entity for one logged time entry. Column attributes map each stored property to a
 * named column and mark it required, length-limited or a foreign key. A few properties are tagged
 * Ignore instead, so they have no column of their own.
 */
using System;
using PrilaVia.Data;
using TellaLin.Common.DataAccess;
using TellaLin.Datafox.Enums;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Datafox.DataAccessLayer.Database
{
    /// <summary>
    /// Basic implementation of a data object
    /// </summary>
    public abstract class PzeTableSet : Entity, IPzeTableSet
    {
        #region Properties

        [PropertyName("USAGE")]
        public TimeEntryUsage Usage { get; set; }

        [PropertyName("TRANSPONDER_ID"), Required]
        public string TransponderId { get; set; }

        [PropertyName("LOGGED_TIME"), Required]
        public DateTime LoggedTime { get; set; }

        /// <summary>
        /// Required foreign key to User.Id. ArchiveLogs overwrites it on the archived copy with the
        /// owner of the matching transponder.
        /// </summary>
        [PropertyName("USER_ID"), Required, ForeignKey(typeof(User), "Id")]
        public virtual Guid UserId { get; set; }

        /// <summary>
        /// Holds the display name built by UserStub.GetSaveAsName, stored in the USER_NAME column.
        /// The storage class falls back to "unknown" when no user is found.
        /// </summary>
        [PropertyName("USER_NAME"), Required]
        public string SaveAsName { get; set; }

        /// <summary>
        /// A plain Guid, not nullable, so an entry with no project carries whatever Guid is
        /// assigned, Guid.Empty by default.
        /// </summary>
        [PropertyName("PROJECT_ID"), ForeignKey("TP_PROJECTS", "Id")]
        public Guid ProjectId { get; set; }

        [PropertyName("TASK_ID"), ForeignKey("TP_TASKS", "Id")]
        public Guid TaskId { get; set; }

        [PropertyName("PROJECT"), PropertyLength(255)]
        public string ProjectName { get; set; }

        [PropertyName("TASK"), PropertyLength(255)]
        public string TaskName { get; set; }

        [Ignore]
        public int State { get; set; }

        [Ignore]
        public string EntranceReader { get; set; }

        [PropertyName("SERIAL"), PropertyLength(32)]
        public string SerialNr { get; set; }

        [PropertyName("TEMPERATURE"), PropertyLength(10)]
        public string Temperature { get; set; }

        [PropertyName("CUSTOMER_ID"), ForeignKey("TP_CUSTOMERS", "Id")]
        public Guid CustomerId { get; set; }

        [PropertyName("CUSTOMER")]
        public string CustomerName { get; set; }

        /// <summary>
        /// Tagged Ignore. UpdateUserData fills it from the user record for in-memory use.
        /// </summary>
        [Ignore]
        public string LogonName { get; set; }

        [PropertyName("PROJECT_BARCODE"), PropertyLength(32)]
        public string ProjectBarcode { get; set; }

        [PropertyName("TASK_BARCODE"), PropertyLength(32)]
        public string TaskBarcode { get; set; }

        [PropertyName("CUSTOMER_BARCODE"), PropertyLength(32)]
        public string CustomerBarcode { get; set; }

        /// <summary>
        /// Tagged Ignore. It is a flag set on the object, with no column behind it.
        /// </summary>
        [Ignore]
        public bool ProjectBarcodeNotFound { get; set; }
        #endregion
    }
}
