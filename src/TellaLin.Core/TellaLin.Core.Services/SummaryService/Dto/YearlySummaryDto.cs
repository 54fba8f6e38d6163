/*
 * Extends YearlySummarySaveDto with the computed leave and sickness figures of one user's year.
 * These are leave totals for the year, until expiration and for the new period, remaining,
 * additional and converted leave, and sick days by kind. They also include a previous leave
 * calculation and per-day rate, the summary's start, end and leave expiration dates, and a Locked
 * flag. It nests the user's profile, and SaveYearlySummary returns this type for the save type it
 * accepts.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Enums.Users;

namespace TellaLin.Core.Services.SummaryService.Dto
{
    [Serializable]
    [DataContract]
    public class YearlySummaryDto : YearlySummarySaveDto
    {
        [DataMember]
        public double? AdditionalLeave { get; set; }

        [DataMember]
        public double AdditionalLeaveAsDays { get; set; }
        [DataMember]
        public DateTime EndDate { get; set; }

        [DataMember]
        public double LeaveAsDaysInYear { get; set; }

        [DataMember]
        public double LeaveAsDaysInYearNewPeriod { get; set; }

        [DataMember]
        public double LeaveAsDaysInYearUntilExpiration { get; set; }
        [DataMember]
        public DateTime LeaveExpirationDate { get; set; }

        [DataMember]
        public double LeaveInYear { get; set; }

        [DataMember]
        public double LeaveInYearNewPeriod { get; set; }

        [DataMember]
        public double LeaveInYearUntilExpiration { get; set; }
        [DataMember]
        public bool Locked { get; set; }

        /// <summary>
        /// PreviousLeaveCalculation and PreviousLeavePerDay sit beside the base type's
        /// LeaveCalculation and LeavePerDay, so one object holds two values of each.
        /// </summary>
        [DataMember]
        public LeaveCalculation PreviousLeaveCalculation { get; set; }

        [DataMember]
        public double PreviousLeavePerDay { get; set; }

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
        public DateTime StartDate { get; set; }

        [DataMember]
        public UserProfileDto User { get; set; }
        /// <summary>
        /// ConvertedLeave is a plain double here but nullable in ReportYearlySummaryDto, and
        /// ConvertedLeaveDays is named differently from ConvertedLeaveAsDays there. A null on the
        /// report side has no direct counterpart here.
        /// </summary>
        [DataMember]
        public double ConvertedLeave { get; set; }

        [DataMember]
        public double ConvertedLeaveDays { get; set; }
        [DataMember]
        public double ConvertedReducedLeaveAsDaysUntilExpiration { get; set; }

        [DataMember]
        public double? ConvertedReducedLeaveUntilExpiration { get; set; }
    }
}
