namespace TellaLin.Dao.Users
{
    /// <summary>
    /// Members take implicit values Ok = 0, Forecast = 1, Backcast = 2, so reordering or inserting
    /// members changes the numbers of any stored results.
    /// </summary>
    public enum SummaryResult { 

        /// <summary>
        ///   The holiday is in the past regarding summary and does not trigger
        ///   the re-calculation of the bookings of an employeee.
        /// </summary>
        Ok,

        /// <summary>
        ///   The holiday is in the future regarding the summary and triggers
        ///   the re-calculation of the bookings already this month.
        /// </summary>
        Forecast,

        /// <summary>
        ///   Backcast is the term not defined in the dictionary, it is used here
        ///   when the holiday is in the past regarding the current date but later
        ///   then the end of the summary itself 
        /// </summary>
        Backcast,

        SummaryUnchanged,

        Success = Ok
    };
}
