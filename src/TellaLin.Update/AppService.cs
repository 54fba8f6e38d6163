/*
 * Windows service that on start hosts two WCF services on one local named-pipe address, starts a
 * set of periodic timers and, when configured, a self-hosted OWIN web app; on stop it closes and
 * disposes all of them. The startup work runs on a background thread, so OnStart returns at once.
 * Every timer receives a delegate that reads the shared ServiceHostStarted flag, so each sees the
 * current value instead of a copy. Settings are resolved from the IoC kernel in the constructor,
 * so the container must be configured before the service object is created.
 */
namespace TellaLin.Update
{
    using System;
    using System.Linq;
    using System.ServiceModel;
    using System.ServiceProcess;
    using System.Threading;
    using PrilaVia.Utils.IoC;
    using PrilaVia.Utils.Logging;
    using Web.Infrastructure;
    using Microsoft.Owin.Hosting;
    using Module.Infrastructure.Configuration;
    using Authentication;
    using Business.Config;
    using Services;

    public class AppService : ServiceBase
    {
        /// <summary>
        /// Container created in InitializeComponent and released in Dispose(bool).
        /// </summary>
        private System.ComponentModel.IContainer components;

        public AppService()
        {
            // Starts false; only the startup thread sets it true.
            this.ServiceHostStarted = false;

            this.InitializeComponent();
            // Both WCF hosts are created on this one named-pipe base address on the local machine.
            this.UpdateServiceAddress = new Uri ("net.pipe://localhost/tpds/");
            // Settings and the Mandanten config handler are resolved once here, so the IoC kernel
            // must be set up before the service object is created; all timers then share these
            // instances.
            this.AppSettings = IoC.Kernel.Get<AppSettings> ();
            this.MailingSettings = IoC.Kernel.Get<MailingServiceRegistry> ();
            this.UpdateSettings = IoC.Kernel.Get<UpdateSettings> ();
            this.ServiceSettings = IoC.Kernel.Get<ServiceSettings> ();
            this.MandantenConfigHandler = IoC.Kernel.Get<IMandantenConfigHandler> ();
        }

        ~AppService()
        {
            this.ModuleUpdateCheck?.Dispose ();
        }

        private Uri UpdateServiceAddress { get; }

        /// <summary>
        /// Read by each timer through a delegate, so after StopServiceHost clears it they see false
        /// rather than a value captured when they were built.
        /// </summary>
        private bool ServiceHostStarted { get; set; }

        /// <summary>
        /// The handle returned by WebApp.Start; disposing it shuts the self-hosted web app down.
        /// </summary>
        private IDisposable AuthenticationHost { get; set; }

        private ServiceHost DownloadServiceHost { get; set; }

        private ServiceHost InstallationServiceHost { get; set; }

        private MobileDeviceSyncTimer MobileDeviceSyncTimer { get; set; }

        private ModuleUpdateCheckTimer ModuleUpdateCheck { get; set; }

        private ModuleUpdateInstallTimer ModuleUpdateInstaller { get; set; }

        private ServerUpdateCheckTimer ServerUpdateCheck { get; set; }

        private ServerUpdateInstallTimer ServerUpdateInstaller { get; set; }

        private RecalcSummaryTimer RecalcSummaryTimer { get; set; }

        private SupportResetTimer SupportResetTimer { get; set; }

        private CoreTimeViolationCheckTimer CoreTimeViolationCheckTimer { get; set; }

        private ProjectAssignmentTimer ProjectAssignmentTimer { get; set; }

        private FireAndHireTimer FireAndHireTimer { get; set; }

        private AppSettings AppSettings { get; }

        private ServiceSettings ServiceSettings { get; }

        private UpdateSettings UpdateSettings { get; }

        private MailingServiceRegistry MailingSettings { get; }

        public IMandantenConfigHandler MandantenConfigHandler { get; }

