using System;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Settings
{
  /// <summary>
  /// Interface for IRetroactiveProjectAssignment
  /// </summary>
  public interface IRetroactiveProjectAssignment: IEntity
  {
    /// <summary>
    /// The project id of the project where entries that have no project assigned are assigned to
    /// </summary>
    Guid DefaultAccountingProjectId { get; set; }

    /// <summary>
    /// Count of days after time entry is created
    /// </summary>
    int DaysForRetroactiveAccounting { get; set; }

    /// <summary>
    /// Count of days after a user should be reminded about it
    /// </summary>
    int? RemindUserAfterDays { get; set; }

    /// <summary>
    /// Count of days, the project lead should be informed when a time entry exists with no project
    /// </summary>
    int? InformProjectLeadAfterDays { get; set; }

    /// <summary>
    /// Minimum minutes of a time entry that has no project, in order to get reminded
    /// </summary>
    int MinimumUnassignedTimeInMinutes { get; set; }
    bool IsDefaultBreakProjectAllowed { get; set; }
  }
}
