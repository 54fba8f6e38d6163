/*
 * Serializable implementation of IAttendanceSettings holding its two attendance flags.
 */
using System;

namespace TellaLin.Dao.Settings
{
    [Serializable]
    public class AttendanceSettingsStub : IAttendanceSettings
    {
        public bool FinishWorkByManuallyBooking { get; set; }
        public bool ShowStaffOnlyInCoverage { get; set; }
    }
}
