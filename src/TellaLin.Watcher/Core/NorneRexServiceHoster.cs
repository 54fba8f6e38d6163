/*
 * Hosts nine WCF services in-process on a dedicated task. Each base address is resolved on every
 * read from the fat-client service configuration and the current mandant configuration. Start
 * launches RunServiceHost and waits on StartEvent. Stop sets StopEvent, which lets the run close
 * its hosts and end. The two static events are shared by every run, and Init only prepares the
 * mapping definitions.
 */
using System;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;

namespace TellaLin.Watcher.Core
{
  using PrilaVia.Utils.IoC;
  using System.Linq;

  using TellaLin.Core.Services;
  using TellaLin.Core.Services.AuthenticationService;
  using TellaLin.Core.Wcf.Client;

  using TellaLin.Module.Infrastructure.Configuration;

  public static class NorneRexServiceHoster
  {
    /// <summary>
    /// An AutoResetEvent: one Set releases one waiting run and then resets. A Stop made while no
    /// run is waiting stays signalled, so the next run closes its hosts as soon as they have
    /// opened.
    /// </summary>
    private static readonly AutoResetEvent StopEvent = new AutoResetEvent(false);
    /// <summary>
    /// Set once per run after the last host opens. Start's WaitAny consumes the signal.
    /// </summary>
    private static readonly AutoResetEvent StartEvent = new AutoResetEvent(false);

    public static void Init()
    {
      MappingDefinitions.Init();
    }

    /// <summary>
    /// Each read resolves the configuration anew. The Uri constructor throws if the configured
    /// string is null or not an absolute URI.
    /// </summary>
    public static Uri AuthenticationServiceBaseAddress
    {
      get
      {
        // The service configuration is resolved using the fat-client entry of
        // ServiceLocator.ClientParameter. The same pattern is used in every address getter below.
        return new Uri(IoC.Kernel.Get<Module.Infrastructure.Config.ITpServiceConfiguration>(ServiceLocator.ClientParameter[Module.Infrastructure.Core.ClientSetting.FatClient]).GetAuthenticationServiceUrl(CurrentMandantConfiguration));
      }
    }

    public static Uri TimeEntryLoggingServiceBaseAddress
    {
      get
      {
        return new Uri(IoC.Kernel.Get<Module.Infrastructure.Config.ITpServiceConfiguration>(ServiceLocator.ClientParameter[Module.Infrastructure.Core.ClientSetting.FatClient]).GetTimeEntryLoggingServiceUrl(CurrentMandantConfiguration));
      }
    }

    public static Uri ProjectServiceBaseAddress
    {
      get
      {
        return new Uri(IoC.Kernel.Get<Module.Infrastructure.Config.ITpServiceConfiguration>(ServiceLocator.ClientParameter[Module.Infrastructure.Core.ClientSetting.FatClient]).GetProjectServiceUrl(CurrentMandantConfiguration));
      }
    }

    public static Uri CommonTaskServiceBaseAddress
    {
      get
      {
        return new Uri(IoC.Kernel.Get<Module.Infrastructure.Config.ITpServiceConfiguration>(ServiceLocator.ClientParameter[Module.Infrastructure.Core.ClientSetting.FatClient]).GetCommonTaskServiceUrl(CurrentMandantConfiguration));
      }
    }

    public static Uri TimeEntryServiceBaseAddress
    {
      get
      {
        return new Uri(IoC.Kernel.Get<Module.Infrastructure.Config.ITpServiceConfiguration>(ServiceLocator.ClientParameter[Module.Infrastructure.Core.ClientSetting.FatClient]).GetTimeEntryServiceUrl(CurrentMandantConfiguration));
      }
    }

    public static Uri LicensingServiceBaseAddress
    {
      get
      {
        return new Uri(IoC.Kernel.Get<Module.Infrastructure.Config.ITpServiceConfiguration>(ServiceLocator.ClientParameter[Module.Infrastructure.Core.ClientSetting.FatClient]).GetLicensingServiceUrl(CurrentMandantConfiguration));
      }
    }
    

    public static Uri CustomerServiceBaseAddress
    {
      get
      {
        return new Uri(IoC.Kernel.Get<Module.Infrastructure.Config.ITpServiceConfiguration>(ServiceLocator.ClientParameter[Module.Infrastructure.Core.ClientSetting.FatClient]).GetCustomerServiceUrl(CurrentMandantConfiguration));
      }
    }

