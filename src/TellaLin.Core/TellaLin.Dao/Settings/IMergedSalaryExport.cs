using System;

namespace TellaLin.Dao.Settings
{
  /// <summary>
  /// The salary export settings of one user (merged with the global ones) together with the calculation internals
  /// </summary>
  public interface IMergedSalaryExport : IGlobalSalaryExport, ICalculationInternals
  {
    Guid UserId { get; set; }
    new TimeSpan NightShiftStartTime { get; set; }
    new TimeSpan NightShiftEndTime1 { get; set; }
    new TimeSpan NightShiftEndTime2 { get; set; }
    new TimeSpan SaturdaySplitTime { get; set; }
  }
}
