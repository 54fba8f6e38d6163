/*
 * Carries the projects, common tasks and customers to upload, plus an e-mail address and a user
 * name, to the project upload page.
 */
using System.Collections.Generic;
using TellaLin.Core.Services.CustomerService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;

namespace TellaLin.Synchronize.NavigationEvents
{
    public class NavigateToUploadProjectsPage
    {
        /// <summary>
        /// Each argument goes straight into its property with no null check or copy, so a null
        /// collection arrives as null.
        /// </summary>
        public NavigateToUploadProjectsPage(IEnumerable<ProjectDto> projects
                                                                 , IEnumerable<TaskDto> commonTasks
                                                                , IEnumerable<CustomerDto> customers, string email, string userName)
        {
            Projects = projects;
            CommonTasks = commonTasks;
            Email = email;
            UserName = userName;
            Customers = customers;
        }

        /// <summary>
        /// Customers is get-only and the other properties have private setters, but none of them is
        /// assigned outside the constructor.
        /// </summary>
        public IEnumerable<CustomerDto> Customers { get;  }
        public string Email
        {
            get;
            private set;
        }
        public string UserName
        {
            get;
            private set;
        }
        public IEnumerable<ProjectDto> Projects
        {
            get;
            private set;
        }
        public IEnumerable<TaskDto> CommonTasks
        {
            get;
            private set;
        }


    }
}
