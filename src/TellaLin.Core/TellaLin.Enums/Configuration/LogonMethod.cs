namespace TellaLin.Enums.Configuration
{
    /// <summary>
    /// Members as the callers name them.
    /// </summary>
    public enum LogonMethod
    {
        DoLogon,
        UserAndPassword,
        VolatileProfiles
    }
}
