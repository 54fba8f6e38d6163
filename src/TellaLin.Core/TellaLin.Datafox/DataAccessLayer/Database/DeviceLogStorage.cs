namespace TellaLin.Datafox.DataAccessLayer.Database
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using PrilaVia.Utils;
    using PrilaVia.Utils.Logging;

    using TellaLin.Common.DataAccess;
    using TellaLin.Datafox.Enums;
    using TellaLin.Module.Infrastructure.DatabaseProvider;

    /// <summary>
    /// Defines the DAO for reading and writing DalDeviceLog objects and rows.
    /// </summary>
    /// <seealso cref="DatafoxDataAccessBase" />
    /// <seealso cref="IDeviceLogStorage" />
    public class DeviceLogStorage : DatafoxDataAccessBase, IDeviceLogStorage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceLogStorage" /> class.
        /// </summary>
        /// <param name="logService">The technical log service.</param>
        public DeviceLogStorage(ITechLogService logService)
            : base(logService)
        {
        }

        /// <summary>
        /// Saves the device log.
        /// </summary>
        /// <param name="connection">The database connection.</param>
        /// <param name="deviceLog">The device log to save.</param>
        public void SaveDeviceLog(ITellaLinConnection connection, IDeviceLog deviceLog)
        {
            this.TechLogService.LogMethodInvocation(this.GetType(), nameof(this.SaveDeviceLog), deviceLog);

            if (deviceLog == null)
            {
                throw new ArgumentNullException(nameof(deviceLog));
            }

            // The interface argument may be any implementation, so it is cloned into the mapped
            // DeviceLog type before saving.
            DeviceLog dbLog = ObjectHelper.Clone<DeviceLog, IDeviceLog>(deviceLog);

            using (var t = new Transaction(this, connection))
            {
                t.Mapper.FlatSave(dbLog);
                t.Commit();
            }
        }

        /// <summary>
        /// Searches the device log.
        /// </summary>
        /// <param name="connection">The database connection.</param>
        /// <param name="search">The search.</param>
        /// <returns>A list of found log entries.</returns>
        public IEnumerable<IDeviceLog> SearchDeviceLog(ITellaLinConnection connection, IDeviceLog search)
        {
            this.TechLogService.LogMethodInvocation(this.GetType(), nameof(this.SearchDeviceLog), search);

            // A null search is replaced by a DeviceLogStub, so the filters below read its
            // properties instead of dereferencing null.
            search = search ?? new DeviceLogStub();

            using (var mapper = new LinqProvider(connection))
            {
                IQueryable<DeviceLog> logs = mapper.DeviceLogs;

                // DateTime.MinValue means no lower bound; otherwise the bound is inclusive.
                if (search.Created != DateTime.MinValue)
                {
                    logs = logs.Where(log => log.Created >= search.Created);
                }

                if (!string.IsNullOrEmpty(search.Description))
                {
                    // Case-insensitive substring match with both sides trimmed. For example, "
                    // Door " matches "Front door".
                    logs = logs.Where(log => log.Description.Trim().ToUpper().Contains(search.Description.Trim().ToUpper()));
                }

                if (!string.IsNullOrEmpty(search.Connection))
                {
                    // Connection must match exactly, including case.
                    logs = logs.Where(log => log.Connection == search.Connection);
                }

                // UploadType.None means any upload type.
                if (search.UploadType != UploadType.None)
                {
                    logs = logs.Where(log => log.UploadType == search.UploadType);
                }

                // Newest entries come first. ToList runs the query before the provider is
                // disposed.
                return logs.OrderByDescending(l => l.Created).ToList();
            }
        }
    }
}
