using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using PrilaVia.Utils.Registry;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Tests.CoreServices;
using Xunit;

namespace TellaLin.Tests.Servers
{
    /// <summary>
    /// The update service (TellaLin.Update.exe) started as its own process on the machine's settings: a tenant list and
    /// TellaLin.ini sections, put back afterwards.
    /// </summary>
    public sealed class RunningUpdateService : IDisposable
    {
        private static readonly string DataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "TellaLin");
        // Named as the tenant handler names it, so it is the same file with and without MONO_IOMAP.
        private static readonly string TenantFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"TellaLin\dbConnections.json");
        private readonly string previousTenants;
        private readonly (RegistryBase Section, string Key, string Value)[] previousSettings;
        private Process process;

        /// <summary>Writes the tenant list (one tenant) and the settings ("section/key" = value) the service reads at start.</summary>
        public RunningUpdateService(string token, string serverUrl, string connectionString, params (string Key, object Value)[] settings)
        {
            Directory.CreateDirectory(DataFolder);
            previousTenants = File.Exists(TenantFile) ? File.ReadAllText(TenantFile) : null;
            File.WriteAllText(TenantFile, "{\"Configurations\":[{\"CustomerToken\":\"" + token + "\",\"ApplicationBaseUrl\":\"" + serverUrl + "\",\"ConnectionString\":\"" + connectionString + "\"}]}");
            previousSettings = settings.Select(s =>
            {
                var section = new RegistryBase(Environment.SpecialFolder.CommonApplicationData, "TellaLin\\TellaLin.ini", s.Key.Split('/')[0]);
                var key = s.Key.Split('/')[1];
                var previous = section.GetValue<string>(key, string.Empty);
                section.SetValue(key, s.Value);
                return (section, key, previous);
            }).ToArray();
        }

        public Process Start()
        {
            var exe = Path.Combine(Path.GetDirectoryName(typeof(RunningUpdateService).Assembly.Location).Replace(Path.Combine("tests", "TellaLin.Tests"), Path.Combine("projects", "TellaLin.Update")), "TellaLin.Update.exe");
            process = new Process { StartInfo = new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false, RedirectStandardOutput = true } };
            process.Start();
            process.BeginOutputReadLine();
            return process;
        }

        public void Dispose()
        {
            if (process != null && !process.HasExited)
                process.Kill();
            process?.WaitForExit();
            process?.Dispose();
            foreach (var setting in previousSettings)
                setting.Section.SetValue(setting.Key, setting.Value);
            if (previousTenants == null)
                File.Delete(TenantFile);
            else
                File.WriteAllText(TenantFile, previousTenants);
        }
    }

    public class UpdateServiceTests
    {
        [Fact]
        public void Update_check_against_a_server_that_does_not_answer_mails_the_error_and_the_service_keeps_running()
        {
            // The tenant's server: every call is recorded and answered with 404.
            var serverUrl = CoreServiceSetup.FreeLoopbackAddress();
            var calls = new ConcurrentQueue<string>();
            var listener = new HttpListener();
            listener.Prefixes.Add(serverUrl + "/");
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    try
                    {
                        var context = listener.GetContext();
                        using (var reader = new StreamReader(context.Request.InputStream))
                            calls.Enqueue(context.Request.Url.AbsolutePath + " " + reader.ReadToEnd());
                        context.Response.StatusCode = 404;
                        context.Response.Close();
                    }
                    catch (Exception) when (!listener.IsListening)
                    {
                    }
                }
            }) { IsBackground = true }.Start();

            using (var service = new RunningUpdateService("u" + Guid.NewGuid().ToString("N").Substring(0, 8), serverUrl, "SQLITE;FILE=" + Path.Combine(Path.GetTempPath(), "tl-update.db"),
                ("UpdateCheck/DueTime", 0), ("ApplicationServer/UpdateEmail", "admin@example.org"), ("CoreServices/AuthenticationPort", 0)))
            {
                var process = service.Start();
                // The update checks run at once; their failed call ends in the error mail to the tenant's mailing service.
                var deadline = DateTime.Now.AddMinutes(1);
                while (DateTime.Now < deadline && !process.HasExited && !calls.Any(c => c.StartsWith("/Api/TpMailing.svc")))
                    Thread.Sleep(200);
                Thread.Sleep(2000);

                Assert.False(process.HasExited, "The update service ended.");
                Assert.Contains(calls, c => c.StartsWith("/Api/TpModules.svc") && c.Contains("<GetModuleUpdates"));
                Assert.Contains(calls, c => c.StartsWith("/Api/TpMailing.svc") && c.Contains("<subject>Modul-Update-Fehler</subject><body>Bei der Aktualisierung ist ein Fehler aufgetreten: "));
            }
            listener.Stop();

            // The tech log is written to the logs folder of the server settings.
            var log = Path.Combine(new ServerSettings(new ServerSettings.AppServerSection()).LogsFolder, "TellaLin.Update.log");
            Assert.Contains("ModuleUpdateCheckTimer", File.ReadAllText(log));
        }
    }
}
