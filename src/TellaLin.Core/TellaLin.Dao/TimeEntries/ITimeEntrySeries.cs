using TellaLin.Enums.TimeEntries;

namespace TellaLin.Dao.TimeEntries
{
  /// <summary>
  /// Interface for time entry series.
  /// </summary>
  public interface ITimeEntrySeries: ITimeEntryEssentials
  {
    /// <summary>
    /// Time entry series logon time of the day
    /// </summary>
    TimeOfDay LogonTimeOfDay { get; set; }

    /// <summary>
    /// Time entry series logoff time of the day
    /// </summary>
    TimeOfDay LogoffTimeOfDay { get; set; }

    /// <summary>
    /// Time entry series weekdays
    /// </summary>
    Weekdays Weekdays { get; set; }
  }
}