        protected override void OnStart(string[] args)
        {
            // Returns right after launching the startup thread, so hosts and timers come up after
            // OnStart has already returned.
            this.StartServiceHost ();
        }

        protected override void OnStop()
        {
            this.StopServiceHost ();
        }

        public void StartServiceHost()
        {
            // A background thread does the startup; it does not keep the process alive, and
            // nothing waits for it to finish.
            new Thread (() =>
            {
                // The flag is set before any host opens, and it stays true even if opening fails
                // below.
                this.ServiceHostStarted = true;
                IoC.TechLogService.LogInformation(typeof (AppService), "Starting Download Service ...");
                // Each host wraps one instance taken from the kernel; ServiceHost's
                // singleton-instance constructor requires the service class to use single instance
                // context mode.
                this.DownloadServiceHost = new ServiceHost (IoC.Kernel.Get<DownloadService> (), this.UpdateServiceAddress);
                this.DownloadServiceHost.Faulted += OnFaultedState;
                IoC.TechLogService.LogInformation(typeof (AppService), "Starting Installation Service ...");
                this.InstallationServiceHost = new ServiceHost (IoC.Kernel.Get<InstallationService> (), this.UpdateServiceAddress);
                this.InstallationServiceHost.Faulted += OnFaultedState;
                // Hosts open in order, so if the download host throws, the installation host is
                // not opened; the error is written to standard error and logged.
                try
                {
                    this.DownloadServiceHost.Open ();
                    this.InstallationServiceHost.Open ();
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine ("\n" + ex.Message);
                    IoC.TechLogService.LogException (GetType (), ex);
                }

                // The timers are created after the try whatever the outcome of opening. Each gets
                // the settings and a delegate that reads ServiceHostStarted; the update timers
                // also get the mailing settings, and the others get the Mandanten config handler.
                this.ServerUpdateCheck = new ServerUpdateCheckTimer (this.AppSettings, this.UpdateSettings, this.MailingSettings, () => this.ServiceHostStarted);
                this.ServerUpdateInstaller = new ServerUpdateInstallTimer (this.AppSettings, this.UpdateSettings, this.MailingSettings, () => this.ServiceHostStarted);
                this.ModuleUpdateCheck = new ModuleUpdateCheckTimer (this.AppSettings, this.UpdateSettings, this.MailingSettings, () => this.ServiceHostStarted);
                this.ModuleUpdateInstaller = new ModuleUpdateInstallTimer (this.AppSettings, this.UpdateSettings, this.MailingSettings, () => this.ServiceHostStarted);
                this.RecalcSummaryTimer = new RecalcSummaryTimer (this.AppSettings, () => this.ServiceHostStarted, this.MandantenConfigHandler);
                this.SupportResetTimer = new SupportResetTimer (this.AppSettings, () => this.ServiceHostStarted, this.MandantenConfigHandler);
                this.CoreTimeViolationCheckTimer = new CoreTimeViolationCheckTimer (this.AppSettings, () => this.ServiceHostStarted, this.MandantenConfigHandler);
                this.FireAndHireTimer = new FireAndHireTimer (this.AppSettings, () => this.ServiceHostStarted, this.MandantenConfigHandler);
                this.MobileDeviceSyncTimer = new MobileDeviceSyncTimer (this.AppSettings, () => this.ServiceHostStarted, this.MandantenConfigHandler);
                this.ProjectAssignmentTimer = new ProjectAssignmentTimer (this.AppSettings, () => this.ServiceHostStarted, this.MandantenConfigHandler);

                // The authentication web host starts last, after all timers exist.
                this.RegisterAuthenticationHost ();
            })
            { IsBackground = true }.Start ();
        }

