using System.Collections.Generic;
using System.Linq;
using TellaLin.Dao.Customers;
using TellaLin.Dao.Projects;
using TellaLin.Dao.Users;

namespace TellaLin.Core.Services
{
    /// <summary>
    /// The time entry filters (039 TimeEntryFilter, ActiveTimeEntryFilter) keep their filtered
    /// projects, tasks, users and customers as lists of the entity classes, while the services
    /// build them from stubs that carry only the id. The filters read only the ids.
    /// </summary>
    internal static class FilterListExtensions
    {
        public static List<Project> ToFilterList(this IEnumerable<IProject> source)
            => source?.Select(p => p as Project ?? new Project { Id = p.Id }).ToList();

        public static List<Task> ToFilterList(this IEnumerable<ITask> source)
            => source?.Select(t => t as Task ?? new Task { Id = t.Id }).ToList();

        public static List<User> ToFilterList(this IEnumerable<IUser> source)
            => source?.Select(u => u as User ?? new User { Id = u.Id }).ToList();

        public static List<Customer> ToFilterList(this IEnumerable<ICustomer> source)
            => source?.Select(c => c as Customer ?? new Customer { Id = c.Id }).ToList();
    }
}
