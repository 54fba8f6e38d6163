/*
 * Returns fixed English display texts, one for each BeginOf member plus Never. Other
 * LeaveCarryForward members, such as Complete, LapseAll or WholeLeave, have no text here. Every
 * property is expression-bodied, so each call returns the same literal.
 */
namespace TellaLin.Enums.Users
{
    /// <summary>
    /// Display texts of LeaveCarryForward (no translated resources ship).
    /// </summary>
    public static class LeaveCarryForwardRes
    {
        public static string BeginOfJanuary => "Beginning of January";
        public static string BeginOfFebruary => "Beginning of February";
        public static string BeginOfMarch => "Beginning of March";
        public static string BeginOfApril => "Beginning of April";
        public static string BeginOfMay => "Beginning of May";
        public static string BeginOfJune => "Beginning of June";
        public static string BeginOfJuly => "Beginning of July";
        public static string BeginOfAugust => "Beginning of August";
        public static string BeginOfSeptember => "Beginning of September";
        public static string BeginOfOctober => "Beginning of October";
        public static string BeginOfNovember => "Beginning of November";
        public static string BeginOfDecember => "Beginning of December";
        public static string Never => "Never";
        /// <summary>Month entry; {0} is the month name.</summary>
        public static string Item => "Beginning of {0}";
    }
}
