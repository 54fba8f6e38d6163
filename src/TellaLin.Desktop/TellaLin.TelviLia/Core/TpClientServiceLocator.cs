namespace TellaLin.TelviLia.Core
{
    using System;
    using System.Linq;
    using System.ServiceModel;
    using System.Threading;
    using PrilaVia.Utils;
    using PrilaVia.Utils.IoC;
    using PrilaVia.Utils.Registry;
    using Ninject;
    using Ninject.Activation;
    using TellaLin.Core.Services.AuthenticationService.Dto;
    using TellaLin.Core.Services.Config;
    using TellaLin.Core.Wcf.Client;
    using TellaLin.Core.Wcf.Client.WCF;
    using TellaLin.Module.Infrastructure.Core;
    using TellaLin.TelviLia.Controls.DataFoxService;
    using TellaLin.Utils;
    using DatafoxServiceDelegate = TellaLin.TelviLia.Controls.Core.DatafoxServiceDelegate;

    public class TpClientServiceLocator : ServiceLocator
    {
        #region Fields

        private static TpAuthentication lastAuthentication;

        #endregion Fields

        #region Static Methods

        /// <summary>
        ///   Should be called near the start of the application to ensure that the IoC container is set up before it's first used.
        /// </summary>
        public static void Init()
        {
            IoC.Kernel.Bind<TpClientServiceLocator>().ToMethod(
              x =>
              {
                  var locator = new TpClientServiceLocator();

                  var registry = new InMemoryRegistry();
                  // A new Guid per run gives each process its own pipe address, so two running
                  // clients never share an endpoint.
                  registry.SetValue("ServiceBaseUrl", "net.pipe://localhost/" + Guid.NewGuid());
                  // The in-memory registry is bound only for ITpServiceConfiguration, so other
                  // IRegistry consumers resolve their own binding.
                  IoC.Kernel.Bind<IRegistry>().ToConstant(registry).WhenInjectedInto<ITpServiceConfiguration>();

                  locator.InitServiceBindings(ClientSetting.Local);

                  // Transient scope runs CreateAuthentication on every resolve, so the culture and
                  // logon are read fresh each time, while the hash is carried over from the
                  // previous result.
                  IoC.Kernel.Bind<TpAuthentication>().ToMethod(CreateAuthentication).InTransientScope();

                  return locator;
              });

            // Resolving once runs the factory, which sets up the service bindings before first
            // use.
            IoC.Kernel.Get<TpClientServiceLocator>();
        }

        private static TpAuthentication CreateAuthentication(IContext arg)
        {
            if (string.IsNullOrEmpty(ApplicationHelper.PrincipalLogon))
            {
                // Until the principal is set, one authentication (the Windows logon's, as the other
                // programs' locators start with) is handed out: the logon's view model fills it in, and
                // the principal's authentications below carry its hash on.
                return lastAuthentication ?? (lastAuthentication = new TpAuthentication { Culture = Thread.CurrentThread.CurrentUICulture.Name, TpUser = EnvironmentHelper.LogonName });
            }
            string identity = string.Empty;
            // Identity stays empty unless it differs from the principal, such as when running as
            // another account.
            if (!string.IsNullOrEmpty(ApplicationHelper.IdentityLogon) && ApplicationHelper.PrincipalLogon != ApplicationHelper.IdentityLogon)
            {
                identity = ApplicationHelper.IdentityLogon;
            }
            var authentication = new TpAuthentication
            {
                Culture = Thread.CurrentThread.CurrentUICulture.Name,
                Identity = identity,
                TpUser = ApplicationHelper.PrincipalLogon,
                TpHashedPwd = lastAuthentication != null ? lastAuthentication.TpHashedPwd : string.Empty,
                Permissions = ApplicationHelper.PrincipalPermissions
            };
            lastAuthentication = authentication;
            return authentication;
        }

        #endregion Static Methods

        #region Methods

        /// <summary>
        ///   Binds the core service delegates, then the terminal service's the same way: one DataFoxServiceClient per
        ///   transport, at that transport's service base plus "/Api/TpDatafox.svc".
        /// </summary>
        public override void InitServiceBindings(ClientSetting setting)
        {
            base.InitServiceBindings(setting);
            IoC.Kernel.Bind<DatafoxServiceDelegate>().ToMethod((Func<IContext, DatafoxServiceDelegate>)(context => SecuredAsyncServiceCall<DataFoxServiceClient, IDataFoxService>));
            foreach (var parameter in ClientParameter.Values.Distinct())
            {
                IoC.Kernel.Bind<DataFoxServiceClient>().ToProvider<DataFoxServiceClient>(new WcfServiceProvider<DataFoxServiceClient>("DataFoxService", () => IoC.Kernel.Get<TellaLin.Module.Infrastructure.Config.ITpServiceConfiguration>(parameter).BuildPath(CurrentMandantConfiguration, "/Api/TpDatafox.svc"))).When(req => req.Parameters.Contains(parameter));
            }
        }

        #endregion Methods

        #region Properties

        public static TpAuthentication Authentication
        {
            get
            {
                return IoC.Kernel.Get<TpAuthentication>();
            }
        }

        /// <summary>
        ///   Exception was thrown during service proxy creation. Service is not available.
        /// </summary>
        public static CommunicationException FatalException { get; private set; }

        #endregion Properties
    }
}
