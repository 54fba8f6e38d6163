/*
 * Read-only contract for one user's leave and sickness totals over a year bounded by
 * StartOfYearlySummary and EndOfYearlySummary. Leave is split into an UntilExpiration part and a
 * NewPeriod part around LeaveExpirationDate, each given as a time value and an AsDays value. The
 * LeaveCalculation, LeaveCarryForward, LeaveExpiration and LeavePerDay settings travel with the
 * figures.
 */
using System;
using TellaLin.Enums.Users;

namespace TellaLin.Core.Services.ReportingService.Dto
{
    public interface IReportYearlySummary
    {
        /// <summary>
        /// Annual, additional and remaining leave are nullable in their time form but not in their
        /// AsDays form, so a missing value reads as null time and a plain double in days.
        /// </summary>
        double? AdditionalLeave { get; }
        double AdditionalLeaveAsDays { get; }
        double? AnnualLeave { get; }
        double AnnualLeaveAsDays { get; }
        DateTime EndOfYearlySummary { get; }
        double LeaveAsDaysInYear { get; }
        double LeaveAsDaysInYearNewPeriod { get; }
        double LeaveAsDaysInYearUntilExpiration { get; }
        LeaveCalculation LeaveCalculation { get; }
        LeaveCarryForward LeaveCarryForward { get; }
        LeaveExpiration LeaveExpiration { get; }
        DateTime LeaveExpirationDate { get; }
        double LeaveInYear { get; }
        double LeaveInYearNewPeriod { get; }
        double LeaveInYearUntilExpiration { get; }
        double LeavePerDay { get; }
        double RemainingLeaveAsDaysNewPeriod { get; }
        double RemainingLeaveAsDaysUntilExpiration { get; }
        double? RemainingLeaveNewPeriod { get; }
        double? RemainingLeaveUntilExpiration { get; }
        double SickAsDaysInYear { get; }
        double SickCompleteAsDaysInYear { get; }
        double SickNotPaidAsDaysInYear { get; }
        DateTime StartOfYearlySummary { get; }
        ReportUserDto User { get; }
        int Year { get; }
    }
}
