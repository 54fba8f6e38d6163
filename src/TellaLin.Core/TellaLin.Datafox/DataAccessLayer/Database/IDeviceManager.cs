using System;
using System.Collections.Generic;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Datafox.DataAccessLayer.Database
{
    /// <summary>
    /// DAO interface for device management.
    /// </summary>
    public interface IDeviceManager
    {
        /// <summary>
        /// Loads all devices from database and returns it.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <returns>A list of all <see cref="IDevice" />s.</returns>
        IEnumerable<IDevice> LoadAllDevices(ITellaLinConnection connection);

        /// <summary>
        /// Searches for all <see cref="IDevice" />s which matches the given search pattern.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="deviceSearch">The complete search pattern.</param>
        /// <returns>All found devices.</returns>
        IEnumerable<IDevice> SearchDevices(ITellaLinConnection connection, IDeviceSearch deviceSearch);

        /// <summary>
        /// Saves the given device to the database.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="device">The datafox device to save.</param>
        /// <returns>The saved <see cref="IDevice" />.</returns>
        IDevice SaveDevice(ITellaLinConnection connection, IDevice device);

        /// <summary>
        /// Deletes all device information with the given ids.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="deviceIds">The masterpze ids to delete.</param>
        void DeleteDevices(ITellaLinConnection connection, IEnumerable<Guid> deviceIds);

        /// <summary>
        /// Loads a new <see cref="IDevice" /> with the provided id.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="pzeMasterId">The pze perterminal master's id.</param>
        /// <returns>The <see cref="IDevice" />.</returns>
        IDevice LoadDevice(ITellaLinConnection connection, Guid pzeMasterId);

        /// <summary>
        /// Creates a new <see cref="IDevice" /> and returns it.
        /// </summary>
        /// <returns>A new <see cref="IDevice" /></returns>
        IDevice CreateDevice();

        /// <summary>
        /// Gets a new channel id (not persisted - the device has to be saved!).
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <returns>The new channel id.</returns>
        int GetNewChannelId(ITellaLinConnection connection);
    }
}
