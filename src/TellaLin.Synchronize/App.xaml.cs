/*
 * Starts the synchronize WPF application. It removes three merged resource dictionaries, sets the
 * accent colour, runs the factory, binding, kernel and view model locator setup, then resolves a
 * UI culture and applies it to the listed resource classes and the current thread. After the
 * services are hosted and located, it parses command line switches whose handlers write user,
 * identity and password hash into the shared Authentication object. The culture step, ShowHelp and
 * SetPrincipal can set the static earlyExit flag; OnStartup checks it after each phase and calls
 * Shutdown instead of the base startup.
 */
using PrilaVia.IO;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using ModernWpf;
using Ninject;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using TellaLin.Business;
using TellaLin.Business.Client;
using TellaLin.Core.Services;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.AuthenticationService;
using TellaLin.Enums.Core;
using TellaLin.Metro.Wpf.Resources;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Synchronize.Core;
using TellaLin.Utils;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Xtras;

namespace TellaLin.Synchronize
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : TellaLin.Wpf.Common.UI.StartUp.TpApplication
    {
        
        /// <summary>
        /// This member is needed to simulate WPF Client Startup behavior
        /// </summary>
        private static CommandLine commandLine = new CommandLine();

        /// <summary>
        /// Flag to stop initialization process
        /// </summary>
        private static bool earlyExit = false;

        /// <summary>
        /// Read-only view of earlyExit, which the culture initialization, ShowHelp or a failed or
        /// unsecured principal check sets to true.
        /// </summary>
        public static bool EarlyExit => earlyExit;

        /// <summary>
        /// The application keys enabled for time recording
        /// </summary>
        public static readonly List<string> SynchronizeApplicationKeys = new string[] { "Tp", "One", "Ten", "STU", "PZE", "WAT", "DIG" }.ToList();

        /// <summary>
        /// Raises the System.Windows.Application.Startup event and also initializing MVVM architecture specific stuff
        /// </summary>
        /// <param name="e">A System.Windows.StartupEventArgs that contains the event data.</param>
        protected override void OnStartup(StartupEventArgs e)
        {
            // First throws InvalidOperationException when no merged dictionary has a Source
            // containing the text, so all three dictionaries must be present for startup to get
            // past these lines.
            Resources.MergedDictionaries.Remove(Resources.MergedDictionaries.First(m => m.Source != null && m.Source.ToString().Contains("TpWpfExtensions")));
            Resources.MergedDictionaries.Remove(Resources.MergedDictionaries.First(m => m.Source != null && m.Source.ToString().Contains("TpSyncResources")));
            Resources.MergedDictionaries.Remove(Resources.MergedDictionaries.First(m => m.Source != null && m.Source.ToString().Contains("MelneTixStyles")));

            ThemeManager.Current.AccentColor = System.Windows.Media.Color.FromRgb(145, 163, 58);

            Factory.Init();
            ServiceSetup.Init();
            ClientFactory.InitBindings();
            ClientRegistry.InitBindings();

            /* Create necessary core stuff */
            MelneTixKernel.Init();
            MelneTixViewModelLocator.Init();

            var process = System.Diagnostics.Process.GetCurrentProcess();
            var currentThread = System.Threading.Thread.CurrentThread;
            // Returns the culture to apply and reports through its out parameter whether startup
            // must stop; that flag is only acted on after the culture has been assigned below.
            var culture = TellaLinHelper.InitializeWpfClient(new WindowWrapper(process.MainWindowHandle), out App.earlyExit);

            Metro.Wpf.Resources.CommonResources.Culture = culture;
            TellaLin.Wpf.Common.UI.Resources.CoreStrings.Culture = culture;
            TellaLin.Synchronize.Resources.ValidatePulledProjectStrings.Culture = culture;
            TellaLin.Synchronize.Resources.UploadTimeEntryStrings.Culture = culture;
            TellaLin.Synchronize.Resources.UploadProjectStrings.Culture = culture;
            TellaLin.Synchronize.Resources.SynchronizeProjectStrings.Culture = culture;
            TellaLin.Synchronize.Resources.Resource.Culture = culture;
            TellaLin.Synchronize.Resources.EnterUploadDataStrings.Culture = culture;
            TellaLin.Synchronize.Resources.EnterSyncDataStrings.Culture = culture;
            TellaLin.Synchronize.Resources.ChooseTimeEntriesToUploadStrings.Culture = culture;
            TellaLin.Synchronize.Resources.ChooseSynchronizationStrings.Culture = culture;
            TellaLin.Synchronize.Resources.ChooseProjectsToUploadStrings.Culture = culture;
            // Only the UI culture of this thread changes; CurrentCulture, which drives number and
            // date formatting, is left as it was.
            currentThread.CurrentUICulture = culture;

            // First exit point: Shutdown is requested and the method returns, so base.OnStartup
            // never runs and no services are hosted.
            if (App.earlyExit)
            {
                System.Windows.Application.Current.Shutdown();
                return;
            }

            /* Initialize the needed services for pull & push */
            MelneTixServiceHoster.Init();
            MelneTixServiceLocator.Init();

            // The hoster is started before the arguments are parsed, so a /? request or a rejected
            // principal still exits after the services have started.
            Core.MelneTixServiceHoster.Start();

            // Parsing must follow the locator init, because every argument handler writes to
            // MelneTixServiceLocator.Authentication.
            App.InitializeParameters(e);

            // Second exit point, reached when ShowHelp or SetPrincipal set earlyExit while the
            // arguments were parsed.
            if (App.earlyExit)
            {
                System.Windows.Application.Current.Shutdown();
                return;
            }

            base.OnStartup(e);
        }

        /// <summary>
        /// Sets all the switch hook ups
        /// </summary>
        /// <remarks>
        /// Supported switch: 
        /// principal // the current user 
        /// identity // the current identity
        /// </remarks>
        /// <param name="startupEventArgs">Startup argument that may contains switch definitions</param>
        private static void InitializeParameters(StartupEventArgs startupEventArgs)
        {
            // A fresh instance on each call keeps a second call from registering the same handlers
            // twice on the static instance.
            commandLine = new CommandLine(); // Re-initialization to avoid double executing (OOps)
            // "?" is registered as a command with no value, while identity, principal and pwdHash
            // are arguments whose string value is passed to their handler.
            commandLine.AddCommand("?", ShowHelp, "/?\tDisplays information about the valid command line arguments.");

            commandLine.AddArgument("identity", SetIdentity, "/identity\tDefines the identity for whom TellaLin does the time recording.");
            commandLine.AddArgument("principal", SetPrincipal, "/principal\tDefines the principal (rights owner) that uses TellaLin.");

            commandLine.AddArgument("pwdHash", SetHashedPwd, "/pwdHash\tSet the user password hash (only for internal use)");          
            commandLine.ParseParameters(startupEventArgs.Args);
        }

        private static void SetHashedPwd(string pwdHash)
        {
            // An empty or missing hash makes SetPrincipal treat a validated account without an
            // authentication fault as not secured.
            MelneTixServiceLocator.Authentication.TpHashedPwd = pwdHash;
        }

        /// <summary>
        /// Builds the text from the HelpText of every known parameter, one per line, then sets
        /// earlyExit so startup stops after parsing.
        /// </summary>
        public static void ShowHelp()
        {
            StringBuilder stringBuilder = new StringBuilder();

            foreach (IParameter param in commandLine.KnownParameters.Values)
                stringBuilder.AppendLine(param.HelpText);

            System.Windows.MessageBox.Show(stringBuilder.ToString(), "Syntax");
            earlyExit = true;
        }

        #region PreProcessCommandLine

        private static void SetPrincipal(string content)
        {
            // TpUser is written to the same object that is sent to the service, so the validation
            // below checks the given principal.
            var auth = MelneTixServiceLocator.Authentication;
            auth.TpUser = content;

            var winLogonName = EnvironmentHelper.LogonName;

            // The comparison ignores case, so principal "USER1" with logon name "user1" returns
            // here without contacting the service.
            if (content.Equals(winLogonName, StringComparison.InvariantCultureIgnoreCase))
                return;

            // The starting thread blocks at WaitOne until the completion callback calls Set, which
            // makes this check synchronous.
            AutoResetEvent waitForAnswer = new AutoResetEvent(false);
            IoC.Kernel.Get<AuthenticationServiceDelegate>()
            .Invoke((ITpAuthenticationService service) =>
            {
                // The callback runs when the asynchronous call completes; it shows message boxes
                // and writes earlyExit from there.
                service.BeginValidateAuthentication(auth, SynchronizeApplicationKeys, (async) =>
                {
                    TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = null;

                    // Returns false when EndValidateAuthentication throws, and fault then stays
                    // null.
                    bool validated = SecuredWebCall(service, () =>
                    {
                        service.EndValidateAuthentication(out fault, async);
                    });
                    var tpAuthenticationFault = fault as TellaLin.Core.Services.AuthenticationService.Dto.TpAuthenticationFault;


                    // A failed call leaves fault null; it is treated as an unsecured account,
                    // with or without a password hash.
                    if (!validated || String.IsNullOrEmpty(auth.TpHashedPwd) &&
                        (fault == null || tpAuthenticationFault == null))
                    {
                        System.Windows.MessageBox.Show(TellaLin.Synchronize.Resources.Resource.AccountNotSecured, ApplicationHelper.GetProductLabel(ProductLine.Monitoring));
                        earlyExit = true;
                    }
                    else if (tpAuthenticationFault != null && tpAuthenticationFault.Failure != TellaLin.Core.Services.AuthenticationService.Dto.AuthenticationFailure.PasswordNotChange)
                    {
                        // Any authentication fault except PasswordNotChange shows the fault's
                        // message and stops startup; PasswordNotChange lets it go on.
                        System.Windows.MessageBox.Show(fault.Message, ApplicationHelper.GetProductLabel(ProductLine.Monitoring));
                        earlyExit = true;
                    }

                    // Set is reached after either branch, or after none, so WaitOne is released
                    // once the call completes.
                    waitForAnswer.Set();
                }, null);
            }, ClientSetting.TpProductionService);
            waitForAnswer.WaitOne();
        }

        private static void SetIdentity(string content)
        {
            Core.MelneTixServiceLocator.Authentication.Identity = content;
        }

        /// <summary>
        /// Runs webCall and then closes the object if it is an ICommunicationObject. An exception
        /// from the call or from Close aborts the channel and returns false. Objects that are not
        /// channels are neither closed nor aborted.
        /// </summary>
        private static bool SecuredWebCall(object communicationObject, System.Action webCall)
        {
            var channel = communicationObject as System.ServiceModel.ICommunicationObject;
            try
            {
                webCall();
                if (channel != null)
                    channel.Close();
            }
            catch (Exception)
            {
                if (channel != null)
                    channel.Abort();
                return false;
            }
            return true;
        }

        #endregion
    }
}
