namespace TellaLin.Datafox.DataAccessLayer.Database
{
    /// <summary>
    /// Kind of a terminal booking (the device's "state" field).
    /// </summary>
    public enum TimeEntryUsage
    {
        None = 0,
        ChkIn = 1,
        ChkOut = 2,
        Entrance = 3,
        Attendance = 4,
        Temperature = 5
    }
}
