/*
 * Hosts a fixed set of WCF services on one long-running worker, each at a base address built from
 * the configuration resolved through the IoC kernel at that moment. Start launches RunServiceHost
 * and blocks until every host is open or the worker has failed. The worker then waits on stopEvent
 * until Stop signals it, and closes every host before it ends. The two static auto-reset events
 * are the only link between the calling thread and the worker, and OnFaultedState logs any host
 * that faults.
 */
namespace TellaLin.TelviLia.Core
{
    #region

    using System;
    using System.Linq;
    using System.ServiceModel;
    using System.Threading;
    using System.Threading.Tasks;

    using PrilaVia.Utils.IoC;

    using TellaLin.Core.Services;
    using TellaLin.Core.Wcf.Client;
    using TellaLin.Datafox;
    using TellaLin.Module.Infrastructure.Config;
    using TellaLin.Module.Infrastructure.Configuration;
    using TellaLin.Module.Infrastructure.Core;

    #endregion

    /// <summary>
    /// Static class, so there is one pair of events and one IsRunning flag for the whole process,
    /// shared by every run that Start launches.
    /// </summary>
    public static class TpClientServiceHoster
    {
        #region Static Fields

        /// <summary>
        /// Set by Stop and consumed by the worker's WaitOne. Because it resets automatically, each
        /// Set releases one waiting run. A Set made while no run waits stays pending, and the next
        /// run to reach its wait passes straight through to shutdown.
        /// </summary>
        private static readonly AutoResetEvent stopEvent = new AutoResetEvent(false);

        /// <summary>
        /// Set by the worker once the last host has opened. Start waits on it together with the
        /// task's handle, and the wait consumes the signal.
        /// </summary>
        private static readonly AutoResetEvent startEvent = new AutoResetEvent(false);

        #endregion

        #region Public Properties

        /// <summary>
        /// The worker writes this flag: true right after startEvent is set, false as soon as the
        /// stop signal arrives. It is false again before any host is closed. A caller that returns
        /// from Start may briefly still read false.
        /// </summary>
        public static bool IsRunning { get; private set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Only forwards to MappingDefinitions.Init and keeps no state of its own here.
        /// </summary>
        public static void Init()
        {
            MappingDefinitions.Init();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Attached to every host's Faulted event before Open. It only writes an error log entry
        /// and leaves the host in its faulted state.
        /// </summary>
        private static void OnFaultedState(object sender, EventArgs e)
        {
            // Any sender that is not a ServiceHost is ignored and produces no log entry.
            var host = sender as ServiceHost;
            if (host == null)
            {
                return;
            }

            // First() relies on the host having at least one base address. Every host in
            // RunServiceHost is constructed with exactly one.
            IoC.TechLogService.LogError(
                typeof(TpClientServiceHoster),
                $"Faulted Service {host.BaseAddresses.First().AbsoluteUri}");
        }

        /// <summary>
        /// Like every address property below, this one asks the kernel on each read for the
        /// ITpServiceConfiguration bound under the ClientSetting.Standalone client parameter. It
        /// then builds a new Uri, so it reflects the configuration at that moment. The Uri
        /// constructor throws if the returned string is not a valid absolute URI.
        /// </summary>
        public static Uri AuthenticationServiceBaseAddress => new Uri(
            IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.Standalone])
                .GetAuthenticationServiceUrl(CurrentMandantConfiguration));

