namespace TellaLin.Datafox.Enums
{
    /// <summary>
    /// How the server reaches a device: over TCP/IP or over a serial (COM) port.
    /// </summary>
    public enum ConnectionType
    {
        Ip = 0,
        Passive = 1
    }
}
