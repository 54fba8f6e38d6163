using TellaLin.Enums.TimeEntries;
using System;
using System.Runtime.Serialization;
using TellaLin.Enums.Settings;

namespace TellaLin.Core.Services.ConfigurationService.Dto
{
    /// <summary>
    /// Company-wide rules for time and payroll calculation.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CalculationInternalsDto
    {
        /// <summary>
        ///     Indicates if zero days or full leave days are paid.
        ///     So if an employee miss 1 days of 3 days, is he paid with 0 days or 3 days.
        /// </summary>
        [DataMember]
        public ContinuedPayment LeavePayoutCalculation { get; set; }

        /// <summary>
        /// Same choice as LeavePayoutCalculation, applied to sick days.
        /// </summary>
        [DataMember(Order = 400)]
        public ContinuedPayment SickPayoutCalculation { get; set; }

        /// <summary>
        /// Same choice as LeavePayoutCalculation, applied to bank holidays.
        /// </summary>
        [DataMember(Order = 400)]
        public ContinuedPayment BankHolidayPayoutCalculation { get; set; }

        /// <summary>
        /// Members with an Order come after this one and the other unordered members, ascending by
        /// Order, then by name within equal Orders.
        /// </summary>
        [DataMember]
        public bool IsDataPreview { get; set; }


        /// <summary>
        /// Start of night shift time frame
        /// </summary>
        [DataMember(Order = 2)]
        public TimeSpan NightShiftStartTime { get; set; }

        /// <summary>
        /// End time of the night shift for time before midnight.
        /// If one value equal to zero then it's invalid.
        /// </summary>
        [DataMember(Order = 2)]
        public TimeSpan NightShiftEndTime1 { get; set; }

        /// <summary>
        /// End time of the night shift for time after midnight.
        /// If one value equal to zero then it's invalid.
        /// </summary>
        [DataMember(Order = 2)]
        public TimeSpan NightShiftEndTime2 { get; set; }

        /// <summary>
        ///     Indicates how far overbooking is allowed in the past
        /// </summary>
        /// <value>
        /// Null on the server means no restriction and on the client this is invalid,
        /// because to set the date overbooking have to be allowed
        /// </value>
        [DataMember(Order = 3)]
        public DateTime? OverbookingIsAllowedSince { get; set; }

        /// <summary>
        /// Start of the saturday split time.
        /// If it has DateTime.MinValue or the same value as Night Shift start time then it's inactive.
        /// </summary>
        [DataMember(Order = 4)]
        public TimeSpan SaturdaySplitTime { get; set; }

        /// <summary>
        /// Time from which overtime can be splited by day overtime. Unit is number, expressed as hours.
        /// </summary>
        [DataMember(Order = 4)]
        public double? DailyOvertimeSurchargeStart { get; set; }

        /// <summary>
        /// Decides how entries crossing midnight are handled.
        /// </summary>
        [DataMember(Order = 400)]
        public OvernightEntries OvernightEntries { get; set; }

        /// <summary>
        /// Together with the members below, these are written after the Order 400 group.
        /// </summary>
        [DataMember(Order = 430)]
        public bool ProhibitPaymentBelowRegularTime { get; set; }

        /// <summary>
        /// Applies from DailyOvertimeSurchargeStart hours of daily overtime.
        /// </summary>
        [DataMember(Order = 430)]
        public OvertimeSurcharge DailyOvertimeSurcharge { get; set; }

        /// <summary>
        /// Time from which overtime can be splited by month overtime. Unit is number, expressed as hours.
        /// </summary>
        [DataMember(Order = 430)]
        public double? MonthlyOvertimeSurchargeStart { get; set; }

        /// <summary>
        /// Applies from MonthlyOvertimeSurchargeStart hours of monthly overtime.
        /// </summary>
        [DataMember(Order = 430)]
        public OvertimeSurcharge MonthlyOvertimeSurcharge { get; set; }

        /// <summary>
        /// Indicates if overtime surcharges are paid immediately or with the next salary calculation.
        /// </summary>
        [DataMember(Order = 461)]
        public SurchargePayment SurchargePayment { get; set; }
        [DataMember]
        public bool IsDayPartRounded { get; set; }

        [DataMember]
        public bool UserCanOnlyBookInBetweenJoiningAndLeaving { get; set; }

        [DataMember]
        public bool UserCanNotBookOnPlannedAbsence { get; set; }

        [DataMember]
        public bool UserCanOnlyBookOnRegularWorkdays { get; set; }
        [DataMember]
        public double PeriodForSeparatingDays { get; set; }
    }
}