    public static Uri UserProfileServiceBaseAddress
    {
      get
      {
        return new Uri(IoC.Kernel.Get<Module.Infrastructure.Config.ITpServiceConfiguration>(ServiceLocator.ClientParameter[Module.Infrastructure.Core.ClientSetting.FatClient]).GetUserProfileServiceUrl(CurrentMandantConfiguration));
      }
    }

    public static Uri CustomFieldServiceBaseAddress
    {
      get
      {
        return new Uri(IoC.Kernel.Get<Module.Infrastructure.Config.ITpServiceConfiguration>(ServiceLocator.ClientParameter[Module.Infrastructure.Core.ClientSetting.FatClient]).GetCustomFieldServiceUrl(CurrentMandantConfiguration));
      }
    }

    /// <summary>
    /// Set to true only after StartEvent is set, and back to false as soon as StopEvent arrives,
    /// before any host is closed.
    /// </summary>
    public static bool IsRunning { get; private set; }

    /// <summary>
    /// Opens the hosts in a fixed order, then parks this thread on StopEvent and closes them in the
    /// same order. If any Open throws, StartEvent is never set and Start rethrows the exception.
    /// </summary>
    private static void RunServiceHost()
    {
      IoC.TechLogService.LogInformation(typeof (NorneRexServiceHoster), "Starting TpAuthenticationService ...");

      var authenticationType = typeof(TpAuthenticationService);
      // Each host is built with exactly one base address and gets a Faulted subscription before
      // Open, so a fault during or after opening is logged.
      var serviceAuthentication = new ServiceHost(authenticationType
      , AuthenticationServiceBaseAddress);
      serviceAuthentication.Faulted += OnFaultedState;
      serviceAuthentication.Open();

      IoC.TechLogService.LogInformation(typeof(NorneRexServiceHoster), "Starting TimeEntryLoggingService ...");
      var timeEntryLoggingType = typeof(TimeEntryLoggingServiceImpl);
      var timeTimeEntryLoggingService = new ServiceHost(timeEntryLoggingType
      , TimeEntryLoggingServiceBaseAddress);
      timeTimeEntryLoggingService.Faulted += OnFaultedState;
      timeTimeEntryLoggingService.Open();

      IoC.TechLogService.LogInformation(typeof(NorneRexServiceHoster), "Starting ProjectService ...");
      var projectType = typeof(ProjectServiceImpl);
      var serviceProject = new ServiceHost(projectType
      , ProjectServiceBaseAddress);
      serviceProject.Faulted += OnFaultedState;
      serviceProject.Open();

      IoC.TechLogService.LogInformation(typeof(NorneRexServiceHoster), "Starting CommonTaskService ...");
      var customerTaskType = typeof(CommonTaskServiceImpl);
      var serviceCommonTask = new ServiceHost(customerTaskType
      , CommonTaskServiceBaseAddress);
      serviceCommonTask.Faulted += OnFaultedState;
      serviceCommonTask.Open();

      IoC.TechLogService.LogInformation(typeof(NorneRexServiceHoster), "Starting TimeEntryService ...");
      var timeEntryType = typeof(TimeEntryServiceImpl);
      var serviceTimeEntry = new ServiceHost(timeEntryType
      , TimeEntryServiceBaseAddress);
      serviceTimeEntry.Faulted += OnFaultedState;
      serviceTimeEntry.Open();

      IoC.TechLogService.LogInformation(typeof(NorneRexServiceHoster), "Starting LicensingService ...");
      var licensingType = typeof(LicensingServiceImpl);
      var serviceLicensing = new ServiceHost(licensingType
      , LicensingServiceBaseAddress);
      serviceLicensing.Faulted += OnFaultedState;
      serviceLicensing.Open();

      IoC.TechLogService.LogInformation(typeof(NorneRexServiceHoster), "Starting CustomerService ...");
			var serviceCustomer = new ServiceHost(typeof(CustomerServiceImpl)
			 , CustomerServiceBaseAddress);
			serviceCustomer.Faulted += OnFaultedState;
			serviceCustomer.Open();


      IoC.TechLogService.LogInformation(typeof(NorneRexServiceHoster), "Starting UserProfileService ...");
			var serviceUserProfile = new ServiceHost(typeof(UserProfileServiceImpl)
			 , UserProfileServiceBaseAddress);
			serviceUserProfile.Faulted += OnFaultedState;
			serviceUserProfile.Open();

      #region TellaLinCorporate

      IoC.TechLogService.LogInformation(typeof(NorneRexServiceHoster), "Starting CustomFieldService ...");
			var serviceCustomField = new ServiceHost(typeof(CustomFieldServiceImpl)
			 , CustomFieldServiceBaseAddress);
			serviceCustomField.Faulted += OnFaultedState;
			serviceCustomField.Open();

      #endregion

      // Notify the service has successfully started.
      StartEvent.Set();
      IsRunning = true;

      // Wait for a notification to stop the service.
      StopEvent.WaitOne();
      IsRunning = false;

      // Close the ServiceHost.
      IoC.TechLogService.LogInformation(typeof(NorneRexServiceHoster), "Closing TpAuthenticationService ...");
      // Hosts are closed in the order they were opened, each through the helper below.
      Close(serviceAuthentication);

      IoC.TechLogService.LogInformation(typeof(NorneRexServiceHoster), "Closing TimeEntryLoggingService ...");
      Close(timeTimeEntryLoggingService);

			IoC.TechLogService.LogInformation(typeof(NorneRexServiceHoster), "Closing ProjectService ...");
      Close(serviceProject);

			IoC.TechLogService.LogInformation(typeof(NorneRexServiceHoster), "Closing CommonTaskService ...");
			Close(serviceCommonTask);

			IoC.TechLogService.LogInformation(typeof(NorneRexServiceHoster), "Closing TimeEntryService ...");
			Close(serviceTimeEntry);

			IoC.TechLogService.LogInformation(typeof(NorneRexServiceHoster), "Closing LicensingService ...");
			Close(serviceLicensing);

			IoC.TechLogService.LogInformation(typeof(NorneRexServiceHoster), "Closing CustomerService ...");
			Close(serviceCustomer);

			IoC.TechLogService.LogInformation(typeof(NorneRexServiceHoster), "Closing UserProfileService ...");
			Close(serviceUserProfile);

			#region TellaLinCorporate
			IoC.TechLogService.LogInformation(typeof(NorneRexServiceHoster), "Closing CustomFieldService ...");
			Close(serviceCustomField);
      #endregion

      IoC.TechLogService.LogInformation(typeof(NorneRexServiceHoster), "Stopped Services");
    }

