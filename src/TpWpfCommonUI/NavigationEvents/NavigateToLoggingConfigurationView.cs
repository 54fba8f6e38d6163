/*
 * Carries logging settings and authentication, and passes the project and common-task lists to
 * NavigateToProjectTaskSelectionBase. The constructor only stores what it is given and does no
 * lookups.
 */
using System.Collections.Generic;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.TimeEntryLoggingService.Dto;
using TellaLin.Wpf.Common.UI.Entities;

namespace TellaLin.Wpf.Common.UI.NavigationEvents
{
    public class NavigateToLoggingConfiguration : NavigateToProjectTaskSelectionBase
    {
        /// <summary>
        /// Its parameter order differs from the time-entry events: settings and authentication come
        /// before the lists.
        /// </summary>
        public NavigateToLoggingConfiguration(LoggingSettingsDto settings, TpAuthentication authentication, IEnumerable<ProjectItem> projects, IEnumerable<TaskItem> commonTasks)
            : base(projects, commonTasks)
        {
            Setttings = settings;
            Authentication = authentication;
        }

        public TpAuthentication Authentication { get; private set; }

        public LoggingSettingsDto Setttings { get; private set; }
    }
}
