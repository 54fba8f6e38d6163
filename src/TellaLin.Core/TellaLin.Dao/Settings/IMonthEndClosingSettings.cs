/*
 * Declares the global attendance and project time approval flags used for month-end closing.
 */
namespace TellaLin.Dao.Settings
{
  public interface IMonthEndClosingSettings
  {
    bool HasGlobalAttendanceTimesApproval { get; set; }
    bool HasGlobalProjectTimesApproval { get; set; }
  }
}
