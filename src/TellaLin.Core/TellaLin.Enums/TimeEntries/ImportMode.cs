namespace TellaLin.Enums.TimeEntries
{
    /// <summary>
    /// Members as the callers name them; the time entry service's import (037) names by the importer's rights
    /// what the business layer (031 EnhanceImportWithProjectsAndTasks) reads as: create unknown projects and
    /// tasks (All), create tasks on known projects only (ProjectOnly), create nothing (TaskProjectOnly).
    /// </summary>
    public enum ImportMode
    {
        All,
        CreateUnknownCustomers,
        ProjectOnly,
        TaskProjectOnly,
        CreateProjectsAndTasksAllowed = All,
        CreateTaskAllowed = ProjectOnly,
        CreateModifyNothing = TaskProjectOnly
    }
}
