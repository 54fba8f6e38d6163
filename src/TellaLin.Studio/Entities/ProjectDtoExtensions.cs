/*
 * Builds display strings for project, task and customer records by joining two text fields with a
 * comma and a space. Projects and tasks fall back to a single field when the optional part is
 * empty.
 */
using TellaLin.Core.Services.CustomerService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;

namespace TellaLin.Studio.Entities
{
    public static class ProjectDtoExtensions
    {
        public static string GetProjectDisplayName(this ProjectDto project)
        {
            if (string.IsNullOrEmpty(project.ProjectDescription))
                return project.ProjectName;

            return $"{project.ProjectName}, {project.ProjectDescription}";
        }

        public static string GetTaskDisplayName(this TaskDto task)
        {
            // A task with no name id shows only its description. A task with id "T1" and
            // description "Sanding" shows "T1, Sanding".
            if (string.IsNullOrEmpty(task.TaskNameId))
                return task.TaskDescription;

            return $"{task.TaskNameId}, {task.TaskDescription}";
        }

        public static string GetCustomerDisplayName(this CustomerDto customer)
        {
            // Customers have no fallback, so an empty reference number still yields a leading
            // comma and space.
            return $"{customer.CustomerRefNr}, {customer.CustomerName}";
        }
    }
}
