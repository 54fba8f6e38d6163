namespace TellaLin.Enums.Modules
{
    /// <summary>
    /// Members as the callers name them.
    /// </summary>
    public enum ModuleType
    {
        Standard
    }
}
