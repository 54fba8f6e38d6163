/*
 * Extension for text filtering of task DTOs. A blank filter, or a blank SaveAsName, accepts the
 * task; otherwise the filter must appear in SaveAsName, ignoring case under the current culture.
 */
using System;
using TellaLin.Core.Services.ProjectService.Dto;

namespace TellaLin.Wpf.Common.UI.Entities
{
    public static class TaskDtoExtension
    {
        public static bool IsValueAccepted(this TaskDto task, string filter)
        {
            if (string.IsNullOrWhiteSpace(filter) || string.IsNullOrWhiteSpace(task.SaveAsName))
                return true;

            return task.SaveAsName.IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }
    }
}
