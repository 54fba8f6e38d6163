/*
 * Carries an access code, an e-mail address and the pulled projects, common tasks and customers,
 * in their TorroNor form, to the page that validates pulled projects.
 */
using System.Collections.Generic;

namespace TellaLin.Synchronize.NavigationEvents
{   
    public class NavigateToValidatePulledProjectsPage
    {
        #region Public Constructors

        /// <summary>
        /// These lists hold TorroNor types, not the core DTOs used by the upload messages, so a
        /// receiver needs a mapping such as ToCustomerDto to obtain core customers.
        /// </summary>
        public NavigateToValidatePulledProjectsPage(string accessCode, string emailAdress, List<global::TellaLin.Synchronize.TorroNor.ProjectDto> projects
            , List<global::TellaLin.Synchronize.TorroNor.TaskDto> commonTasks
            , List<global::TellaLin.Synchronize.TorroNor.CustomerDto> customers)
        {
            AccessCode = accessCode;
            EmailAdress = emailAdress;
            Projects = projects;
            CommonTasks = commonTasks;
            Customers = customers;
        }

        #endregion Public Constructors

        #region Public Properties

        public string AccessCode { get; }
        public string EmailAdress { get; }
        public List<global::TellaLin.Synchronize.TorroNor.ProjectDto> Projects { get;}
        public List<global::TellaLin.Synchronize.TorroNor.TaskDto> CommonTasks { get; }
        /// <summary>
        /// Customers is the only property with a public setter, so a receiver can replace that list
        /// after construction.
        /// </summary>
        public List<global::TellaLin.Synchronize.TorroNor.CustomerDto> Customers { get; set; }

        #endregion Public Properties
    }
}
