using System;
using System.Linq;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.Config;
using TellaLin.Module.Infrastructure.Configuration;
using System.ServiceModel;
using TellaLin.Core.Wcf.Client;
using TellaLin.Module.Infrastructure.Core;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using System.ServiceModel.Description;
using System.ServiceModel.Configuration;
using TellaLin.Core.Services;

namespace TellaLin.HolidayEditor.Core
{
    /// <summary>
    /// Starts the ServiceHosts
    /// </summary>
    public static class TpHolidayServiceHoster
    {
        public static void Init()
        {
            TellaLin.Core.Services.MappingDefinitions.Init();
        }

        /// <summary>
        /// True only from the moment all six hosts are open until Stop is signalled.
        /// </summary>
        public static bool IsRunning { get; private set; }

        /// <summary>
        /// Each Set releases one waiter and resets the event, so startEvent is a one-shot handshake
        /// with Start and stopEvent one with Stop.
        /// </summary>
        private static readonly AutoResetEvent stopEvent = new AutoResetEvent(false);
        private static readonly AutoResetEvent startEvent = new AutoResetEvent(false);

        /// <summary>
        /// Only logs; a faulted host is neither reopened nor replaced. Each host here has exactly
        /// one base address, so First() names it.
        /// </summary>
        private static void OnFaultedState(object sender, EventArgs e)
        {
            var serviceHost = sender as ServiceHost;
            if (serviceHost == null)
                return;
            IoC.TechLogService.LogError(typeof(TpHolidayServiceHoster), "Faulted Service " +
                                                 serviceHost.BaseAddresses.First().AbsoluteUri);
        }

