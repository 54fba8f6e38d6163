namespace TellaLin.Enums.TimeEntries
{
    /// <summary>
    /// Members as the callers name them.
    /// </summary>
    public enum TimeOfDay
    {
        Any,
        Evening,
        Late,
        Midday,
        Midnight,
        Morning,
        TotalHours
    }
}
