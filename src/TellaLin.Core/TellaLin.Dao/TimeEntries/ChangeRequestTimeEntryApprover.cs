/*
 * Maps a TP_CR_APPROVER row that links a user Guid to an approver Guid. The name properties are
 * marked Ignore, so they are not mapped and must be filled in separately.
 */
using System;
using PrilaVia.Data;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Common.DataAccess;

namespace TellaLin.Dao.TimeEntries
{
    /// <summary>
    /// Dataclass to store the approver of change requests for a user's time entries
    /// </summary>
    [Serializable]
    [Table("TP_CR_APPROVER")]
    public class ChangeRequestTimeEntryApprover : AuditEntity, IChangeRequestTimeEntryApprover
    {
        [PropertyName("APPROVER")]
        public Guid ApproverId { get; set; }

        [Ignore]
        public string ApproverName { set; get; }

        /// <summary>
        /// Marked unique on the USER column, so each user is meant to have a single approver row.
        /// </summary>
        [Unique]
        [PropertyName("USER")]
        public Guid UserId { get; set; }

        [Ignore]
        public string UserName { set; get; }

        [Ignore]
        public string GroupName { set; get; }

        /// <summary>
        /// Returns an empty instance of this concrete type, so code that works through IValueObject
        /// gets the right subclass.
        /// </summary>
        public override IValueObject CreateNewObject()
        {
            return new ChangeRequestTimeEntryApprover();
        }
    }
}
