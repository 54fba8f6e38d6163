using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.ServiceModel;
using System.Text;
using System.Threading;
using TellaLin.Core.Services.HolidayService;
using TellaLin.Core.Wcf.Client.WCF;
using TellaLin.Tests.CoreServices;
using Xunit;

namespace TellaLin.Tests.Servers
{
    /// <summary>
    /// The application server started as its own process (TellaLin.AppServer.Host) on a free loopback port, with a
    /// new membership store.
    /// </summary>
    public sealed class RunningAppServer : IDisposable
    {
        private readonly Process process;

        public RunningAppServer() : this(null)
        {
        }

        /// <summary>Runs prepare with the server's address before the server starts.</summary>
        internal RunningAppServer(Action<string> prepare)
        {
            var host = Path.Combine(Path.GetDirectoryName(typeof(RunningAppServer).Assembly.Location).Replace(Path.Combine("tests", "TellaLin.Tests"), Path.Combine("projects", "TellaLin.AppServer.Host")), "TellaLin.AppServer.Host.exe");
            File.Delete(Path.Combine(Path.GetDirectoryName(host), "www", "App_Data", "AppServerMembership.sqlite"));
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

        /// <summary>Status, Location header and body of a request that follows no redirect.</summary>
        public (HttpStatusCode Status, string Location, string Body) Send(string path, NameValueCollection form = null)
        {
            var request = (HttpWebRequest)WebRequest.Create(Url + path);
            request.AllowAutoRedirect = false;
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
            process.Dispose();
        }
    }

    public class AppServerHostTests : IClassFixture<RunningAppServer>
    {
        private readonly RunningAppServer server;

        public AppServerHostTests(RunningAppServer server)
        {
            this.server = server;
        }

        private static NameValueCollection Password(string password) => new NameValueCollection { { "Password", password }, { "ConfirmPassword", password } };

        [Fact]
        public void Server_answers_the_logon_page_and_a_core_service_call()
        {
            Assert.Contains("Log on as Administrator", server.Send("Account/LogOn").Body);
            var address = new Uri(server.Url + "Api/TpHolidays.svc");
            var holidays = new ChannelFactory<IHolidayService>(WcfServiceProvider<ICommunicationObject>.CreateBinding(address), new EndpointAddress(address)).CreateChannel();

            // The service answers; the server knows no tenant "tests", so it refuses the caller.
            holidays.GetCountries(out var fault, CoreServiceSetup.LogOn("anna"));
            Assert.NotNull(fault);
            ((ICommunicationObject)holidays).Close();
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
}
