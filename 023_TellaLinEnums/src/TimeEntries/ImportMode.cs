namespace TellaLin.Enums.TimeEntries
{
    /// <summary>
    /// Members as the callers name them.
    /// </summary>
    public enum ImportMode
    {
        All,
        CreateModifyNothing,
        CreateProjectsAndTasksAllowed,
        CreateTaskAllowed,
        CreateUnknownCustomers,
        ProjectOnly,
        TaskProjectOnly
    }
}
