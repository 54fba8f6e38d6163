namespace TellaLin.Enums.Settings
{
    /// <summary>
    /// How overtime is surcharged: not at all, after the working-time model's scheduled time, or
    /// after a specified point. The callers use several names for each of the three modes.
    /// </summary>
    public enum OvertimeSurcharge
    {
        No,
        AfterScheduledWorktime,
        AfterSpecifiedPoint,

        Disabled = No,
        NotSurcharged = No,
        SurchargedAfterWorkingTimeModel = AfterScheduledWorktime,
        NormalPlusOvertime = AfterScheduledWorktime,
        FromNormal = AfterScheduledWorktime,
        FromWage = AfterScheduledWorktime,
        SurchargedAfterDefinedTime = AfterSpecifiedPoint,
        StartAfter = AfterSpecifiedPoint,
        NormalPlusOvertimeAndSpareTime = AfterSpecifiedPoint
    }
}
