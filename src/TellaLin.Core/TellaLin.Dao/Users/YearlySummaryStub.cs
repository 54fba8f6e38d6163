/*
 * Stores one user's leave figures for one year and works out the derived values from them: start
 * of the leave year, expiry date of carried leave, remaining leave and total sick days. Each
 * derived property calls a public static method on every read, and other IYearlySummary
 * implementations can use those same methods. Remaining leave is tracked in two parts. The
 * carried-over "until expiration" part starts from the additional leave, and the "new period" part
 * starts from this year's annual leave. Each part is given both in days and as a nullable amount.
 */
using PrilaVia;
using PrilaVia.Data;
using System;
using System.ComponentModel;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.Core;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Users
{
    [Serializable]
    public class YearlySummaryStub : EntityStub, IYearlySummary
    {
        public Guid UserId { get; set; }
        public int Year { get; set; }
        public Guid StaticsId { get; set; }
        public LeaveCarryForward LeaveCarryForward { get; set; }
        public LeaveExpiration LeaveExpiration { get; set; }
        public double AdditionalLeaveAsDays { get; set; }
        public double? AdditionalLeave { get; set; }
        public double AnnualLeaveAsDays { get; set; }
        public double? AnnualLeave { get; set; }
        public double? ConvertedLeave { get; set; }
        public double? ConvertedLeaveAsDays { get; set; }
        public double DefaultAnnualLeaveAsDays { get; set; }
        public double? DefaultAnnualLeave { get; set; }
        public double ConvertedReducedLeaveAsDaysUntilExpiration { get; set; }
        public double? ConvertedReducedLeaveUntilExpiration { get; set; }
        public LeaveCalculation LeaveCalculation { get; set; }
        public double LeavePerDay { get; set; }
        public double LeaveAsDaysInYearUntilExpiration { get; set; }
        public double LeaveAsDaysInYearNewPeriod { get; set; }
        public double LeaveInYearUntilExpiration { get; set; }
        public double LeaveInYearNewPeriod { get; set; }
        /// <summary>
        /// Total sick days are the sum of paid and unpaid sick days; for example, 3 + 2 gives 5.
        /// </summary>
        public double SickCompleteAsDaysInYear => SickAsDaysInYear + SickNotPaidAsDaysInYear;
        public double SickAsDaysInYear { get; set; }
        public double SickNotPaidAsDaysInYear { get; set; }
        public LeaveCalculation PreviousLeaveCalculation { get; set; }
        public double PreviousLeavePerDay { get; set; }
        /// <summary>
        /// These values are computed again from the current stored figures on every read, so
        /// changing an input changes the result straight away.
        /// </summary>
        public double RemainingLeaveAsDaysUntilExpiration => CalculateRemainingLeaveAsDaysUntilExpiration(this);
        public double RemainingLeaveAsDaysNewPeriod => CalculateRemainingLeaveAsDaysNewPeriod(this);
        public double? RemainingLeaveUntilExpiration => CalculateRemainingLeaveUntilExpiration(this);
        public double? RemainingLeaveNewPeriod => CalculateRemainingLeaveNewPeriod(this);
        public DateTime StartOfYearlySummary => CalculateStartOfYearlySummary(this);
        public DateTime EndOfYearlySummary { get; set; }
        public DateTime LeaveExpirationDate => CalculateLeaveExpirationDate(this);

        /// <summary>
        /// The leave year begins on the first of the carry-forward month (BeginOfJanuary..BeginOfDecember), else on January 1.
        /// </summary>
        public static DateTime CalculateStartOfYearlySummary(IYearlySummary summary)
        {
            // The enum is read as a number. Only the values 1 to 12 are treated as a month; any
            // other value starts the year in January. For example, 4 with Year 2020 gives 1 April
            // 2020.
            var month = (int)summary.LeaveCarryForward;
            return new DateTime(summary.Year, month >= 1 && month <= 12 ? month : 1, 1);
        }

        /// <summary>
        /// Leave carried into the year expires at the end of the given month of the following leave year,
        /// at the end of the year itself (YearEnd, EndOfYear, UntilCalendarYearEnd), or never.
        /// </summary>
        public static DateTime CalculateLeaveExpirationDate(IYearlySummary summary)
        {
            var start = CalculateStartOfYearlySummary(summary);
            var expiration = (int)summary.LeaveExpiration;
            if (expiration >= 1 && expiration <= 12)
                return new DateTime(start.Year, expiration, 1).AddMonths(start.Month > expiration ? 13 : 1).AddDays(-1);
            switch (summary.LeaveExpiration)
            {
                case LeaveExpiration.DecemberOfNextYear:
                    return new DateTime(start.Year + 1, 12, 31);
                case LeaveExpiration.YearEnd:
                case LeaveExpiration.EndOfYear:
                case LeaveExpiration.UntilCalendarYearEnd:
                    return new DateTime(start.Year, 12, 31);
                // Carried leave expires on the day before the leave year starts, so none of it is
                // usable inside the year.
                case LeaveExpiration.Instantly:
                    return start.AddDays(-1);
                default:
                    // Any other value means carried leave never expires.
                    return DateTime.MaxValue;
            }
        }

        /// <summary>
        /// Carried-over leave not yet taken, reduced or converted before it expires.
        /// </summary>
        public static double CalculateRemainingLeaveAsDaysUntilExpiration(IYearlySummary summary) =>
            summary.AdditionalLeaveAsDays - summary.ConvertedReducedLeaveAsDaysUntilExpiration - summary.LeaveAsDaysInYearUntilExpiration;

        /// <summary>
        /// This year's leave less what was taken or converted in the new period.
        /// </summary>
        public static double CalculateRemainingLeaveAsDaysNewPeriod(IYearlySummary summary) =>
            summary.AnnualLeaveAsDays - (summary.ConvertedLeaveAsDays ?? 0) - summary.LeaveAsDaysInYearNewPeriod;

        /// <summary>
        /// Lifted nullable arithmetic: if AdditionalLeave is null the result is null, while a null
        /// converted amount counts as 0. For example, 10 - null - 4 gives 6.
        /// </summary>
        public static double? CalculateRemainingLeaveUntilExpiration(IYearlySummary summary) =>
            summary.AdditionalLeave - (summary.ConvertedReducedLeaveUntilExpiration ?? 0) - summary.LeaveInYearUntilExpiration;

        public static double? CalculateRemainingLeaveNewPeriod(IYearlySummary summary) =>
            summary.AnnualLeave - (summary.ConvertedLeave ?? 0) - summary.LeaveInYearNewPeriod;
    }
}
