/*
 * Hosts the application's WCF services in the process on a long-running background task, and
 * exposes the addresses they listen on. Each base address is built anew on every read, from the
 * service configuration bound for the client's service host setting and the current mandant
 * configuration. Start launches RunServiceHost and blocks until either all eight hosts are open or
 * the run ends early. Stop sets StopEvent, after which the run closes or aborts every host. The
 * two AutoResetEvents are all the state the calling thread and the host thread share.
 */
using System;
using System.Linq;
using PrilaVia.Utils.IoC;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using TellaLin.Core.Services;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.Config;
using PrilaVia.Utils;

namespace TellaLin.Studio.Core
{
    /// <summary>
    /// Diese Klasse beinhaltet alle notwendigen Methoden, um die Dienste zu starten.
    /// </summary>
    public class RentaVioServiceHoster
    {
        #region Fields

        /// <summary>
        /// Set by Stop and waited on by the host thread once start-up is done. If Stop runs before
        /// the host waits, the event stays set, so that run closes its hosts right after opening
        /// them.
        /// </summary>
        private static readonly AutoResetEvent StopEvent = new AutoResetEvent(false);

        /// <summary>
        /// Set by the host thread once every host is open; Start waits on it together with the
        /// task's own handle.
        /// </summary>
        private static readonly AutoResetEvent StartEvent = new AutoResetEvent(false);
        #endregion

        #region Static Methods

        /// <summary>
        /// Initialisiert die Mapping-Definitionen.
        /// </summary>
        public static void Init()
        {
            TellaLin.Core.Services.MappingDefinitions.Init();
        }

        #endregion

