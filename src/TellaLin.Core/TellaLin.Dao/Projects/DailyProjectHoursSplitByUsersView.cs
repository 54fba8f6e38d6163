/*
 * Maps each row of the TP_DAILY_PROJECT_HOURS_AGGREGATED view to one user's scheduled, worked and
 * remaining hours on a project for a date. Each mapped property is bound to a view column through
 * its PropertyName attribute, while Id and the approval figures carry Ignore attributes.
 */
using PrilaVia.Data;
using TellaLin.Enums.Projects;
using System;
using TellaLin.Common.DataAccess;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Projects
{
    [PrilaVia.Data.View("TP_DAILY_PROJECT_HOURS_AGGREGATED")]
    [Serializable]
    public class DailyProjectHoursSplitByUsersView : TellaLin.Common.DataAccess.Entity, IProjectTime, IProjectUser, IEntity
    {
        /// <summary>
        /// Id is not read from the view, so the constructor assigns a fresh Guid to each instance.
        /// </summary>
        [IgnoreAttribute]
        public override Guid Id { get; set; }

        /// <summary>
        /// Backing field for AvailableWork, which holds zero or more.
        /// </summary>
        private double availableWork;

        public DailyProjectHoursSplitByUsersView()
        {
            Id = Guid.NewGuid();
        }

        [PropertyName("ENTRY_DATE")]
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
            get => availableWork;
            // Negative values are clamped: a LEFT_WT of -2.5 is stored as 0, while 3 stays 3.
            set => availableWork = Math.Max(value, 0);
        }

        /// <summary>Not in the daily view: 0.</summary>
        [Ignore]
        public double ApprovedHours { get; set; }

        /// <summary>Not in the daily view: 0.</summary>
        [Ignore]
        public double HoursToApprove { get; set; }

        [PropertyName("POOL")]
        public string PoolType { get; set; }

        [PropertyName("MEMBERTYPE")]
        public ProjectMemberType MemberType { get; set; }

        /// <summary>
        /// Returns a blank instance, which gets its own new Id from the constructor.
        /// </summary>
        public override IValueObject CreateNewObject()
        {
            return new DailyProjectHoursSplitByUsersView();
        }
    }
}
