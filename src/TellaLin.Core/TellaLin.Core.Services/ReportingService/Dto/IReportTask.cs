/*
 * Read-only contract for a task within a project. It holds the task's ids, code, name and
 * description, and a deleted flag. It also gives its usage as a TimeEntryType, a work time
 * restriction, an optional daily maximum, cost and worktime factors, and salary type numbers for
 * work and other use.
 */
using System;
using TellaLin.Enums.Projects;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Core.Services.ReportingService.Dto
{
    public interface IReportTask
    {
        double CostFactor { get; }
        Guid Id { get; }
        bool IsTaskDeleted { get; }
        double? MaxTaskWorkingTimePerDay { get; }
        string OtherTypeNo { get; }
        Guid ProjectId { get; }
        string TaskCode { get; }
        string TaskDescription { get; }
        Guid TaskId { get; }
        string TaskName { get; }
        string TaskNameId { get; }
        TimeEntryType Usage { get; }
        TimeRestriction WorkTimeRestriction { get; }
        string WorkTypeNo { get; }
        double WorktimeFactor { get; }
    }
}
