namespace TellaLin.Enums.Settings
{
    /// <summary>
    /// Members as the callers name them.
    /// </summary>
    public enum OvertimeSurcharge
    {
        AfterScheduledWorktime,
        AfterSpecifiedPoint,
        Disabled,
        FromNormal,
        FromWage,
        No,
        NormalPlusOvertime,
        NormalPlusOvertimeAndSpareTime,
        NotSurcharged,
        StartAfter,
        SurchargedAfterDefinedTime,
        SurchargedAfterWorkingTimeModel
    }
}
