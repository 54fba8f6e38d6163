using System;
using System.Collections.Generic;
using TellaLin.Dao;
using TellaLin.Dao.Customers;
using TellaLin.Dao.Projects;
using TellaLin.Dao.TimeEntries;

namespace TellaLin.Interfaces.SyncService {
    /// <summary>
    /// Interface for project import/sync logic.
    /// </summary>
    public interface IProjectSyncService {
        /// <summary>
        /// Apply projects and new common tasks.
        /// </summary>
        List<IProject> ApplyProjects(ITellaLinConnection connection,
            IEnumerable<IProject> projects, IEnumerable<ITask> newCommonTasks,
            out Dictionary<Guid, Guid> projectIdLookup, out Dictionary<Guid, Guid> taskIdLookup,
            Action<int, int> showProgressAction);

        /// <summary>
        /// Apply customers.
        /// </summary>
        List<ICustomer> ApplyCustomers(ITellaLinConnection connection,
            IEnumerable<ICustomer> customers, out Dictionary<Guid, Guid> customerIdLookup,
            Action<int, int> showProgressAction);
    }

    /// <summary>
    /// Interface for time entry import sync logic.
    /// </summary>
    public interface ITimeEntrySyncService {
        /// <summary>
        /// Apply time entries.
        /// </summary>
        void ApplyTimeEntries(ITellaLinConnection connection, Guid targetUserId,
            IEnumerable<ITimeEntry> timeEntries, IEnumerable<IProject> projects,
            IEnumerable<ITask> commonTasks, IEnumerable<ICustomer> customers,
            Action<int, int> showProgressAction);
    }
}
