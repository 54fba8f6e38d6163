using System;
using TellaLin.Enums.Settings;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Dao.Settings
{
  /// <summary>
  /// Interface for CalculationInternals
  /// </summary>
  public interface ICalculationInternals
  {
    /// <summary>
    /// How holiday will be calculated and paid
    /// </summary>
    ContinuedPayment LeavePayoutCalculation { get; set; }

    /// <summary>
    /// How sick will be calculated and paid
    /// </summary>
    ContinuedPayment SickPayoutCalculation { get; set; }

    /// <summary>
    /// How official bank holiday will be calculated and paid
    /// </summary>
    ContinuedPayment BankHolidayPayoutCalculation { get; set; }

    /// <summary>
    /// No payment below regular worktime
    /// </summary>
    bool ProhibitPaymentBelowRegularTime { get; set; }

    /// <summary>
    /// Do not save values (mock data)
    /// </summary>
    bool IsDataPreview { get; set; }

    /// <summary>
    /// Time when night shift starts
    /// </summary>
    TimeSpan NightShiftStartTime { get; set; }

    /// <summary>
    /// Time when the first part (day) ends and the second part (night shift) starts
    /// </summary>
    TimeSpan NightShiftEndTime1 { get; set; }

    /// <summary>
    /// Time when the night shift ends
    /// </summary>
    TimeSpan NightShiftEndTime2 { get; set; }

    /// <summary>
    /// Date since when overbooking is allowed
    /// </summary>
    DateTime? OverbookingIsAllowedSince { get; set; }

    /// <summary>
    /// On saturday, split the time if between those times worked
    /// </summary>
    TimeSpan SaturdaySplitTime { get; set; }

    /// <summary>
    /// Calculate surcharge for overtime daily based
    /// </summary>
    OvertimeSurcharge DailyOvertimeSurcharge { get; set; }

    /// <summary>
    /// Calculate daily overtime in regards to this number
    /// </summary>
    double? DailyOvertimeSurchargeStart { get; set; }

    /// <summary>
    /// Calculate surcharge for overtime monthly based
    /// </summary>
    OvertimeSurcharge MonthlyOvertimeSurcharge { get; set; }

    /// <summary>
    /// Calculate monthly overtime in regards to this number
    /// </summary>
    double? MonthlyOvertimeSurchargeStart { get; set; }

    /// <summary>
    /// How overnight entries are handled
    /// </summary>
    OvernightEntries OvernightEntries { get; set; }

    /// <summary>
    /// How surcharges are paid
    /// </summary>
    SurchargePayment SurchargePayment { get; set; }
    bool IsDayPartRounded { get; set; }
    double PeriodForSeparatingDays { get; set; }
    bool UserCanNotBookOnPlannedAbsence { get; set; }
    bool UserCanOnlyBookInBetweenJoiningAndLeaving { get; set; }
    bool UserCanOnlyBookOnRegularWorkdays { get; set; }
  }
}
