/*
 * Passes an access code, an e-mail address and the referenced projects, common tasks and customers
 * to the project synchronization page. The constructor stores each argument unchanged in the
 * matching property.
 */
using System.Collections.Generic;
using TellaLin.Core.Services.CustomerService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;

namespace TellaLin.Synchronize.NavigationEvents
{
    public class NavigateToSynchronizeProjectsPage
    {
        /// <summary>
        /// The lists are stored as references, not copied, so any later change the sender makes to
        /// the same List instances is visible to the receiver.
        /// </summary>
        public NavigateToSynchronizeProjectsPage(string accessCode,
                                                                                string emailAdress,
                                                                 List<ProjectDto> referencedProjects,
                                                                 List<TaskDto> referencedCommonTasks ,
            List<CustomerDto> referencedCustomers)
        {
            AccessCode = accessCode;
            EmailAdress = emailAdress;
            ReferencedProjects = referencedProjects;
            ReferencedCommonTasks = referencedCommonTasks;
            ReferencedCustomers = referencedCustomers;
        }

        public List<CustomerDto> ReferencedCustomers { get;  }

        public string TargetIdentity { get; private set; }

        public string AccessCode { get; private set; }

        public string EmailAdress { get; private set; }

        public List<ProjectDto> ReferencedProjects { get; private set; }

        public List<TaskDto> ReferencedCommonTasks { get; private set; }
    }
}
