using PrilaVia.Data;
using System;
using TellaLin.Common.DataAccess;
using TellaLin.Enums.Projects;

namespace TellaLin.Dao.Projects
{
    /// <summary>
    /// View for user-project relation
    /// </summary>
    [Serializable]
    [View("TP_ALL_PROJECT_USERS_SPLIT_BY_WT_POOL")]
    public sealed class ProjectUsersView : Entity, IProjectUser
    {
        /// <summary>
        /// The view has no unique key, so each instance gets a fresh Guid to tell in-memory rows
        /// apart; the value is never read from the database.
        /// </summary>
        public ProjectUsersView()
        {
            this.Id = Guid.NewGuid();
        }

        /// <summary>
        /// Gets or sets id, no unique values in this view
        /// </summary>
        [Ignore]
        public override Guid Id
        {
            // The override exists only to carry Ignore, which keeps the mapper from treating Id as
            // a view column.
            get
            {
                return base.Id;
            }
            set
            {
                base.Id = value;
            }
        }

        /// <summary>
        /// Gets or sets the UserId
        /// </summary>
        [PropertyName("USER_ID")]
        public Guid UserId { get; set; }

        /// <summary>
        /// Gets or sets the ProjectId
        /// </summary>
        [PropertyName("PROJECT_ID")]
        public Guid ProjectId { get; set; }

        /// <summary>
        /// Gets or sets the Scheduled Working Time
        /// </summary>
        [PropertyName("WORKINGTIME")]
        public double ScheduledWork { get; set; }

        /// <summary>
        /// Gets or sets the name of the user pool
        /// </summary>
        [PropertyName("POOL")]
        public string PoolType { get; set; }

        /// <summary>
        /// Gets or sets the member type.
        /// </summary>
        [PropertyName("MEMBERTYPE")]
        public ProjectMemberType MemberType { get; set; }

        /// <summary>
        /// Creates the new object.
        /// </summary>
        public override IValueObject CreateNewObject()
        {
            // Every instance created here gets a new random Id from the constructor.
            return new ProjectUsersView();
        }
    }  // End of class ProjectUsersView
}
