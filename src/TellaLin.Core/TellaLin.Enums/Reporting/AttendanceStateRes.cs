namespace TellaLin.Enums.Reporting
{
    /// <summary>
    /// Display texts of AttendanceState (no translated resources ship; the texts are the member names).
    /// </summary>
    public static class AttendanceStateRes
    {
        public static string Undefined => "Undefined";
        public static string Green => "Green";
        public static string Blue => "Blue";
        public static string Black => "Black";
        public static string Gray => "Gray";
        public static string Yellow => "Yellow";
        public static string Red => "Red";
    }
}
