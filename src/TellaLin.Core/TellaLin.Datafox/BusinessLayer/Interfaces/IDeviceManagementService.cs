using System;
using System.Collections.Generic;
using TellaLin.Datafox.DataAccessLayer.Database;
using TellaLin.Datafox.Enums;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Datafox.BusinessLayer.Interfaces
{
    /// <summary>
    /// BL service layer interface for device management.
    /// </summary>
    public interface IDeviceManagementService
    {
        /// <summary>
        /// Load all devices from database and returns it.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <returns>All devices.</returns>
        IEnumerable<IDevice> LoadAllDevices(ITellaLinConnection connection);

        /// <summary>
        /// Searches for <see cref="IDevice"/>
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection"/>.</param>
        /// <param name="deviceSearch"><see cref="IDeviceSearch"/>.</param>
        /// <returns>Found <see cref="IDevice"/>.</returns>
        IEnumerable<IDevice> SearchDevices(ITellaLinConnection connection, IDeviceSearch deviceSearch);

        /// <summary>
        /// Deletes the given devices.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="deviceIds">All ids to delete.</param>
        void DeleteDevices(ITellaLinConnection connection, IEnumerable<Guid> deviceIds);

        /// <summary>
        /// Saves the given device.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="data">The device to save.</param>
        /// <returns>The saved <see cref="IDevice" /> dependent on if added or updated.</returns>
        IDevice SaveDevice(ITellaLinConnection connection, IDevice data);

        /// <summary>
        /// Sets the service request of the given devices.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="deviceIds">The ids of the devices to update.</param>
        /// <param name="request"><see cref="ServiceRequest"/>.</param>
        /// <returns>All devices where <see cref="IDevice.ServiceRequest"/> has been set.</returns>
        IEnumerable<IDevice> SetServiceRequest(ITellaLinConnection connection, IEnumerable<Guid> deviceIds, ServiceRequest request);

        /// <summary>
        /// Sets the service request of all devices with one of the given ip connection types.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="request"><see cref="ServiceRequest"/>.</param>
        /// <param name="connectionTypes">The <see cref="IpConnectionType"/>s of the devices to update.</param>
        void SetServiceRequest(ITellaLinConnection connection, ServiceRequest request, IpConnectionType[] connectionTypes);

        /// <summary>
        /// Records the last alive ping of the device.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="serialNr"></param>
        void UpdateAlivePing(ITellaLinConnection connection, string serialNr);

        /// <summary>
        /// Loads the device with the provided serial number.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="serialNr">The device's serial number.</param>
        /// <returns>The <see cref="IDevice" /> or <see langword="null" />.</returns>
        IDevice LoadDeviceBySerialNr(ITellaLinConnection connection, string serialNr);

        /// <summary>
        /// Adds the given device manually.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="device"><see cref="IDevice" />.</param>
        /// <returns>The saved device.</returns>
        IDevice AddDeviceManually(ITellaLinConnection connection, IDevice device);

        /// <summary>
        /// Adds a device with the given port to the list of devices if it doesn't exist.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="port">The port the device has connected with.</param>
        /// <param name="dontSaveDevice"></param>
        /// <returns><see cref="IDevice" />.</returns>
        IDevice AddDeviceAutomatically(ITellaLinConnection connection, int port, bool dontSaveDevice = false);
    }
}
