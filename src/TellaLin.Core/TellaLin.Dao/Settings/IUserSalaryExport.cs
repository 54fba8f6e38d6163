using System;

namespace TellaLin.Dao.Settings
{
  /// <summary>
  /// Interface to export IUserSalaryExport
  /// </summary>
  public interface IUserSalaryExport: ISalaryExportSettings
  {
    /// <summary>
    /// Userid
    /// </summary>
    Guid UserId { get; set; }

    /// <summary>
    /// Time when night shift starts
    /// </summary>
    TimeSpan? NightShiftStartTime { get; set; }

    /// <summary>
    /// Time when the first part (day) ends and the second part (night shift) starts
    /// </summary>
    TimeSpan? NightShiftEndTime1 { get; set; }

    /// <summary>
    /// Time when the night shift ends
    /// </summary>
    TimeSpan? NightShiftEndTime2 { get; set; }

    /// <summary>
    /// On saturday, split the time if between those times worked
    /// </summary>
    TimeSpan? SaturdaySplitTime { get; set; }
    string MorningShiftTypeNo { get; set; }
    TimeSpan? MorningShiftStartTime { get; set; }
    TimeSpan? MorningShiftEndTime { get; set; }
    string EveningShiftTypeNo { get; set; }
    TimeSpan? EveningShiftStartTime { get; set; }
    TimeSpan? EveningShiftEndTime { get; set; }
  }
}
