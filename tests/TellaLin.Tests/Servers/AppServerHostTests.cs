using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using IxriTra;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Business;
using TellaLin.Business.Updates;
using TellaLin.Core.Services.AuthenticationService;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.HolidayService;
using TellaLin.Core.Services.ProjectService;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Wcf.Client.ModuleService;
using TellaLin.Core.Wcf.Client.WCF;
using TellaLin.Enums.Users;
using TellaLin.Interfaces.TimeEntryLoggingService;
using TellaLin.Tests.CoreServices;
using Xunit;

namespace TellaLin.Tests.Servers
{
    /// <summary>
    /// The application server started as its own process (TellaLin.AppServer.Host) on a free loopback port, with a
    /// new membership store; the machine's tenant list and TellaLin.ini come back as found once it has ended.
    /// </summary>
    public sealed class RunningAppServer : IDisposable
    {
        private static readonly string HostFolder = Path.GetDirectoryName(typeof(RunningAppServer).Assembly.Location).Replace(Path.Combine("tests", "TellaLin.Tests"), Path.Combine("projects", "TellaLin.AppServer.Host"));

        /// <summary>The host's account store, deleted before each start.</summary>
        internal static readonly string MembershipFile = Path.Combine(HostFolder, "www", "App_Data", "AppServerMembership.sqlite");

        private readonly MachineSettings found = new MachineSettings();
        private readonly Process process;

        public RunningAppServer() : this(null)
        {
        }

        /// <summary>Runs prepare with the server's address before the server starts.</summary>
        internal RunningAppServer(Action<string> prepare)
        {
            var host = Path.Combine(HostFolder, "TellaLin.AppServer.Host.exe");
            File.Delete(MembershipFile);
            Url = TellaLin.Tests.CoreServices.CoreServiceSetup.FreeLoopbackAddress() + "/";
            prepare?.Invoke(Url);
            process = new Process { StartInfo = new ProcessStartInfo("mono", "\"" + host + "\" " + new Uri(Url).Port) { UseShellExecute = false, RedirectStandardOutput = true } };
            var listening = new ManualResetEventSlim();
            process.OutputDataReceived += (sender, e) => listening.Set();
            process.Start();
            process.BeginOutputReadLine();
            listening.Wait(TimeSpan.FromMinutes(1));
            Assert.False(process.HasExited, "The application server did not start.");
        }

        public string Url { get; }

        /// <summary>A channel to the service at Api/service.</summary>
        public T Channel<T>(string service)
        {
            var address = new Uri(Url + "Api/" + service);
            return new ChannelFactory<T>(WcfServiceProvider<ICommunicationObject>.CreateBinding(address), new EndpointAddress(address)).CreateChannel();
        }

        /// <summary>The cookies of the answers so far (the administrator's logon); sent with each request.</summary>
        public CookieContainer Cookies { get; } = new CookieContainer();

        /// <summary>Status, Location header and body of a request that follows no redirect.</summary>
        public (HttpStatusCode Status, string Location, string Body) Send(string path, NameValueCollection form = null, CookieContainer cookies = null)
        {
            var request = (HttpWebRequest)WebRequest.Create(Url + path);
            request.AllowAutoRedirect = false;
            request.CookieContainer = cookies ?? Cookies;
            request.Timeout = 120000;
            if (form != null)
            {
                var body = Encoding.UTF8.GetBytes(string.Join("&", Array.ConvertAll(form.AllKeys, k => k + "=" + Uri.EscapeDataString(form[k]))));
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                using (var stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
            }
            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException e) when (e.Response != null)
            {
                response = (HttpWebResponse)e.Response;
            }
            using (response)
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                return (response.StatusCode, response.Headers["Location"], reader.ReadToEnd());
            }
        }

