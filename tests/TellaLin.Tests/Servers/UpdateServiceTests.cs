using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using PrilaVia.Utils.Registry;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Tests.CoreServices;
using TellaLin.Update.Resources;
using Xunit;

namespace TellaLin.Tests.Servers
{
    /// <summary>
    /// The machine's tenant list and TellaLin.ini as found, put back byte for byte on Dispose (a file that was not there is
    /// deleted); with a tenant and settings ("section/key"), these are written as the server programs read them at start.
    /// </summary>
    public sealed class MachineSettings : IDisposable
    {
        // Named as the tenant handler names it, so it is the same file with and without MONO_IOMAP.
        internal static readonly string TenantFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"TellaLin\dbConnections.json");
        private static readonly RegistryBase Ini = new RegistryBase(Environment.SpecialFolder.CommonApplicationData, "TellaLin\\TellaLin.ini", null);
        private readonly byte[] previousTenants = File.Exists(TenantFile) ? File.ReadAllBytes(TenantFile) : null;
        private readonly byte[] previousSettings = File.Exists(Ini.FileName) ? File.ReadAllBytes(Ini.FileName) : null;

        public MachineSettings()
        {
        }

        public MachineSettings(string token, string serverUrl, string connectionString, params (string Key, object Value)[] settings)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(TenantFile));
            WriteTenants("{\"Configurations\":[{\"CustomerToken\":\"" + token + "\",\"ApplicationBaseUrl\":\"" + serverUrl + "\",\"ConnectionString\":\"" + connectionString + "\"}]}");
            foreach (var s in settings)
                new RegistryBase(Environment.SpecialFolder.CommonApplicationData, "TellaLin\\TellaLin.ini", s.Key.Split('/')[0]).SetValue(s.Key.Split('/')[1], s.Value);
        }

        public void Dispose()
        {
            Restore(Ini.FileName, previousSettings);
            Ini.ClearCache();
            Restore(TenantFile, previousTenants);
        }

        // A server in this process rereads the file on each change; a write that meets such a read is tried again.
        internal static void WriteTenants(string text)
        {
            for (var attempt = 1; ; attempt++)
            {
                try
                {
                    if (text == null) File.Delete(TenantFile);
                    else File.WriteAllText(TenantFile, text);
                    return;
                }
                catch (IOException) when (attempt < 50)
                {
                    Thread.Sleep(100);
                }
            }
        }

        // Put back by replacing the file, which the tenant handlers of this process do not reread (they watch for Changed
        // and Created): a reread deadlocks with a service being built here, as it asks the kernel for the log inside its lock.
        private static void Restore(string file, byte[] content)
        {
            if (content == null)
                File.Delete(file);
            else if (File.Exists(file))
            {
                File.WriteAllBytes(file + ".found", content);
                File.Replace(file + ".found", file, null);
            }
            else
                File.WriteAllBytes(file, content);
        }
    }

    public class UpdateServiceTests
    {
        /// <summary>The update service (TellaLin.Update.exe) as its own process.</summary>
        internal static Process StartUpdateService()
        {
            var exe = Path.Combine(Path.GetDirectoryName(typeof(UpdateServiceTests).Assembly.Location).Replace(Path.Combine("tests", "TellaLin.Tests"), Path.Combine("projects", "TellaLin.Update")), "TellaLin.Update.exe");
            var process = new Process { StartInfo = new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false, RedirectStandardOutput = true } };
            process.Start();
            process.BeginOutputReadLine();
            return process;
        }

        /// <summary>Records the call's path and body, then answers 404 and closes the connection.</summary>
        private static void Record(TcpClient client, ConcurrentQueue<string> calls)
        {
            try
            {
                using (client)
                {
                    var stream = client.GetStream();
                    string Line()
                    {
                        var line = new StringBuilder();
                        for (var b = stream.ReadByte(); b >= 0 && b != '\n'; b = stream.ReadByte())
                            line.Append((char)b);
                        return line.ToString().TrimEnd('\r');
                    }
                    var path = Line().Split(' ')[1];
                    var body = new byte[0];
                    for (var header = Line(); header != ""; header = Line())
                        if (header.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                            body = new byte[int.Parse(header.Substring(15))];
                    for (int read = 0, n; read < body.Length; read += n)
                        if ((n = stream.Read(body, read, body.Length - read)) == 0)
                            return;
                    calls.Enqueue(path + " " + Encoding.UTF8.GetString(body));
                    var answer = Encoding.ASCII.GetBytes("HTTP/1.1 404 Not Found\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                    stream.Write(answer, 0, answer.Length);
                }
            }
            catch (Exception)
            {
                // A call the client has given up on.
            }
        }

        [Fact]
        public void Update_check_against_a_server_that_does_not_answer_mails_the_error_and_the_service_keeps_running()
        {
            // The tenant's server: every call is recorded and answered with 404, on threads of its own. Mono's HttpListener
            // accepts and reads on the thread pool, which the other hosts of the test process can hold up for minutes.
            var calls = new ConcurrentQueue<string>();
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var serverUrl = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client;
                    try
                    {
                        client = listener.AcceptTcpClient();
                    }
                    catch (Exception)
                    {
                        return; // stopped
                    }
                    // Each call on its own thread: one whose body does not arrive holds up no other.
                    new Thread(() => Record(client, calls)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();

            // The tech log goes to the logs folder of the server settings; earlier runs' lines stay in it.
            var log = Path.Combine(new ServerSettings(new ServerSettings.AppServerSection()).LogsFolder, "TellaLin.Update.log");
            var earlier = File.Exists(log) ? File.ReadAllText(log).Length : 0;
            using (new MachineSettings("u" + Guid.NewGuid().ToString("N").Substring(0, 8), serverUrl, "SQLITE;FILE=" + Path.Combine(Path.GetTempPath(), "tl-update.db"),
                ("UpdateCheck/DueTime", 0), ("ApplicationServer/UpdateEmail", "admin@example.org"), ("CoreServices/AuthenticationPort", 0)))
            using (var process = StartUpdateService())
            {
                // The update checks run at once; their failed call ends in the error mail to the tenant's mailing service.
                var deadline = DateTime.Now.AddMinutes(2);
                while (DateTime.Now < deadline && !process.HasExited && !calls.Any(c => c.StartsWith("/Api/TpMailing.svc")))
                    Thread.Sleep(200);
                Thread.Sleep(2000);
                var ended = process.HasExited;
                if (!ended)
                    process.Kill();
                process.WaitForExit();

                Assert.False(ended, "The update service ended.");
                // Without a module check at the server, the failure shows the end of what the service logged in this run.
                var logged = File.Exists(log) ? File.ReadAllText(log).Substring(earlier) : "";
                Assert.True(calls.Any(c => c.StartsWith("/Api/TpModules.svc") && c.Contains("<GetModuleUpdates")),
                    "No module check reached the server. The end of the update service's log:\n" + logged.Substring(Math.Max(0, logged.Length - 3000)));
                Assert.Contains(calls, c => c.StartsWith("/Api/TpMailing.svc") && c.Contains("<subject>Modul-Update-Fehler</subject><body>Bei der Aktualisierung ist ein Fehler aufgetreten: "));
            }
            listener.Stop();
            Assert.Contains("ModuleUpdateCheckTimer", File.ReadAllText(log).Substring(earlier));
        }

        [Fact]
        public void Translation_file_with_a_repeated_key_or_a_row_without_German_text_is_read_for_the_update_mails()
        {
            var file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "TellaLin", "Translations", "TellaLin.Update.csv");
            var found = File.Exists(file) ? File.ReadAllBytes(file) : null;
            var folderFound = Directory.Exists(Path.GetDirectoryName(file));
            var culture = Thread.CurrentThread.CurrentCulture;
            var resources = new (string Name, Func<Dictionary<string, string>> Read)[]
            {
                ("UpdateCheck", UpdateCheck.loadCsvData), ("ServiceTimer", ServiceTimer.loadCsvData), ("FireHire", FireHire.loadCsvData),
                ("OpenProjectAssignmentTimer", OpenProjectAssignmentTimer.loadCsvData), ("CoreTimes", CoreTimes.loadCsvData)
            };
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // Keys no string of the service has, so the strings the service's classes hold stay as they are.
            File.WriteAllLines(file, resources.SelectMany(r => new[] { $"Resources/{r.Name};TestText;first;erste", $"Resources/{r.Name};TestText;second;zweite", $"Resources/{r.Name};TestShort;english" }));
            try
            {
                foreach (var language in new[] { "en-US", "de-DE" })
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(language);
                    foreach (var resource in resources)
                    {
                        var read = resource.Read();
                        Assert.Equal(language == "en-US" ? "second" : "zweite", read["TestText"]);
                        if (language == "en-US")
                            Assert.Equal("english", read["TestShort"]);
                    }
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                if (found == null)
                    File.Delete(file);
                else
                    File.WriteAllBytes(file, found);
                if (!folderFound)
                    Directory.Delete(Path.GetDirectoryName(file));
            }
        }
    }
}
