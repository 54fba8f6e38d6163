using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Datafox.DataAccessLayer.Database
{
    /// <summary>
    /// A stub for a <see cref="IDevice"/> object using in searches
    /// </summary>
    public class DeviceSearchStub : DeviceStub, IDeviceSearch
    {
        /// <summary>
        /// When true, SearchDevices keeps only devices whose ServiceRequest is not None.
        /// </summary>
        public bool IsServiceRequested { get; set; }
    }
}
