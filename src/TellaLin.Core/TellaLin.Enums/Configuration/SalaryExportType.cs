namespace TellaLin.Enums.Configuration
{
    /// <summary>
    /// Members as the callers name them.
    /// </summary>
    public enum SalaryExportType
    {
        AfterCalculation,
        CurrentMonthPreview,
        FloatingPayout,
        PreviousMonthCorrection,
        SimplePayout,
        SingleAttendanceInfoFile,
        Stamp,
        SubsequentPayout,
        Tellalin,
        TellalinWe
    }
}
