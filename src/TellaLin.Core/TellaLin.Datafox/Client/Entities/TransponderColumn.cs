namespace TellaLin.Datafox.Client.Entities
{
    /// <summary>
    /// Which column is referring to the <see cref="DataAccessLayer.Database.ITransponder"/>s user.
    /// </summary>
    public enum TransponderColumn
    {
        /// <summary>
        /// Identified via the user's logon name.
        /// </summary>
        LogonName,

        /// <summary>
        /// Identified via the user's name.
        /// </summary>
        UserName,

        /// <summary>
        /// Identified via the transponder id.
        /// </summary>
        TransponderId
    }
}
