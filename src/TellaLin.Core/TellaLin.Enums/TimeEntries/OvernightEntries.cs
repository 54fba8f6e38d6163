namespace TellaLin.Enums.TimeEntries
{
    /// <summary>
    /// Members as the callers name them.
    /// </summary>
    public enum OvernightEntries
    {
        Both,
        ByTimePeriod,
        Merge,
        Split,
        Yes
    }
}
