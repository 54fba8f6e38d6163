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
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Enums.Projects;
using TellaLin.Enums.TimeEntries;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using Xunit;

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
                    IoC.Kernel.Unbind<IMandantenConfiguration>();
                    FatClientMandantenConfigHandler.Init();
                    IoC.Kernel.Rebind<IConnectionProvider>().ToConstant(new ServerConnectionProvider(
                        new RegistryBase(Environment.SpecialFolder.LocalApplicationData, "TellaLin\\core-tests.ini", "CoreServices")));
                    ServiceSetup.Init();
                    MappingDefinitions.Init();
                }
            }

            // Other test classes point the tenant at their own hosts; the core services here use the local one.
            IoC.Kernel.Rebind<IMandantenConfiguration>().To<FatClientMandantenConfiguration>().InSingletonScope();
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

        /// <summary>A connection to the services' database, signed on as the given user.</summary>
        public static ITellaLinConnection Connection(string logonName)
        {
            var connection = Factory.DatabaseProvider.CreateConnection();
            connection.ConnectionString = IoC.Kernel.Get<IConnectionProvider>().GetDefaultConnection();
            connection.CurrentUserId = Factory.UserService.EvaluateUserId(connection, logonName);
            return connection;
        }

        /// <summary>Binds the client services against one tenant whose base address is baseUrl.</summary>
        public static void BindClient(string baseUrl)
        {
            IoC.Kernel.Rebind<IMandantenConfiguration>().ToConstant(new FatClientMandantenConfiguration { ApplicationBaseUrl = baseUrl });
            if (!IoC.Kernel.IsRegistered<HolidayServiceDelegate>())
                new ServiceLocator().InitServiceBindings(ClientSetting.Intranet);
        }

        /// <summary>A core service hosted on a free loopback port, the client services bound to it.</summary>
        public static ServiceHost ClientHost<TImpl, TContract>(string path)
        {
            var host = Host<TImpl, TContract>(path, out var baseUrl);
            BindClient(baseUrl);
            return host;
        }

        /// <summary>A public project (open to every user, no member needed) that anna saves.</summary>
        public static ProjectDto PublicProject(string name)
        {
            var projects = new ProjectServiceImpl();
            var project = projects.CreateProject(out var fault, LogOn("anna"), name, name, name, null);
            project.ProjectAvailability = ProjectAvailability.Public;
            project = projects.SaveProject(out fault, LogOn("anna"), project);
            Assert.True(fault == null, fault?.Message);
            return project;
        }

        /// <summary>Books anna four hours of "Planung" from day on a new public project "Umbau".</summary>
        public static ProjectDto BookPlanning(DateTime day)
        {
            var project = PublicProject("Umbau");
            var saved = new TimeEntryServiceImpl().ValidateAndSaveTimeEntryCopies(out var fault, LogOn("anna"), new TimeEntryCopiesDto { IsNew = true, LogonTime = day, LogoffTime = day.AddHours(4), Duration = 4, Weekdays = Weekdays.All,
                Usage = TimeEntryType.Project, Description = "Planung", ProjectId = project.Id, TaskId = project.TaskList?.FirstOrDefault()?.Id ?? Guid.Empty });
            Assert.True(fault == null, fault?.Message);
            Assert.Equal(TimeEntrySaveResult.Success, saved.Result);
            return project;
        }
    }
}
