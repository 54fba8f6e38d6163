/*
 * Returns fixed English display texts for the EndOf members plus Never and Instantly. None, Tarif,
 * YearEnd and the other options outside the months have no text here. Each property is
 * expression-bodied and returns the same literal on every call.
 */
namespace TellaLin.Enums.Users
{
    /// <summary>
    /// Display texts of LeaveExpiration (no translated resources ship).
    /// </summary>
    public static class LeaveExpirationRes
    {
        public static string EndOfJanuary => "End of January";
        public static string EndOfFebruary => "End of February";
        public static string EndOfMarch => "End of March";
        public static string EndOfApril => "End of April";
        public static string EndOfMay => "End of May";
        public static string EndOfJune => "End of June";
        public static string EndOfJuly => "End of July";
        public static string EndOfAugust => "End of August";
        public static string EndOfSeptember => "End of September";
        public static string EndOfOctober => "End of October";
        public static string EndOfNovember => "End of November";
        public static string EndOfDecember => "End of December";
        public static string Never => "Never";
        public static string Instantly => "Instantly";
        /// <summary>Month entry; {0} is the month name.</summary>
        public static string Item => "End of {0}";
    }
}
