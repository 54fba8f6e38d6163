/*
 * Yearly summary contract adding stored and derived leave and sickness figures to
 * IYearlySummarySave, with a statics id and start, end and leave-expiration dates. Leave is split
 * into a part until expiration and a part for the new period. Most values appear both as an amount
 * and as days.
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
    /// <summary>
    /// Contract of YearlySummary.
    /// </summary>
    public interface IYearlySummaryDbFields : IYearlySummarySave
    {
        Guid StaticsId { get; set; }
        double AdditionalLeaveAsDays { get; set; }
        double? AdditionalLeave { get; set; }
        double? ConvertedLeave { get; set; }
        double? ConvertedLeaveAsDays { get; set; }
        double DefaultAnnualLeaveAsDays { get; set; }
        double? DefaultAnnualLeave { get; set; }
        double ConvertedReducedLeaveAsDaysUntilExpiration { get; set; }
        double? ConvertedReducedLeaveUntilExpiration { get; set; }
        double LeaveAsDaysInYearUntilExpiration { get; set; }
        double LeaveAsDaysInYearNewPeriod { get; set; }
        double LeaveInYearUntilExpiration { get; set; }
        double LeaveInYearNewPeriod { get; set; }
        /// <summary>
        /// The get-only members here are supplied by the implementation and cannot be assigned
        /// through this contract. They include SickCompleteAsDaysInYear, the RemainingLeave values,
        /// StartOfYearlySummary and LeaveExpirationDate.
        /// </summary>
        double SickCompleteAsDaysInYear { get; }
        double SickAsDaysInYear { get; set; }
        double SickNotPaidAsDaysInYear { get; set; }
        LeaveCalculation PreviousLeaveCalculation { get; set; }
        double PreviousLeavePerDay { get; set; }
        double RemainingLeaveAsDaysUntilExpiration { get; }
        double RemainingLeaveAsDaysNewPeriod { get; }
        double? RemainingLeaveUntilExpiration { get; }
        double? RemainingLeaveNewPeriod { get; }
        DateTime StartOfYearlySummary { get; }
        /// <summary>
        /// Settable, although StartOfYearlySummary is not.
        /// </summary>
        DateTime EndOfYearlySummary { get; set; }
        DateTime LeaveExpirationDate { get; }
    }
}
