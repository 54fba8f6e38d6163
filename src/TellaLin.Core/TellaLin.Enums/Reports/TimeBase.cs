namespace TellaLin.Enums.Reports
{
    public enum TimeBase
    {

        /// <summary>
        /// Zero means not set. The periods run from Daily = 1 to YearToDate = 5.
        /// </summary>
        Undefined,

        // Daily
        Daily,

        // Weekly
        Weekly,

        // Monthly
        Monthly,

        // Yearly
        Yearly,

        // Acummulative year to date
        YearToDate,
        Day = Daily, Week = Weekly, Month = Monthly

    }

}
