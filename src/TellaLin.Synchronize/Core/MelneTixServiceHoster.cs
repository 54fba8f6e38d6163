/*
 * Hosts six WCF services in-process on one background thread. Start runs RunServiceHost through an
 * asynchronous delegate call and blocks until StartEvent is set or that call ends. Stop sets
 * StopEvent, which lets the background thread close the hosts. Every base address is looked up
 * afresh from the IoC-resolved service configuration and the current mandant configuration.
 * Faulted hosts are only logged.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services;
using TellaLin.Core.Services.ProjectService;
using TellaLin.Module.Infrastructure.Config;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Core.Wcf.Client;
using System.Windows;
using TellaLin.Synchronize.Mappings;

namespace TellaLin.Synchronize.Core
{
	public static class MelneTixServiceHoster
	{
		public static void Init()
		{
			MappingDefinitions.Init();
		}

		/// <summary>
		/// Each base-address property resolves the service configuration again on every read, using
		/// a key taken from ServiceLocator.ClientParameter. It wraps the returned string in a new
		/// Uri, which throws if that string is null or not an absolute URI.
		/// </summary>
		public static Uri AuthenticationServiceBaseAddress =>
			new Uri(IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.TellaLinClient]).GetAuthenticationServiceUrl(CurrentMandantConfiguration));

		public static Uri SyncServiceBaseAddress =>
			new Uri(IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.TellaLinClient]).GetSyncServiceUrl(CurrentMandantConfiguration));

		public static Uri SyncAsyncServiceBaseAddress =>
			new Uri(IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.TellaLinClient]).GetSyncAsyncServiceUrl(CurrentMandantConfiguration));

		public static Uri ProjectServiceBaseAddress =>
			new Uri(IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.TellaLinClient]).GetProjectServiceUrl(CurrentMandantConfiguration));

		public static Uri CustomerServiceBaseAddress =>
			new Uri(IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.TellaLinClient]).GetCustomerServiceUrl(CurrentMandantConfiguration));

		public static Uri CommonTaskServiceBaseAddress =>
			new Uri(IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.TellaLinClient]).GetCommonTaskServiceUrl(CurrentMandantConfiguration));

		/// <summary>
		/// An AutoResetEvent keeps a Set until one wait consumes it. So a Stop issued before the
		/// host thread reaches its wait still makes that thread close the hosts right after they
		/// open.
		/// </summary>
		private static readonly AutoResetEvent StopEvent = new AutoResetEvent(false);
		private static readonly AutoResetEvent StartEvent = new AutoResetEvent(false);

		/// <summary>
		/// Runs on a background thread. It opens all hosts, signals Start, then blocks until Stop.
		/// An exception from Open escapes before StartEvent is set, and Start rethrows it.
		/// </summary>
		private static void RunServiceHost()
		{
			IoC.TechLogService.LogInformation(typeof(MelneTixServiceHoster), "Starting TpAuthenticationService ...");
			// Each host is built with exactly one base address, so First() in OnFaultedState names
			// that host's own URL.
			var svcHost = new ServiceHost(typeof(TpAuthenticationService), AuthenticationServiceBaseAddress);
			svcHost.Faulted += OnFaultedState;
			svcHost.Open();

			IoC.TechLogService.LogInformation(typeof(MelneTixServiceHoster), "Starting SyncService ...");
			var svcAsyncHost = new ServiceHost(typeof(TpSyncAsyncServiceImpl), SyncAsyncServiceBaseAddress);
			svcAsyncHost.Faulted += OnFaultedState;
			svcAsyncHost.Open();

			IoC.TechLogService.LogInformation(typeof(MelneTixServiceHoster), "Starting SyncInfoService ...");
			var svcInfoHost = new ServiceHost(typeof(TpSyncServiceImpl), SyncServiceBaseAddress);
			svcInfoHost.Faulted += OnFaultedState;
			svcInfoHost.Open();

			IoC.TechLogService.LogInformation(typeof(MelneTixServiceHoster), "Starting ProjectService ...");
			var projectSvcHost = new ServiceHost(typeof(ProjectServiceImpl), ProjectServiceBaseAddress);
			projectSvcHost.Faulted += OnFaultedState;
			projectSvcHost.Open();

			IoC.TechLogService.LogInformation(typeof(MelneTixServiceHoster), "Starting CustomerService ...");
			var customerSvcHost = new ServiceHost(typeof(CustomerServiceImpl), CustomerServiceBaseAddress);
			customerSvcHost.Faulted += OnFaultedState;
			customerSvcHost.Open();

			IoC.TechLogService.LogInformation(typeof(MelneTixServiceHoster), "Starting CommonTaskService ...");
			var commonTaskSvcHost = new ServiceHost(typeof(CommonTaskServiceImpl), CommonTaskServiceBaseAddress);
			commonTaskSvcHost.Faulted += OnFaultedState;
			commonTaskSvcHost.Open();

			// Releases Start only after every Open has returned. The thread then parks on
			// StopEvent, keeping the hosts alive.
			StartEvent.Set();
			StopEvent.WaitOne();

			// The authentication host is opened first and closed last, after the five other hosts.
			svcAsyncHost.CloseOrAbort();
			svcInfoHost.CloseOrAbort();
			projectSvcHost.CloseOrAbort();
			customerSvcHost.CloseOrAbort();
			commonTaskSvcHost.CloseOrAbort();
			svcHost.CloseOrAbort();
		}

		public static void Start()
		{
			var run = new Action(RunServiceHost);
			var result = run.BeginInvoke(null, null);
			// Index 1 means the background call finished before StartEvent was set, so an
			// exception ended it, and EndInvoke rethrows that exception here. Index 0 returns
			// while the host thread keeps running.
			if (WaitHandle.WaitAny(new WaitHandle[] { StartEvent, result.AsyncWaitHandle }) == 1)
			{
				run.EndInvoke(result);
			}
		}

		public static void Stop()
		{
			StopEvent.Set();
		}

		private static void OnFaultedState(object sender, EventArgs e)
		{
			// Senders that are not a ServiceHost are ignored and nothing is logged.
			var serviceHost = sender as ServiceHost;
			if (serviceHost == null)
			{
				return;
			}

			IoC.TechLogService.LogError(typeof(MelneTixServiceHoster), $"Faulted Service {serviceHost.BaseAddresses.First().AbsoluteUri}");
		}

		public static IMandantenConfiguration CurrentMandantConfiguration
		{
			get { return IoC.Kernel.Get<IMandantenConfiguration>(); }
		}
	}
}
