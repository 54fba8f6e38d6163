/*
 * How a device is reached; data polling skips devices marked Active.
 */
namespace TellaLin.Datafox.Enums
{
    public enum IpConnectionType
    {
        None = 0,
        Active = 1,
        SemiAutomatic = 2,
        LegacyPolling = 3
    }
}
