/*
 * Declares the two attendance flags that AttendanceSettingsStub implements.
 */
namespace TellaLin.Dao.Settings
{
  public interface IAttendanceSettings
  {
    bool FinishWorkByManuallyBooking { get; set; }
    bool ShowStaffOnlyInCoverage { get; set; }
  }
}
