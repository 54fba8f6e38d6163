/*
 * Summarizes one user's time account, in the form LoadTimeAccounts returns it. It covers annual,
 * converted and default leave with day forms, planned and unplanned leave in the year, and sick
 * days for the year and until today. It also holds overtime until today, weekly working time, the
 * work contract, worktime in the month and a TimeCutAnalyse rating.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Enums.Users;

namespace TellaLin.Core.Services.SummaryService.Dto
{
    [Serializable]
    [DataContract]
    public class TimeAccountDto
    {
        [DataMember]
        public double? AnnualLeave { get; set; }

        /// <summary>
        /// AnnualLeaveDays differs in name from AnnualLeaveAsDays in the yearly DTOs, so a
        /// name-based mapping will not pair them.
        /// </summary>
        [DataMember]
        public double? AnnualLeaveDays { get; set; }

        [DataMember]
        public double? ConvertedLeave { get; set; }

        [DataMember]
        public double? ConvertedLeaveAsDays { get; set; }

        [DataMember]
        public double? DefaultAnnualLeave { get; set; }

        [DataMember]
        public double DefaultAnnualLeaveAsDays { get; set; }

        [DataMember]
        public LeaveCalculation LeaveCalculation { get; set; }

        [DataMember]
        public double PlannedLeaveDaysInYear { get; set; }

        [DataMember]
        public double PlannedLeaveInYear { get; set; }

        [DataMember]
        public double SickDaysInYear { get; set; }

        [DataMember]
        public double SickDaysInYearUntilToday { get; set; }

        /// <summary>
        /// When unset, TimeCutAnalyse defaults to its first member, Undefined.
        /// </summary>
        [DataMember]
        public TimeCutAnalyse TimeCutAnalyse { get; set; }

        [DataMember]
        public double? TotalOvertimeUntilToday { get; set; }

        [DataMember]
        public double? UnplannedLeaveDaysInYear { get; set; }

        [DataMember]
        public double? UnplannedLeaveInYear { get; set; }

        [DataMember]
        public UserProfileDto User { get; set; }

        [DataMember]
        public double? WeeklyWorkingTime { get; set; }

        [DataMember]
        public WorkContract WorkContract { get; set; }

        [DataMember]
        public double WorktimeInMonth { get; set; }
    }
}
