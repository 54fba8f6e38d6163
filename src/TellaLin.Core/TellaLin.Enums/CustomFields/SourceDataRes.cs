namespace TellaLin.Enums.CustomFields
{
    /// <summary>
    /// Display texts of SourceData (no translated resources ship; the texts are the member names).
    /// </summary>
    public static class SourceDataRes
    {
        public static string Employee => "Employee";
        public static string Project => "Project";
        public static string Task => "Task";
        public static string Customer => "Customer";
        public static string ActiveTimeEntry => "Active Time Entry";
        public static string TimeEntry => "Time Entry";
        public static string Team => "Team";
        public static string Department => "Department";
        public static string Branch => "Branch";
        public static string MonthlySummary => "Monthly Summary";
        public static string Organization => "Organization";
    }
}
