using System;

using PrilaVia.Data;
using PrilaVia.Data.Repository.EntityRelation;
using PrilaVia.Utils;

using TellaLin.Common.DataAccess;
using TellaLin.Dao.Users;
using TellaLin.Enums.Approval;

using User = TellaLin.Dao.Users.User;

namespace TellaLin.Dao.TimeEntries
{
    [Serializable]
    [Table("TP_COVERPERSON")]
    public class CoverPerson : AuditEntity, ICoverPerson
    {
        /// <summary>
        /// The shared value 89 groups Origin and ApproverId into one composite unique key, so there
        /// is one cover person row per approver and origin.
        /// </summary>
        private const int APPROVER_ORIGIN = 89;

        #region --{CoverPerson]------------------------------------------------------------------

        /// <summary>
        /// The origin of the cover person relation.
        /// Can be either user or group, indicating that the cover person is set for 
        /// an explicit user or a whole group.
        /// </summary>
        [PropertyName("ORIGIN")]
        [Required]
        [Unique(APPROVER_ORIGIN)]
        public ApprovalOrigin Origin
        {
            get;
            set;
        }

        /// <summary>
        /// A user that has a cover person in this tellalin approver relation
        /// </summary>
        [PropertyName("APPROVER")]
        [ForeignKey(typeof(User), "Id")]
        [Required]
        [Unique(APPROVER_ORIGIN)]
        public Guid ApproverId
        {
            get;
            set;
        }

        private IUser defaultCoverPerson;

        /// <summary>
        /// Id of the cover person that is set for this approver.
        /// </summary>
        [PropertyName("DEFAULT_COVER_PERSON")]
        [ForeignKey(typeof(User), "Id")]
        [Required]
        public Guid DefaultCoverPersonId
        {
            get;
            set;
        }

        /// <summary>
        /// Cover person that is set as a representation of the approver
        /// </summary>
        [PropertyName("DEFAULT_COVER_PERSON")]
        [BindPropertyTo(typeof(User), OrmType.OneToOne)]
        public IUser DefaultCoverPerson
        {
            get
            {
                return this.defaultCoverPerson;
            }
            set
            {
                // The setter stores a clone and keeps DefaultCoverPersonId in step with it. Null
                // resets the id to Guid.Empty, even though the column is Required.
                this.defaultCoverPerson = ObjectHelper.Clone<User, IUser>(value);
                if (value != null)
                    DefaultCoverPersonId = value.Id;
                else
                    DefaultCoverPersonId = Guid.Empty;
            }
        }

        #endregion
        #region --{ValueObject]--------------------------------------------------------------------

        public override IValueObject CreateNewObject()
        {
            return new CoverPerson();
        }

        #endregion
    }
}
