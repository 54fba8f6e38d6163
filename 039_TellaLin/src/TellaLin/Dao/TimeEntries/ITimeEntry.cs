/*
 * Contract for a time entry that belongs to one user and one project. Many quantities appear in up
 * to three forms: a DateTime or TimeSpan, a double with the suffix 100, and a double in days. The
 * type and the flags mark what kind of time an entry records, and the derived totals are
 * read-only.
 */
using System;
using TellaLin.Dao.Enums;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Dao.TimeEntries {
    /// <summary>
    /// Summary description for ITimeEntry.
    /// </summary>
    public interface ITimeEntry {
        // Object
        Guid TimeEntryId { get; set; }

        // Parents
        Guid UserId { get; set; }
        Guid ProjectId { get; set; }

        // Attributes
        DateTime LogonTime { get; set; }     
		/// <summary>
		/// Each time of day is declared twice, as a DateTime and as a 100 value, and both are
		/// settable; the interface does not say which one is stored.
		/// </summary>
		double LogonTime100 { get; set; }
        DateTime LogoffTime { get; set; }
		double LogoffTime100 { get; set; }
        string Description { get; set; }
        TimeEntryType Usage { get; set; }
        bool IsWorkTime { get; set; }
        bool IsTakeOvertime { get; set; }
        bool IsBankHoliday { get; set; }
        bool IsSickness { get; set; }
        bool IsLeave { get; set; }
        bool IsDrivingTime { get; set; }
        double BreakTime100 { get; set; }
        DateTime BreakTime { get; set; }
        DateTime LogonDate { get; set; }
        DateTime LogoffDate { get; set; }
        double Duration100 { get; set; }
        TimeSpan DurationTimeSpan { get; }
        double DurationAsDay { get; set; }
        double WorkTime100 { get; set; }
        double LeaveAsDays { get; }
        double Leave100 { get; }
        TimeSpan Leave { get; }
        double SickAsDays { get; }
        double Sick100 { get; }
        TimeSpan Sick { get; }
        double DrivingTimeAsDays { get; }
        double DrivingTime100 { get; }
        TimeSpan DrivingTime { get; }
        double TakenOvertimeAsDays { get; }
        double TakenOvertime100 { get; }
        TimeSpan TakenOvertime { get; }
        TimeSpan Worktime { get; }
		bool IsPaid { get; set; }
        int Days { get; }
        bool IsVirtual { get; set; }
    }
}
