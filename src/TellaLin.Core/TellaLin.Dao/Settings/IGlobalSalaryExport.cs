using System;
using TellaLin.Enums.Configuration;

namespace TellaLin.Dao.Settings
{
  /// <summary>
  /// Interface to export IGlobalSalaryExport
  /// </summary>
  public interface IGlobalSalaryExport: ISalaryExportSettings
  {
    /// <summary>
    /// Export target, if they want to export data to adp or if they gonna import it manually
    /// </summary>
    SalaryExportTarget ExportTarget { get; set; }

    /// <summary>
    /// The format of the exported scv (using ; or ,)
    /// </summary>
    SalaryExportType ExportType { get; set; }

    /// <summary>
    /// Fake leave to number of entallements
    /// </summary>
    String StatisticLeaveAsDaysTypeNo { get; set; }

    /// <summary>
    /// Fake sick to number of entitlements
    /// </summary>
    String StatisticSickAsDaysTypeNo { get; set; }

    /// <summary>
    /// Fake remaining leave to number of entitlements
    /// </summary>
    String StatisticRemainingLeaveAsDaysTypeNo { get; set; }

    /// <summary>
    /// Statistic entry of excess (Mehrarbeitszeitkonto)
    /// </summary>
    String StatisticWorkAccountTypeNo { get; set; }

    /// <summary>
    /// Leave to entitalements should be exported (depends om exporttarget)
    /// </summary>
    bool StatisticLeaveAsDaysTypeNoChecked { get; set; }

    /// <summary>
    /// Sick to entitlements should be exported (depends om exporttarget)
    /// </summary>
    bool StatisticSickAsDaysTypeNoChecked { get; set; }

    /// <summary>
    /// Remaining holiday to entitlements should be exported (depends om exporttarget)
    /// </summary>
    bool StatisticRemainingLeaveAsDaysTypeNoChecked { get; set; }

    /// <summary>
    /// Excess (Mehrarbeitszeitkonto) statistic should be exported (depends om exporttarget)
    /// </summary>
    bool StatisticWorkAccountTypeNoChecked { get; set; }
    TimeSpan NightShiftStartTime { get; set; }
    TimeSpan NightShiftEndTime1 { get; set; }
    TimeSpan NightShiftEndTime2 { get; set; }
    TimeSpan SaturdaySplitTime { get; set; }
    string MorningShiftTypeNo { get; set; }
    TimeSpan MorningShiftStartTime { get; set; }
    TimeSpan MorningShiftEndTime { get; set; }
    string EveningShiftTypeNo { get; set; }
    TimeSpan EveningShiftStartTime { get; set; }
    TimeSpan EveningShiftEndTime { get; set; }
    bool BookMissingButPaidWorkTimesToPaidOvertime { get; set; }
  }
}
