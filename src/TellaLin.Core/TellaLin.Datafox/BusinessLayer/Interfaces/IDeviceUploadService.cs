using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using TellaLin.Datafox.DataAccessLayer.Database;
using TellaLin.Datafox.Enums;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Datafox.BusinessLayer.Interfaces
{
    /// <summary>
    /// BL service layer interface for uploading data to devices.
    /// </summary>
    public interface IDeviceUploadService
    {
        /// <summary>
        /// Starts the active mode listener which is listening on TCP/IP for Datafox hardware devices to connect.
        /// </summary>
        /// <param name="port">The port to listen on.</param>
        /// <param name="timeOut">The TCP/IP timeout.</param>
        /// <param name="alivePing">Alive ping intervall.</param>
        /// <param name="maxConnections">Max allowed device connection for active mode at the same time.</param>
        void StartActiveModeListener(int port, int timeOut, int alivePing, int maxConnections);

        /// <summary>
        /// Stops the active mode listener listening on TCP/IP for Datafox hardware devices to connect.
        /// </summary>
        void StopActiveModeListener();

        /// <summary>
        /// Updates the information of al connected active devices.
        /// </summary>
        /// <returns>All active devices.</returns>
        IEnumerable<IDevice> UpdateAllActiveDevices();

        /// <summary>
        /// Updates the information of all passive devices in <see cref="IDeviceLogStorage"/>.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection"/>.</param>
        /// <param name="customerToken">The customer to update.</param>
        /// <returns>All passive devices.</returns>
        IEnumerable<IDevice> UpdateAllPassiveDevices(ITellaLinConnection connection, string customerToken);

        /// <summary>
        /// Update information for given device or all active devices.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="customerToken">The customer to update.</param>
        /// <param name="deviceId">The device to update.</param>
        /// <returns>The updated device.</returns>
        IDevice UpdateDevice(ITellaLinConnection connection, string customerToken, Guid deviceId);

        /// <summary>
        /// Loads device if port is null. Loads device with port, adds new with port if none could be found.
        /// Initializes device with <see cref="DeviceType"/>, HostAddress and downloads serialNo.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="serialNr"></param>
        /// <param name="hostAddress"></param>
        /// <param name="activeListenerPort">The physical port of the receiving endpoint.</param>
        /// <param name="httpSendUrl"></param>
        void InitializeDevice(ITellaLinConnection connection, string serialNr, string hostAddress, int activeListenerPort, string httpSendUrl);

        /// <summary>
        /// Initiates polling for new time events and returns them.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection"/>.</param>
        /// <param name="deviceId"><see cref="Guid"/> deviceId.</param>
        /// <returns><see cref="List{NameValueCollection}"/>.</returns>
        List<NameValueCollection> PollTimeRecordingRecords(ITellaLinConnection connection, Guid deviceId);
    }
}
