namespace TellaLin.Enums.Users
{
    /// <summary>
    /// Display texts of LeaveCalculation (no translated resources ship; the texts are the member names).
    /// </summary>
    public static class LeaveCalculationRes
    {
        public static string Days => "Days";
        public static string Hours => "Hours";
    }
}
