/*
 * Hands the collected upload data to the upload-data entry page. The two constructors differ only
 * in whether time entries are supplied, and that choice alone fixes SyncMode. The overload without
 * time entries sets UploadProjects and leaves TimeEntries null. The overload with time entries
 * sets UploadTimeEntries.
 */
using System.Collections.Generic;
using TellaLin.Core.Services.CustomerService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Synchronize.Entities;

namespace TellaLin.Synchronize.NavigationEvents
{
    public class NavigateToEnterUploadDataPage
    {
        #region Public Constructors

        /// <summary>
        /// This overload is for project uploads and never assigns TimeEntries, so a receiver should
        /// check SyncMode before reading that property.
        /// </summary>
        public NavigateToEnterUploadDataPage(IEnumerable<ProjectDto> projects,
            IEnumerable<TaskDto> commonTasks, IEnumerable<CustomerDto> customers, string emailAddress)
        {
            Projects = projects;
            CommonTasks = commonTasks;
            SyncMode = SynchronizationMode.UploadProjects;
            EmailAddress = emailAddress;
            Customers = customers;
        }

        public NavigateToEnterUploadDataPage(IEnumerable<TimeEntryDto> timeEntries, IEnumerable<ProjectDto> projects,
            IEnumerable<TaskDto> commonTasks, IEnumerable<CustomerDto> customers, string emailAddress)
        {
            TimeEntries = timeEntries;
            Projects = projects;
            CommonTasks = commonTasks;
            SyncMode = SynchronizationMode.UploadTimeEntries;
            EmailAddress = emailAddress;
            Customers = customers;
        }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// EmailAddress is the only property with a public setter; every collection and SyncMode
        /// are fixed at construction.
        /// </summary>
        public string EmailAddress { get; set; }
        public IEnumerable<TimeEntryDto> TimeEntries { get; }
        public IEnumerable<ProjectDto> Projects { get; }
        public IEnumerable<TaskDto> CommonTasks { get; }
        public SynchronizationMode SyncMode { get; }
        public IEnumerable<CustomerDto> Customers { get; }

        #endregion Public Properties
    }
}
