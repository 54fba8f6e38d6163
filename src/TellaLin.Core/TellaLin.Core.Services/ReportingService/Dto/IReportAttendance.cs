/*
 * Read-only view of one day's attendance: its AttendanceState, the date, a coverage flag, nullable
 * last log-on and log-off times, the current entry's log-off, the next entry's log-on, and
 * free-text special information.
 */
using System;
using TellaLin.Enums.Reporting;

namespace TellaLin.Core.Services.ReportingService.Dto
{
    public interface IReportAttendance
    {
        AttendanceState AttendanceState { get; }
        DateTime Date { get; }
        bool IsUserInCoverage { get; }
        DateTime? LastLogOff { get; }
        DateTime? LastLogOn { get; }
        DateTime? LogoffOfCurrentEntry { get; }
        DateTime? LogonOfNextEntry { get; }
        string SpecialInformation { get; }
    }
}
