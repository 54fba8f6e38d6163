namespace TellaLin.Enums.Projects
{
    /// <summary>
    /// Members as the callers name them.
    /// </summary>
    [System.Flags]
    public enum TaskLifeCycle
    {
        None = 0,
        Active = 1,
        BulkImport = 2,
        Deleted = 4,
        Draft = 8,
        InActive = 16,
        Inactive = 32,
        Never = 64,
        Template = 128,
        All = 255
    }
}
