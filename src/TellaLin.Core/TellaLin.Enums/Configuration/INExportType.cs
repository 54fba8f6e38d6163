namespace TellaLin.Enums.Configuration
{
    /// <summary>
    /// Members as the callers name them.
    /// </summary>
    public enum INExportType
    {
        Aggregated,
        All,
        Attributed
    }
}