        /// <summary>
        /// Gets set by the server configuration.
        /// </summary>
        public static Uri AuthenticationServiceBaseAddress => new Uri(IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.ServiceHost]).GetAuthenticationServiceUrl(CurrentMandantConfiguration));

        /// <summary>
        /// These addresses, like AuthenticationServiceBaseAddress, are looked up again on each
        /// read, so a changed mandant configuration gives a new URI; the Uri constructor throws if
        /// the configured URL is malformed.
        /// </summary>
        public static Uri TimeEntryLoggingServiceBaseAddress => new Uri(IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.ServiceHost]).GetTimeEntryLoggingServiceUrl(CurrentMandantConfiguration));

        public static Uri TimeEntryServiceBaseAddress => new Uri(IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.ServiceHost]).GetTimeEntryServiceUrl(CurrentMandantConfiguration));

        public static Uri CustomerServiceBaseAddress => new Uri(IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.ServiceHost]).GetCustomerServiceUrl(CurrentMandantConfiguration));

        public static Uri CommonTaskServiceBaseAddress => new Uri(IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.ServiceHost]).GetCommonTaskServiceUrl(CurrentMandantConfiguration));

        public static Uri ProjectServiceBaseAddress => new Uri(IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.ServiceHost]).GetProjectServiceUrl(CurrentMandantConfiguration));

        public static Uri LicensingServiceBaseAddress => new Uri(IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.ServiceHost]).GetLicensingServiceUrl(CurrentMandantConfiguration));

        public static Uri CustomFieldServiceBaseAddress => new Uri(IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.ServiceHost]).GetCustomFieldServiceUrl(CurrentMandantConfiguration));
        #region static Methods

        /// <summary>
        /// Raises the service host.
        /// </summary>
        private static void RunServiceHost()
        {
            IoC.TechLogService.LogInformation(typeof(RentaVioServiceHoster), "Starting TpAuthenticationService ...");
            // Each ServiceHost gets its implementation type and base address; a fault is only
            // logged by OnFaultedState, and the host is not restarted.
            var tpAuthenticationService = new ServiceHost(typeof(TpAuthenticationService), AuthenticationServiceBaseAddress);
            tpAuthenticationService.Faulted += OnFaultedState;
            // Open throws if the address is taken or unreachable; the run then ends before
            // StartEvent.Set, and Start() rethrows the exception.
            tpAuthenticationService.Open();

            IoC.TechLogService.LogInformation(typeof(RentaVioServiceHoster), "Starting TimeEntryLoggingService ...");
            // Each remaining service follows the same steps in turn: log, create, attach fault
            // logging, open.
            var timeEntryLoggingServiceHost = new ServiceHost(typeof(TimeEntryLoggingServiceImpl), TimeEntryLoggingServiceBaseAddress);
            timeEntryLoggingServiceHost.Faulted += OnFaultedState;
            timeEntryLoggingServiceHost.Open();

            IoC.TechLogService.LogInformation(typeof(RentaVioServiceHoster), "Starting TimeEntryServicee ...");
            var timeEntryServicee = new ServiceHost(typeof(TimeEntryServiceImpl), TimeEntryServiceBaseAddress);
            timeEntryServicee.Faulted += OnFaultedState;
            timeEntryServicee.Open();

            IoC.TechLogService.LogInformation(typeof(RentaVioServiceHoster), "Starting CusomerService ...");
            var customerService = new ServiceHost(typeof(CustomerServiceImpl), CustomerServiceBaseAddress);
            customerService.Faulted += OnFaultedState;
            customerService.Open();

            IoC.TechLogService.LogInformation(typeof(RentaVioServiceHoster), "Starting ProjectServicee ...");
            var projectServicee = new ServiceHost(typeof(ProjectServiceImpl), ProjectServiceBaseAddress);
            projectServicee.Faulted += OnFaultedState;
            projectServicee.Open();

            IoC.TechLogService.LogInformation(typeof(RentaVioServiceHoster), "Starting CommonTaskService ...");
            var commonTaskService = new ServiceHost(typeof(CommonTaskServiceImpl), CommonTaskServiceBaseAddress);
            commonTaskService.Faulted += OnFaultedState;
            commonTaskService.Open();

            IoC.TechLogService.LogInformation(typeof(RentaVioServiceHoster), "Starting LicensingService ...");
            var licensingService = new ServiceHost(typeof(LicensingServiceImpl), LicensingServiceBaseAddress);
            licensingService.Faulted += OnFaultedState;
            licensingService.Open();

            IoC.TechLogService.LogInformation(typeof(RentaVioServiceHoster), "Starting CustomFieldService ...");
            var customFieldService = new ServiceHost(typeof(CustomFieldServiceImpl), CustomFieldServiceBaseAddress);
            customFieldService.Faulted += OnFaultedState;
            customFieldService.Open();

            // Tells Start that every host is open, then keeps this thread blocked until Stop
            // releases it.
            StartEvent.Set();
            StopEvent.WaitOne();


            // The hosts are shut down in the same order they were opened.
            tpAuthenticationService.CloseOrAbort();
            timeEntryLoggingServiceHost.CloseOrAbort();
            timeEntryServicee.CloseOrAbort();
            customerService.CloseOrAbort();
            projectServicee.CloseOrAbort();
            commonTaskService.CloseOrAbort();
            licensingService.CloseOrAbort();
            customFieldService.CloseOrAbort();
        }

        private static void OnFaultedState(object sender, EventArgs e)
        {
            // Senders that are not a ServiceHost are ignored; the first base address names the
            // faulted service in the log.
            if (!(sender is ServiceHost srv)) return;

            IoC.TechLogService.LogError(typeof(RentaVioServiceHoster), $"Faulted Service {srv.BaseAddresses.First().AbsoluteUri}");
        }

        // Starts the service host.
        public static void Start()
        {
            // Execute service host on its own background thread, so a blocked host thread
            // does not keep the process alive after the UI exits.
            var run = Task.Factory.StartNew(RunServiceHost, TaskCreationOptions.LongRunning);

            // Wait for the server to start, or rethrow what ended the run before it did ...
            if (WaitHandle.WaitAny(new WaitHandle[] { StartEvent, ((IAsyncResult)run).AsyncWaitHandle }) == 1)
            {
                // WaitAny returns 1 only when the task handle fires first, meaning RunServiceHost
                // ended before it set StartEvent; if both are set, it returns 0. GetResult then
                // rethrows the run's exception directly rather than wrapped in an
                // AggregateException. When StartEvent wins, Start returns while the run keeps
                // going.
                run.GetAwaiter().GetResult();
            }
        }

        public static void Stop()
        {
            // Only sets the event; it does not wait for the hosts to close.
            StopEvent.Set();
        }

        /// <summary>
        /// Gets the current information required to access the main database for the process. 
        /// </summary>
        public static IMandantenConfiguration CurrentMandantConfiguration => IoC.Kernel.Get<IMandantenConfiguration>();

        #endregion
    }

    /// <summary>
    /// Binds itself in the container through a factory that, each time it is resolved, sets up the
    /// mandant configuration, the client service bindings and the TpAuthentication binding.
    /// </summary>
    public class RentaVioServiceLocator : ServiceLocator
    {
        /// <summary>
        /// Passed as the origin of every TpAuthentication built by the binding below.
        /// </summary>
        public const string ORIGIN = "Studio";
        /// <summary>
        /// Initialisiert die ServiceLocator und deren Abhängigkeiten.
        /// </summary>
        public static void Init()
        {
            // The factory runs on resolution, not on binding; the resolve at the end of Init runs
            // it.
            IoC.Kernel.Bind<RentaVioServiceLocator>().ToMethod(x =>
            {
                var result = new RentaVioServiceLocator();
                FatClientMandantenConfigHandler.Init();
                result.InitServiceBindings(ClientSetting.ServiceHost);
                // The binding is transient, so each CreateNewAuthentication builds a new object
                // from the current UI culture, the mandant's customer token and the logon name.
                IoC.Kernel.Bind<TpAuthentication>().ToMethod(ctx =>
                {
                    return new TpAuthentication(System.Threading.Thread.CurrentThread.CurrentUICulture.Name,
                                                      IoC.Kernel.Get<IMandantenConfiguration>().CustomerToken,
                                                       EnvironmentHelper.LogonName, string.Empty, ORIGIN);
                }).InTransientScope();

                return result;
            });

            // Technical account bindings are registered before the resolve below runs the factory.
            TechnicalAccounts.InitBindings();
            // The result is thrown away; the resolve is made only so the factory's set-up runs.
            IoC.Kernel.Get<RentaVioServiceLocator>();
        }

        public static TpAuthentication CreateNewAuthentication => IoC.Kernel.Get<TpAuthentication>();

    }
}
