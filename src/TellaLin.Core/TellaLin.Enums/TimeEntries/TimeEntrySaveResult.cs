namespace TellaLin.Enums.TimeEntries
{
    /// <summary>
    /// Members as the callers name them.
    /// </summary>
    public enum TimeEntrySaveResult
    {
        Deleted,
        EnteredBackDate,
        Error,
        NoneSaved,
        Saved,
        Success = Saved,
        Valid
    }
}
