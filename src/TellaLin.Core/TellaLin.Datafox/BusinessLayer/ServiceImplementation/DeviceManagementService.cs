/*
 * Manages terminal devices through IDeviceManager, and adds service requests, alive pings,
 * serial-number lookup and creation of devices both by hand and on first connection. A device with
 * ChannelId 0 gets a fresh channel before it is saved. Every change is saved right away, and the
 * saved device returned by the manager is what callers get back. Invocations that change devices
 * are written to the technical log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils;
using PrilaVia.Utils.Logging;
using TellaLin.Datafox.BusinessLayer.Interfaces;
using TellaLin.Datafox.DataAccessLayer.Database;
using TellaLin.Datafox.Enums;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Datafox.BusinessLayer.ServiceImplementation
{
    public class DeviceManagementService : IDeviceManagementService
    {
        public DeviceManagementService(ITechLogService techLogService, IDeviceManager deviceManager)
        {
            TechLogService = techLogService;
            DeviceManager = deviceManager;
        }

        protected IDeviceManager DeviceManager { get; private set; }

        protected ITechLogService TechLogService { get; private set; }

        public IEnumerable<IDevice> LoadAllDevices(ITellaLinConnection connection) => DeviceManager.LoadAllDevices(connection);

        public IEnumerable<IDevice> SearchDevices(ITellaLinConnection connection, IDeviceSearch deviceSearch) => DeviceManager.SearchDevices(connection, deviceSearch);

        public void DeleteDevices(ITellaLinConnection connection, IEnumerable<Guid> deviceIds) => DeviceManager.DeleteDevices(connection, deviceIds);

        public IDevice SaveDevice(ITellaLinConnection connection, IDevice data) => DeviceManager.SaveDevice(connection, data);

        public IEnumerable<IDevice> SetServiceRequest(ITellaLinConnection connection, IEnumerable<Guid> deviceIds, ServiceRequest request)
        {
            TechLogService.LogMethodInvocation(GetType(), nameof(SetServiceRequest), deviceIds, request);
            // Ids that do not load to a device are skipped. ToList makes the saves happen now
            // rather than when the caller enumerates, and the saved devices are returned.
            return deviceIds.Select(id => DeviceManager.LoadDevice(connection, id))
                            .Where(d => d != null)
                            .Select(d => SetRequest(connection, d, request))
                            .ToList();
        }

        public void SetServiceRequest(ITellaLinConnection connection, ServiceRequest request, IpConnectionType[] connectionTypes)
        {
            TechLogService.LogMethodInvocation(GetType(), nameof(SetServiceRequest), request, connectionTypes);
            // The matching devices are collected into a list before any save. An empty
            // connectionTypes array matches nothing, so no device changes.
            foreach (var device in DeviceManager.LoadAllDevices(connection).Where(d => connectionTypes.Contains(d.IpConnectionType)).ToList())
            {
                SetRequest(connection, device, request);
            }
        }

        public void UpdateAlivePing(ITellaLinConnection connection, string serialNr)
        {
            var device = LoadDeviceBySerialNr(connection, serialNr);
            // An unknown or empty serial number is ignored without an error.
            if (device == null)
            {
                return;
            }

            device.LastAlivePing = TimeHelper.Now();
            DeviceManager.SaveDevice(connection, device);
        }

        public IDevice LoadDeviceBySerialNr(ITellaLinConnection connection, string serialNr)
        {
            // A null or empty serial returns null without querying; otherwise the first device
            // found for that serial is used.
            if (string.IsNullOrEmpty(serialNr))
            {
                return null;
            }

            return DeviceManager.SearchDevices(connection, new DeviceSearchStub { SerialNr = serialNr }).FirstOrDefault();
        }

        public IDevice AddDeviceManually(ITellaLinConnection connection, IDevice device)
        {
            TechLogService.LogMethodInvocation(GetType(), nameof(AddDeviceManually), device);
            // ChannelId 0 counts as unassigned, so such a device gets a new channel id before it
            // is saved.
            if (device.ChannelId == 0)
            {
                device.ChannelId = DeviceManager.GetNewChannelId(connection);
            }

            return DeviceManager.SaveDevice(connection, device);
        }

        /// <summary>
        /// Returns the device connected on <paramref name="port"/>; a new active device is made for an unknown port.
        /// </summary>
        public IDevice AddDeviceAutomatically(ITellaLinConnection connection, int port, bool dontSaveDevice = false)
        {
            TechLogService.LogMethodInvocation(GetType(), nameof(AddDeviceAutomatically), port, dontSaveDevice);
            // Only the port is compared, across all devices of any connection type, and the first
            // match is returned unchanged.
            var device = DeviceManager.LoadAllDevices(connection).FirstOrDefault(d => d.Port == port);
            if (device != null)
            {
                return device;
            }

            device = DeviceManager.CreateDevice();
            device.Port = port;
            device.Connection = ConnectionType.Ip;
            device.IpConnectionType = IpConnectionType.Active;
            device.ChannelId = DeviceManager.GetNewChannelId(connection);
            // The "N" format gives 32 characters without hyphens, so Substring(0, 32) keeps the
            // whole id as a placeholder serial number.
            device.SerialNr = device.Id.ToString("N").Substring(0, 32);
            // With dontSaveDevice the device is returned unsaved; InitializeDevice relies on this
            // and saves only after reading the real serial number from the hardware.
            return dontSaveDevice ? device : DeviceManager.SaveDevice(connection, device);
        }

        private IDevice SetRequest(ITellaLinConnection connection, IDevice device, ServiceRequest request)
        {
            // The device passed in is changed in place before it is saved, and the manager's saved
            // copy is returned.
            device.ServiceRequest = request;
            return DeviceManager.SaveDevice(connection, device);
        }
    }
}