        /// <summary>
        /// Each read resolves the configuration for the current connection setting. new Uri throws
        /// UriFormatException on an empty or malformed URL, which would abort host startup; the
        /// same holds for the addresses below.
        /// </summary>
        public static Uri AuthenticationServiceBaseAddress
        {
            get
            {
                return new Uri(IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.Connection]).GetAuthenticationServiceUrl(IoC.Kernel.Get<IMandantenConfiguration>()));
            }
        }

        public static Uri SummaryServiceBaseAddress
        {
            get
            {
                return new Uri(IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.Connection]).GetSummaryServiceUrl(IoC.Kernel.Get<IMandantenConfiguration>()));
            }
        }

        public static Uri WorkModelServiceBaseAddress
        {
            get
            {
                return new Uri(IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.Connection]).GetWorkModelServiceUrl(IoC.Kernel.Get<IMandantenConfiguration>()));
            }
        }

        public static Uri UserGroupServiceBaseAddress
        {
            get
            {
                return new Uri(IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.Connection]).GetUserGroupServiceUrl(IoC.Kernel.Get<IMandantenConfiguration>()));
            }
        }

        public static Uri LicensingServiceBaseAddress
        {
            get
            {
                return new Uri(IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.Connection]).GetLicensingServiceUrl(IoC.Kernel.Get<IMandantenConfiguration>()));
            }
        }

        public static Uri UserProfileServiceBaseAddress
        {
            get
            {
                return new Uri(IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.Connection]).GetUserProfileServiceUrl(IoC.Kernel.Get<IMandantenConfiguration>()));
            }
        }

        /// <summary>
        /// Runs on its own thread. It opens the hosts one by one, then blocks so they stay open
        /// until Stop. Each service listens as soon as its Open returns, before startEvent is set.
        /// </summary>
        private static void RunServiceHost()
        {
            IoC.TechLogService.LogInformation(typeof(TpHolidayServiceHoster), "Starting TpAuthenticationService ...");

            //Create ServiceHost for the TpAuthenticationService type and 
            //provide the base address.
            ServiceHost serviceHostTpAuthenticationService =
                new ServiceHost(typeof(TpAuthenticationService), AuthenticationServiceBaseAddress);

            serviceHostTpAuthenticationService.Faulted += OnFaultedState;

            serviceHostTpAuthenticationService.Open();

            IoC.TechLogService.LogInformation(typeof(TpHolidayServiceHoster), "Starting SummaryService ...");

            //Create ServiceHost for the SummaryService type and 
            //provide the base address.
            ServiceHost serviceHostSummaryService = new ServiceHost(typeof(SummaryServiceImpl),
                                                                    SummaryServiceBaseAddress);

            serviceHostSummaryService.Faulted += OnFaultedState;

            // Open the ServiceHost to start listening for messages.
            serviceHostSummaryService.Open();

            IoC.TechLogService.LogInformation(typeof(TpHolidayServiceHoster), "Starting WorkModelService ...");

            //Create ServiceHost for the WorkModelService type and 
            //provide the base address.
            ServiceHost serviceHostWorkModelService = new ServiceHost(typeof(WorkModelServiceImpl),
                                                                      WorkModelServiceBaseAddress);
            serviceHostWorkModelService.Faulted += OnFaultedState;

            // Open the ServiceHost to start listening for messages.
            serviceHostWorkModelService.Open();

            //Create ServiceHost for the UserGroupService type and 
            //provide the base address.

            IoC.TechLogService.LogInformation(typeof(TpHolidayServiceHoster), "Starting UserGroupService ...");

            ServiceHost serviceHostUserGroupService = new ServiceHost(typeof(UserGroupServiceImpl),
                                                                      UserGroupServiceBaseAddress);
            serviceHostUserGroupService.Faulted += OnFaultedState;

            // Open the ServiceHost to start listening for messages.
            serviceHostUserGroupService.Open();

            IoC.TechLogService.LogInformation(typeof(TpHolidayServiceHoster), "Starting LicensingService ...");

            //Create ServiceHost for the LicensingService type and 
            //provide the base address.
            ServiceHost serviceHostLicensingService = new ServiceHost(typeof(LicensingServiceImpl),
                                                                      LicensingServiceBaseAddress);
            serviceHostLicensingService.Faulted += OnFaultedState;

            // Open the ServiceHost to start listening for messages.
            serviceHostLicensingService.Open();

            IoC.TechLogService.LogInformation(typeof(TpHolidayServiceHoster), "Starting UserProfileService ...");

            //Create ServiceHost for the UserProfileService type and 
            //provide the base address.
            ServiceHost serviceHostUserProfileService = new ServiceHost(typeof(UserProfileServiceImpl),
                                                                      UserProfileServiceBaseAddress);
            serviceHostUserProfileService.Faulted += OnFaultedState;

            // Open the ServiceHost to start listening for messages.
            serviceHostUserProfileService.Open();

            // The service can now be accessed.
            startEvent.Set();
            IsRunning = true;

            // Holds this thread, and with it the host references, until Stop signals.
            stopEvent.WaitOne();
            IsRunning = false;

            // Closes asynchronously without waiting; EndClose, passed as the callback, completes
            // each close. The thread then ends, possibly before the hosts finish closing.
            serviceHostTpAuthenticationService.CloseOrAbort();
            serviceHostSummaryService.CloseOrAbort();
            serviceHostWorkModelService.CloseOrAbort();
            serviceHostUserGroupService.CloseOrAbort();
            serviceHostLicensingService.CloseOrAbort();
            serviceHostUserProfileService.CloseOrAbort();
        }

        public static void Start()
        {
            // Its own thread is a background thread, so the host thread never keeps the process
            // alive after the UI exits.
            var run = Task.Factory.StartNew(RunServiceHost, TaskCreationOptions.LongRunning);
            // Returns only once all six hosts are open; if an Open throws, GetResult rethrows it.
            if (WaitHandle.WaitAny(new WaitHandle[] { startEvent, ((IAsyncResult)run).AsyncWaitHandle }) == 1)
            {
                run.GetAwaiter().GetResult();
            }
        }

        public static void Stop()
        {
            IoC.TechLogService.LogInformation(typeof(TpHolidayServiceHoster), "Stop Services");
            // Returns at once; the hosts close later on their own thread.
            stopEvent.Set();
        }
    }
}
