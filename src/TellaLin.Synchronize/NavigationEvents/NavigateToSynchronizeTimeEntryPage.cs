/*
 * Passes an access code, an e-mail address, a target identity and the time entries to save to the
 * time-entry synchronization page. It also carries the projects, common tasks and customers those
 * entries reference.
 */
using System.Collections.Generic;
using TellaLin.Core.Services.CustomerService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;

namespace TellaLin.Synchronize.NavigationEvents
{
    public class NavigateToSynchronizeTimeEntryPage
    {
        /// <summary>
        /// Every property is get-only and is set once here. The List references are stored as
        /// passed, so their contents can still change through the same instances.
        /// </summary>
        public NavigateToSynchronizeTimeEntryPage(string accessCode, string emailAdress,  string targetIdentity,
            List<TimeEntrySaveDto> timeEntries, List<ProjectDto> referencedProjects, List<TaskDto> referencedCommonTasks
            , List<CustomerDto> referencedCustomers)
        {
            AccessCode = accessCode;
            EmailAdress = emailAdress;
            TargetIdentity = targetIdentity;
            TimeEntries = timeEntries;
            ReferencedProjects = referencedProjects;
            ReferencedCommonTasks = referencedCommonTasks;
            ReferencedCustomers = referencedCustomers;
        }

        public string TargetIdentity { get;  }

        public string AccessCode { get; }

        public string EmailAdress { get;  }

        public List<TimeEntrySaveDto> TimeEntries { get; }

        public List<ProjectDto> ReferencedProjects { get;  }

        public List<TaskDto> ReferencedCommonTasks { get; }
        public List<CustomerDto> ReferencedCustomers { get; }
    }
}
