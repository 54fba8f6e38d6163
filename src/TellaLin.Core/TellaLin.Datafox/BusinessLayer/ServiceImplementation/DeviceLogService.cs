/*
 * Writes one device log entry for each device upload, and lists recent device log entries and
 * archived booking table sets. Success and error entries are built the same way by CreateLog. An
 * error entry also sends the exception to the technical log and keeps its message as the entry's
 * error text. For both searches, a negative day count removes the date limit.
 */
using System;
using System.Collections.Generic;
using PrilaVia.Utils;
using PrilaVia.Utils.Logging;
using TellaLin.Datafox.BusinessLayer.Interfaces;
using TellaLin.Datafox.DataAccessLayer.Database;
using TellaLin.Datafox.Enums;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Datafox.BusinessLayer.ServiceImplementation
{
    public class DeviceLogService : IDeviceLogService
    {
        public DeviceLogService(ITechLogService techLogService, IDeviceLogStorage deviceLogStorage, IPzeTableSetArchiveStorage archiveStorage)
        {
            TechLogService = techLogService;
            DeviceLogStorage = deviceLogStorage;
            ArchiveStorage = archiveStorage;
        }

        protected IDeviceLogStorage DeviceLogStorage { get; private set; }

        protected IPzeTableSetArchiveStorage ArchiveStorage { get; private set; }

        protected ITechLogService TechLogService { get; private set; }

        public void ArchiveDeviceUploadSuccess(ITellaLinConnection connection, IDevice device, UploadType uploadType)
        {
            DeviceLogStorage.SaveDeviceLog(connection, CreateLog(device, uploadType, null));
        }

        public void ArchiveDeviceUploadError(ITellaLinConnection connection, IDevice device, UploadType uploadType, Exception exception)
        {
            // The exception is dereferenced for its message, so callers have to pass a non-null
            // one.
            TechLogService.LogException(GetType(), exception);
            DeviceLogStorage.SaveDeviceLog(connection, CreateLog(device, uploadType, exception.Message));
        }

        public IEnumerable<IDeviceLog> LoadDeviceLog(ITellaLinConnection connection, int daysToLoad)
        {
            // The search stub's Created value is used as the cut-off date. For example, daysToLoad
            // 7 gives today minus 7 days, and a negative value gives DateTime.MinValue.
            var search = new DeviceLogStub { Created = daysToLoad < 0 ? DateTime.MinValue : TimeHelper.Today.AddDays(-daysToLoad) };
            return DeviceLogStorage.SearchDeviceLog(connection, search);
        }

        public IEnumerable<IArchiveTableSet> LoadArchiveTableSets(ITellaLinConnection connection, int daysToLoad, int maxResults, string searchString)
        {
            // A negative day count leaves SearchFromDate null. Rows 0 to maxResults are requested,
            // so maxResults sets the page size.
            var search = new ArchiveTableSetSearchStub
            {
                SearchFromDate = daysToLoad < 0 ? (DateTime?)null : TimeHelper.Today.AddDays(-daysToLoad),
                SearchValue = searchString,
                FirstRow = 0,
                LastRow = maxResults
            };
            return ArchiveStorage.SearchArchivePzeTableSets(connection, search);
        }

        public IEnumerable<IArchiveTableSet> SearchArchivedTableSets(ITellaLinConnection connection, IArchiveTableSetSearch search)
        {
            return ArchiveStorage.SearchArchivePzeTableSets(connection, search);
        }

        private static IDeviceLog CreateLog(IDevice device, UploadType uploadType, string error)
        {
            return new DeviceLogStub
            {
                Created = TimeHelper.Now(),
                Description = device.Description,
                Connection = device.Connection == ConnectionType.Passive ? "COM" + device.ComPort : device.IpAddress + ":" + device.Port,
                UploadType = uploadType,
                Error = error,
                SerialNr = device.SerialNr
            };
        }
    }
}
