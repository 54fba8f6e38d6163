namespace TellaLin.Enums.Settings
{
    /// <summary>
    /// Method to pay out the balance while withdrawing the leave.
    /// </summary>
    public enum LeavePayout
    {
        /// <summary>
        /// Payout as work time.
        /// </summary>
        AsWorkTime = 0,

        /// <summary>
        /// Payout based on the average.
        /// </summary>
        AsAveragePayout = 1
    }
}
