/*
 * Serializable, audited project task with codes, a usage type, cost, worktime and budget factors,
 * a working-time restriction with an optional daily maximum, a colour and a life cycle.
 */
using System;
using TellaLin.Dao.Core;
using TellaLin.Enums.Projects;
using TellaLin.Enums.TimeEntries;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Projects
{
    [Serializable]
    public class TaskStub : AuditEntityStub, ITask
    {
        public String TaskNameId { get; set; }
        public String TaskCode { get; set; }
        public String Description { get; set; }
        public Boolean IsDeleted { get; set; }
        public Guid ProjectId { get; set; }
        public TimeEntryType Usage { get; set; }
        public Double CostFactor { get; set; }
        public Double WorktimeFactor { get; set; }
        public String WorkTypeNo { get; set; }
        public String OtherTypeNo { get; set; }
        public TimeRestriction WorkTimeRestriction { get; set; }
        public double? MaxTaskWorkingTimePerDay { get; set; }

        /// <summary>
        /// Returns Description unchanged, so a task without a description yields null as its audit
        /// string.
        /// </summary>
        public string ToAuditString() => Description;
        public double BudgetFactor { get; set; }
        public long TaskBackgroundColor { get; set; }
        public TaskLifeCycle TaskLifeCycle { get; set; }
    }
}
