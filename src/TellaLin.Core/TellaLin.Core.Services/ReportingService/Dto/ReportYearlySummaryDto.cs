/*
 * Carries one user's yearly leave and sickness figures for reporting. Most leave values have an
 * AsDays form and are split into the whole year, the part until expiration and the new period,
 * next to remaining and converted leave. It also carries the leave calculation, carry-forward and
 * expiration rules in force and the summary's start and end dates. User is a nested ReportUserDto,
 * so serializing a summary also serializes that user.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Enums.Users;

namespace TellaLin.Core.Services.ReportingService.Dto
{
    [Serializable]
    [DataContract]
    public class ReportYearlySummaryDto : ReportAuditEntityDto, IReportYearlySummary
    {
        /// <summary>
        /// AdditionalLeave is nullable, but AdditionalLeaveAsDays is not. A missing value arrives
        /// as null here and as 0 in its day form, so consumers should not read the two as matching.
        /// </summary>
        [DataMember]
        public double? AdditionalLeave { get; set; }

        [DataMember]
        public double AdditionalLeaveAsDays { get; set; }

        [DataMember]
        public double? AnnualLeave { get; set; }

        [DataMember]
        public double AnnualLeaveAsDays { get; set; }

        [DataMember]
        public double? ConvertedLeave { get; set; }

        /// <summary>
        /// Unlike the other AsDays members, ConvertedLeaveAsDays is nullable, so it can be null
        /// independently of ConvertedLeave.
        /// </summary>
        [DataMember]
        public double? ConvertedLeaveAsDays { get; set; }

        [DataMember]
        public double ConvertedReducedLeaveAsDaysUntilExpiration { get; set; }

        [DataMember]
        public double? ConvertedReducedLeaveUntilExpiration { get; set; }

        [DataMember]
        public double? DefaultAnnualLeave { get; set; }

        [DataMember]
        public double DefaultAnnualLeaveAsDays { get; set; }

        [DataMember]
        public DateTime EndOfYearlySummary { get; set; }

        [DataMember]
        public double LeaveAsDaysInYear { get; set; }

        [DataMember]
        public double LeaveAsDaysInYearNewPeriod { get; set; }

        [DataMember]
        public double LeaveAsDaysInYearUntilExpiration { get; set; }

        /// <summary>
        /// Enums travel by member name under a data contract, so a value the receiving side's enum
        /// lacks cannot be deserialized.
        /// </summary>
        [DataMember]
        public LeaveCalculation LeaveCalculation { get; set; }

        [DataMember]
        public LeaveCarryForward LeaveCarryForward { get; set; }

        [DataMember]
        public LeaveExpiration LeaveExpiration { get; set; }

        [DataMember]
        public DateTime LeaveExpirationDate { get; set; }

        [DataMember]
        public double LeaveInYear { get; set; }

        [DataMember]
        public double LeaveInYearNewPeriod { get; set; }

        [DataMember]
        public double LeaveInYearUntilExpiration { get; set; }

        [DataMember]
        public double LeavePerDay { get; set; }

        [DataMember]
        public double RemainingLeaveAsDaysNewPeriod { get; set; }

        [DataMember]
        public double RemainingLeaveAsDaysUntilExpiration { get; set; }

        [DataMember]
        public double? RemainingLeaveNewPeriod { get; set; }

        [DataMember]
        public double? RemainingLeaveUntilExpiration { get; set; }

        [DataMember]
        public double SickAsDaysInYear { get; set; }

        [DataMember]
        public double SickCompleteAsDaysInYear { get; set; }

        [DataMember]
        public double SickNotPaidAsDaysInYear { get; set; }

        [DataMember]
        public DateTime StartOfYearlySummary { get; set; }

        [DataMember]
        public ReportUserDto User { get; set; }

        [DataMember]
        public int Year { get; set; }

        /// <summary>
        /// YearlySummaryStaticsId does not share a name with StaticsId in YearlySummarySaveDto, so
        /// a name-based mapping between those types will not pair them.
        /// </summary>
        [DataMember]
        public Guid YearlySummaryStaticsId { get; set; }
    }
}
