namespace TellaLin.Enums.Settings
{
    /// <summary>
    /// Members as the callers name them.
    /// </summary>
    public enum DefaultProjectMode
    {
        None,
        Activity,
        Fixed,
        LastUsedProject,
        ManualSelection,
        Project,
        SelectedProject,
        UseDefaultProject
    }
}
