namespace TellaLin.Enums.TimeEntries
{
    /// <summary>
    /// Display texts of TimeEntryMarkAs (no translated resources ship; the texts are the member names).
    /// </summary>
    public static class TimeEntryMarkAsRes
    {
        public static string Paid => "Paid";
        public static string Important => "Important";
        public static string Onsite => "Onsite";
        public static string NotInvoiced => "Not Invoiced";
    }
}
