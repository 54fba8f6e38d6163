/*
 * Every contact with a device follows the same steps: open a connection that fits the device's
 * connection type, do the work, and always close that channel in a finally block. Device changes
 * are saved only after the connection is closed. UpdateDevice uploads personnel data, then info
 * texts, then optionally the system time, and records each step. InitializeDevice reads hardware
 * data into the device and writes three global values to it. UpdateAllActiveDevices does not talk
 * to any device; it only reports those that the active-mode listener currently holds.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using PrilaVia.Utils.Logging;
using TellaLin.Datafox.BusinessLayer.Interfaces;
using TellaLin.Datafox.DataAccessLayer;
using TellaLin.Datafox.DataAccessLayer.Database;
using TellaLin.Datafox.DataAccessLayer.Device;
using TellaLin.Datafox.Enums;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Datafox.BusinessLayer.ServiceImplementation
{
    /// <summary>
    /// Brings devices up to date (badges with user names, info texts, clock) and reads their bookings.
    /// Every upload is written to the device log, failures included.
    /// </summary>
    public class DeviceUploadService : IDeviceUploadService
    {
        /// <summary>
        /// The instance is created once for each service, and its timeouts and the device-time
        /// switch are read on every connection or update.
        /// </summary>
        private readonly AppSettings appSettings = new AppSettings();

        public DeviceUploadService(ITechLogService techLogService, IDeviceManagementService deviceManagementService, IDeviceCommunicator deviceCommunicator,
            IDeviceLogService deviceLogService, ITransponderService transponderService, IInfotextService infotextService)
        {
            TechLogService = techLogService;
            DeviceManagementService = deviceManagementService;
            DeviceCommunicator = deviceCommunicator;
            DeviceLogService = deviceLogService;
            TransponderService = transponderService;
            InfotextService = infotextService;
        }

        protected ITechLogService TechLogService { get; }
        protected IDeviceManagementService DeviceManagementService { get; }
        protected IDeviceCommunicator DeviceCommunicator { get; }
        protected IDeviceLogService DeviceLogService { get; }
        protected ITransponderService TransponderService { get; }
        protected IInfotextService InfotextService { get; }

        public void StartActiveModeListener(int port, int timeOut, int alivePing, int maxConnections) =>
            DeviceCommunicator.StartActiveModeListener(port, timeOut, alivePing, maxConnections);

        public void StopActiveModeListener() => DeviceCommunicator.StopActiveModeListener();

        public IEnumerable<IDevice> UpdateAllActiveDevices()
        {
            // Each connected entry is a (port, serial number) pair turned into an unsaved stub; no
            // device is loaded, uploaded to or saved here.
            return DeviceCommunicator.ConnectedDeviceIterator
                                     .Select(d => (IDevice)new DeviceStub { Port = d.Item1, SerialNr = d.Item2, IpConnectionType = IpConnectionType.Active })
                                     .ToList();
        }

        public IEnumerable<IDevice> UpdateAllPassiveDevices(ITellaLinConnection connection, string customerToken)
        {
            // Every device that is not active is updated in turn. UpdateDevice catches its own
            // failures, so one failing device does not stop the rest.
            return DeviceManagementService.LoadAllDevices(connection)
                                          .Where(d => d.IpConnectionType != IpConnectionType.Active)
                                          .Select(d => UpdateDevice(connection, customerToken, d.Id))
                                          .ToList();
        }

        public IDevice UpdateDevice(ITellaLinConnection connection, string customerToken, Guid deviceId)
        {
            TechLogService.LogMethodInvocation(GetType(), nameof(UpdateDevice), deviceId);
            // First throws if the id is unknown; this happens before the try block, so that
            // failure goes to the caller and is not written to the device log.
            var device = DeviceManagementService.LoadAllDevices(connection).First(d => d.Id == deviceId);
            // uploadType always names the step in progress, so a failure is logged under the step
            // that failed. For example, an error while sending info texts is logged as Infotext.
            var uploadType = UploadType.PersonnelData;
            try
            {
                Open(device);
                try
                {
                    var transponders = TransponderService.LoadAllTransponder(connection)
                                                         .Where(t => t.Context != ValidFor.ValidForSelected || t.ValidPzeMasters.Any(d => d.Id == device.Id))
                                                         .ToList();
                    DeviceCommunicator.UploadPersonnelData(device.ChannelId, device.SerialNr,
                        transponders.Select(t => new PersonnelData(t.TransponderId, t.User?.UserName)).ToList());
                    DeviceLogService.ArchiveDeviceUploadSuccess(connection, device, uploadType);

                    uploadType = UploadType.Infotext;
                    var infotexts = InfotextService.SearchInfotexts(connection, null, device.Id, true);
                    // The info texts are converted together with the transponder list that was
                    // just uploaded.
                    DeviceCommunicator.UploadInfoTexts(device.ChannelId, device.SerialNr, infotexts.ToDeviceInfoText(transponders));
                    DeviceLogService.ArchiveDeviceUploadSuccess(connection, device, uploadType);

                    uploadType = UploadType.SystemTime;
                    if (appSettings.AutomaticDevicetimeUpdate)
                    {
                        DeviceCommunicator.SetSystemTime(device.ChannelId);
                        DeviceLogService.ArchiveDeviceUploadSuccess(connection, device, uploadType);
                    }
                }
                finally
                {
                    // The channel is closed even after a failed step; the exception then goes on
                    // to the outer catch.
                    DeviceCommunicator.CloseConnection(device.ChannelId);
                }

                // The service request is cleared only after every step has succeeded. On failure
                // the device is returned unsaved, so its request stays pending.
                device.ServiceRequest = ServiceRequest.None;
                return DeviceManagementService.SaveDevice(connection, device);
            }
            catch (Exception ex)
            {
                DeviceLogService.ArchiveDeviceUploadError(connection, device, uploadType, ex);
                return device;
            }
        }

        public void InitializeDevice(ITellaLinConnection connection, string serialNr, string hostAddress, int activeListenerPort, string httpSendUrl)
        {
            // For an unknown serial number, a device is found or made from the listener port and
            // is not saved yet (dontSaveDevice).
            var device = DeviceManagementService.LoadDeviceBySerialNr(connection, serialNr)
                         ?? DeviceManagementService.AddDeviceAutomatically(connection, activeListenerPort, true);
            try
            {
                Open(device);
                try
                {
                    DeviceCommunicator.GetHardwareInfo(device.ChannelId, out var readSerialNr, out var deviceType);
                    // The serial number read from the hardware replaces the stored one, including
                    // a placeholder generated from the id.
                    device.SerialNr = readSerialNr;
                    device.DeviceType = deviceType;
                    DeviceCommunicator.SetGlobalVariable(device.ChannelId, "HOST", hostAddress);
                    DeviceCommunicator.SetGlobalVariable(device.ChannelId, "PORT", activeListenerPort.ToString());
                    DeviceCommunicator.SetGlobalVariable(device.ChannelId, "URL", httpSendUrl);
                }
                finally
                {
                    DeviceCommunicator.CloseConnection(device.ChannelId);
                }

                // Unlike UpdateDevice, a failure here is logged and then rethrown, and nothing is
                // saved.
                device = DeviceManagementService.SaveDevice(connection, device);
                DeviceLogService.ArchiveDeviceUploadSuccess(connection, device, UploadType.Initialize);
            }
            catch (Exception ex)
            {
                DeviceLogService.ArchiveDeviceUploadError(connection, device, UploadType.Initialize, ex);
                throw;
            }
        }

        public List<NameValueCollection> PollTimeRecordingRecords(ITellaLinConnection connection, Guid deviceId)
        {
            var device = DeviceManagementService.LoadAllDevices(connection).First(d => d.Id == deviceId);
            // Open is called before the try block, so CloseConnection runs only once the
            // connection is open. No device log entry is written for polling.
            Open(device);
            try
            {
                return DeviceCommunicator.ReadRecords(device.ChannelId);
            }
            finally
            {
                DeviceCommunicator.CloseConnection(device.ChannelId);
            }
        }

        private void Open(IDevice device)
        {
            // A passive device uses its serial port with the COM timeout; every other connection
            // type uses IP with the IP timeout.
            if (device.Connection == ConnectionType.Passive)
            {
                DeviceCommunicator.OpenSerialConnection(device.ChannelId, device.ComPort, device.BaudRate, appSettings.ComConnectionTimeout);
            }
            else
            {
                DeviceCommunicator.OpenIpConnection(device.ChannelId, device.IpAddress, device.Port, appSettings.IpConnectionTimeout);
            }
        }
    }
}
