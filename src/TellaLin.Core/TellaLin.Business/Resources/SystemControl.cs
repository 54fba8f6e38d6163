namespace TellaLin.Business.Resources
{
    /// <summary>
    /// Names of the fields an entry on the system control project may not carry (stands for the
    /// .resx-backed strings class).
    /// </summary>
    public class SystemControl
    {
        internal SystemControl()
        {
        }

        public static string Start => "Beginn";

        public static string End => "Ende";

        public static string Break => "Pause";

        public static string Customer => "Kunde";
    }
}
