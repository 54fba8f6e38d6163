namespace TellaLin.Core.Wcf.Client
{
    /// <summary>
    /// Defines the location where the server is to be loaded.
    /// </summary>
    public enum ClientSetting
    {
        /// <summary>
        /// Zero value, so an unset ClientSetting field selects Default.
        /// </summary>
        Default = 0,
        LocalMachine = 1,
        Intranet = 2
    }

}
