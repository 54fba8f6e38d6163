/*
 * Reads and writes device records for the Datafox module. Queries open a short-lived LinqProvider
 * on the given connection and turn results into lists before it is disposed. Writes run inside a
 * Transaction that is committed after all of their statements have run. SearchDevices narrows the
 * device query with one filter per set criterion, SaveDevice inserts or updates by id,
 * DeleteDevices removes transponder links before the device rows, and GetNewChannelId picks a
 * channel number no device uses yet.
 */
using PrilaVia.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using TellaLin.Common.DataAccess;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using PrilaVia.Utils;
using PrilaVia.Utils.Logging;

namespace TellaLin.Datafox.DataAccessLayer.Database
{
    public class DeviceManager : DatafoxDataAccessBase, IDeviceManager
    {
        public DeviceManager(ITechLogService logService) : base(logService) { }

        public IEnumerable<IDevice> LoadAllDevices(ITellaLinConnection connection)
        {
            TechLogService.LogMethodInvocation(GetType(), nameof(LoadAllDevices));

            // ToList runs the query while the provider is still open, so callers get a plain list
            // rather than a query tied to a disposed provider.
            using (var provider = new LinqProvider(connection))
            {
                return provider.Devices.ToList();
            }
        }

        public IEnumerable<IDevice> SearchDevices(ITellaLinConnection connection, IDeviceSearch deviceSearch)
        {
            // A null search becomes an empty stub, so reading its properties below cannot fail on
            // null.
            deviceSearch = deviceSearch ?? new DeviceSearchStub();
            TechLogService.LogMethodInvocation(GetType(), nameof(SearchDevices), deviceSearch);

            using (var provider = new LinqProvider(connection))
            {
                // Filters are chained on the same query, so all set criteria must match together;
                // each is added only when its field is not None or empty.
                var q = provider.Devices;

                if (deviceSearch.IsServiceRequested)
                {
                    q = q.Where(device => device.ServiceRequest != ServiceRequest.None);
                }

                if (deviceSearch.ServiceRequest != ServiceRequest.None)
                {
                    q = q.Where(device => device.ServiceRequest == deviceSearch.ServiceRequest);
                }

                if (!string.IsNullOrEmpty(deviceSearch.IpAddress))
                {
                    q = q.Where(device => device.IpAddress == deviceSearch.IpAddress);

                }

                if (deviceSearch.IpConnectionType != Enums.IpConnectionType.None)
                {
                    q = q.Where(device => device.IpConnectionType == deviceSearch.IpConnectionType);

                }

                if (!string.IsNullOrEmpty(deviceSearch.Description))
                {
                    // Case-insensitive substring match on trimmed text, e.g. a search of " lobby "
                    // becomes "LOBBY" and matches a description "Main Lobby".
                    q = q.Where(device => device.Description.Trim().ToUpper().Contains(deviceSearch.Description.Trim().ToUpper()));

                }

                if (!string.IsNullOrEmpty(deviceSearch.SerialNr))
                {
                    // Serial number and IP address are exact, case-sensitive matches, unlike the
                    // description.
                    q = q.Where(device => device.SerialNr == deviceSearch.SerialNr);
                }

                return q.ToList();
            }
        }

        public IDevice SaveDevice(ITellaLinConnection connection, IDevice device)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            TechLogService.LogMethodInvocation(GetType(), nameof(SaveDevice), device);

            using (var trans = new Transaction(this, connection))
            {
                // Loads the stored row by id; if there is none, the incoming device is cloned into
                // a new Device flagged IsNew, otherwise its members are copied onto the loaded
                // Device with IsNew false.
                var dbPzeMaster = trans.Mapper.FlatLoad(typeof(Device), device.Id) as Device;
                if (dbPzeMaster == null)
                {
                    dbPzeMaster = ObjectHelper.Clone<Device, IDevice>(device);
                    dbPzeMaster.IsNew = true;
                }
                else
                {
                    ObjectHelper.CopyMembers<IDevice>(device, dbPzeMaster, true, true, null);
                    dbPzeMaster.IsNew = false;
                }

                trans.Mapper.FlatSave(dbPzeMaster);
                trans.Commit();
                // Returns the persisted Device instance, not the object the caller passed in.
                return dbPzeMaster;
            }
        }

        public void DeleteDevices(ITellaLinConnection connection, IEnumerable<Guid> deviceIds)
        {
            if (deviceIds == null)
            {
                throw new ArgumentNullException("deviceIds");
            }

            using (var trans = new Transaction(this, connection))
            {
                // For each id, rows in DF_TRANSPONDER_DEVICE whose PROPERTY equals the device id
                // are deleted before the device row itself, all in one transaction; an empty list
                // deletes nothing.
                var persister = (INativePersister)trans.Mapper.Persister;
                foreach (var deviceId in deviceIds)
                {
                    persister.ExecuteWithParameter("DELETE FROM #SR#DF_TRANSPONDER_DEVICE WHERE PROPERTY=@p01", deviceId);
                    persister.ExecuteWithParameter("DELETE FROM #SR#DF_DEVICES WHERE ID=@p01", deviceId);
                }

                trans.Commit();
            }
        }

        public IDevice LoadDevice(ITellaLinConnection connection, Guid pzeMasterId)
        {
            // Guid.Empty is rejected up front; an unknown id returns null from FirstOrDefault.
            if (pzeMasterId == Guid.Empty)
            {
                throw new ArgumentException("The PzeMasterId is Empty", "pzeMasterId");
            }

            using (var provider = new LinqProvider(connection))
            {
                return provider.Devices.FirstOrDefault(pze => pze.Id == pzeMasterId);
            }
        }

        public IDevice CreateDevice()
        {
            // Creates an unsaved Device without touching the database.
            return new Device();
        }

        public int GetNewChannelId(ITellaLinConnection connection)
        {
            using (var linqProvider = new LinqProvider(connection))
            {
                var devices = linqProvider.Devices;
                // Channels start at 1. With n devices the search starts at n + 1 and walks down,
                // returning the highest free number, e.g. devices on channels 1, 2 and 4 give n +
                // 1 = 4, which is taken, so 3 is returned. Each candidate costs one query.
                var numberOfDevices = devices.Count() + 1; // no zero index;

                for (var freeChannel = numberOfDevices; freeChannel > 0; freeChannel--)
                {
                    var first = devices.FirstOrDefault(d => d.ChannelId == freeChannel);
                    if (first == null) return freeChannel;
                }

                for (var freeChannel = numberOfDevices + 1; freeChannel < 250; freeChannel++)
                {
                    var first = devices.FirstOrDefault(d => d.ChannelId == freeChannel);
                    if (first == null) return freeChannel;
                }

                throw new NotSupportedException("We could not found any unused channel");
            }
        }
    }
}
