namespace TellaLin.Enums.Projects
{
    /// <summary>
    /// Members as the callers name them.
    /// </summary>
    public enum ImportProjectPart
    {
        Project,
        ProjectUser,
        Task
    }
}
