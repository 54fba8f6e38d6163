/*
 * Lists the service request states a device can carry, with fixed integer values.
 */
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Datafox.DataAccessLayer.Database
{
    /// <summary>
    /// Represents service request states.
    /// </summary>
    public enum ServiceRequest
    {
        #pragma warning disable CS1591
        /// <summary>
        /// Zero is the default of an unset ServiceRequest field.
        /// </summary>
        None = 0,
        UploadRequested = 1,
        WaitingOnDevice = 2
        #pragma warning restore CS1591
    }
}