        private void RegisterAuthenticationHost()
        {
            // Any earlier web host is disposed first, so calling this again never leaves two web
            // apps running.
            this.AuthenticationHost?.Dispose ();
            // A port of zero or less turns the web host off.
            if (this.ServiceSettings.AuthenticationPort <= 0)
            {
                return;
            }
            try
            {
                // Without a configuration there is no base URL to take the scheme from, so no web
                // host starts.
                var config = IoC.Kernel.Get<TpUpdateProviderServiceLocator>().FirstConfiguration;
                if (config == null)
                {
                    return;
                }

                Uri baseUri = new Uri (config.ApplicationBaseUrl);
                StartOptions options = new StartOptions (baseUri.Scheme + "://" + IpAddressEvaluator.GetLocalIpAddress ()?.ToString ());
                // The startup delegate builds an UpdateProviderStartup and lets it configure the
                // OWIN pipeline.
                this.AuthenticationHost = WebApp.Start (options, builder => {
                    UpdateProviderStartup owinStartup = new UpdateProviderStartup ();
                    owinStartup.Configuration (builder);
                });
            }
            catch (Exception e)
            {
                // Any failure, including an invalid base URL, is logged with its message only, and
                // the service keeps running without the web host.
                IoC.TechLogService.LogError (typeof (AppService), "RegisterAuthenticationHost: " + e.Message);
            }
        }

        /// <summary>
        /// Each timer and the web host are disposed and their references cleared, so a second call
        /// does nothing more to them and a later start builds fresh instances; the flag is cleared
        /// last.
        /// </summary>
        public void StopServiceHost()
        {
            // Only hosts in the Opened state are closed, asynchronously with EndClose as the
            // callback, so this method does not wait for them; a host in any other state is left
            // as it is.
            if (this.DownloadServiceHost != null && this.DownloadServiceHost.State == CommunicationState.Opened)
            {
                this.DownloadServiceHost.BeginClose (this.DownloadServiceHost.EndClose, null);
            }
            if (this.InstallationServiceHost != null && this.InstallationServiceHost.State == CommunicationState.Opened)
            {
                this.InstallationServiceHost.BeginClose (this.InstallationServiceHost.EndClose, null);
            }
            this.AuthenticationHost?.Dispose ();
            this.AuthenticationHost = null;
            this.ProjectAssignmentTimer?.Dispose ();
            this.ProjectAssignmentTimer = null;
            this.ModuleUpdateCheck?.Dispose ();
            this.ModuleUpdateCheck = null;
            this.ModuleUpdateInstaller?.Dispose ();
            this.ModuleUpdateInstaller = null;
            this.ServerUpdateCheck?.Dispose ();
            this.ServerUpdateCheck = null;
            this.ServerUpdateInstaller?.Dispose ();
            this.ServerUpdateInstaller = null;
            this.RecalcSummaryTimer?.Dispose ();
            this.RecalcSummaryTimer = null;
            this.SupportResetTimer?.Dispose ();
            this.SupportResetTimer = null;
            this.CoreTimeViolationCheckTimer?.Dispose ();
            this.CoreTimeViolationCheckTimer = null;
            this.FireAndHireTimer?.Dispose ();
            this.FireAndHireTimer = null;
            this.MobileDeviceSyncTimer?.Dispose ();
            this.MobileDeviceSyncTimer = null;
            this.ServiceHostStarted = false;
        }

        /// <summary>
        /// Logs which host faulted by its first base address; both hosts are created with exactly
        /// one address, so First finds it, and senders of other types are ignored.
        /// </summary>
        private static void OnFaultedState(object sender, EventArgs e)
        {
            if (!(sender is ServiceHost serviceHost))
            {
                return;
            }
            IoC.TechLogService.LogError (typeof(AppService), "Faulted Service " + serviceHost.BaseAddresses.First ().AbsoluteUri);
        }

        protected override void Dispose(bool disposing)
        {
            // The container is released only on explicit disposal; then the base class does its
            // own cleanup.
            if (disposing && this.components != null)
            {
                this.components.Dispose ();
            }
            base.Dispose (disposing);
        }

        /// <summary>
        /// Creates the container and sets the name by which the Service Control Manager knows this
        /// service.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container ();
            this.ServiceName = "Updater";
        }
    }
}
