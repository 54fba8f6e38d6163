/*
 * Extends MonthlySummarySaveDto with the computed figures of one user's month, so one object
 * carries the settings a save sends and the results the load operations return. The results are
 * work, break, drive, spare and unpaid time, surcharge times by time of day and by Saturday,
 * Sunday and public holiday, and absence values with AsDays forms. They also include the overtime
 * chain from previous through calculated, taken, paid and total. Overtime values are mostly
 * nullable while time values are not, so an absent overtime arrives as null but an absent time as
 * 0.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Core.Services.HolidayService.Dto;
using TellaLin.Enums.Users;

namespace TellaLin.Core.Services.SummaryService.Dto
{
    [Serializable]
    [DataContract]
    public class MonthlySummaryDto : MonthlySummarySaveDto
    {
        [DataMember]
        public double BankHoliday { get; set; }

        [DataMember]
        public double BankHolidayAsDays { get; set; }

        [DataMember]
        public double Breaktime { get; set; }

        /// <summary>
        /// CalculatedOvertime, Overtime, PreviousOvertime, TakenOvertime and TotalOvertime are each
        /// nullable on their own. Nothing in this type ties the total to the other parts.
        /// </summary>
        [DataMember]
        public double? CalculatedOvertime { get; set; }

        [DataMember]
        public double? ConvertedAnnualLeave { get; set; }

        [DataMember]
        public double? ConvertedAnnualLeaveAsDays { get; set; }
        /// <summary>
        /// CutTime is a plain double like SurchargedOvertime and SurchargedCompleteOvertime, so an
        /// unset value reads 0, the same as a real zero.
        /// </summary>
        [DataMember]
        public double CutTime { get; set; }
        [DataMember]
        public double Drivetime { get; set; }

        [DataMember]
        public double? EndCalcPaidOvertime { get; set; }

        [DataMember]
        public double EstimatedPaidtime { get; set; }

        [DataMember]
        public double EstimatedWorktime { get; set; }

        [DataMember]
        public double EveningSurchargeTime { get; set; }
        [DataMember]
        public bool HasInMonthOvertimeLimit { get; set; }
        /// <summary>
        /// LastCalculationTime is not nullable, so an unset value serializes as DateTime.MinValue.
        /// MonthlySummarySearchDto uses a nullable field of the same name to filter on it.
        /// </summary>
        [DataMember]
        public DateTime LastCalculationTime { get; set; }

        [DataMember]
        public double Leave { get; set; }

        [DataMember]
        public double LeaveAsDays { get; set; }

        /// <summary>
        /// Locked is not part of MonthlySummarySaveDto, the type SaveMonthlySummary accepts, so the
        /// save contract carries no lock flag.
        /// </summary>
        [DataMember]
        public bool Locked { get; set; }
        [DataMember]
        public double MorningSurchargeTime { get; set; }

        [DataMember]
        public double NightSurchargeCoreTime { get; set; }

        [DataMember]
        public double NightSurchargeTime { get; set; }

        [DataMember]
        public double NightSurchargeTimeComplete { get; set; }

        [DataMember]
        public double? Overtime { get; set; }
        [DataMember]
        public double PaidBankHoliday { get; set; }

        [DataMember]
        public double PaidLeave { get; set; }
        [DataMember]
        public double PaidSick { get; set; }
        [DataMember]
        public double? PreviousOvertime { get; set; }

        [DataMember]
        public double PublicHolidayWorkTime { get; set; }
        [DataMember]
        public double RemoteWork { get; set; }

        [DataMember]
        public double RemoteWorkAsDays { get; set; }

        [DataMember]
        public double SaturdayWorkTime { get; set; }

        /// <summary>
        /// SaturdayWorkTimeAm and SaturdayWorkTimePm sit beside SaturdayWorkTime; this type does
        /// not check that the halves add up to it.
        /// </summary>
        [DataMember]
        public double SaturdayWorkTimeAm { get; set; }

        [DataMember]
        public double SaturdayWorkTimePm { get; set; }

        [DataMember]
        public double ShortTimeWork { get; set; }

        [DataMember]
        public double Sick { get; set; }

        [DataMember]
        public double SickAsDays { get; set; }

        [DataMember]
        public double SickComplete { get; set; }

        [DataMember]
        public double SickCompleteAsDays { get; set; }

        [DataMember]
        public double SickNotPaid { get; set; }

        [DataMember]
        public double SickNotPaidAsDays { get; set; }

        [DataMember]
        public double Sparetime { get; set; }

        [DataMember]
        public double SpecialLeave { get; set; }

        [DataMember]
        public double SpecialLeaveAsDays { get; set; }

        [DataMember]
        public double SundayWorkTime { get; set; }

        [DataMember]
        public double SurchargedCompleteOvertime { get; set; }

        [DataMember]
        public double SurchargedOvertime { get; set; }

        [DataMember]
        public double? TakenOvertime { get; set; }

        [DataMember]
        public double? TotalOvertime { get; set; }

        [DataMember]
        public double UnpaidTime { get; set; }

        /// <summary>
        /// Nesting the profile means every serialized month repeats the user's data.
        /// </summary>
        [DataMember]
        public UserProfileDto User { get; set; }
        [DataMember]
        public double? WithinCalcPaidOvertime { get; set; }
        [DataMember]
        public double Worktime { get; set; }

        [DataMember]
        public double WorktimeOffset { get; set; }
    }
}
