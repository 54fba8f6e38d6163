/*
 * Bit flags of surcharge payment options that combine with |. Nothing is 0, each option is one bit
 * from 1 to 256, and the abbreviated names alias the first four bits.
 */
namespace TellaLin.Enums.Settings
{
    [System.Flags]
    public enum SurchargePayment
    {
        Nothing = 0, Total = 1, PublicHolidayOverwritesSaturdaySunday = 2, NightShiftOverwritesOtherSurcharges = 4,
        NightShiftPaymentStart2HoursDelay = 8, NoExtraDay = 16, NoWorkTimeDuringBreak = 32, NoSeventyFiveOnPublicHoliday = 64,
        NoSeventyFiveMinimum = 128, AfterDayPartCalculation = 256,
        SurchargeTotalWorkingTime = Total, PHOverwritesSS = PublicHolidayOverwritesSaturdaySunday,
        NSOverwritesOther = NightShiftOverwritesOtherSurcharges, NSPaymentStart2HoursDelay = NightShiftPaymentStart2HoursDelay
    }
}
