namespace TellaLin.Enums.Projects
{
    /// <summary>
    /// Members as the callers name them.
    /// </summary>
    public enum ProjectSorting
    {
        BarCode,
        /// <summary>By alphabet: the stored default (LoggingSettings.ProjectSortingDefault = 1).</summary>
        Alphabetical
    }
}
