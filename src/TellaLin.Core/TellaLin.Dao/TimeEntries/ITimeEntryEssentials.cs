using System;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Dao.TimeEntries
{
  /// <summary>
  /// Easy defintition of a Timeentry
  /// </summary>
  public interface ITimeEntryEssentials
  {
    /// <summary>
    /// id of the project
    /// </summary>
    Guid ProjectId { get; set; }
    
    /// <summary>
    /// id of the task
    /// </summary>
    Guid TaskId { get; set; }

    /// <summary>
    /// id of the user
    /// </summary>
    Guid UserId { get; set; }

    /// <summary>
    /// Time of login
    /// </summary>
    DateTime LogonTime { get; set; }

    /// <summary>
    /// Time of logoff
    /// </summary>
    DateTime LogoffTime { get; set; }

    /// <summary>
    /// duration in double
    /// </summary>
    double Duration100 { get; set; }

    /// <summary>
    /// is this time paid`?
    /// </summary>
    bool IsPaid { get; set; }

    /// <summary>
    /// use of this time entry (sick, leave, work)
    /// </summary>
    TimeEntryType Usage { get; set; }

    /// <summary>
    /// Break time in double
    /// </summary>
    double BreakTime100 { get; set; }

    /// <summary>
    /// Comments of the timeentry
    /// </summary>
    string Description { get; set; }

    /// <summary>
    /// id of the customer
    /// </summary>
    Guid CustomerId { get; set; }
  }
}
