using System.Collections.Generic;
using System.Resources;
using TellaLin.Datafox.Enums;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Datafox.DataAccessLayer.Database
{
    /// <summary>
    /// DAO interface for device communication logging.
    /// </summary>
    public interface IDeviceLogStorage
    {
        /// <summary>
        /// Saves the given <see cref="IDeviceLog" /> to the database.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" /></param>
        /// <param name="deviceLog">The <see cref="IDeviceLog" /> to save</param>
        void SaveDeviceLog(ITellaLinConnection connection, IDeviceLog deviceLog);

        /// <summary>
        /// Searches for DeviceLogs
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" /></param>
        /// <param name="search">The complete search pattern</param>
        /// <returns>All found DeviceLogs</returns>
        IEnumerable<IDeviceLog> SearchDeviceLog(ITellaLinConnection connection, IDeviceLog search);
    }
}
