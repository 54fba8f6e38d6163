namespace TellaLin.Wpf.Extensions.Resources
{
    /// <summary>
    /// Texts of the extension library (stands for the .resx-backed strings class).
    /// </summary>
    public class CoreStrings
    {
        internal CoreStrings()
        {
        }

        public static string Yes => "Ja";

        public static string No => "Nein";

        public static string Time_Empty => "--:--";

        public static string Time_LessZero => "< 0";

        public static string Time_Less => "< 1m";

        public static string Shortcut_Hours => "h";

        public static string Shortcut_Minutes => "m";

        public static string SecurityQuestion => "Sicherheitsabfrage";

        /// <summary>Format string, {0} is the name of the field.</summary>
        public static string MandatoryField => "{0} ist ein Pflichtfeld.";
    }
}
