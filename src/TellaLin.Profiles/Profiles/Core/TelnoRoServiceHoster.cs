using System;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using PrilaVia.Utils.IoC;
using Ninject;
using TellaLin.Core.Services;
using TellaLin.Core.Services.Config;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Core.Wcf.Client;
using TellaLin.Module.Infrastructure.Core;

namespace TellaLin.Profiles.Core
{
    /// <summary>
    /// Der Profile Service Hoster ermoeglicht die eingebettete (oder auch eigenstaendige) Nutzung der
    /// Profiles Dienste. 
    /// <code>
    /// Zu verwendende Assemblies bzw. Namensraeume:
    /// - TellaLin.Profiles
    /// - TellaLin.Profiles.Core
    /// - TellaLin.Core.Services.Config
    /// - TellaLin.Core.Services
    /// 
    /// Zur Ueberpruefung des Aktivitaetszustandes kann "TelnoRoServiceHoster.IsRunning" als Statuscheck verwendet werden.
    /// 
    /// Der Start des Hosts wird mit dem Aufruf Start() initalisiert. Dieser kehrt nach der Initialisierung aller Wcf Dienste sofort zurueck.
    /// Die Dienste werden als threadbasiert gestartet.
    /// Die Statische Initialisierung enthaelt aus Kompatibilitaetsgruenden noch "TelnoRoServiceHoster.Init()", wobei dieser Aufruf obsolet ist.
    /// 
    /// Sollen die Dienste nicht mehr zu Verfuegung stehen, so muss Stop() aufgerufen werden.
    /// 
    /// </code>
    /// </summary>
    public static class TelnoRoServiceHoster
    {
        /// <summary>
        /// Initialisiert die Mapping-Definitionen
        /// </summary>
        public static void Init()
        {
            MappingDefinitions.Init();
        }

        #region Fields

        /// <summary>
        /// Zeigt an, ob die Services aktiv sind.
        /// - Wird nach dem Open aller Hosts gesetzt und beim Stop-Aufruf zurueckgesetzt.
        /// </summary>
        public static bool IsRunning { get; private set; }

        /// <summary>
        /// Event zum Stopmechanismus
        /// </summary>
        private static readonly AutoResetEvent stopEvent = new AutoResetEvent(false);

        /// <summary>
        /// Startevent, ohne dieses das Start() nicht zurueckkommt.
        /// </summary>
        private static readonly AutoResetEvent startEvent = new AutoResetEvent(false);

        #endregion

        #region private methods

        /// <summary>
        /// Protokolliert den Fehlerzustand eines Hosts.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void OnFaultedState(object sender, EventArgs e)
        {
            var host = sender as ServiceHost;
            // Faulted events from anything other than a ServiceHost are ignored.
            if (host == null)
                return;

            // First() needs at least one base address. Every host created in RunServiceHost is
            // given exactly one.
            IoC.TechLogService.LogError(typeof(TelnoRoServiceHoster), "Faulted Service " + host.BaseAddresses.First().AbsoluteUri);
        }

        #region properties


