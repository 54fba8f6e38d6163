/*
 * Maps rows of the VWTP_COVERAGE view, each pairing a leader's id and rights with the id of a user
 * the leader covers; CreateNewObject supplies blank instances.
 */
using System;
using PrilaVia.Data;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.AuditTrail;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Users
{
    [View("VWTP_COVERAGE")]
    [Serializable]
    public class UserCoverage : Entity, IUserCoverage
    {
        #region IEntity Members
        /// <summary>
        /// ID
        /// </summary>
        [Ignore]
        public override Guid Id
        {
            // Only forwards to base.Id. The Ignore attribute sits on this override, while the
            // columns mapped here are LEADER_ID, LEADER_RIGHTS and USER_ID.
            get
            {
                return base.Id;
            }
            set
            {
                base.Id = value;
            }
        }
        #endregion //IEntity-Members

        #region IUserCoverage Members

        /// <summary>
        /// ID des leitenden Anwenders.
        /// </summary>
        [PropertyName("LEADER_ID")]
        public Guid LeaderId { get; set; }

        /// <summary>
        /// Rechte, die sich der leitende Anwender ansehen darf.
        /// </summary>
        [PropertyName("LEADER_RIGHTS")]
        public UserRights LeaderRights { get; set; }

        /// <summary>
        /// ID des Anwenders im Vertretungsplan.
        /// </summary>
        [PropertyName("USER_ID")]
        public Guid UserId { get; set; }
        #endregion //IUserCoverage Members

        #region IValueObject Members

        public override IValueObject CreateNewObject()
        {
            // Returns an empty instance whose LeaderId and UserId are Guid.Empty.
            return new UserCoverage();
        }
        #endregion //IValueObject Members
    }
}
