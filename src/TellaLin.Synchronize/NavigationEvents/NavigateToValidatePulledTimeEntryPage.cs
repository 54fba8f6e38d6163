/*
 * Carries an access code, an e-mail address and the pulled time entries to the page that validates
 * pulled time entries. It also carries the projects, common tasks and customers those entries
 * reference.
 */
using System.Collections.Generic;
using TellaLin.Synchronize.TorroNor;

namespace TellaLin.Synchronize.NavigationEvents
{
    public class NavigateToValidatePulledTimeEntryPage
    {
        /// <summary>
        /// With only the TorroNor namespace imported, every DTO name in this signature refers to
        /// the TorroNor types, not the core service types.
        /// </summary>
        public NavigateToValidatePulledTimeEntryPage(string accessCode, string emailAdress,
            List<TimeEntryDto> timeEntries, List<ProjectDto> referencedProjects, List<TaskDto> referencedCommonTasks
        , List<CustomerDto> referencedCustomers)
        {
            AccessCode = accessCode;
            EmailAdress = emailAdress;
            TimeEntries = timeEntries;
            ReferencedProjects = referencedProjects;
            ReferencedCommonTasks = referencedCommonTasks;
            ReferencedCustomers = referencedCustomers;
        }

        public string AccessCode { get; }

        public string EmailAdress { get; }

        public List<TimeEntryDto> TimeEntries { get; }

        public List<ProjectDto> ReferencedProjects { get; }

        public List<TaskDto> ReferencedCommonTasks { get; }
        public List<CustomerDto> ReferencedCustomers { get; }
    }
}
