namespace TellaLin.Enums.Settings
{
    /// <summary>
    /// Members as the callers name them.
    /// </summary>
    public enum RecordingMode
    {
        Complex,
        Orwell,
        Simple
    }
}
