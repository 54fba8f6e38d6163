namespace TellaLin.Enums.Users
{
    /// <summary>
    /// Members as the callers name them.
    /// </summary>
    public enum TimeFrameFiltering
    {
        Undefined,
        All,
        Custom,
        Free,
        FromStartReportingToEndReporting,
        MonthActive,
        NoFiltering,
        Normal,
        Now,
        TimeFrameAsMonth,
        TimeLimit,
        Id = All
    }
}
