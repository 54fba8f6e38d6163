/*
 * Holds the settings of one user's month that SaveMonthlySummary accepts. These are country and
 * region, the month's Date, overtime limits, start and cut mode, paid and decreased paid time, and
 * missing-hour compensation. They also include the minus-account exception, wage payment and work
 * contract. MonthlySummaryDto derives from this type, so every member here also appears in loaded
 * summaries, and renaming one changes both contracts.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Core.Services.HolidayService.Dto;
using TellaLin.Enums.Users;

namespace TellaLin.Core.Services.SummaryService.Dto
{
    [Serializable]
    [DataContract]
    public class MonthlySummarySaveDto : EntityDto
    {
        [DataMember]
        public CountryDto Country { get; set; }

        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public double DecreasePaidTime { get; set; }

        [DataMember]
        public bool ExceptionForMinusWorkingTimeAccount { get; set; }

        [DataMember]
        public bool IsOvertimeAboveLimitPaid { get; set; }

        [DataMember]
        public double LowerOvertimeLimit { get; set; }

        /// <summary>
        /// MaxPaidTime and PaidTime are nullable, while PaidOvertime, MaximumOvertime and
        /// LowerOvertimeLimit are not. Only the first two can express an absent value apart from 0.
        /// </summary>
        [DataMember]
        public double? MaxPaidTime { get; set; }

        [DataMember]
        public double MaximumOvertime { get; set; }

        [DataMember]
        public double MissingHourCompensation { get; set; }

        [DataMember]
        public OvertimeCutMode OvertimeCutMode { get; set; }

        [DataMember]
        public double OvertimeStartsAt { get; set; }

        [DataMember]
        public double PaidOvertime { get; set; }

        [DataMember]
        public double? PaidTime { get; set; }

        [DataMember]
        public RegionDto Region { get; set; }

        [DataMember]
        public WagePayment WagePayment { get; set; }

        [DataMember]
        public WorkContract WorkContract { get; set; }
    }
}
