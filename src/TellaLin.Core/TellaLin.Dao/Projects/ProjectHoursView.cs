/*
 * Reads per-project totals of shared, private, scheduled and worked hours from the
 * TP_CURRENT_PROJECT_HOURS view. The row's Id serves as the project id.
 */
using PrilaVia.Data;
using PrilaVia.Data.Repository;
using System;
using System.Linq;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.Projects;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Projects
{
	[Serializable]
	[View("TP_CURRENT_PROJECT_HOURS")]
	public class ProjectHoursView : Entity, IProjectTimeOverview
	{
		[Ignore]
		public Guid ProjectId
		{
			get { return Id; }
			set { Id = value; }
		}

		[PropertyName("SHARED_WT")]
		public double SharedPool { get; set; }

		[PropertyName("PRIVATE_WT")]
		public double PrivatePool { get; set; }

		[PropertyName("COMPLETE_WT")]
		public double ScheduledWork { get; set; }

        [PropertyName("CURRENT_WT")]
        public double HoursWorked { get; set; }

		[Ignore]
		public double AvailableWork
		{
			// Computed from the mapped values and clamped at zero: 40 scheduled and 45 worked give
			// 0. The setter discards any assignment.
			get { return Math.Max(0, ScheduledWork - HoursWorked); }
			set { }
		}

		public override IValueObject CreateNewObject()
		{
			return new ProjectHoursView();
		}
	}
}
