using System;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.ServiceModel;
using System.Threading;
using IxriTra;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Registry;
using TellaLin.Enums.Users;
using TellaLin.Business;
using TellaLin.Business.Updates;
using TellaLin.Core.Services;
using TellaLin.Core.Services.AuthenticationService;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Services.TimeEntryService;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Dao.Users;
using TellaLin.Enums.Projects;
using TellaLin.Enums.TimeEntries;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using Xunit;

namespace TellaLin.Tests.CoreServices
{
    /// <summary>
    /// The core services as the desktop hosts them: one SQLite database the update chain created,
    /// found through the client's connection setting.
    /// </summary>
    [Collection("Kernel")]
    public class CoreServiceTests
    {
        private static readonly object InitLock = new object();
        private static bool initialized;
        private const string Token = "tests";

        public CoreServiceTests()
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

            var connection = Factory.DatabaseProvider.CreateConnection();
            connection.TpDatabaseType = TpDatabaseType.Sqlite;
            connection.DatabaseFile = Path.Combine(Path.GetTempPath(), "tl-core-" + Guid.NewGuid() + ".db");
            IoC.Kernel.Get<InitialDatabaseSetup>().DoUpdate(connection);
            IoC.Kernel.Get<IConnectionProvider>().SetDefaultConnection(connection.ConnectionString);
            CreateUser(connection, "anna", UserRights.Administrator);
            CreateUser(connection, "gast", UserRights.View);
        }

        private static void CreateUser(ITellaLinConnection connection, string logonName, UserRights rights)
        {
            var user = Factory.UserService.CreateUser(connection, logonName, Factory.ClientApplicationKeys, rights);
            user.Md5PassHash = Md5Crypt.ComputeHash("geheim");
            // CreateUser makes every user an Administrator while no KronosUser administrator exists.
            user.Rights = rights;
            Factory.UserService.SaveUser(connection, user);
        }

        private TpAuthentication LogOn(string logonName, string password = "geheim") =>
            new TpAuthentication("de-DE", Token, logonName, Md5Crypt.ComputeHash(password), "tests");

        [Fact]
        public void LogOnSucceedsAndAWrongPasswordIsAFault()
        {
            var service = new TpAuthenticationService();

            var validated = service.ValidateAuthentication(out var fault, LogOn("anna"), Factory.ClientApplicationKeys);
            Assert.Null(fault);
            Assert.NotEmpty(validated.ValidatedPermissions);

            Assert.Null(service.ValidateAuthentication(out fault, LogOn("anna", "falsch"), Factory.ClientApplicationKeys));
            Assert.IsType<TpAuthenticationFault>(fault);
        }

        [Fact]
        public void SavedTimeEntryIsFound()
        {
            var service = new TimeEntryServiceImpl();
            var day = new DateTime(2024, 3, 5, 8, 0, 0);
            var entry = new TimeEntryCopiesDto { IsNew = true, LogonTime = day, LogoffTime = day.AddHours(4), Duration = 4, Weekdays = Weekdays.All, Usage = TimeEntryType.Project, Description = "Planung" };

            var projects = new ProjectServiceImpl();
            var project = projects.CreateProject(out var fault, LogOn("anna"), "Umbau", "Umbau Halle 2", "U2", null);
            Assert.True(fault == null, fault?.ErrorCode + " " + fault?.Message);
            // A public project is open to every user, so no user relation is needed.
            project.ProjectAvailability = ProjectAvailability.Public;
            project = projects.SaveProject(out fault, LogOn("anna"), project);
            Assert.True(fault == null, fault?.ErrorCode + " " + fault?.Message);
            entry.ProjectId = project.Id;
            entry.TaskId = project.TaskList?.FirstOrDefault()?.Id ?? Guid.Empty;

            var saved = service.ValidateAndSaveTimeEntryCopies(out fault, LogOn("anna"), entry);
            Assert.True(fault == null, fault?.ErrorCode + " " + fault?.Message);
            Assert.Equal(TimeEntrySaveResult.Success, saved.Result);

            var found = service.SearchTimeEntries(out fault, LogOn("anna"), new TimeEntrySearchDto { LogonTime = day.Date, LogoffTime = day.Date.AddDays(1), ShowWorkingTime = true });
            Assert.Null(fault);
            Assert.Equal("Planung", found.Single().Description);
        }

        [Fact]
        public void AUserWithoutTheRightIsRefused()
        {
            new UserGroupServiceImpl().DeleteUserGroups(out var fault, LogOn("gast"), new[] { Guid.NewGuid() });

            // A right the user's group lacks is refused by the authentication itself
            // (InternalAuthentication.Evaluate: principal not in the needed role).
            Assert.Equal(AuthenticationFailure.TellaLinLicenseFault, Assert.IsType<TpAuthenticationFault>(fault).Failure);
        }

        [Fact]
        public void AHostedServiceAnswersOverHttp()
        {
            // Mono's ServiceModel leaves a completed ambient TransactionScope on the calling
            // thread; the call runs on its own thread so later tests open connections cleanly.
            Exception failure = null;
            var thread = new Thread(() =>
            {
                try { CallHostedService(); }
                catch (Exception ex) { failure = ex; }
            });
            thread.Start();
            thread.Join();
            if (failure != null)
                throw new Exception(failure.Message, failure);
        }

        private static void CallHostedService()
        {
            var address = new Uri("http://127.0.0.1:" + (20000 + new Random().Next(20000)) + "/TpAuthentication.svc");
            var host = new ServiceHost(typeof(TpAuthenticationService), address);
            host.AddServiceEndpoint(typeof(ITpAuthenticationService), new BasicHttpBinding(), "");
            host.Open();
            try
            {
                var factory = new ChannelFactory<ITpAuthenticationService>(new BasicHttpBinding(), new EndpointAddress(address));
                var now = factory.CreateChannel().Sanity(out var fault);

                Assert.Null(fault);
                Assert.InRange(now, DateTime.UtcNow.AddMinutes(-5), DateTime.UtcNow.AddMinutes(5));
                factory.Close();
            }
            finally
            {
                host.Close();
            }
        }
    }
}
