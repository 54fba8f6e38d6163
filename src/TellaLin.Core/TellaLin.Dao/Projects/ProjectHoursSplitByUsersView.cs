/*
 * Reads per-user rows of project hours from the TP_PROJECT_HOURS_SPLT_BY_USERS view. Each row
 * gives scheduled, worked, remaining, approved and to-be-approved hours for one user and project,
 * along with the pool and member type.
 */
namespace TellaLin.Dao.Projects
{
	using System;
	using System.Linq;
	using PrilaVia.Data;
	using PrilaVia.Data.Queries;
	using PrilaVia.Data.Repository;
	using PrilaVia.Utils;
	using TellaLin.Common.DataAccess;
	using TellaLin.Dao.TimeEntries;
	using TellaLin.Enums.Projects;
    using TellaLin.Module.Infrastructure.DatabaseProvider;

    /// <summary>
    /// Project time attribution depending on individual or collective projects.
    /// </summary>
    [Serializable, View("TP_PROJECT_HOURS_SPLT_BY_USERS")]
    public sealed class ProjectHoursSplitByUsersView : Entity, IProjectTime, IProjectUser, IEntity
    {
        private double availableWork;

        /// <summary>
        /// The view supplies no Id column, since Id is marked Ignore. Each instance therefore gets
        /// a fresh Guid to keep rows distinct as entities.
        /// </summary>
        public ProjectHoursSplitByUsersView()
        {
            Id = Guid.NewGuid();
        }
        
        [Ignore]
        public override Guid Id { get; set; }

        /// <summary>
        /// Not mapped to the view, so it stays null unless a caller sets it.
        /// </summary>
        [Ignore]
        public DateTime? Date { get; set; }

        [PropertyName("USER_ID")]
        public Guid UserId { get; set; }

        [PropertyName("PROJECT_ID")]
        public Guid ProjectId { get; set; }

        [PropertyName("MAX_WT")]
        public double ScheduledWork { get; set; }

        [PropertyName("CURRENT_WT")]
        public double HoursWorked { get; set; }

        [PropertyName("LEFT_WT")]
        public double AvailableWork
        {
            get => this.availableWork;
            // Negative remaining hours are clamped to zero, so a LEFT_WT of -3.5 reads as 0 and
            // the overrun is not kept.
            set => this.availableWork = Math.Max(value, 0);
        }

        [PropertyName("APPROVED_HOURS")]
        public double ApprovedHours { get; set; }

        [PropertyName("HOURS_TO_APPROVE")]
        public double HoursToApprove { get; set; }

        [PropertyName("POOL")]
        public string PoolType { get; set; }

        [PropertyName("MEMBERTYPE")]
        public ProjectMemberType MemberType { get; set; }

        public override IValueObject CreateNewObject()
        {
            return new ProjectHoursSplitByUsersView();
        }
    }
}
