/*
 * Runs a real application server for one tenant as a shared fixture and checks two things against
 * it. First, the update service's install timer backs up the tenant database and updates it;
 * second, the module service answers permission requests by tenant. The fixture's MachineSettings
 * carry the tenant and server keys that both processes read. The update test adds the update time
 * on top and removes it again.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using TellaLin.Business;
using TellaLin.Common.DataAccess;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Wcf.Client.ModuleService;
using TellaLin.Core.Wcf.Client.WCF;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Tests.Business;
using TellaLin.Tests.Programs;
using Xunit;

namespace TellaLin.Tests.Servers
{
    /// <summary>
    /// The application server with one tenant: an SQLite database one update step behind with the administrator
    /// anna, an update description that offers no newer version, a backup folder of its own.
    /// </summary>
    public sealed class ModuleServiceServer : IDisposable
    {
        /// <summary>
        /// Written inside the server's start callback, so it stays null if that callback never
        /// runs.
        /// </summary>
        private MachineSettings settings;

        public ModuleServiceServer()
        {
            Database = ProgramTests.Database();
            Factory.UserService.SaveUser(Database, Factory.UserService.CreateUser(Database, "anna", Factory.ClientApplicationKeys, UserRights.Administrator));
            // StepBack leaves the database at 6.20, one update step behind 6.3.
            new BusinessTests.StepBack().To(Database, "6.20");
            // The token, an m followed by eight hex digits, names the tenant, the backup folder
            // and the description file.
            Token = "m" + Guid.NewGuid().ToString("N").Substring(0, 8);
            BackupFolder = Path.Combine(Path.GetTempPath(), "tl-backups-" + Token);
            var description = Path.Combine(Path.GetTempPath(), "tl-update-" + Token + ".xml");
            // The description offers version 0.0, so the update check finds nothing newer.
            File.WriteAllText(description, "<XML_DIZ_INFO><Program_Info><Program_Name>TellaLin</Program_Name><Program_Version>0.0</Program_Version></Program_Info>" +
                                           "<Web_Info><Application_URLs><Application_Info_URL>http://127.0.0.1/info</Application_Info_URL></Application_URLs>" +
                                           "<Download_URLs><Primary_Download_URL>http://127.0.0.1/setup.msi</Primary_Download_URL></Download_URLs></Web_Info></XML_DIZ_INFO>");
            Server = new RunningAppServer(url =>
            {
                // The server's URL is only known here. The settings tie the token to it and to the
                // database, point to the description and the backup folder, force a backup and set
                // the authentication port to 0.
                settings = new MachineSettings(Token, url.TrimEnd('/'), Database.ConnectionString,
                    ("ApplicationServer/ServerConfigUrl", new Uri(description).AbsoluteUri), ("ApplicationServer/BackupFolder", BackupFolder),
                    ("UpdateCheck/ForceDatabaseBackup", true), ("CoreServices/AuthenticationPort", 0));
                // The server and the update service sign the technical user on with the key they find in TellaLin.ini.
                new TechnicalAccounts(new TechnicalAccounts.AccountsServerSection()).GetModulePasswordKey("TpCoreDb");
            });
        }

        public ITellaLinConnection Database { get; }
        public string Token { get; }
        public string BackupFolder { get; }
        public RunningAppServer Server { get; }

        public double Version(ITellaLinConnection connection)
        {
            // The version is cached per connection string; clearing it makes each call read the
            // database anew.
            AuditTrailHelper.ResetVersionCache(connection.ConnectionString);
            return double.Parse(Factory.DatabaseProvider.GetAppVersion(connection).Version, CultureInfo.InvariantCulture);
        }

        /// <summary>Backed up and at the latest version; false while the server still writes the database.</summary>
        public bool IsUpdated()
        {
            try
            {
                // Both must hold: the backup folder exists and the version has reached 6.3. Read
                // errors count as not yet.
                return Directory.Exists(BackupFolder) && Version(Database) >= 6.3;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void Dispose()
        {
            Server.Dispose();
            settings?.Dispose();
        }
    }

    /// <summary>
    /// xUnit creates one fixture for both tests, so they share the server and the database.
    /// </summary>
    public class ModuleServiceTests : IClassFixture<ModuleServiceServer>
    {
        private readonly ModuleServiceServer fixture;

        public ModuleServiceTests(ModuleServiceServer fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void Module_update_install_timer_backs_the_tenant_database_up_and_brings_it_to_the_latest_version()
        {
            // The install timer runs a quarter of an hour after the update time (past midnight where that is late in the day).
            var updateTime = DateTime.Now.AddSeconds(10).AddMinutes(-15).TimeOfDay;
            // For example, at 12:00:00 the update time is 11:45:10, so the install timer fires at
            // 12:00:10, about ten seconds from now.
            using (new MachineSettings(fixture.Token, fixture.Server.Url.TrimEnd('/'), fixture.Database.ConnectionString, ("UpdateCheck/UpdateTime", updateTime.ToString(@"hh\:mm\:ss"))))
            using (var process = UpdateServiceTests.StartUpdateService())
            {
                // Polls every half second for up to two minutes, stopping early once the service
                // exits or the update is done.
                var deadline = DateTime.Now.AddMinutes(2);
                while (DateTime.Now < deadline && !process.HasExited && !fixture.IsUpdated())
                    Thread.Sleep(500);
                // The service is killed and awaited so it no longer touches the database during
                // the asserts.
                process.Kill();
                process.WaitForExit();
            }

            Assert.Equal(6.3, fixture.Version(fixture.Database));
            var backup = Factory.DatabaseProvider.CreateConnection();
            backup.TpDatabaseType = TpDatabaseType.Sqlite;
            // The backup folder must hold exactly one file, the backup, which is still at the old
            // 6.2.
            backup.DatabaseFile = Directory.GetFiles(fixture.BackupFolder).Single();
            Assert.Equal(6.2, fixture.Version(backup));
        }

        [Fact]
        public void GetPermissionsForUser_gives_the_administrators_functions_and_refuses_an_unknown_tenant()
        {
            var modules = fixture.Server.Channel<IModuleService>("TpModules.svc");

            // The fault comes back as an out argument; anna, an administrator, gets
            // core@administrate.
            var permissions = modules.GetPermissionsForUser(out var fault, fixture.Token, "anna");
            var unknown = modules.GetPermissionsForUser(out var unknownFault, "unknown", "anna");

            Assert.Null(fault);
            Assert.Contains("core@administrate", permissions);
            Assert.Null(unknown);
            // An unknown token gives no permissions and a TpAuthenticationFault with
            // MandantenNotFound.
            Assert.Equal(AuthenticationFailure.MandantenNotFound, ((TpAuthenticationFault)unknownFault).Failure);
        }
    }
}
