namespace TellaLin.Datafox.BusinessLayer.Interfaces
{
    /// <summary>
    /// Interface of time rounding service.
    /// </summary>
    public interface ITimeRounder
    {
        /// <summary>
        /// Rounds logon times taking the configured grace time into account.
        /// 
        /// In cases grace time is not respected times will be rounded off like "logon at 06:55 and logout at 08:55 equal 2 hours
        /// of time booking", but time booking will effectively appear as 07:00 to 09:00 instead of exactly 08:55 to 10:55.
        /// This function prevents such situations by bracketing logon and logout time attempts to respect grace period.
        /// </summary>
        /// <param name="timeToRoundUp">The time to round in local time.</param>
        /// <param name="roundPrecisionInMinutes">Precision to round to in minutes.</param>
        /// <param name="gracePeriod">Grace timespan in minutes.</param>
        /// <returns>The rounded DateTime forcing back the original time.</returns>
        System.DateTime RoundLogonWithGracePeriod(System.DateTime timeToRoundUp, int roundPrecisionInMinutes, int gracePeriod);

        /// <summary>
        /// Rounds logoff times taking the configured grace time into account.
        /// 
        /// In cases grace time is not respected times will be rounded off like "logon at 06:55 and logout at 08:55 equal 2 hours
        /// of time booking", but time booking will effectively appear as 07:00 to 09:00 instead of exactly 08:55 to 10:55.
        /// This function prevents such situations by bracketing logon and logout time attempts to respect grace period.
        /// </summary>
        /// <param name="timeToRoundUp">The time to round in local time.</param>
        /// <param name="roundPrecisionInMinutes">Precision to round to in minutes.</param>
        /// <param name="gracePeriod">Grace timespan in minutes.</param>
        /// <returns>The rounded DateTime forcing back the original time.</returns>
        System.DateTime RoundLogoffWithGracePeriod(System.DateTime timeToRoundUp, int roundPrecisionInMinutes, int gracePeriod);
    }
}
