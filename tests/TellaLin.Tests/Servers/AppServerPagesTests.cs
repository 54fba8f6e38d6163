/*
 * Drives the running server's administration pages over HTTP after one shared logon. The
 * constructor registers and logs on the administrator, so the later requests through server.Send
 * carry its cookie. Each test then posts forms or fetches pages and checks the HTML, JSON or
 * redirect that comes back. Tenant builds the form fields the Config page posts. The
 * database-update test writes the tenant list itself and polls the sanity page until the server
 * has read it again. The tests that add tenants delete them again.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Registry;
using TellaLin.Business;
using TellaLin.Business.Updates;
using TellaLin.Core.Wcf.Client.Mandant;
using TellaLin.Tests.Business;
using Xunit;

namespace TellaLin.Tests.Servers
{
    /// <summary>
    /// The administration pages of the running server after the administrator's logon; on a host of their own, as
    /// AppServerHostTests locks the account.
    /// </summary>
    [Collection("Kernel")]
    public class AppServerPagesTests : IClassFixture<RunningAppServer>
    {
        /// <summary>
        /// One instance is shared by all tests of the class through IClassFixture, so the logon
        /// cookie and any tenant a test leaves behind carry over to the next test.
        /// </summary>
        private readonly RunningAppServer server;

        /// <summary>
        /// Runs before each test, so Register and LogOn are sent each time on the same shared
        /// server.
        /// </summary>
        public AppServerPagesTests(RunningAppServer server)
        {
            this.server = server;
            // The first test registers the administrator; the logon's cookie goes with the later requests.
            server.Send("Account/Register", AppServerHostTests.Password("geheim1"));
            // The logon must follow the registration; its cookie is what lets the admin pages
            // below answer instead of redirecting.
            server.Send("Account/LogOn", AppServerHostTests.Password("geheim1"));
        }

        /// <summary>A tenant as the Config page posts it: the data[key].Field dictionary the actions read.</summary>
        private static NameValueCollection Tenant(string key, string token, string applicationUrl, string database) => new NameValueCollection
        {
            { $"data[{key}].Token", token }, { $"data[{key}].ApplicationUrl", applicationUrl }, { $"data[{key}].SqlServer", "127.0.0.1" }, { $"data[{key}].Database", database }
        };

        /// <summary>
        /// Posts the tenant's token to the sanity check and returns only the HTML, which the update
        /// test polls and inspects.
        /// </summary>
        private string Sanity(string token) => server.Send("Database/EvalSanity", new NameValueCollection { { "customerToken", token } }).Body;

        [Fact]
        public void Each_page_of_the_navigation_answers_its_own_view()
        {
            // Without RegexOptions.Singleline the dot does not cross line breaks, so the whole
            // <nav> block must sit on one line of the home page for this to match.
            var navigation = Regex.Match(server.Send("").Body, "<nav>(.*)</nav>").Groups[1].Value;
            // LogOff is left out because requesting it would end the session and every page after
            // it in the loop would answer a redirect.
            var pages = Regex.Matches(navigation, "href=\"/([^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value).Where(p => p != "Account/LogOff").ToList();
            var titles = new List<string>();
            foreach (var page in pages)
            {
                var answer = server.Send(page);
                Assert.Equal(HttpStatusCode.OK, answer.Status);
                // Takes the part of the title after " - "; a title without that shape gives "",
                // which the check below rejects.
                titles.Add(Regex.Match(answer.Body, "<title>[^<]* - ([^<]+)</title>").Groups[1].Value);
            }

            // The error page has no title; it also signs the administrator out, so the later pages would answer a redirect.
            Assert.Contains("Database/Config", pages);
            Assert.DoesNotContain("", titles);
            // Equal counts mean no two pages share a view; for example, three links of which two
            // render the same view give three pages but only two distinct titles, and the test
            // fails.
            Assert.Equal(pages.Count, titles.Distinct().Count());
        }

        [Fact]
        public void Api_address_saved_is_read_back_on_a_new_request_and_checked()
        {
            // The Location of this answer is checked below: a successful save redirects to
            // Api/Sanity.
            var saved = server.Send("Api/Config", new NameValueCollection { { "ApiUrl", server.Url } });
            var config = server.Send("Api/Config").Body;
            // The check pings every core service at the server's own address.
            var sanity = server.Send("Api/Sanity").Body;

            Assert.EndsWith("/Api/Sanity", saved.Location);
            // The page shows the address without a trailing slash, so the expected value is
            // trimmed the same way.
            Assert.Contains("value=\"" + server.Url.TrimEnd('/') + "\"", config);
            Assert.Contains("<h3>IntranetTellaLinServiceHttp: " + server.Url.TrimEnd('/') + "</h3>", sanity);
            Assert.Contains("<td>TellaLin Authentication Service</td>", sanity);
        }

        [Fact]
        public void Update_settings_are_saved_though_the_update_service_cannot_be_restarted()
        {
            // The backup folder is the temp folder so it exists; the first post sets a backup
            // folder and the second clears it.
            var settings = new NameValueCollection
            {
                { "SelectedUpdateBehaviour", "InformAboutAvailableUpdate" }, { "SelectedDayOfWeek", "-1" }, { "SelectedWeekOfMonth", "0" },
                { "UpdateInstallationTime", "02:00" }, { "UpdateEmailAddress", "admin@example.org" }, { "SelectedClientDownloadUrl", "" }, { "UpdateBackupFolder", Path.GetTempPath() }
            };
            // Reads the UpdateCheck section of TellaLin.ini under CommonApplicationData, the file
            // the server writes these settings to.
            var updateCheck = new RegistryBase(Environment.SpecialFolder.CommonApplicationData, "TellaLin\\TellaLin.ini", "UpdateCheck");
            var saved = server.Send("UpdateSettings", settings);
            // Clearing the cache makes the next GetValue read the file as the server left it, not
            // a value read earlier.
            updateCheck.ClearCache();
            var backupWithFolder = updateCheck.GetValue("ForceDatabaseBackup", false);
            // The folder cleared in the same post turns the backup off at once; the other tests update without one.
            settings["UpdateBackupFolder"] = "";
            server.Send("UpdateSettings", settings);
            updateCheck.ClearCache();

            Assert.True(backupWithFolder);
            // The default is true, so a missing key fails here; only a false written by the second
            // post passes.
            Assert.False(updateCheck.GetValue("ForceDatabaseBackup", true));

            // Redirected back to the page, not to the error page (which signs the administrator out).
            Assert.EndsWith("/UpdateSettings", saved.Location);
            // A fresh request for the page must show the saved address, so the value was stored
            // and not just echoed.
            Assert.Contains("value=\"admin@example.org\"", server.Send("UpdateSettings").Body);
        }

        [Fact]
        public void Config_page_actions_add_edit_and_delete_a_tenant()
        {
            // A new token each run, "c" plus eight hex digits, so tenants left from earlier runs
            // or other tests do not collide.
            var token = "c" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The tenant answers to this server's address, so Database/Index shows its database.
            var url = server.Url + token;

            var added = server.Send("Database/AddDatabaseConfiguration", Tenant("0", token, url, "db1")).Body;
            // The same token posted again must be refused as a duplicate.
            var duplicate = server.Send("Database/AddDatabaseConfiguration", Tenant("0", token, url, "db1")).Body;
            // Edit addresses the tenant by its token as the dictionary key, where Add used "0".
            var edited = server.Send("Database/EditDatabaseConfiguration", Tenant(token, token, url, "db2")).Body;
            var index = server.Send("Database/Index").Body;
            var deleted = server.Send("Database/DeleteDatabaseConfiguration", new NameValueCollection { { $"data[{token}].Token", token } }).Body;

            Assert.Contains("\"Errors\":[]", added);
            Assert.Contains("is already configured for another tenant", duplicate);
            Assert.Contains("\"Errors\":[]", edited);
            Assert.Contains("<tr><th>Database</th><td>db2</td></tr>", index);
            // Delete answers Errors as an empty string, not as the empty array Add and Edit
            // return.
            Assert.Contains("\"Errors\":\"\"", deleted);
            Assert.DoesNotContain(token, server.Send("Database/Sanity").Body);
        }

        [Fact]
        public void Integrity_check_of_a_tenant_whose_database_cannot_be_read_shows_the_error_on_its_page()
        {
            var token = "i" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The database name exists nowhere, so reading it fails and the page must show the
            // error.
            server.Send("Database/AddDatabaseConfiguration", Tenant("0", token, server.Url + token, "tl_missing_" + token));
            try
            {
                var integrity = server.Send("Database/EvalIntegrity", new NameValueCollection { { "customerToken", token } });

                Assert.Equal(HttpStatusCode.OK, integrity.Status);
                Assert.Contains("<p class=\"error\">", integrity.Body);
            }
            finally
            {
                server.Send("Database/DeleteDatabaseConfiguration", new NameValueCollection { { $"data[{token}].Token", token } });
            }
        }

        [Fact]
        public void Database_update_brings_a_MariaDb_tenant_one_step_behind_to_the_latest_version()
        {
            const string database = "tl_appserver_update_tests";
            // Factory.Init runs only when the kernel lacks this service, so an initialisation done
            // by another test is not repeated.
            if (!IoC.Kernel.IsRegistered<TellaLin.Interfaces.TimeEntryLoggingService.ITimeEntryLoggingService>())
                Factory.Init();
            var connection = Factory.DatabaseProvider.CreateConnection();
            MariaDbBusinessTests.NewDatabase(connection, database);
            // Created at the latest version, then set back to the one the last step (UpdateTo630) takes.
            IoC.Kernel.Get<InitialDatabaseSetup>().DoUpdate(connection);
            new BusinessTests.StepBack().To(connection, "6.20");
            var token = "u" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var tenants = new MandantenConfigHandler(new PrilaVia.Utils.JsonFileHandler(), null);
            // The tenant goes straight into the machine's tenant file rather than through the
            // Config page, with the MariaDB connection string taken from the test connection.
            tenants.AddMandantenConfigurationToJsonFile(new MandantenConfiguration(token, server.Url + token, "", "", "", "") { ConnectionString = connection.ConnectionString });
            try
            {
                // The server reads the tenant list again when the file changes.
                var before = Sanity(token);
                // Polls at most 50 times at 200 ms, about ten seconds, while the sanity page still
                // reports no connection for the tenant.
                for (var i = 0; i < 50 && before.Contains(TellaLin.AppServer.Resources.Database.NoConnection); i++)
                {
                    Thread.Sleep(200);
                    before = Sanity(token);
                }

                var update = server.Send("Database/Update?customerToken=" + token);

                // The TpCoreDb row must read 6.20 and yes before the update, and 6.30 and no after
                // it.
                Assert.Contains("<td>TpCoreDb</td><td>6.20</td><td>yes</td>", before);
                Assert.Equal(HttpStatusCode.OK, update.Status);
                Assert.Contains("<h2>Update " + token + "</h2>", update.Body);
                Assert.DoesNotContain("class=\"error\"", update.Body);
                Assert.Contains("<td>TpCoreDb</td><td>6.30</td><td>no</td>", Sanity(token));
            }
            finally
            {
                // Runs even when an assertion fails, so the tenant file does not keep this token.
                tenants.DeleteMandantenConfiguration(token);
            }
        }
    }
}
