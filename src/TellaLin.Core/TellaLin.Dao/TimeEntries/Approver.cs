/*
 * Approval assignment stored in TP_APPROVER that links a user, under an approval origin, to the
 * user who approves. The two mapped ids and the origin are the stored data; the name properties
 * only carry display text.
 */
using System;

using PrilaVia.Data;

using TellaLin.Common.DataAccess;
using TellaLin.Enums.Approval;

namespace TellaLin.Dao.TimeEntries
{
    [Serializable]
    [Table("TP_APPROVER")]
    public class Approver : AuditEntity, IApprover
    {
        /// <summary>
        /// Origin and UserId both pass this same value to Unique, which ties the two into one
        /// group.
        /// </summary>
        private const int USER_ORIGIN = 42;

        #region --{IApprovable]-------------------------------------------------------------------

        [PropertyName("ORIGIN")]
        [Required]
        [Unique(USER_ORIGIN)]
        public ApprovalOrigin Origin
        {
            get;
            set;
        }

        [PropertyName("USER")]
        [ForeignKey(typeof(User), "Id")]
        [Required]
        [Unique(USER_ORIGIN)]
        public Guid UserId
        {
            get;
            set;
        }


        /// <summary>
        /// UserName, GroupName and ApproverName have no column name; only the ids are mapped.
        /// </summary>
        [Ignore]
        public string UserName
        {
            get;
            set;
        }

        /// <summary>
        /// User group this user or approver belongs to.
        /// </summary>
        [Ignore]
        public string GroupName
        {
            get;
            set;
        }

        /// <summary>
        /// Unlike UserId, ApproverId is not marked Required.
        /// </summary>
        [PropertyName("APPROVER")]
        [ForeignKey(typeof(User), "Id")]
        public Guid ApproverId
        {
            get;
            set;
        }

        [Ignore]
        public string ApproverName
        {
            get;
            set;
        }

        #endregion
        #region --{ValueObject]--------------------------------------------------------------------

        public override PrilaVia.Data.IValueObject CreateNewObject()
        {
            return new Approver();
        }

        #endregion
    }
}
