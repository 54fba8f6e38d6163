namespace TellaLin.Enums.Users
{
    /// <summary>
    /// Members as the callers name them.
    /// </summary>
    public enum LeaveCalculation
    {
        ByRosterDay,
        CountCalendaryDays,
        Days,
        Hours,
        Inactive,
        PerHour,
        Worktime
    }
}
