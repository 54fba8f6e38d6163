/*
 * Carries one day's time summary through a data contract. It holds logon and logoff times, work,
 * break, driving and morning and evening surcharge times, and estimated work and paid time. It
 * also holds one value per absence kind (bank holiday, leave, special leave, sick, remote work,
 * taken overtime), most with an AsDays form, plus paid variants of some. It names the project and
 * task and gives the TimeEntryType in Usage. Unlike the report DTOs it derives from EntityDto and
 * nests a full UserProfileDto.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Core.Services.SummaryService.Dto
{
    [Serializable]
    [DataContract]
    public class DailySummaryDto : EntityDto
    {
        [DataMember]
        public double BankHoliday { get; set; }

        [DataMember]
        public double BankHolidayAsDays { get; set; }

        [DataMember]
        public double Breaktime { get; set; }

        /// <summary>
        /// Date is not nullable and reads DateTime.MinValue when unset.
        /// </summary>
        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public double DrivingTime { get; set; }

        [DataMember]
        public double DurationAsDays { get; set; }

        [DataMember]
        public double EstimatedPaidtime { get; set; }

        [DataMember]
        public double EstimatedWorktime { get; set; }

        [DataMember]
        public double EveningSurchargeTime { get; set; }

        [DataMember]
        public double Leave { get; set; }

        [DataMember]
        public double LeaveAsDays { get; set; }

        /// <summary>
        /// LogoffTime and LogonTime are nullable, so a day without either carries null.
        /// </summary>
        [DataMember]
        public DateTime? LogoffTime { get; set; }

        [DataMember]
        public DateTime? LogonTime { get; set; }

        [DataMember]
        public double MorningSurchargeTime { get; set; }

        [DataMember]
        public double Overtime { get; set; }

        [DataMember]
        public double PaidBankHoliday { get; set; }

        [DataMember]
        public double PaidLeave { get; set; }

        [DataMember]
        public double PaidSick { get; set; }

        [DataMember]
        public string ProjectName { get; set; }

        [DataMember]
        public double RemoteWork { get; set; }

        [DataMember]
        public double RemoteWorkAsDays { get; set; }

        [DataMember]
        public double ShortTimeWork { get; set; }

        [DataMember]
        public double Sick { get; set; }

        [DataMember]
        public double SickAsDays { get; set; }

        [DataMember]
        public double SpecialLeave { get; set; }

        [DataMember]
        public double SpecialLeaveAsDays { get; set; }

        [DataMember]
        public double TakenOvertime { get; set; }

        [DataMember]
        public double TakenOvertimeAsDays { get; set; }

        [DataMember]
        public string TaskName { get; set; }

        [DataMember]
        public TimeEntryType Usage { get; set; }

        /// <summary>
        /// The whole user profile is nested, so each serialized day repeats that user's profile
        /// data.
        /// </summary>
        [DataMember]
        public UserProfileDto User { get; set; }

        [DataMember]
        public double Worktime { get; set; }

        [DataMember]
        public double WorktimeAsDays { get; set; }
    }
}
