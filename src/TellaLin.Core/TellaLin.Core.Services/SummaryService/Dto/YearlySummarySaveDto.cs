/*
 * Holds the settings of a user's year that SaveYearlySummary accepts. These are the year, annual
 * and default leave with day forms, leave per day, the leave calculation, carry-forward and
 * expiration rules, and StaticsId. YearlySummaryDto derives from this type, so changes here also
 * alter the loaded form.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Enums.Users;

namespace TellaLin.Core.Services.SummaryService.Dto
{
    [Serializable]
    [DataContract]
    public class YearlySummarySaveDto : EntityDto
    {
        /// <summary>
        /// AnnualLeave is nullable but AnnualLeaveAsDays is not, so an absent value and its day
        /// form can disagree.
        /// </summary>
        [DataMember]
        public double? AnnualLeave { get; set; }

        [DataMember]
        public double AnnualLeaveAsDays { get; set; }

        [DataMember]
        public LeaveCalculation LeaveCalculation { get; set; }

        [DataMember]
        public LeaveCarryForward LeaveCarryForward { get; set; }

        [DataMember]
        public LeaveExpiration LeaveExpiration { get; set; }

        [DataMember]
        public double LeavePerDay { get; set; }

        [DataMember]
        public int Year { get; set; }

        [DataMember]
        public Guid StaticsId { get; set; }

        [DataMember]
        public double DefaultAnnualLeaveAsDays { get; set; }

        /// <summary>
        /// DefaultAnnualLeave follows the same pattern: it is nullable while
        /// DefaultAnnualLeaveAsDays is not.
        /// </summary>
        [DataMember]
        public double? DefaultAnnualLeave { get; set; }
    }
}
