namespace TellaLin.Enums.Core
{
    /// <summary>
    /// Members as the callers name them.
    /// </summary>
    public enum TellaLinUpdates
    {
        Initial
    }
}
