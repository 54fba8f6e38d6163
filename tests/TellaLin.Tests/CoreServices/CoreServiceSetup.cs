using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Threading;
using IxriTra;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Registry;
using TellaLin.Business;
using TellaLin.Business.Updates;
using TellaLin.Core.Services;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Wcf.Client;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Tests.CoreServices
{
    /// <summary>
    /// The core services as the desktop hosts them: one SQLite database the update chain created,
    /// found through the client's connection setting.
    /// </summary>
    internal static class CoreServiceSetup
    {
        private static readonly object InitLock = new object();
        private static bool initialized;
        private const string Token = "tests";

        /// <summary>Binds the business layer once, then points it at a new database with the users anna (Administrator) and gast (View), password "geheim".</summary>
        public static void InitWithNewDatabase()
        {
            // xUnit reuses pool threads; a principal left by an earlier test would make the
            // authentication refuse another user (AccessDenied).
            Thread.CurrentPrincipal = new GenericPrincipal(new GenericIdentity(string.Empty), new string[0]);
            lock (InitLock)
            {
                if (!initialized)
                {
                    initialized = true;
                    if (Environment.GetEnvironmentVariable("CORESVC_LOG") != null)
                        log4net.Config.BasicConfigurator.Configure();
                    // Other test classes of the same run may have bound the business services already.
                    if (!Ninjects.Kernel.GetBindings(typeof(TellaLin.Interfaces.TimeEntryLoggingService.ITimeEntryLoggingService)).Any())
                        Factory.Init();
                    // The hosts compose the module catalogue at start-up; the core module grants
                    // the rights (core@logon, timeEntries@manage, ...) per user group.
                    Factory.TechModuleProvider.UpdateModuleCatalogue(new string[0]);
                    IoC.Kernel.Unbind<TellaLin.Module.Infrastructure.Configuration.IMandantenConfiguration>();
                    FatClientMandantenConfigHandler.Init();
                    IoC.Kernel.Rebind<IConnectionProvider>().ToConstant(new ServerConnectionProvider(
                        new RegistryBase(Environment.SpecialFolder.LocalApplicationData, "TellaLin\\core-tests.ini", "CoreServices")));
                    ServiceSetup.Init();
                    MappingDefinitions.Init();
                }
            }

            // Other test classes point the tenant at their own hosts; the core services here use the local one.
            IoC.Kernel.Rebind<TellaLin.Module.Infrastructure.Configuration.IMandantenConfiguration>().To<FatClientMandantenConfiguration>().InSingletonScope();
            var connection = Factory.DatabaseProvider.CreateConnection();
            connection.TpDatabaseType = TpDatabaseType.Sqlite;
            connection.DatabaseFile = Path.Combine(Path.GetTempPath(), "tl-core-" + Guid.NewGuid() + ".db");
            IoC.Kernel.Get<InitialDatabaseSetup>().DoUpdate(connection);
            IoC.Kernel.Get<IConnectionProvider>().SetDefaultConnection(connection.ConnectionString);
            CreateUser(connection, "anna", UserRights.Administrator);
            CreateUser(connection, "gast", UserRights.View);
        }

        internal static void CreateUser(ITellaLinConnection connection, string logonName, UserRights rights)
        {
            var user = Factory.UserService.CreateUser(connection, logonName, Factory.ClientApplicationKeys, rights);
            user.Md5PassHash = Md5Crypt.ComputeHash("geheim");
            // CreateUser makes every user an Administrator while no KronosUser administrator exists.
            user.Rights = rights;
            Factory.UserService.SaveUser(connection, user);
        }

        /// <summary>A core service hosted on a free loopback port, as the desktop hosts serve it.</summary>
        public static ServiceHost Host<TImpl, TContract>(string path, out string baseUrl)
        {
            baseUrl = FreeLoopbackAddress();
            return Host<TImpl, TContract>(baseUrl, path);
        }

        /// <summary>http://127.0.0.1 with a port that is free now.</summary>
        public static string FreeLoopbackAddress()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var address = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return address;
        }

        /// <summary>A core service hosted beside others under the same base address.</summary>
        public static ServiceHost Host<TImpl, TContract>(string baseUrl, string path)
        {
            var host = new ServiceHost(typeof(TImpl));
            host.AddServiceEndpoint(typeof(TContract), new BasicHttpBinding(), baseUrl + path).Behaviors.Add(new NoPrincipalPerCall());
            host.Open();
            return host;
        }

        /// <summary>
        /// Starts and ends each call without a signed-in principal: Mono's WCF keeps the one a call
        /// leaves on its worker thread, and the authentication refuses it for a user of another
        /// test database.
        /// </summary>
        private class NoPrincipalPerCall : IEndpointBehavior, IDispatchMessageInspector
        {
            public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
            {
                Thread.CurrentPrincipal = new GenericPrincipal(new GenericIdentity(string.Empty), new string[0]);
                return null;
            }

            public void BeforeSendReply(ref Message reply, object correlationState) => AfterReceiveRequest(ref reply, null, null);
            public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher) => endpointDispatcher.DispatchRuntime.MessageInspectors.Add(this);
            public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters) { }
            public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime) { }
            public void Validate(ServiceEndpoint endpoint) { }
        }

        public static TpAuthentication LogOn(string logonName, string password = "geheim") =>
            new TpAuthentication("de-DE", Token, logonName, Md5Crypt.ComputeHash(password), "tests");
    }
}
