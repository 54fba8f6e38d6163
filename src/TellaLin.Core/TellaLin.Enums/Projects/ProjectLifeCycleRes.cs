namespace TellaLin.Enums.Projects
{
    /// <summary>
    /// Display texts of ProjectLifeCycle (no translated resources ship; the texts are the member names).
    /// </summary>
    public static class ProjectLifeCycleRes
    {
        public static string Undefined => "Undefined";
        public static string Planning => "Planning";
        public static string Active => "Active";
        public static string Done => "Done";
        public static string Deleted => "Deleted";
    }
}
