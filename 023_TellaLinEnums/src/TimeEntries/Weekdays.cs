namespace TellaLin.Enums.TimeEntries
{
    /// <summary>
    /// Members as the callers name them.
    /// </summary>
    [System.Flags]
    public enum Weekdays
    {
        None = 0,
        Monday = 1,
        Tuesday = 2,
        Wednesday = 4,
        Thursday = 8,
        Friday = 16,
        All = 31
    }
}