        public static Uri SummaryServiceBaseAddress => new Uri(
            IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.Standalone])
                .GetSummaryServiceUrl(CurrentMandantConfiguration));

        public static Uri CustomerServiceBaseAddress => new Uri(
            IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.Standalone])
                .GetCustomerServiceUrl(CurrentMandantConfiguration));

        public static Uri TimeEntryServiceBaseAddress => new Uri(
            IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.Standalone])
                .GetTimeEntryServiceUrl(CurrentMandantConfiguration));

        public static Uri TimeEntryLoggingServiceBaseAddress => new Uri(
            IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.Standalone])
                .GetTimeEntryLoggingServiceUrl(CurrentMandantConfiguration));

        public static Uri CommonTaskServiceBaseAddress => new Uri(
            IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.Standalone])
                .GetCommonTaskServiceUrl(CurrentMandantConfiguration));

        public static Uri ProjectServiceBaseAddress => new Uri(
            IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.Standalone])
                .GetProjectServiceUrl(CurrentMandantConfiguration));

        public static Uri WorkModelServiceBaseAddress => new Uri(
            IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.Standalone])
                .GetWorkModelServiceUrl(CurrentMandantConfiguration));

        public static Uri UserGroupServiceBaseAddress => new Uri(
            IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.Standalone])
                .GetUserGroupServiceUrl(CurrentMandantConfiguration));

        public static Uri HolidayServiceBaseAddress => new Uri(
            IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.Standalone])
                .GetHolidayServiceUrl(CurrentMandantConfiguration));

        public static Uri LicensingServiceBaseAddress => new Uri(
            IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.Standalone])
                .GetLicensingServiceUrl(CurrentMandantConfiguration));

        public static Uri UserProfileServiceBaseAddress => new Uri(
            IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.Standalone])
                .GetUserProfileServiceUrl(CurrentMandantConfiguration));

        public static Uri ReportingServiceBaseAddress => new Uri(
            IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.Standalone])
                .GetReportingServiceUrl(CurrentMandantConfiguration));

        public static Uri ConfigurationServiceBaseAddress => new Uri(
            IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.Standalone])
                .GetConfigurationServiceUrl(CurrentMandantConfiguration));

        public static Uri CustomFieldServiceBaseAddress => new Uri(
                IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.Standalone])
                    .GetCustomFieldServiceUrl(CurrentMandantConfiguration));

        public static Uri DocumentServiceBaseAddress => new Uri(
            IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.Standalone])
                .GetDocumentServiceUrl(CurrentMandantConfiguration));

        public static Uri SyncServiceBaseAddress => new Uri(
            IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.Standalone])
                .GetSyncServiceUrl(CurrentMandantConfiguration));

        /// <summary>
        /// Unlike the other addresses, this one comes from BuildPath with a fixed relative path,
        /// "/Api/TpDatafox.svc", rather than from a dedicated getter.
        /// </summary>
        public static Uri DatafoxServiceBaseAddress => new Uri(
            IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.Standalone])
                .BuildPath(CurrentMandantConfiguration, "/Api" + "/TpDatafox" + ".svc"));

        /// <summary>
        /// Runs on the worker thread for one whole hosting run. It opens the hosts one after
        /// another, signals startEvent, blocks until stopped, then closes them. If any Open throws,
        /// the method ends there: startEvent is never set and the hosts opened before it are not
        /// closed by this code.
        /// </summary>
        private static void RunServiceHost()
        {
            IoC.TechLogService.LogInformation(
                typeof(TpClientServiceHoster),
                "Starting TpAuthenticationService ...");

            // Each host follows the same three steps: construct it with the implementation type
            // and its one base address, subscribe to Faulted, then Open. Subscribing before Open
            // means a fault raised during or after opening is logged.
            var authenticationServiceHost =
                new ServiceHost(typeof(TpAuthenticationService), AuthenticationServiceBaseAddress);
            authenticationServiceHost.Faulted += OnFaultedState;
            authenticationServiceHost.Open();

            IoC.TechLogService.LogInformation(
                typeof(TpClientServiceHoster),
                "Starting SummaryService ...");

            var summaryServiceHost = new ServiceHost(typeof(SummaryServiceImpl), SummaryServiceBaseAddress);
            summaryServiceHost.Faulted += OnFaultedState;
            summaryServiceHost.Open();

            IoC.TechLogService.LogInformation(
                typeof(TpClientServiceHoster),
                "Starting CusomerService ...");

            var customerServiceHost = new ServiceHost(typeof(CustomerServiceImpl), CustomerServiceBaseAddress);
            customerServiceHost.Faulted += OnFaultedState;
            customerServiceHost.Open();

            IoC.TechLogService.LogInformation(
                typeof(TpClientServiceHoster),
                "Starting TimeEntryService ...");

            var timeEntryServiceHost = new ServiceHost(typeof(TimeEntryServiceImpl), TimeEntryServiceBaseAddress);
            timeEntryServiceHost.Faulted += OnFaultedState;
            timeEntryServiceHost.Open();

            IoC.TechLogService.LogInformation(
                typeof(TpClientServiceHoster),
                "Starting TimeEntryLoggingService ...");

            var timeEntryLoggingServiceHost = new ServiceHost(
                typeof(TimeEntryLoggingServiceImpl),
                TimeEntryLoggingServiceBaseAddress);
            timeEntryLoggingServiceHost.Faulted += OnFaultedState;
            timeEntryLoggingServiceHost.Open();

            IoC.TechLogService.LogInformation(
                typeof(TpClientServiceHoster),
                "Starting ProjectServicee ...");

            var projectServiceHost = new ServiceHost(typeof(ProjectServiceImpl), ProjectServiceBaseAddress);
            projectServiceHost.Faulted += OnFaultedState;
            projectServiceHost.Open();

            IoC.TechLogService.LogInformation(
                typeof(TpClientServiceHoster),
                "Starting CommonTaskService ...");

            var commonTaskServiceHost = new ServiceHost(typeof(CommonTaskServiceImpl), CommonTaskServiceBaseAddress);
            commonTaskServiceHost.Faulted += OnFaultedState;
            commonTaskServiceHost.Open();

            IoC.TechLogService.LogInformation(
                typeof(TpClientServiceHoster),
                "Starting WorkModelService ...");

            var workModelServiceHost = new ServiceHost(typeof(WorkModelServiceImpl), WorkModelServiceBaseAddress);
            workModelServiceHost.Faulted += OnFaultedState;
            workModelServiceHost.Open();

            IoC.TechLogService.LogInformation(
                typeof(TpClientServiceHoster),
                "Starting UserGroupService ...");

            var userGroupServiceHost = new ServiceHost(typeof(UserGroupServiceImpl), UserGroupServiceBaseAddress);
            userGroupServiceHost.Faulted += OnFaultedState;
            userGroupServiceHost.Open();

            IoC.TechLogService.LogInformation(
                typeof(TpClientServiceHoster),
                "Starting HolidayService ...");

            var holidayHost = new ServiceHost(typeof(HolidayServiceImpl), HolidayServiceBaseAddress);
            holidayHost.Faulted += OnFaultedState;
            holidayHost.Open();

            IoC.TechLogService.LogInformation(
                typeof(TpClientServiceHoster),
                "Starting LicensingService ...");

            var licensingServiceHost = new ServiceHost(typeof(LicensingServiceImpl), LicensingServiceBaseAddress);
            licensingServiceHost.Faulted += OnFaultedState;
            licensingServiceHost.Open();

            IoC.TechLogService.LogInformation(
                typeof(TpClientServiceHoster),
                "Starting UserProfileService ...");

            var userProfileServiceHost = new ServiceHost(typeof(UserProfileServiceImpl), UserProfileServiceBaseAddress);
            userProfileServiceHost.Faulted += OnFaultedState;
            userProfileServiceHost.Open();

            IoC.TechLogService.LogInformation(
                typeof(TpClientServiceHoster),
                "Starting ReportingService ...");

            var reportingServiceHost = new ServiceHost(typeof(ReportingServiceImpl), ReportingServiceBaseAddress);
            reportingServiceHost.Faulted += OnFaultedState;
            reportingServiceHost.Open();

            IoC.TechLogService.LogInformation(
                typeof(TpClientServiceHoster),
                "Starting ConfigurationService ...");

            var configurationServiceHost = new ServiceHost(
                typeof(ConfigurationServiceImpl),
                ConfigurationServiceBaseAddress);
            configurationServiceHost.Faulted += OnFaultedState;
            configurationServiceHost.Open();

            IoC.TechLogService.LogInformation(
                typeof(TpClientServiceHoster),
                "Starting CustomFieldService ...");

            var customFieldServiceHost = new ServiceHost(typeof(CustomFieldServiceImpl), CustomFieldServiceBaseAddress);
            customFieldServiceHost.Faulted += OnFaultedState;
            customFieldServiceHost.Open();         
            
            IoC.TechLogService.LogInformation(
                typeof(TpClientServiceHoster),
                "Starting documentService ...");

            var documentServiceHost = new ServiceHost(typeof(DocumentServiceImpl), DocumentServiceBaseAddress);
            documentServiceHost.Faulted += OnFaultedState;
            documentServiceHost.Open();

            IoC.TechLogService.LogInformation(
                typeof(TpClientServiceHoster),
                "Starting syncService ...");

            // The sync service's implementation type follows its own naming pattern,
            // TpSyncServiceImpl.
            var syncServiceHost = new ServiceHost(typeof(TpSyncServiceImpl), SyncServiceBaseAddress);
            syncServiceHost.Faulted += OnFaultedState;
            syncServiceHost.Open();

            IoC.TechLogService.LogInformation(
               typeof(TpClientServiceHoster),
               "Starting DatafoxService ...");
          
            // The Datafox host uses DataFoxService from the TellaLin.Datafox namespace. It is the
            // last to open, so startEvent is only set once it is listening too.
            var DataFoxServiceHost = new ServiceHost(typeof(DataFoxService), DatafoxServiceBaseAddress);
            DataFoxServiceHost.Faulted += OnFaultedState;
            DataFoxServiceHost.Open();
         
            // This is the point Start waits for: every host above has opened without throwing.
            startEvent.Set();

            IsRunning = true;
            // The worker stays parked here, holding all host instances in local variables, until
            // Stop sets stopEvent.
            stopEvent.WaitOne();
            IsRunning = false;

            // Hosts are shut down strictly one after another on this thread. The order mostly
            // follows the opening order, with the common task and project hosts swapped. The run
            // ends after the last one, which completes the task Start created.
            authenticationServiceHost.CloseOrAbort();

            summaryServiceHost.CloseOrAbort();

            customerServiceHost.CloseOrAbort();

            timeEntryServiceHost.CloseOrAbort();

            timeEntryLoggingServiceHost.CloseOrAbort();

            commonTaskServiceHost.CloseOrAbort();

            projectServiceHost.CloseOrAbort();

            workModelServiceHost.CloseOrAbort();

            userGroupServiceHost.CloseOrAbort();

            holidayHost.CloseOrAbort();

            licensingServiceHost.CloseOrAbort();

            userProfileServiceHost.CloseOrAbort();

            reportingServiceHost.CloseOrAbort();

            configurationServiceHost.CloseOrAbort();

            customFieldServiceHost.CloseOrAbort();

            documentServiceHost.CloseOrAbort();

            syncServiceHost.CloseOrAbort();

            DataFoxServiceHost.CloseOrAbort();

        }

        /// <summary>
        /// Starts a new hosting run on each call. Stop signals only one of these runs per call.
        /// </summary>
        public static void Start()
        {
            // The hosts run on their own background thread, which never keeps the process
            // alive once the foreground threads have ended.
            var run = Task.Factory.StartNew(RunServiceHost, TaskCreationOptions.LongRunning);
            // Start blocks the caller until the worker has opened every host and set startEvent,
            // so the services are reachable when Start returns. If an Open throws, the run ends
            // without setting it, and GetResult rethrows that exception to the caller.
            if (WaitHandle.WaitAny(new WaitHandle[] { startEvent, ((IAsyncResult)run).AsyncWaitHandle }) == 1)
            {
                // The worker ended before setting startEvent, so the task has finished, usually
                // because an Open or an address lookup threw. GetAwaiter().GetResult() rethrows
                // that exception as it was thrown, not wrapped in an AggregateException. If the
                // task ended without an exception, Start returns without the services running.
                run.GetAwaiter().GetResult();
            }
        }

        /// <summary>
        /// Only signals the worker and returns at once. It does not wait for the hosts to close,
        /// and IsRunning may still read true for a moment afterwards. Calling it when no run is
        /// active leaves the signal pending for the next run.
        /// </summary>
        public static void Stop()
        {
            IoC.TechLogService.LogInformation(
                typeof(TpClientServiceHoster),
                "Stop Services");
            stopEvent.Set();
        }

        /// <summary>
        /// Resolved from the kernel on every access, so each base address property picks up
        /// whatever configuration the container returns at the moment it is read.
        /// </summary>
        public static IMandantenConfiguration CurrentMandantConfiguration => IoC.Kernel.Get<IMandantenConfiguration>();

        #endregion
    }
}
