/*
 * Carries the time entries to upload to the time-entry upload page. It also carries the projects,
 * common tasks and customers those entries reference, along with the e-mail address and user name.
 */
using System.Collections.Generic;
using TellaLin.Core.Services.CustomerService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;

namespace TellaLin.Synchronize.NavigationEvents
{
    public class NavigateToUploadTimeEntryPage
    {
        /// <summary>
        /// Parameters are stored unchanged in get-only properties. The IEnumerable values are not
        /// enumerated here, so a lazy query runs only when the receiver iterates it.
        /// </summary>
        public NavigateToUploadTimeEntryPage(IEnumerable<TimeEntryDto> timeEntries
            , IEnumerable<ProjectDto> referencedProjects
            , IEnumerable<TaskDto> referencedCommonTasks
            , IEnumerable<CustomerDto> referencedCustomers
            , string email
            , string userName)
        {
            TimeEntries = timeEntries;
            ReferencedProjects = referencedProjects;
            ReferencedCommonTasks = referencedCommonTasks;
            Email = email;
            UserName = userName;
            ReferencedCustomers = referencedCustomers;
        }

        public string Email { get; }
        public string UserName { get; }
        public IEnumerable<TimeEntryDto> TimeEntries { get; }

        public IEnumerable<ProjectDto> ReferencedProjects { get; }

        public IEnumerable<TaskDto> ReferencedCommonTasks { get; }

        public IEnumerable<CustomerDto> ReferencedCustomers { get; }
    }
}
