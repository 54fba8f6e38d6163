/*
 * Each property returns a fixed English string literal, so these texts stay the same whatever the
 * current culture.
 */
namespace TellaLin.Enums.Users
{
    /// <summary>
    /// Display texts of WagePayment (no translated resources ship).
    /// </summary>
    public static class WagePaymentRes
    {
        public static string BasedOnWorkingTimeModel => "Based on working time model";
        public static string BasedOnFixedQuotaOfHours => "Based on fixed quota of hours";
        /// <summary>
        /// Same wording as the text above, with "until limit" appended.
        /// </summary>
        public static string BasedOnFixedQuotaOfHoursUntilLimit => "Based on fixed quota of hours until limit";
        public static string BasedOnMaxQuotaOfHours => "Based on max quota of hours";
    }
}
