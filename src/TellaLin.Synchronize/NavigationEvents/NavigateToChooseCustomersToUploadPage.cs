/*
 * Carries the projects, common tasks and e-mail address gathered so far to the customer selection
 * step. Its only constructor always sets SyncMode to UploadProjects, so this message can only
 * describe a project upload.
 */
using System.Collections.Generic;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Synchronize.Entities;

namespace TellaLin.Synchronize.NavigationEvents
{
    public class NavigateToChooseCustomersToUploadPage
    {
        #region Public Constructors

        public NavigateToChooseCustomersToUploadPage(IEnumerable<ProjectDto> projects,
            IEnumerable<TaskDto> commonTasks, string emailAddress)
        {
            Projects = projects;
            CommonTasks = commonTasks;
            // SyncMode is set here and not passed in, so no caller can select another mode.
            SyncMode = SynchronizationMode.UploadProjects;
            EmailAddress = emailAddress;
        }

        #endregion Public Constructors

        #region Public Properties

        public string EmailAddress { get; set; }
        public IEnumerable<global::TellaLin.Core.Services.TimeEntryService.Dto.TimeEntryDto> TimeEntries { get; }
        public IEnumerable<ProjectDto> Projects { get; }
        public IEnumerable<TaskDto> CommonTasks { get; }
        public SynchronizationMode SyncMode { get; }

        #endregion Public Properties
    }
}
