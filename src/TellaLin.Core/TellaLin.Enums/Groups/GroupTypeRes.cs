namespace TellaLin.Enums.Groups
{
    /// <summary>
    /// Display texts of GroupType (no translated resources ship; the texts are the member names).
    /// </summary>
    public static class GroupTypeRes
    {
        public static string Undefined => "Undefined";
        public static string Team => "Team";
        public static string Department => "Department";
        public static string Branch => "Branch";
        public static string Organization => "Organization";
    }
}
