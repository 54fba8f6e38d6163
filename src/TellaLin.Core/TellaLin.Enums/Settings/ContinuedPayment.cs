namespace TellaLin.Enums.Settings
{
    /// <summary>
    /// Members as the callers name them.
    /// </summary>
    public enum ContinuedPayment
    {
        ContinuedPayment,
        Disabled,
        ReferenceTimeReport,
        ReferenceTimeReport6MonthAverage,
        RegularHours,
        SixMonthAverage,
        ThreeMonthAverage
    }
}
