/*
 * Read-only contract for one user's figures on a single day, built on IReportSummary. Time
 * quantities are doubles covering work, breaks, overtime, absence and leave kinds, sickness, bank
 * holidays, on-call service, night surcharges and weekend work, many with an AsDays counterpart.
 * Alongside them sit the day's log-on and log-off times, salary type numbers, the work contract
 * and the linked user, workday and summary objects.
 */
using System;
using TellaLin.Enums.TimeEntries;
using TellaLin.Enums.Users;

namespace TellaLin.Core.Services.ReportingService.Dto
{
    public interface IReportDailySummary : IReportSummary
    {
        double AbsDailyMinustime { get; }
        double AbsDailyOvertime { get; }
        double CurrentOvertime { get; }
        double DailyAbsence { get; }
        /// <summary>
        /// Quantities that come in pairs, a plain value and an AsDays value, are declared
        /// independently, so an implementer has to keep each pair consistent.
        /// </summary>
        double DailyAbsenceAsDays { get; }
        double DailyBankHoliday { get; }
        double DailyBankHolidayAsDays { get; }
        double DailyBreaktime { get; }
        double DailyEstimatedPaidtime { get; }
        double DailyEstimatedWorktime { get; }
        double DailyLeave { get; }
        double DailyLeaveAsDays { get; }
        double DailyNightSurchargeCoretime { get; }
        double DailyNightSurchargeTime { get; }
        double DailyNightSurchargeTimeComplete { get; }
        double DailyOnCallServicetime { get; }
        double DailyOnCallServicetimeAsDays { get; }
        double DailyOvertime { get; }
        double DailyPaidBankHoliday { get; }
        double DailyPaidLeave { get; }
        double DailyPaidSick { get; }
        double DailyPublicHolidayWorktime { get; }
        double DailySaturdayWorktime { get; }
        double DailySaturdayWorktimeAm { get; }
        double DailySaturdayWorktimePm { get; }
        double DailyShortTimeWork { get; }
        double DailySick { get; }
        double DailySickAsDays { get; }
        double DailySickComplete { get; }
        double DailySickCompleteAsDays { get; }
        double DailySickNotPaid { get; }
        double DailySickNotPaidAsDays { get; }
        double DailySpareTime { get; }
        double DailySpareTimeAsDays { get; }
        double DailySpecialLeave { get; }
        double DailySpecialLeaveAsDays { get; }
        double DailySundayWorktime { get; }
        double DailySurchargedOvertime { get; }
        double DailyTakenOvertime { get; }
        double DailyTakenOvertimeAsDays { get; }
        /// <summary>
        /// DailyUsage reuses TimeEntryType, the same enum that IReportTask exposes as Usage.
        /// </summary>
        TimeEntryType DailyUsage { get; }
        double DailyWorktime { get; }
        double DailyWorktimeOffset { get; }
        string Description { get; }
        string Email { get; }
        /// <summary>
        /// Each log-on and log-off time has an Uncut sibling, and all four are nullable, so a day
        /// without a log-on can report null for both forms.
        /// </summary>
        DateTime? LogoffTime { get; }
        DateTime? LogoffTimeUncut { get; }
        DateTime? LogonTime { get; }
        DateTime? LogonTimeUncut { get; }
        string OvertimeTypeNo { get; }
        string PersonnelNumber { get; }
        string SaveAsName { get; }
        /// <summary>
        /// Summary, User and Workday are concrete DTO classes rather than interfaces, so
        /// implementers are tied to those types.
        /// </summary>
        ReportSummaryDto Summary { get; }
        string TemporaryHourlyWageTypeNo { get; }
        ReportUserDto User { get; }
        Guid UserId { get; }
        WorkContract WorkContract { get; }
        ReportWorkdayDto Workday { get; }
    }
}
