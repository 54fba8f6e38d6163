namespace TellaLin.Enums.Projects
{
    /// <summary>
    /// Display texts of ProjectAvailability (no translated resources ship).
    /// </summary>
    public static class ProjectAvailabilityRes
    {
        public static string AvailableForAll => "Available for all";
        public static string AvailableForSelected => "Available for selected";
        public static string AvailableForNone => "Available for none";
    }
}