        public void Dispose()
        {
            process.Kill();
            // Until its output has ended: Mono's reader of that output reads on after Dispose has closed the descriptor,
            // from whatever took its number next (a MariaDB session's reply, a file being read).
            process.WaitForExit();
            process.Dispose();
            found.Dispose();
        }
    }

    /// <summary>The server started after a MariaDB tenant (users anna and bert, password "geheim") at its own address was
    /// written to the tenant list, with a backup folder of its own; both settings are put back on Dispose.</summary>
    public sealed class TenantAppServer : IDisposable
    {
        private const string Database = "tl_apphost_tests";
        private MachineSettings settings;

        public TenantAppServer()
        {
            if (!IoC.Kernel.IsRegistered<ITimeEntryLoggingService>())
                Factory.Init();
            var connection = Factory.DatabaseProvider.CreateConnection();
            TellaLin.Tests.Business.MariaDbBusinessTests.NewDatabase(connection, Database);
            IoC.Kernel.Get<InitialDatabaseSetup>().DoUpdate(connection);
            CoreServiceSetup.CreateUser(connection, "anna", UserRights.Administrator);
            CoreServiceSetup.CreateUser(connection, "bert", UserRights.Administrator);
            Token = "h" + Guid.NewGuid().ToString("N").Substring(0, 8);
            BackupFolder = Path.Combine(Path.GetTempPath(), "tl-backups-" + Token);
            Server = new RunningAppServer(url => settings = new MachineSettings(Token, url, connection.ConnectionString, ("ApplicationServer/BackupFolder", BackupFolder)));
        }

        public string BackupFolder { get; }

        public TpAuthentication LogOn(string user, string password = "geheim") => new TpAuthentication("de-DE", Token, user, Md5Crypt.ComputeHash(password), "tests");

        public string Token { get; }

        public RunningAppServer Server { get; }

        public void Dispose()
        {
            Server.Dispose();
            settings?.Dispose();
        }
    }

    // The host tests share the web root's membership store: one server at a time.
    [Collection("Kernel")]
    public class AppServerHostTests : IClassFixture<RunningAppServer>
    {
        private readonly RunningAppServer server;

        public AppServerHostTests(RunningAppServer server)
        {
            this.server = server;
        }

        internal static NameValueCollection Password(string password) => new NameValueCollection { { "Password", password }, { "ConfirmPassword", password } };

        [Fact]
        public void Server_answers_the_terminal_service_the_client_calls()
        {
            // The server knows no tenant "tests", so it refuses the caller.
            server.Channel<TellaLin.TelviLia.Controls.DataFoxService.IDataFoxService>("TpDatafox.svc").LoadDeviceOverview(out var fault, CoreServiceSetup.LogOn("anna"));
            Assert.Equal(AuthenticationFailure.MandantenNotFound, ((TpAuthenticationFault)fault).Failure);
        }

        [Fact]
        public void Account_controller_refuses_a_wrong_password_and_locks_the_account_after_five()
        {
            server.Send("Account/Register", Password("geheim1"));

            var wrong = server.Send("Account/LogOn", Password("wrong password"));
            var right = server.Send("Account/LogOn", Password("geheim1"));
            for (var i = 0; i < 4; i++)
            {
                server.Send("Account/LogOn", Password("wrong password"));
            }
            var fifth = server.Send("Account/LogOn", Password("wrong password"));
            var afterLock = server.Send("Account/LogOn", Password("geheim1"));

            Assert.Equal(HttpStatusCode.OK, wrong.Status);
            Assert.Contains("The password is wrong.", wrong.Body);
            Assert.Equal(HttpStatusCode.Found, right.Status);
            // No tenant answers the server's address, so no unlock mail goes out.
            Assert.EndsWith("/Account/AccountIsLocked2", fifth.Location);
            Assert.EndsWith("/Account/AccountIsLocked2", afterLock.Location);
        }
    }

    // The account is locked here: on a server of its own.
    [Collection("Kernel")]
    public class AppServerPasswordTests : IClassFixture<RunningAppServer>
    {
        private readonly RunningAppServer server;

        public AppServerPasswordTests(RunningAppServer server)
        {
            this.server = server;
        }

        [Fact]
        public void Password_change_refused_on_a_locked_account_keeps_the_old_password()
        {
            server.Send("Account/Register", AppServerHostTests.Password("geheim1"));
            for (var i = 0; i < 5; i++)
            {
                server.Send("Account/LogOn", AppServerHostTests.Password("wrong password"), new CookieContainer());
            }

            var refused = server.Send("Account/ChangePassword", new NameValueCollection { { "NewPassword", "geheim2" }, { "ConfirmPassword", "geheim2" } });
            // Unlocked as the unlock mail's link does.
            using (var persister = new PrilaVia.Data.SqlitePersister())
            {
                persister.Connect(RunningAppServer.MembershipFile);
                persister.Execute("UPDATE AppServerUsers SET FailedAttempts = 0, IsLockedOut = 0");
            }

            Assert.Equal(HttpStatusCode.OK, refused.Status);
            Assert.Equal(HttpStatusCode.Found, server.Send("Account/LogOn", AppServerHostTests.Password("geheim1"), new CookieContainer()).Status);
        }
    }

    [Collection("Kernel")]
    public class AppServerDatabasePageTests : IClassFixture<RunningAppServer>
    {
        private readonly RunningAppServer server;

        public AppServerDatabasePageTests(RunningAppServer server)
        {
            this.server = server;
        }

        [Fact]
        public void Server_answers_after_a_tenant_is_added_on_the_database_page()
        {
            var cookies = new CookieContainer();
            server.Send("Account/Register", AppServerHostTests.Password("geheim1"));
            server.Send("Account/LogOn", AppServerHostTests.Password("geheim1"), cookies);
            var token = "s" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var tenants = File.Exists(MachineSettings.TenantFile) ? File.ReadAllText(MachineSettings.TenantFile) : null;

            try
            {
                var added = server.Send("Database/AddDatabaseConfiguration", new NameValueCollection
                {
                    { "data[0].Key", token }, { "data[0].Value.Token", token }, { "data[0].Value.ApplicationUrl", "http://localhost/" + token },
                    { "data[0].Value.SqlServer", "127.0.0.1" }, { "data[0].Value.Database", token }, { "data[0].Value.UserName", "sa" }, { "data[0].Value.Password", "geheim" }
                }, cookies);
                // The page resets the web server two seconds after its answer.
                Thread.Sleep(TimeSpan.FromSeconds(3));

                Assert.Contains("\"Errors\":[]", added.Body);
                Assert.Contains("Log on as Administrator", server.Send("Account/LogOn").Body);
                // The new tenant is served: no SQL Server listens here, so each call answers the SQL client's connection
                // error (40: no connection opened), and the server lives on.
                var holidays = server.Channel<IHolidayService>("TpHolidays.svc");
                for (var i = 0; i < 2; i++)
                {
                    holidays.GetCountries(out var fault, new TpAuthentication("de-DE", token, "anna", Md5Crypt.ComputeHash("geheim"), "tests"));
                    Assert.Contains("error: 40", fault?.Message);
                }
                Assert.Contains("Log on as Administrator", server.Send("Account/LogOn").Body);
            }
            finally
            {
                // The machine's tenant list is put back.
                MachineSettings.WriteTenants(tenants);
            }
        }
    }

    [Collection("Kernel")]
    public class AppServerTenantTests : IClassFixture<TenantAppServer>
    {
        private readonly TenantAppServer fixture;

        public AppServerTenantTests(TenantAppServer fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void First_project_save_after_the_start_succeeds_on_a_MariaDB_tenant()
        {
            var anna = fixture.LogOn("anna");
            var projects = fixture.Server.Channel<IProjectService>("TpProjects.svc");
            // The administrator's page and a client's logon come first; each service opened on a request thread of
            // the server (Mono leaves an open transaction scope there).
            fixture.Server.Send("Account/LogOn");
            fixture.Server.Channel<ITpAuthenticationService>("TpAuth.svc").ValidateAuthentication(out var fault, anna, Factory.ClientApplicationKeys);
            Assert.True(fault == null, fault?.Message);

            var project = projects.SaveProject(out fault, anna, new ProjectDto { ProjectName = "Umbau" });

            Assert.True(fault == null, fault?.Message);
            Assert.Equal("Umbau", projects.LoadProject(out fault, anna, project.Id).ProjectName);
        }

        [Fact]
        public void User_search_without_paging_lists_every_user_of_the_tenant()
        {
            // The server maps the search as the core services define it (no paging: from the first row on).
            var users = fixture.Server.Channel<ITpAuthenticationService>("TpAuth.svc").SearchUserLogons(out var fault, fixture.LogOn("anna"), new UserSearchDto { UserFiltering = UserFiltering.AnyUser });

            Assert.True(fault == null, fault?.Message);
            Assert.Equal(new[] { "anna", "bert", "tp_background", "tp_support" }, users.Select(u => u.LogonName).OrderBy(n => n));
        }

        [Fact]
        public void Support_access_lets_the_support_account_log_on_with_its_key_until_it_is_ended()
        {
            var auth = fixture.Server.Channel<ITpAuthenticationService>("TpAuth.svc");
            fixture.Server.Send("Account/Register", AppServerHostTests.Password("geheim1"));
            fixture.Server.Send("Account/LogOn", AppServerHostTests.Password("geheim1"));
            NameValueCollection Request(string reason) => new NameValueCollection { { "SelectedTimeSpan", "30" }, { "SelectedUser", Guid.NewGuid() + "|anna" }, { "RequestText", reason }, { "Signature", "Tests" } };

            fixture.Server.Send("Support", Request("first"));
            fixture.Server.Send("Support", Request("second"));
            // The key is shown on the page the start redirects to.
            var key = Regex.Match(fixture.Server.Send("Support/Enabled").Body, "<b>(\\w+)</b>").Groups[1].Value;
            auth.ValidateAuthentication(out var open, fixture.LogOn("tp_support", key), Factory.ClientApplicationKeys);
            fixture.Server.Send("Support/Deactivate");
            auth.ValidateAuthentication(out var ended, fixture.LogOn("tp_support", key), Factory.ClientApplicationKeys);

            Assert.True(open == null, open?.Message);
            Assert.Equal(AuthenticationFailure.TellaLinLicenseFault, Assert.IsType<TpAuthenticationFault>(ended).Failure);
            // Each access is kept in the protocol with its own start and end.
            Assert.Equal(2, Regex.Matches(fixture.Server.Send("Support/GetSupportProtocol").Body, "\"EndTime\":\"\\d").Count);
        }

        [Fact]
        public void Call_as_one_user_after_a_call_as_another_answers_for_the_second()
        {
            var auth = fixture.Server.Channel<ITpAuthenticationService>("TpAuth.svc");
            // The host's pool threads take both callers' calls in turn.
            for (var i = 0; i < 10; i++)
            {
                foreach (var user in new[] { "anna", "bert" })
                {
                    auth.ValidateAuthentication(out var fault, fixture.LogOn(user), Factory.ClientApplicationKeys);
                    Assert.True(fault == null, user + ": " + fault?.Message);
                }
            }
        }

        [Fact]
        public void Backup_of_the_MariaDB_tenant_holds_its_views()
        {
            Assert.Null(fixture.Server.Channel<IModuleService>("TpModules.svc").BackupDatabase(fixture.LogOn("anna")));

            Assert.Contains("VIEW `VW_USERLOGON` AS", File.ReadAllText(Directory.GetFiles(fixture.BackupFolder).Single()));
        }

        [Fact]
        public void Concurrent_first_calls_to_a_service_are_all_answered()
        {
            // Mono's service host opens on the first call; the others wait for it and are then queued at once.
            var calls = Enumerable.Range(0, 8).Select(_ => fixture.Server.Channel<IHolidayService>("TpHolidays.svc")).ToList().Select(holidays => System.Threading.Tasks.Task.Run(() =>
            {
                holidays.GetCountries(out var fault, fixture.LogOn("anna"));
                return fault;
            })).ToArray();

            Assert.All(calls, call => Assert.Null(call.Result));
        }
    }
}
