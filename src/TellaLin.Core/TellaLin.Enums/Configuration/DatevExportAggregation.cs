namespace TellaLin.Enums.Configuration
{
    /// <summary>
    /// Specifies how DATEV exports aggregate durations.
    /// </summary>
    public enum DatevExportAggregation
    {
        /// <summary>
        /// Aggregate all durations per user.
        /// </summary>
        AggregateByUser = 0,

        /// <summary>
        /// Aggregate all durations per user and per day.
        /// </summary>
        AggregateByDayAndUser = 1
    }
}
