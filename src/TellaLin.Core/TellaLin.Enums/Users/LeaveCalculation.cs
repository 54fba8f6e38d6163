namespace TellaLin.Enums.Users
{
    /// <summary>
    /// Members as the callers name them; leave in hours is Hours to the yearly summary and the analysis (034, 035),
    /// PerHour to the user profile editor (035), one member (Hours, 3, the LEAVE_CALCULATION columns' default).
    /// The numbers are stored: Worktime keeps its 6 (031's summary calculation reads it from stored rows).
    /// </summary>
    public enum LeaveCalculation
    {
        ByRosterDay,
        CountCalendaryDays,
        Days,
        Hours,
        Inactive,
        Worktime = 6,
        PerHour = Hours
    }
}
