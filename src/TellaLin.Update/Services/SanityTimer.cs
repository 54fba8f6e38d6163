/*
 * Periodically checks that the IIS application pool is running and that the core service answers
 * its sanity endpoint, and runs iisreset when that endpoint fails with HTTP 500. Each timer tick
 * enters DoWork, which first needs the service host to be started and no other check to be in
 * progress. It then walks through three gates: the pool state, the first mandant configuration and
 * its base URL, and finally the HTTP call. Any gate that fails logs or returns quietly, and the
 * event is always re-armed in the finally block.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using Microsoft.Web.Administration;
using TellaLin.Module.Infrastructure.Configuration;

namespace TellaLin.Update.Services
{
    [Obsolete]
    public class SanityTimer : ServiceTimerBase
    {
        /// <summary>
        /// Starts signalled so the first tick can run, and works as a non-reentrancy latch between
        /// overlapping ticks.
        /// </summary>
        private AutoResetEvent SanityCheckIsActive { get; } = new AutoResetEvent(true);

        /// <summary>
        /// SanityPeriod is passed for both timing arguments of the base timer.
        /// </summary>
        public SanityTimer(AppSettings appSettings, Func<bool> serviceHostStarted) : base(appSettings, appSettings.SanityPeriod, appSettings.SanityPeriod, serviceHostStarted)
        {
        }

        protected override void DoWork(object state)
        {
            // This returns before the latch is taken, so nothing needs to be released.
            if (!ServiceHostStarted) return;
            // WaitOne(0) never blocks: it takes the signal if free, otherwise this tick is skipped
            // while an earlier check, possibly waiting on iisreset, is still running.
            if (!SanityCheckIsActive.WaitOne(0)) return;

            try
            {
                using (var iisManager = new ServerManager())
                {
                    IoC.TechLogService.LogMethodInvocation(GetType(), "DoSanityCheck");
                    // Ensure corresponding Application Pool is running
                    var pool = iisManager.ApplicationPools.FirstOrDefault(p => p.Name == InstallationService.ApplicationPoolName);
                    // A missing pool and a stopped pool are treated alike; no restart is attempted
                    // for them, only a warning.
                    if (pool == null || pool.State != ObjectState.Started)
                    {
                        IoC.TechLogService.LogWarning(GetType(), "TellaLin Application Pool has not been started : ", InstallationService.ApplicationPoolName);
                        return;
                    }

                    // Ensure Core Base URL has been set
                    // this is an ugly local instantiation of the singleton ServieLocator to avoid creation before Ninject initialisation
                    var mandCfg = IoC.Kernel.Get<TpUpdateProviderServiceLocator>().FirstConfiguration;
                    if (mandCfg == null)
                    {
                        return; // no mandanten configured
                    }
                    var coreApplicationBaseUrl = mandCfg.ApplicationBaseUrl;
                    if (string.IsNullOrEmpty(coreApplicationBaseUrl))
                    {
                        IoC.TechLogService.LogWarning(GetType(), "TellaLin Core Service Base URL has not been set.");
                        return;
                    }

                    // Sanity check, if TP Core Service is up
                    using (var client = new WebClient())
                    {
                        if (AppSettings.UseProxy)
                            client.Proxy = AppSettings.GetWebProxy();
                        try
                        {
                            // The fixed path is appended directly, so a base URL ending in a slash
                            // yields a double slash before ApiSetup.
                            var url = coreApplicationBaseUrl + "/ApiSetup/Sanity";
                            var body = client.DownloadString(url);
                            IoC.TechLogService.LogMethodResult(GetType(), "DoSanityCheck", url, body.Limit(100));
                        }
                        catch (WebException wex)
                        {
                            // Log it if there is a connection problem with Core Service Application Pool
                            IoC.TechLogService.LogException(GetType(), wex);

                            // Restart IIS if there has been a 500 internal error
                            if (wex.Status == WebExceptionStatus.ProtocolError
                                && ((HttpWebResponse) wex.Response).StatusCode == HttpStatusCode.InternalServerError)
                            {
                                // Only a protocol error with status 500 triggers a reset;
                                // timeouts, refused connections and other HTTP statuses are logged
                                // only.
                                RestartIIS();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                IoC.TechLogService.LogException(GetType(),ex);
            }
            finally
            {
                // Runs on every exit path, including the early returns above, so the next tick can
                // check again.
                SanityCheckIsActive.Set();
            }
        }

        private static void RestartIIS()
        {
            IoC.TechLogService.LogMethodInvocation(typeof(AppService), nameof(RestartIIS));

            var psi = new System.Diagnostics.ProcessStartInfo("iisreset");
            var proc = new System.Diagnostics.Process {StartInfo = psi};
            if (proc.Start())
            {
                // Blocks this tick for up to 30 minutes; the latch stays taken meanwhile, so later
                // ticks skip.
                proc.WaitForExit((int)TimeSpan.FromMinutes(30).TotalMilliseconds);
            }
        }
    }
}
