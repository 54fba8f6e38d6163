namespace TellaLin.Enums.Settings
{
    /// <summary>
    /// Members as the callers name them.
    /// </summary>
    public enum GPSTracking
    {
        None,
        Denied,
        Off,
        Optional,
        Quasimandatory
    }
}
