using System;

namespace TellaLin.Dao.TimeEntries
{
  /// <summary>
  /// reduced time entry to get perform some actions or checks are close to db
  /// </summary>
  public interface ITimeEntryRangeProjection
  {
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
  }
}
