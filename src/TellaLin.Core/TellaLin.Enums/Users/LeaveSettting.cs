namespace TellaLin.Enums.Users
{
    /// <summary>
    /// Members as the callers name them.
    /// </summary>
    public enum LeaveSettting
    {
        Default,
        AdditionalLeave,
        Available,
        Custom,
        ManualInput,
        None,
        Option1,
        Option2,
        TabulaRasa,
        Undefined,
        UseRemaining
    }
}
