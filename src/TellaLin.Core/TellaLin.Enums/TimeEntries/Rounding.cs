namespace TellaLin.Enums.TimeEntries
{
    /// <summary>
    ///     How the times of a project are rounded. The first four names are those of the sync
    ///     service; the others are the names callers use for the same values.
    /// </summary>
    public enum Rounding
    {
        NotRounded = 0,
        Rounded = 1,
        RoundUp = 2,
        RoundDown = 3,
        NoRounding = NotRounded,
        None = NotRounded,
        RoundingUp = RoundUp,
        RoundingDown = RoundDown,
        AwayFromZero = Rounded,
        Time = Rounded
    }
}