        /// <summary>
        /// Der Uri des <see cref="IAuthenticationService"/>.
        /// </summary>
        public static Uri AuthenticationServiceBaseAddress
        {
            get
            {
                // The configuration is resolved from the kernel on every read, using the name
                // stored under ClientSetting.Configured. A null or malformed URL makes the Uri
                // constructor throw.
                return new Uri(IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.Configured]).GetAuthenticationServiceUrl(IoC.Kernel.Get<IMandantenConfiguration>()));
            }
        }

        /// <summary>
        /// Der Uri des <see cref="ISummaryService"/>.
        /// </summary>
        public static Uri SummaryServiceBaseAddress
        {
            get
            {
                return new Uri(IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.Configured]).GetSummaryServiceUrl(IoC.Kernel.Get<IMandantenConfiguration>()));
            }
        }

        /// <summary>
        /// Der Uri des <see cref="IWorkModelService"/>.
        /// </summary>
        public static Uri WorkModelServiceBaseAddress
        {
            get
            {
                return new Uri(IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.Configured]).GetWorkModelServiceUrl(IoC.Kernel.Get<IMandantenConfiguration>()));
            }
        }

        /// <summary>
        /// Der Uri des <see cref="IUserGroupService"/>.
        /// </summary>
        public static Uri UserGroupServiceBaseAddress
        {
            get
            {
                return new Uri(IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.Configured]).GetUserGroupServiceUrl(IoC.Kernel.Get<IMandantenConfiguration>()));
            }
        }

        /// <summary>
        /// Der Uri des <see cref="IHolidayService"/>.
        /// </summary>
        public static Uri HolidayServiceBaseAddress
        {
            get
            {
                return new Uri(IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.Configured]).GetHolidayServiceUrl(IoC.Kernel.Get<IMandantenConfiguration>()));
            }
        }

        /// <summary>
        /// Der Uri des <see cref="ILicensingService"/>.
        /// </summary>
        public static Uri LicensingServiceBaseAddress
        {
            get
            {
                return new Uri(IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.Configured]).GetLicensingServiceUrl(IoC.Kernel.Get<IMandantenConfiguration>()));
            }
        }

        /// <summary>
        /// Der Uri des <see cref="IUserProfileService"/>.
        /// </summary>
        public static Uri UserProfileServiceBaseAddress
        {
            get
            {
                return new Uri(IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.Configured]).GetUserProfileServiceUrl(IoC.Kernel.Get<IMandantenConfiguration>()));
            }
        }

        #endregion
        #endregion

        #region Implementation

        /// <summary>
        /// Starten des Dienstest zum Thread-Einsprung
        /// </summary>
        private static void RunServiceHost()
        {
            IoC.TechLogService.LogInformation(typeof(TelnoRoServiceHoster), "Starting TpAuthenticationService ...");

            // Hosts open one after another in this order. An exception from construction or Open
            // leaves this run before startEvent is set, Start rethrows it, and hosts opened earlier
            // stay open.
            var authenticationHost = new ServiceHost(typeof(TpAuthenticationService), AuthenticationServiceBaseAddress);
            // The Faulted handler is attached before Open, so a host that faults while opening is
            // logged too.
            authenticationHost.Faulted += OnFaultedState;
            authenticationHost.Open();

            IoC.TechLogService.LogInformation(typeof(TelnoRoServiceHoster), "Starting SummaryService ...");
            var summaryService = new ServiceHost(typeof(SummaryServiceImpl), SummaryServiceBaseAddress);
            summaryService.Faulted += OnFaultedState;
            summaryService.Open();

            IoC.TechLogService.LogInformation(typeof(TelnoRoServiceHoster), "Starting WorkModelService ...");
            var workModelHost = new ServiceHost(typeof(WorkModelServiceImpl), WorkModelServiceBaseAddress);
            workModelHost.Faulted += OnFaultedState;
            workModelHost.Open();

            IoC.TechLogService.LogInformation(typeof(TelnoRoServiceHoster), "Starting UserGroupService ...");
            var userGroupHost = new ServiceHost(typeof(UserGroupServiceImpl), UserGroupServiceBaseAddress);
            userGroupHost.Faulted += OnFaultedState;
            userGroupHost.Open();

            IoC.TechLogService.LogInformation(typeof(TelnoRoServiceHoster), "Starting HolidayService ...");
            var holidayHost = new ServiceHost(typeof(HolidayServiceImpl), HolidayServiceBaseAddress);
            holidayHost.Faulted += OnFaultedState;
            holidayHost.Open();

            IoC.TechLogService.LogInformation(typeof(TelnoRoServiceHoster), "Starting LicensingService ...");
            var licensingHost = new ServiceHost(typeof(LicensingServiceImpl), LicensingServiceBaseAddress);
            licensingHost.Faulted += OnFaultedState;
            licensingHost.Open();

            IoC.TechLogService.LogInformation(typeof(TelnoRoServiceHoster), "Starting UserProfileService ...");
            var userProfileHost = new ServiceHost(typeof(UserProfileServiceImpl), UserProfileServiceBaseAddress);
            userProfileHost.Faulted += OnFaultedState;
            userProfileHost.Open();

            // Ansonsten kommt der Aufruf nach der Erstellung zurueck
            startEvent.Set();

            // Hostmanagment
            IsRunning = true;
            // The thread blocks here until Stop signals stopEvent. The AutoResetEvent resets
            // itself after releasing this single wait.
            stopEvent.WaitOne();
            // IsRunning is cleared before the hosts begin closing, so it reads false while closes
            // may still be in progress.
            IsRunning = false;

            // Haenge des Wcf-Subsystems sind mit dem harten Close nicht immer zu vermeiden.
            // Dadurch wuerde der Thread nie beendet werden. BeginClose und EndClose loesen dieses Problem
            authenticationHost.CloseOrAbort();

            // Each close runs asynchronously with EndClose as its callback. The thread finishes
            // without waiting for any host to finish closing.
            summaryService.CloseOrAbort();

            workModelHost.CloseOrAbort();

            userGroupHost.CloseOrAbort();

            holidayHost.CloseOrAbort();

            licensingHost.CloseOrAbort();

            userProfileHost.CloseOrAbort();
        }

        /// <summary>
        /// Startet den ServiceHost im separaten Thread
        /// </summary>
        public static void Start()
        {
            // Its own thread is a background thread; it does not keep the process alive if Stop is
            // never called.
            var run = Task.Factory.StartNew(RunServiceHost, TaskCreationOptions.LongRunning);
            // Start returns only after the worker thread has opened all seven hosts and set
            // startEvent; if the run ends before that, GetResult rethrows its exception.
            if (WaitHandle.WaitAny(new WaitHandle[] { startEvent, ((IAsyncResult)run).AsyncWaitHandle }) == 1)
            {
                run.GetAwaiter().GetResult();
            }
        }

        /// <summary>
        /// Stoppt die Services
        /// </summary>
        public static void Stop()
        {
            // The message is logged even when no host thread is running.
            IoC.TechLogService.LogInformation(typeof(TelnoRoServiceHoster), "Stop Services");

            // This only signals the host thread and returns at once. A signal sent while no thread
            // is waiting stays set until the next wait consumes it.
            stopEvent.Set();
        }
        #endregion
    }
}
