using System;
using System.IO;
using System.Linq;
using System.Security.Principal;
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

        public static TpAuthentication LogOn(string logonName, string password = "geheim") =>
            new TpAuthentication("de-DE", Token, logonName, Md5Crypt.ComputeHash(password), "tests");
    }
}
