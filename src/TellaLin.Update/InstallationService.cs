/*
 * Runs msiexec, netsh and iisreset as child processes and reports the outcome of setups through
 * status files. Install and Uninstall hand their work to a background task and return at once, so
 * callers learn the result only by reading the status file, which RunMsiExec writes after msiexec
 * exits. Certificate and port changes store the new port in ServiceSettings and then end the
 * process, so it starts again with the new settings. Every tool run goes through RunTool, which
 * turns a failed start into exit code -1 and a logged message.
 */
namespace TellaLin.Update
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.ServiceModel;
    using System.Threading.Tasks;
    using PrilaVia.Utils.IoC;
    using PrilaVia.Utils.Logging;
    using Web.Infrastructure;

    /// <summary>
    /// Runs setups (msiexec) for the application server and writes their progress into status files.
    /// </summary>
    [ServiceBehavior (InstanceContextMode = InstanceContextMode.Single)]
    public class InstallationService : IInstallationService
    {
        public const string ApplicationPoolName = "TellaLin";

        private readonly ITechLogService techLogService;

        public InstallationService(ITechLogService techLogService)
        {
            this.techLogService = techLogService;
        }

        /// <summary>
        /// The returned task is dropped, so this returns before msiexec has finished and the
        /// outcome is visible only in the status file.
        /// </summary>
        public void Install(string setupfile, string parameter, string statusFile) => StartInstall(setupfile, parameter, statusFile);

        public Task StartInstall(string setupfile, string parameter, string statusFile)
        {
            techLogService.LogMethodInvocation(GetType(), nameof(Install), setupfile, parameter);
            // /qn runs the setup without any user interface; parameter is appended unchanged, so
            // it can carry further msiexec options or properties.
            return RunMsiExec($"/i \"{setupfile}\" /qn {parameter}", statusFile, "install");
        }

        public void Uninstall(string productCode, string statusFile) => StartUninstall(productCode, statusFile);

        public Task StartUninstall(string productCode, string statusFile)
        {
            techLogService.LogMethodInvocation(GetType(), nameof(Uninstall), productCode);
            return RunMsiExec($"/x {productCode} /qn", statusFile, "uninstall");
        }

        public void DeleteStatusFile(string statusFile)
        {
            if (File.Exists(statusFile))
            {
                File.Delete(statusFile);
            }
        }

        public void WriteStatusFile(string statusFile, string content) => File.WriteAllText(statusFile, content);

        /// <summary>Binds the new certificate to the new authentication port (netsh http sslcert) and restarts the sign-in host.</summary>
        public bool ApplyNewSslCertificate(int oldAuthenticationPort, int newAuthenticationPort, string oldSslCertificate, string newSslCertificate, out string errorMsg)
        {
            errorMsg = null;
            // The old binding is removed only when an old certificate is given. A non-zero netsh
            // exit stops here with false, and errorMsg stays null unless netsh could not be
            // started at all.
            if (!string.IsNullOrEmpty(oldSslCertificate) && RunTool("netsh", $"http delete sslcert ipport=0.0.0.0:{oldAuthenticationPort}", out errorMsg) != 0)
            {
                return false;
            }
            // Each new binding gets a freshly generated application id; the doubled braces in the
            // string write it as {guid}.
            if (!string.IsNullOrEmpty(newSslCertificate)
                && RunTool("netsh", $"http add sslcert ipport=0.0.0.0:{newAuthenticationPort} certhash={newSslCertificate} appid={{{Guid.NewGuid()}}}", out errorMsg) != 0)
            {
                return false;
            }
            // Reached only when both netsh steps succeeded or were skipped; the port is stored and
            // the process restarts even when no certificate changed.
            return ApplyNewAuthenticationPort(newAuthenticationPort, out errorMsg);
        }

        public bool ApplyNewAuthenticationPort(int newAuthenticationPort, out string errorMsg)
        {
            errorMsg = null;
            // The port is written through the singleton ServiceSettings before the restart, so the
            // restarted process reads the new value.
            IoC.Kernel.Get<ServiceSettings>().AuthenticationPort = newAuthenticationPort;
            RestartTellaLinUpdateProvider();
            // Always true; the restart itself happens about a second later.
            return true;
        }

        /// <summary>Ends this process; the service control manager (or the console loop) starts it again.</summary>
        public void RestartTellaLinUpdateProvider()
        {
            techLogService.LogMethodInvocation(GetType(), nameof(RestartTellaLinUpdateProvider));
            // The method returns at once, and exit code 1 ends the whole process after the
            // one-second delay, together with any calls still running.
            Task.Delay(TimeSpan.FromSeconds(1)).ContinueWith(_ => Environment.Exit(1));
        }

        public void ResetIIS()
        {
            techLogService.LogMethodInvocation(GetType(), nameof(ResetIIS));
            // The exit code of iisreset is ignored.
            RunTool("iisreset", string.Empty, out _);
        }

        private Task RunMsiExec(string arguments, string statusFile, string action)
        {
            return Task.Run(() =>
            {
                // RunTool blocks this pool thread until msiexec exits.
                var exitCode = RunTool("msiexec", arguments, out var error);
                if (!string.IsNullOrEmpty(statusFile))
                {
                    // Example: a clean install writes "install-success"; msiexec exiting with 1603
                    // writes "Error:1603"; if msiexec could not be started, the exception message
                    // is written instead of "-1".
                    File.WriteAllText(statusFile, exitCode == 0 ? action + "-success" : "Error:" + (error ?? exitCode.ToString()));
                }
                if (exitCode != 0)
                {
                    // The status file is written first, so it is complete even though the task
                    // then faults.
                    throw new InvalidOperationException($"msiexec {arguments}: {error ?? exitCode.ToString()}");
                }
            });
        }

        private int RunTool(string fileName, string arguments, out string error)
        {
            error = null;
            try
            {
                using (var process = Process.Start(new ProcessStartInfo(fileName, arguments) { UseShellExecute = false, CreateNoWindow = true }))
                {
                    // Waits with no timeout, so a tool that hangs blocks the caller indefinitely.
                    process.WaitForExit();
                    return process.ExitCode;
                }
            }
            catch (Exception ex)
            {
                // Any failure to start the process, such as a missing executable, ends here and is
                // reported as exit code -1.
                techLogService.LogException(GetType(), ex);
                error = ex.Message;
                return -1;
            }
        }
    }
}
