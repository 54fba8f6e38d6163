/*
 * Lists client connection and runtime setting names as one enum; members carry no explicit values,
 * so each takes its position starting at Default = 0, and inserting or reordering members shifts
 * every later value.
 */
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
        Ssl,
        Auto,
        Connection,
        DefaultClientSetting,
        FatClient,
        Instance,
        IntranetTellaLinServiceHttp,
        IntranetTellaLinServiceHttps,
        IntranetTransportSecurity,
        Local,
        /// <summary>
        /// None is a separate member, value 13, not an alias of Default.
        /// </summary>
        None,
        NoneCultureSpecific,
        ReadTimeout,
        Server,
        ServiceHost,
        TimeRecordingPrecision,
        TpProductionService,
        WcfTellaLinServiceHttp,
        Web,
        WebNoSec,
        WebService,
        WorkModelService,
        Standalone,
        Configured,
        DataFox,
        Rs,
        RecordingSettings,
        TellaLinClient,
        Service,
        Http1Dot1Client,
        WcfClient,
        AbsoluteTimeoutIn15Minutes
    }
}
