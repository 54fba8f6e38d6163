/*
 * Registers everything needed to call the WCF services in the shared Ninject kernel: the
 * configuration helpers, one delegate per service that opens a client and runs the caller's action
 * on it, and, for each client type, one provider binding per transport. A transport is chosen by
 * passing one of the Parameter objects from ClientParameter with the request. Many ClientSetting
 * keys are aliases that point at the same four Parameter instances. Client URLs come from the
 * service configuration bound for that transport and from the tenant configuration current when
 * the URL is read. For that reason InitConfigurationBindings must have run before the first
 * service call, and InitServiceBindings before any service delegate is requested.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Wcf.Client.AuthenticationService;
using PrilaVia.Utils.Registry;
using Ninject;
using Ninject.Activation;
using TellaLin.Module.Infrastructure.Config;
using System.ServiceModel;
using Ninject.Parameters;
using Ninject.Syntax;
using TellaLin.Core.Wcf.Client.WinAuthenticationService;
using TellaLin.Core.Wcf.Client.CommonTaskService;
using TellaLin.Core.Wcf.Client.LicensingService;
using TellaLin.Core.Wcf.Client.ProjectService;
using TellaLin.Core.Wcf.Client.SyncService;
using TellaLin.Core.Wcf.Client.SyncAsyncService;
using TellaLin.Core.Wcf.Client.TimeEntryLoggingService;
using TellaLin.Core.Wcf.Client.TimeEntryService;
using TellaLin.Core.Wcf.Client.WCF;
using TellaLin.Core.Wcf.Client.WCF.Channel;
using TellaLin.Core.Wcf.Client.Mandant;
using TellaLin.Core.Wcf.Client.SummaryService;
using TellaLin.Core.Wcf.Client.CustomerService;
using TellaLin.Core.Wcf.Client.WorkModelService;
using TellaLin.Core.Wcf.Client.UserGroupService;
using TellaLin.Core.Wcf.Client.HolidayService;
using TellaLin.Core.Wcf.Client.UserProfileService;
using TellaLin.Core.Wcf.Client.MailingService;
using TellaLin.Core.Wcf.Client.ReportingService;
using TellaLin.Core.Wcf.Client.ConfigurationService;
using TellaLin.Core.Wcf.Client.CustomFieldService;
using TellaLin.Core.Wcf.Client.DocumentService;
using TellaLin.Core.Wcf.Client.ModuleService;
using TellaLin.Module.Infrastructure.Configuration;
using System.Web;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using System.Runtime.CompilerServices;
using TellaLin.Module.Infrastructure.Core;
using System.Text.RegularExpressions;
using TellaLin.Module.Infrastructure;

namespace TellaLin.Core.Wcf.Client
{
	/// <summary>
	/// Instances keep no state of their own, but every instance reads the static ClientParameter
	/// table, so all of them share the transport mapping set by the last InitServiceBindings call.
	/// </summary>
	public class ServiceLocator
	{
		/// <summary>
		/// Holds the Parameter that selects a transport in the binding conditions. Only four
		/// entries exist at first, each named after its own key. InitServiceBindings adds alias
		/// keys that reuse these same four objects, so looking up any other key throws
		/// KeyNotFoundException until that method has run.
		/// </summary>
		public static readonly Dictionary<ClientSetting, IParameter> ClientParameter = new Dictionary<ClientSetting, IParameter>
		{
			{
				ClientSetting.Intranet,
				new Parameter("Intranet", ClientSetting.Intranet, throwWhenUnresolvable: false)
			},
			{
				ClientSetting.LocalMachine,
				new Parameter("LocalMachine", ClientSetting.LocalMachine, throwWhenUnresolvable: false)
			},
			{
				ClientSetting.Ssl,
				new Parameter("Ssl", ClientSetting.Ssl, throwWhenUnresolvable: false)
			},
			{
				ClientSetting.FatClient,
				new Parameter("FatClient", ClientSetting.FatClient, throwWhenUnresolvable: false)
			}
		};

		/// <summary>
		/// Decides the Intranet/Ssl switch in the call helpers. A base URL beginning "https" or
		/// "HTTPS" matches, and one beginning "http:" does not.
		/// </summary>
		private static readonly Regex HttpsRegex = new Regex("^https", RegexOptions.IgnoreCase | RegexOptions.Compiled);

		public static ClientSetting CurrentServiceConnection { get; set; }

		protected virtual IMandantenConfiguration CurrentMandantConfiguration
		{
			get
			{
				// Inside a web request, the tenant configuration is picked by the request URL
				// through the config handler. Elsewhere, the kernel's own IMandantenConfiguration
				// binding is used. The IsRegistered check keeps Get from being called for
				// HttpContextBase when it has no binding, because that call would throw. The
				// property is evaluated on every access, so each URL lookup and each https check
				// sees the current request's tenant.
				HttpContextBase instance = IoC.Kernel.IsRegistered<HttpContextBase>() ? IoC.Kernel.Get<HttpContextBase>() : null;
				if (instance == null)
				{
					return IoC.Kernel.Get<IMandantenConfiguration>();
				}
				IMandantenConfigHandler instance2 = IoC.Kernel.Get<IMandantenConfigHandler>();
				return instance2.GetMandantenConfigByUrl(instance.Request.Url);
			}
		}

		public virtual void InitConfigurationBindings()
		{
			ServiceSettings.Init();
			// The registry binding applies only when injected into ITpServiceConfiguration
			// implementations. Its singleton scope means both configuration classes get the same
			// RegistryBase, which reads the CoreServices section of TellaLin.ini under the common
			// application data folder.
			IoC.Kernel.Bind<IRegistry>().ToMethod((IContext context) => new RegistryBase(Environment.SpecialFolder.CommonApplicationData, "TellaLin\\TellaLin.ini", "CoreServices", false))
				.WhenInjectedInto<ITpServiceConfiguration>()
				.InSingletonScope();
			// A single JsonFileHandler instance serves every request in the kernel.
			IoC.Kernel.Bind<IJsonFileHandler>().ToMethod((IContext context) => new JsonFileHandler())
				.InSingletonScope();
			MandantenConfigHandler.Init();
		}

		/// <summary>
		/// Removes only the connection provider binding, and the IsRegistered guard makes the call
		/// do nothing when no such binding exists. The bindings made by InitConfigurationBindings
		/// stay in place.
		/// </summary>
		public virtual void ReleaseConfigurationBindings()
		{
			if (IoC.Kernel.IsRegistered<IConnectionProvider>())
			{
				IoC.Kernel.Unbind<IConnectionProvider>();
			}
		}

		/// <summary>
		/// The setting argument must already be a key of ClientParameter when this runs: one of the
		/// four transports, or an alias set on the first line such as Local. It is read before any
		/// other alias exists. Example: with setting Intranet, Default, Auto and the keys listed at
		/// the end all carry the Intranet Parameter. A delegate invoked without a client argument
		/// therefore uses Intranet, or Ssl after the https check.
		/// </summary>
		public virtual void InitServiceBindings(ClientSetting setting)
		{
			// The client's own local services (and the server's pipe endpoints) take the local-machine transport.
			ClientParameter[ClientSetting.Local] = ClientParameter[ClientSetting.Standalone] = ClientParameter[ClientSetting.ServiceHost] = ClientParameter[ClientSetting.WcfClient] = ClientParameter[ClientSetting.LocalMachine];
			ClientParameter[ClientSetting.Default] = ClientParameter[setting];
			ClientParameter[ClientSetting.Auto] = ClientParameter[setting];
			// Which configuration class is used depends on the Parameter the request carries.
			// LocalMachine and FatClient share the local-machine configuration, while Intranet and
			// Ssl share the intranet one. A request carrying none of the four matches neither
			// binding. Singleton scope keeps one instance per binding.
			IoC.Kernel.Bind<ITpServiceConfiguration>().To<TpLocalMachineServiceConfiguration>()
				.When((IRequest req) => req.Parameters.Contains(ClientParameter[ClientSetting.LocalMachine]) || req.Parameters.Contains(ClientParameter[ClientSetting.FatClient]))
				.InSingletonScope();
			IoC.Kernel.Bind<ITpServiceConfiguration>().To<TpIntranetServiceConfiguration>()
				.When((IRequest req) => req.Parameters.Contains(ClientParameter[ClientSetting.Intranet]) || req.Parameters.Contains(ClientParameter[ClientSetting.Ssl]))
				.InSingletonScope();
			// The same-named configuration interface of the core services (with ServiceBaseUrl) gives the configuration bound above.
			IoC.Kernel.Bind<TellaLin.Core.Services.Config.ITpServiceConfiguration>().ToMethod(context => (TellaLin.Core.Services.Config.ITpServiceConfiguration)IoC.Kernel.Get<ITpServiceConfiguration>(context.Parameters.ToArray()));
			// Each delegate type resolves to a call helper bound to this instance. Invoking, for
			// example, a ProjectServiceDelegate with an action opens a fresh ProjectServiceClient
			// for the requested transport and runs the action on it. Errors are logged and
			// swallowed unless throwException is set. Each delegate's signature has to match the
			// helper's parameters.
			IoC.Kernel.Bind<AuthenticationServiceDelegate>().ToMethod((Func<IContext, AuthenticationServiceDelegate>)((IContext context) => SecuredAsyncServiceCall<TpAuthenticationServiceClient, ITpAuthenticationService>));
			IoC.Kernel.Bind<WinAuthenticationServiceDelegate>().ToMethod((Func<IContext, WinAuthenticationServiceDelegate>)((IContext context) => SecuredAsyncServiceCall<TpWinAuthenticationServiceClient, ITpWinAuthenticationService>));
			IoC.Kernel.Bind<CommonTaskServiceDelegate>().ToMethod((Func<IContext, CommonTaskServiceDelegate>)((IContext context) => SecuredAsyncServiceCall<CommonTaskServiceClient, ICommonTaskService>));
			IoC.Kernel.Bind<LicensingServiceDelegate>().ToMethod((Func<IContext, LicensingServiceDelegate>)((IContext context) => SecuredAsyncServiceCall<LicensingServiceClient, ILicensingService>));
			IoC.Kernel.Bind<ProjectServiceDelegate>().ToMethod((Func<IContext, ProjectServiceDelegate>)((IContext context) => SecuredAsyncServiceCall<ProjectServiceClient, IProjectService>));
			IoC.Kernel.Bind<SyncServiceDelegate>().ToMethod((Func<IContext, SyncServiceDelegate>)((IContext context) => SecuredAsyncServiceCall<TpSyncServiceClient, ITpSyncService>));
			// The sync-async service has a callback contract, so its delegate goes through the
			// helper that also passes the callback object to the client.
			IoC.Kernel.Bind<SyncAsyncServiceDelegate>().ToMethod((Func<IContext, SyncAsyncServiceDelegate>)((IContext context) => SecuredCallbackServiceCall<TpSyncAsyncServiceClient, ITpSyncAsyncService, ITpSyncAsyncServiceCallback>));
			IoC.Kernel.Bind<TimeEntryLoggingServiceDelegate>().ToMethod((Func<IContext, TimeEntryLoggingServiceDelegate>)((IContext context) => SecuredAsyncServiceCall<TimeEntryLoggingServiceClient, ITimeEntryLoggingService>));
			IoC.Kernel.Bind<TimeEntryServiceDelegate>().ToMethod((Func<IContext, TimeEntryServiceDelegate>)((IContext context) => SecuredAsyncServiceCall<TimeEntryServiceClient, ITimeEntryService>));
			IoC.Kernel.Bind<SummaryServiceDelegate>().ToMethod((Func<IContext, SummaryServiceDelegate>)((IContext context) => SecuredAsyncServiceCall<SummaryServiceClient, ISummaryService>));
			IoC.Kernel.Bind<CustomerServiceDelegate>().ToMethod((Func<IContext, CustomerServiceDelegate>)((IContext context) => SecuredAsyncServiceCall<CustomerServiceClient, ICustomerService>));
			IoC.Kernel.Bind<WorkModelServiceDelegate>().ToMethod((Func<IContext, WorkModelServiceDelegate>)((IContext context) => SecuredAsyncServiceCall<WorkModelServiceClient, IWorkModelService>));
			IoC.Kernel.Bind<UserGroupServiceDelegate>().ToMethod((Func<IContext, UserGroupServiceDelegate>)((IContext context) => SecuredAsyncServiceCall<UserGroupServiceClient, IUserGroupService>));
			IoC.Kernel.Bind<HolidayServiceDelegate>().ToMethod((Func<IContext, HolidayServiceDelegate>)((IContext context) => SecuredAsyncServiceCall<HolidayServiceClient, IHolidayService>));
			IoC.Kernel.Bind<UserProfileServiceDelegate>().ToMethod((Func<IContext, UserProfileServiceDelegate>)((IContext context) => SecuredAsyncServiceCall<UserProfileServiceClient, IUserProfileService>));
			IoC.Kernel.Bind<MailingServiceDelegate>().ToMethod((Func<IContext, MailingServiceDelegate>)((IContext context) => SecuredAsyncServiceCall<MailingServiceClient, IMailingService>));
			IoC.Kernel.Bind<ReportingServiceDelegate>().ToMethod((Func<IContext, ReportingServiceDelegate>)((IContext context) => SecuredAsyncServiceCall<ReportingServiceClient, IReportingService>));
			IoC.Kernel.Bind<ConfigurationServiceDelegate>().ToMethod((Func<IContext, ConfigurationServiceDelegate>)((IContext context) => SecuredAsyncServiceCall<ConfigurationServiceClient, IConfigurationService>));
			IoC.Kernel.Bind<CustomFieldServiceDelegate>().ToMethod((Func<IContext, CustomFieldServiceDelegate>)((IContext context) => SecuredAsyncServiceCall<CustomFieldServiceClient, ICustomFieldService>));
			IoC.Kernel.Bind<DocumentServiceDelegate>().ToMethod((Func<IContext, DocumentServiceDelegate>)((IContext context) => SecuredAsyncServiceCall<DocumentServiceClient, IDocumentService>));
			IoC.Kernel.Bind<ModuleServiceDelegate>().ToMethod((Func<IContext, ModuleServiceDelegate>)((IContext context) => SecuredAsyncServiceCall<ModuleServiceClient, IModuleService>));
			// Default and the other aliases are skipped because they only point at one of the
			// transports. Binding them as well would register the same transport twice.
			foreach (KeyValuePair<ClientSetting, IParameter> item in ClientParameter.Where((KeyValuePair<ClientSetting, IParameter> cp) => cp.Value.Name == cp.Key.ToString()))
			{
				// The filter passes only entries whose Parameter name equals their key, so this
				// loop runs for exactly Intranet, LocalMachine, Ssl and FatClient. Keys such as
				// Local, Default or Auto hold a Parameter named after another key. Copying the
				// value into a local declared inside the loop gives each closure below this
				// iteration's transport.
				IParameter parameter = item.Value;
				string prefix;
				// The prefix selects the endpoint name handed to the provider. LocalMachine gives
				// "localAuthenticationService" and Ssl gives "sslAuthenticationService", while
				// Intranet and FatClient both use the bare "AuthenticationService".
				switch (item.Key)
				{
					case ClientSetting.LocalMachine:
						prefix = "local";
						break;
					case ClientSetting.Ssl:
						prefix = "ssl";
						break;
					default:
						prefix = string.Empty;
						break;
				}
				// Every client type gets four provider bindings, one per transport, and the When
				// condition picks the one whose Parameter the request carries. The URL lambda
				// resolves that transport's configuration class and asks it for the service URL
				// using CurrentMandantConfiguration. Because that read happens whenever the lambda
				// runs, the tenant is not fixed at binding time. Example for FatClient: the
				// local-machine configuration supplies the URL, but the endpoint name has no
				// prefix.
				IoC.Kernel.Bind<TpAuthenticationServiceClient>().ToProvider<TpAuthenticationServiceClient>(new WcfServiceProvider<TpAuthenticationServiceClient>(prefix + "AuthenticationService", () => IoC.Kernel.Get<ITpServiceConfiguration>(parameter).GetAuthenticationServiceUrl(CurrentMandantConfiguration))).When((IRequest req) => req.Parameters.Contains(parameter));
				IoC.Kernel.Bind<TpWinAuthenticationServiceClient>().ToProvider<TpWinAuthenticationServiceClient>(new WcfServiceProvider<TpWinAuthenticationServiceClient>(prefix + "WinAuthenticationService", () => IoC.Kernel.Get<ITpServiceConfiguration>(parameter).GetWinAuthenticationServiceUrl(CurrentMandantConfiguration))).When((IRequest req) => req.Parameters.Contains(parameter));
				IoC.Kernel.Bind<CommonTaskServiceClient>().ToProvider<CommonTaskServiceClient>(new WcfServiceProvider<CommonTaskServiceClient>(prefix + "CommonTaskService", () => IoC.Kernel.Get<ITpServiceConfiguration>(parameter).GetCommonTaskServiceUrl(CurrentMandantConfiguration))).When((IRequest req) => req.Parameters.Contains(parameter));
				IoC.Kernel.Bind<LicensingServiceClient>().ToProvider<LicensingServiceClient>(new WcfServiceProvider<LicensingServiceClient>(prefix + "LicensingService", () => IoC.Kernel.Get<ITpServiceConfiguration>(parameter).GetLicensingServiceUrl(CurrentMandantConfiguration))).When((IRequest req) => req.Parameters.Contains(parameter));
				IoC.Kernel.Bind<ProjectServiceClient>().ToProvider<ProjectServiceClient>(new WcfServiceProvider<ProjectServiceClient>(prefix + "ProjectService", () => IoC.Kernel.Get<ITpServiceConfiguration>(parameter).GetProjectServiceUrl(CurrentMandantConfiguration))).When((IRequest req) => req.Parameters.Contains(parameter));
				IoC.Kernel.Bind<TpSyncServiceClient>().ToProvider<TpSyncServiceClient>(new WcfServiceProvider<TpSyncServiceClient>(prefix + "SyncService", () => IoC.Kernel.Get<ITpServiceConfiguration>(parameter).GetSyncServiceUrl(CurrentMandantConfiguration))).When((IRequest req) => req.Parameters.Contains(parameter));
				// The sync-async client uses the callback provider, which also takes the callback
				// contract type. The "callbackInstance" constructor argument from
				// SecuredCallbackServiceCall arrives in the same request.
				IoC.Kernel.Bind<TpSyncAsyncServiceClient>().ToProvider<TpSyncAsyncServiceClient>(new WcfCallbackServiceProvider<TpSyncAsyncServiceClient, ITpSyncAsyncServiceCallback>(prefix + "SyncAsyncService", () => IoC.Kernel.Get<ITpServiceConfiguration>(parameter).GetSyncAsyncServiceUrl(CurrentMandantConfiguration))).When((IRequest req) => req.Parameters.Contains(parameter));
				IoC.Kernel.Bind<TimeEntryLoggingServiceClient>().ToProvider<TimeEntryLoggingServiceClient>(new WcfServiceProvider<TimeEntryLoggingServiceClient>(prefix + "TimeEntryLoggingService", () => IoC.Kernel.Get<ITpServiceConfiguration>(parameter).GetTimeEntryLoggingServiceUrl(CurrentMandantConfiguration))).When((IRequest req) => req.Parameters.Contains(parameter));
				IoC.Kernel.Bind<TimeEntryServiceClient>().ToProvider<TimeEntryServiceClient>(new WcfServiceProvider<TimeEntryServiceClient>(prefix + "TimeEntryService", () => IoC.Kernel.Get<ITpServiceConfiguration>(parameter).GetTimeEntryServiceUrl(CurrentMandantConfiguration))).When((IRequest req) => req.Parameters.Contains(parameter));
				IoC.Kernel.Bind<SummaryServiceClient>().ToProvider<SummaryServiceClient>(new WcfServiceProvider<SummaryServiceClient>(prefix + "SummaryService", () => IoC.Kernel.Get<ITpServiceConfiguration>(parameter).GetSummaryServiceUrl(CurrentMandantConfiguration))).When((IRequest req) => req.Parameters.Contains(parameter));
				IoC.Kernel.Bind<CustomerServiceClient>().ToProvider<CustomerServiceClient>(new WcfServiceProvider<CustomerServiceClient>(prefix + "CustomerService", () => IoC.Kernel.Get<ITpServiceConfiguration>(parameter).GetCustomerServiceUrl(CurrentMandantConfiguration))).When((IRequest req) => req.Parameters.Contains(parameter));
				IoC.Kernel.Bind<WorkModelServiceClient>().ToProvider<WorkModelServiceClient>(new WcfServiceProvider<WorkModelServiceClient>(prefix + "WorkModelService", () => IoC.Kernel.Get<ITpServiceConfiguration>(parameter).GetWorkModelServiceUrl(CurrentMandantConfiguration))).When((IRequest req) => req.Parameters.Contains(parameter));
				IoC.Kernel.Bind<UserGroupServiceClient>().ToProvider<UserGroupServiceClient>(new WcfServiceProvider<UserGroupServiceClient>(prefix + "UserGroupService", () => IoC.Kernel.Get<ITpServiceConfiguration>(parameter).GetUserGroupServiceUrl(CurrentMandantConfiguration))).When((IRequest req) => req.Parameters.Contains(parameter));
				IoC.Kernel.Bind<HolidayServiceClient>().ToProvider<HolidayServiceClient>(new WcfServiceProvider<HolidayServiceClient>(prefix + "HolidayService", () => IoC.Kernel.Get<ITpServiceConfiguration>(parameter).GetHolidayServiceUrl(CurrentMandantConfiguration))).When((IRequest req) => req.Parameters.Contains(parameter));
				IoC.Kernel.Bind<UserProfileServiceClient>().ToProvider<UserProfileServiceClient>(new WcfServiceProvider<UserProfileServiceClient>(prefix + "UserProfileService", () => IoC.Kernel.Get<ITpServiceConfiguration>(parameter).GetUserProfileServiceUrl(CurrentMandantConfiguration))).When((IRequest req) => req.Parameters.Contains(parameter));
				IoC.Kernel.Bind<MailingServiceClient>().ToProvider<MailingServiceClient>(new WcfServiceProvider<MailingServiceClient>(prefix + "MailingService", () => IoC.Kernel.Get<ITpServiceConfiguration>(parameter).GetMailingServiceUrl(CurrentMandantConfiguration))).When((IRequest req) => req.Parameters.Contains(parameter));
				IoC.Kernel.Bind<ReportingServiceClient>().ToProvider<ReportingServiceClient>(new WcfServiceProvider<ReportingServiceClient>(prefix + "ReportingService", () => IoC.Kernel.Get<ITpServiceConfiguration>(parameter).GetReportingServiceUrl(CurrentMandantConfiguration))).When((IRequest req) => req.Parameters.Contains(parameter));
				IoC.Kernel.Bind<ConfigurationServiceClient>().ToProvider<ConfigurationServiceClient>(new WcfServiceProvider<ConfigurationServiceClient>(prefix + "ConfigurationService", () => IoC.Kernel.Get<ITpServiceConfiguration>(parameter).GetConfigurationServiceUrl(CurrentMandantConfiguration))).When((IRequest req) => req.Parameters.Contains(parameter));
				IoC.Kernel.Bind<CustomFieldServiceClient>().ToProvider<CustomFieldServiceClient>(new WcfServiceProvider<CustomFieldServiceClient>(prefix + "CustomFieldService", () => IoC.Kernel.Get<ITpServiceConfiguration>(parameter).GetCustomFieldServiceUrl(CurrentMandantConfiguration))).When((IRequest req) => req.Parameters.Contains(parameter));
				IoC.Kernel.Bind<DocumentServiceClient>().ToProvider<DocumentServiceClient>(new WcfServiceProvider<DocumentServiceClient>(prefix + "DocumentService", () => IoC.Kernel.Get<ITpServiceConfiguration>(parameter).GetDocumentServiceUrl(CurrentMandantConfiguration))).When((IRequest req) => req.Parameters.Contains(parameter));
				IoC.Kernel.Bind<ModuleServiceClient>().ToProvider<ModuleServiceClient>(new WcfServiceProvider<ModuleServiceClient>(prefix + "ModuleService", () => IoC.Kernel.Get<ITpServiceConfiguration>(parameter).GetModuleServiceUrl(CurrentMandantConfiguration))).When((IRequest req) => req.Parameters.Contains(parameter));
			}
			// The sanity pages' https settings take the Ssl transport; the other settings the callers
			// pass (no option, no culture, long timeout, the programs' own names) the chosen one.
			ClientParameter[ClientSetting.Web] = ClientParameter[ClientSetting.IntranetTellaLinServiceHttps] = ClientParameter[ClientSetting.Ssl];
			// These assignments run after the binding loop, so they add no bindings. They only let
			// callers pass these keys. Each key receives whatever Parameter the given setting maps
			// to. With setting LocalMachine, for example, None and Server both select the
			// local-machine transport, while Web still selects Ssl.
			foreach (ClientSetting other in new[] { ClientSetting.None, ClientSetting.NoneCultureSpecific, ClientSetting.AbsoluteTimeoutIn15Minutes, ClientSetting.TellaLinClient, ClientSetting.TpProductionService, ClientSetting.RecordingSettings, ClientSetting.Configured, ClientSetting.Connection, ClientSetting.DataFox, ClientSetting.Rs, ClientSetting.Service, ClientSetting.Http1Dot1Client, ClientSetting.DefaultClientSetting, ClientSetting.Instance, ClientSetting.ReadTimeout, ClientSetting.Server, ClientSetting.WebService, ClientSetting.TimeRecordingPrecision, ClientSetting.WorkModelService, ClientSetting.IntranetTellaLinServiceHttp, ClientSetting.WcfTellaLinServiceHttp, ClientSetting.WebNoSec })
			{
				ClientParameter[other] = ClientParameter[setting];
			}
		}

		/// <summary>
		/// Exceptions from createService propagate directly, since no client exists yet. Once the
		/// client is created, any failure in Open aborts it before the bare throw rethrows the
		/// original exception with its stack, so no half-opened channel is kept. On success, the
		/// opened client is returned to the caller.
		/// </summary>
		protected virtual TService OpenService<TService>(Func<TService> createService) where TService : ICommunicationObject
		{
			TService val = createService();
			try
			{
				val.Open();
			}
			catch (Exception)
			{
				val.Abort();
				throw;
			}
			return val;
		}

		/// <summary>
		/// Works out the transport, then opens a TService client through OpenService and runs
		/// serviceCall on it as TInterface. Every exception is caught, whether it comes from the
		/// key lookup, resolution, Open or the action itself. It is rethrown only when
		/// throwException is true. By default a failed call simply returns, leaving the caller's
		/// action partly run or not run at all.
		/// </summary>
		protected void SecuredAsyncServiceCall<TService, TInterface>(Action<TInterface> serviceCall, ClientSetting client = ClientSetting.Default, bool throwException = false) where TService : TInterface, ICommunicationObject
		{
			try
			{
				// The Parameter name is compared, not the key, so aliases count as well. With
				// Default pointing at Intranet and a tenant base URL starting with "https", the
				// call switches to Ssl. With Ssl or Web and a base URL starting "http:", it
				// switches back to Intranet. LocalMachine and FatClient never switch. Because of
				// the short-circuit &&, the tenant configuration is read only when the name is
				// Intranet or Ssl.
				if (ClientParameter[client].Name == "Intranet" && HttpsRegex.IsMatch(CurrentMandantConfiguration.ApplicationBaseUrl))
				{
					client = ClientSetting.Ssl;
				}
				else if (ClientParameter[client].Name == "Ssl" && !HttpsRegex.IsMatch(CurrentMandantConfiguration.ApplicationBaseUrl))
				{
					client = ClientSetting.Intranet;
				}
				// Resolving with the transport Parameter selects the matching provider binding set
				// up in InitServiceBindings. A key missing from ClientParameter throws here and
				// ends up in the catch below.
				TService val = OpenService(() => IoC.Kernel.Get<TService>(ClientParameter[client]));
				serviceCall(val);
			}
			catch (Exception ex)
			{
				// Only the exception message is logged; the stack trace and any inner exceptions
				// are not.
				IoC.TechLogService.LogError(typeof(ServiceLocator), ex.Message);
				if (throwException)
				{
					throw;
				}
			}
		}

		/// <summary>
		/// Follows the same steps as SecuredAsyncServiceCall, with the callback object added as the
		/// "callbackInstance" constructor argument next to the transport Parameter. Only the
		/// Intranet-to-Ssl switch is made here, so an Ssl request against a base URL without https
		/// keeps the Ssl transport.
		/// </summary>
		protected void SecuredCallbackServiceCall<TService, TInterface, TCallback>(Action<TInterface> serviceCall, TCallback callback, ClientSetting client = ClientSetting.Default, bool throwException = false) where TService : TInterface, ICommunicationObject
		{
			try
			{
				if (ClientParameter[client].Name == "Intranet" && HttpsRegex.IsMatch(CurrentMandantConfiguration.ApplicationBaseUrl))
				{
					client = ClientSetting.Ssl;
				}
				// Both parameters go into the same request, so the When condition still picks the
				// transport's provider binding, and the constructor argument travels with that
				// request.
				TService val = OpenService(() => IoC.Kernel.Get<TService>(ClientParameter[client], new ConstructorArgument("callbackInstance", callback)));
				serviceCall(val);
			}
			catch (Exception ex)
			{
				// As in SecuredAsyncServiceCall, only the message is logged, and the exception is
				// rethrown only when throwException is true.
				IoC.TechLogService.LogError(typeof(ServiceLocator), ex.Message);
				if (throwException)
				{
					throw;
				}
			}
		}
	}
}