    /// <summary>
    /// Close throws on a faulted host, which would leave the hosts after it open; a faulted host is
    /// aborted instead.
    /// </summary>
    private static void Close(ServiceHost host)
    {
      if (host.State == CommunicationState.Faulted)
        host.Abort();
      else
        host.Close();
    }

    private static void OnFaultedState(object sender, EventArgs e)
    {
      // A sender that is not a ServiceHost is ignored.
      var host = sender as ServiceHost;
      if (host == null)
        return;

      // First() takes the single base address that every host here is built with.
      IoC.TechLogService.LogError(typeof (NorneRexServiceHoster), "Faulted Service " + host.BaseAddresses.First().AbsoluteUri);
    }

    /// <summary>
    /// Its own background thread, so an open host never keeps the process alive when the
    /// application exits.
    /// </summary>
    public static void Start()
    {
      // LongRunning gives the run its own thread, so parking it on StopEvent does not hold a pool
      // thread.
      var run = Task.Factory.StartNew(RunServiceHost, TaskCreationOptions.LongRunning);
      // Blocks the caller until every host has opened, or rethrows what ended the run before; a
      // second Start call starts another host run on the same addresses.
      if (WaitHandle.WaitAny(new WaitHandle[] { StartEvent, ((IAsyncResult)run).AsyncWaitHandle }) == 1)
      {
        // Index 1 means the task finished before StartEvent was set. GetResult rethrows the task's
        // exception directly rather than wrapping it in an AggregateException.
        run.GetAwaiter().GetResult();
      }
    }

    public static void Stop()
    {
      IoC.TechLogService.LogInformation(typeof(NorneRexServiceHoster), "Stop Services");
      // Returns as soon as the event is signalled, without waiting for the hosts to close.
      StopEvent.Set();
    }

    public static IMandantenConfiguration CurrentMandantConfiguration
    {
      get
      {
        // Resolved from the kernel on every read, once per address getter call.
        return IoC.Kernel.Get<IMandantenConfiguration>();
      }
    }
  }
}
