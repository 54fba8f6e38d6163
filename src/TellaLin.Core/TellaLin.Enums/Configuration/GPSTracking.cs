namespace TellaLin.Enums.Configuration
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
