namespace TellaLin.Module.Infrastructure.Core
{
    /// <summary>
    /// Kind of client connection setting; Default is the zero value.
    /// </summary>
    public enum ClientSetting
    {
        Default,
        LocalMachine,
        Intranet,
        Ssl
    }
}
