/*
 * Serializable calculation settings covering how leave, sickness and bank holidays are paid, night
 * shift and Saturday split times, and overtime surcharges with optional start values. It also
 * covers overnight entry handling, day-part rounding and booking restrictions.
 */
using System;
using TellaLin.Enums.Settings;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Dao.Settings
{
    [Serializable]
    public class CalculationInternalsStub : ICalculationInternals
    {
        public ContinuedPayment LeavePayoutCalculation { get; set; }
        public ContinuedPayment SickPayoutCalculation { get; set; }
        public ContinuedPayment BankHolidayPayoutCalculation { get; set; }
        public bool ProhibitPaymentBelowRegularTime { get; set; }
        public bool IsDataPreview { get; set; }
        /// <summary>
        /// Night shift has one start but two end times. These four times share their names with
        /// GlobalSalaryExportStub, and in MergedSalaryExportStub each maps to a single property.
        /// </summary>
        public TimeSpan NightShiftStartTime { get; set; }
        public TimeSpan NightShiftEndTime1 { get; set; }
        public TimeSpan NightShiftEndTime2 { get; set; }
        public DateTime? OverbookingIsAllowedSince { get; set; }
        public TimeSpan SaturdaySplitTime { get; set; }
        public OvertimeSurcharge DailyOvertimeSurcharge { get; set; }
        /// <summary>
        /// The surcharge start values are nullable doubles, so each can stay unset while its
        /// OvertimeSurcharge is chosen.
        /// </summary>
        public double? DailyOvertimeSurchargeStart { get; set; }
        public OvertimeSurcharge MonthlyOvertimeSurcharge { get; set; }
        public double? MonthlyOvertimeSurchargeStart { get; set; }
        public OvernightEntries OvernightEntries { get; set; }
        public SurchargePayment SurchargePayment { get; set; }
        public bool IsDayPartRounded { get; set; }
        public double PeriodForSeparatingDays { get; set; }
        public bool UserCanNotBookOnPlannedAbsence { get; set; }
        public bool UserCanOnlyBookInBetweenJoiningAndLeaving { get; set; }
        public bool UserCanOnlyBookOnRegularWorkdays { get; set; }
    }
}
