using System;
using System.Collections.Generic;
using PrilaVia.Utils;
using TellaLin.Dao.Customers;
using TellaLin.Dao.Projects;
using TellaLin.Dao.Users;

namespace TellaLin.Dao.TimeEntries
{
    /// <summary>
    /// Filter values built by a caller; searches like TimeEntryFilter.
    /// Callers hand in stubs that carry the ids; the filter keeps entity copies of them.
    /// </summary>
    [Serializable]
    public class TimeEntryFilterStub : TimeEntryFilter
    {
        public new IEnumerable<IProject> FilteredProjects { get => base.FilteredProjects; set => base.FilteredProjects = value?.CloneCollection<Project, IProject>(); }

        public new IEnumerable<ITask> FilteredTasks { get => base.FilteredTasks; set => base.FilteredTasks = value?.CloneCollection<Task, ITask>(); }

        public new IEnumerable<IUser> FilteredUsers { get => base.FilteredUsers; set => base.FilteredUsers = value?.CloneCollection<User, IUser>(); }

        public new IEnumerable<ICustomer> FilteredCustomers { get => base.FilteredCustomers; set => base.FilteredCustomers = value?.CloneCollection<Customer, ICustomer>(); }
    }

    /// <summary>
    /// Filter values built by a caller; searches like ActiveTimeEntryFilter.
    /// Callers hand in stubs that carry the ids; the filter keeps entity copies of them.
    /// </summary>
    [Serializable]
    public class ActiveTimeEntryFilterStub : ActiveTimeEntryFilter
    {
        public new IEnumerable<IProject> FilteredProjects { get => base.FilteredProjects; set => base.FilteredProjects = value?.CloneCollection<Project, IProject>(); }

        public new IEnumerable<ITask> FilteredTasks { get => base.FilteredTasks; set => base.FilteredTasks = value?.CloneCollection<Task, ITask>(); }

        public new IEnumerable<IUser> FilteredUsers { get => base.FilteredUsers; set => base.FilteredUsers = value?.CloneCollection<User, IUser>(); }
    }

    /// <summary>
    /// A change request not yet stored; it behaves as the model class.
    /// </summary>
    [Serializable]
    public class ChangeRequestTimeEntryStub : ChangeRequestTimeEntry
    {
    }
}
