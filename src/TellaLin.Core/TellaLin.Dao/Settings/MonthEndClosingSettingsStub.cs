/*
 * Serializable implementation of IMonthEndClosingSettings holding the global attendance and
 * project time approval flags.
 */
using System;

namespace TellaLin.Dao.Settings
{
    [Serializable]
    public class MonthEndClosingSettingsStub : IMonthEndClosingSettings
    {
        public bool HasGlobalAttendanceTimesApproval { get; set; }
        public bool HasGlobalProjectTimesApproval { get; set; }
    }
}
