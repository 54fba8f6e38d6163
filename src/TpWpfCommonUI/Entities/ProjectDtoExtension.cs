/*
 * Extension for text filtering of project DTOs. A blank filter, or a blank SaveAsName, accepts the
 * project; otherwise the filter must appear in SaveAsName, ignoring case under the current
 * culture.
 */
using System;
using TellaLin.Core.Services.ProjectService.Dto;

namespace TellaLin.Wpf.Common.UI.Entities
{
    public static class ProjectDtoExtension
    {
        public static bool IsValueAccepted(this ProjectDto project, string filter)
        {
            if (string.IsNullOrWhiteSpace(filter) || string.IsNullOrWhiteSpace(project.SaveAsName))
                return true;

            return project.SaveAsName.IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }
    }
}
