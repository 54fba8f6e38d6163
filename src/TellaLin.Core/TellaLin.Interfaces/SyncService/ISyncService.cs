/*
 * Sync contract for connected devices: it looks up and saves devices, stamps a user's last sync
 * time and finds time entries, customers, projects and tasks changed since a given sync time. It
 * also inherits IProjectSyncService and ITimeEntrySyncService alongside ITellaLinService.
 */
using System;
using System.Collections.Generic;

using TellaLin.Dao.AuditTrail;
using TellaLin.Dao.Customers;
using TellaLin.Dao.MobileSync;
using TellaLin.Dao.Projects;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Enums.Core;
using TellaLin.Enums.MobileSync;
using TellaLin.Enums.Projects;
using TellaLin.Enums.TimeEntries;
using TellaLin.Interfaces.Core;
using TellaLin.Interfaces.CustomerService;
using TellaLin.Interfaces.ProjectService;
using TellaLin.Interfaces.SummaryService;
using TellaLin.Interfaces.SyncService.Exceptions;
using TellaLin.Interfaces.TimeEntryService;
using TellaLin.Interfaces.UserService;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Interfaces.SyncService
{
    public interface ISyncService : ITellaLinService, IProjectSyncService, ITimeEntrySyncService
    {
        /// <summary>
        /// Devices are looked up by connection ids here and by user ids in the method below.
        /// </summary>
        List<IConnectedDevice> GetConnectedDevices(ITellaLinConnection connection , List<Guid> connectionIds);
        List<IConnectedDevice> GetConnectedDeviceByUserIds(ITellaLinConnection connection, List<Guid> userIds);
        List<IConnectedDevice> SaveConnectedDevices(ITellaLinConnection connection, List<IConnectedDevice> connectedDevices);
        void UpdateLastSyncTime(ITellaLinConnection connection, Guid userId);
        /// <summary>
        /// Returns the List&lt;ITimeEntry&gt; type that the three searches below take as
        /// basedTimeEntries, so these entries can be found first and then passed on.
        /// </summary>
        List<ITimeEntry> SearchModifiedTimeEntries(ITellaLinConnection connection, Guid identityId, DateTime syncTime);
        /// <summary>
        /// Uses the same identityId and syncTime as the time entry search.
        /// </summary>
        List<ICustomer> SearchModifiedCustomers(ITellaLinConnection connection, Guid identityId, DateTime syncTime, List<ITimeEntry> basedTimeEntries);
        List<IProject> SearchModifiedProjects(ITellaLinConnection connection, Guid identityId, DateTime syncTime, List<ITimeEntry> basedTimeEntries);
        List<ITask> SearchModifiedTasks(ITellaLinConnection connection, Guid identityId, DateTime syncTime, List<ITimeEntry> basedTimeEntries);
    }
}
