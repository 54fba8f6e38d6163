/*
 * Starts the Watcher WPF client as a single instance. OnStartup removes two merged resource
 * dictionaries, sets the accent color, and initializes the factories, kernel, configuration and
 * heartbeat bindings and the UI culture. It then stops early if client initialization says so, if
 * another instance already holds the mutex, if the command line asks for help or fails principal
 * validation, or if the product line is TellaLinTen. The static earlyExit flag is shared by
 * startup, the argument handlers and OnExit, so only a fully started instance releases the mutex
 * and stops the service hoster.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Markup;
using PrilaVia.IO;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using ModernWpf;
using Ninject;
using TellaLin.Business.Client;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.AuthenticationService;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Utils;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.StartUp;
using TellaLin.Watcher.Core;
using TellaLin.Core.Services;
using TellaLin.Xtras;
using TellaLin.Watcher.Services;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Watcher.Resources;
using PrilaVia;
using TellaLin.UIDataModel.Settings;
using TellaLin.Enums.Core;

namespace TellaLin.Watcher
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : TpApplication
    {
        /// <summary>
        /// Replaced on each InitializeParameters call; ShowHelp reads KnownParameters from it, so
        /// help lists exactly the arguments registered there.
        /// </summary>
        private static CommandLine commandLine = new CommandLine();

        /// <summary>
        /// Application keys passed to BeginValidateAuthentication when a principal is given on the
        /// command line.
        /// </summary>
        public static readonly List<string> WatcherApplicationKeys = (new string[] { "Tp", "One", "WAT", "WAL" }).ToList();

        /// <summary>
        /// Every Watcher process uses this same name, so the first one to own the mutex is the
        /// running instance.
        /// </summary>
        private const string WATCHER_MUTEX = "{CB73C814-2834-41B0-BD4B-D729823D14A9}";

        public static StartupEventArgs StartupEventArgs { get; private set; }

        /// <summary>
        /// Set by InitializeWpfClient, the second-instance check, ShowHelp, a failed principal
        /// validation or the product-line check. OnStartup and OnExit read it to skip normal
        /// startup and shutdown.
        /// </summary>
        private static bool earlyExit = false;
        public static bool EarlyExit
        {
            get { return earlyExit; }
        }

        private Mutex mutex;

        protected override void OnStartup(StartupEventArgs e)
        {
            StartupEventArgs = e;

            var me = System.Diagnostics.Process.GetCurrentProcess();
            // First throws if no merged dictionary has a Source containing the given text, so both
            // dictionaries must be present at startup.
            Resources.MergedDictionaries.Remove(Resources.MergedDictionaries.First(m => m.Source != null && m.Source.ToString().Contains("TpWpfExtensions")));
            Resources.MergedDictionaries.Remove(Resources.MergedDictionaries.First(m => m.Source != null && m.Source.ToString().Contains("NorneRexStyles")));

            ThemeManager.Current.AccentColor = System.Windows.Media.Color.FromRgb(145, 163, 58); // = 91A33A

            //Init Factory
            Business.Factory.Init();

            //Init Service Setup
            TellaLin.Core.Services.ServiceSetup.Init();

            //Init Client Factory
            ClientFactory.InitBindings();

            //Init Client Registry
            ClientRegistry.InitBindings();

            //Init NorneRexKernel
            NorneRexKernel.Init();

            //Init Configuration
            NorneRexConfiguration.Init();

            //Init Heartbeat
            HeartbeatService.InitBinding();

            // Besides returning the UI culture, this may set earlyExit through its out parameter.
            System.Threading.Thread.CurrentThread.CurrentUICulture = TellaLinHelper.InitializeWpfClient(new WindowWrapper(me.MainWindowHandle), out earlyExit);

            if (earlyExit)
            {
                Current.Shutdown();
                return;
            }

            mutex = new Mutex(true, WATCHER_MUTEX);

            // A zero timeout makes this a non-blocking check: false means another process owns the
            // mutex.
            if (mutex.WaitOne(TimeSpan.Zero, true) == false)
            {
                earlyExit = true;
                // Asks the running instance to show itself. SMTO_ABORTIFHUNG with a 100 ms timeout
                // keeps a hung window from stalling this exit.
                NativeMethods.SendMessageTimeout(new IntPtr(NativeMethods.HWND_BROADCAST), NativeTpMessages.WM_SHOWME, IntPtr.Zero, IntPtr.Zero, NativeMethods.SendMessageTimeoutFlags.SMTO_ABORTIFHUNG, 100, out nint _);
                //If we are already running: Then shutdown application
                System.Windows.Application.Current.Shutdown();
                return;
            }

            // The service locator must exist before InitializeParameters, because SetIdentity and
            // SetPrincipal write to NorneRexServiceLocator.Authentication.
            NorneRexServiceHoster.Init();
            NorneRexServiceLocator.Init();
            NorneRexServiceHoster.Start();

            FrameworkElement.LanguageProperty.OverrideMetadata(
                     typeof(FrameworkElement),
                     new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(System.Threading.Thread.CurrentThread.CurrentUICulture.IetfLanguageTag)));

            // Parsing may run ShowHelp or SetPrincipal, and both can set earlyExit. SetPrincipal
            // also blocks here until validation answers.
            InitializeParameters(e);

            var tpClientSettings = ClientFactory.TelviLiaProvider.LoadRegTpClientSettings();

            if (tpClientSettings.ProductLine == ProductLine.TellaLinTen)
            {
                System.Windows.MessageBox.Show(
                    MainWindowStrings.NotCompatibleWithTellaLinTen,
                    ApplicationHelper.GetProductLabel(tpClientSettings.ProductLine));

                earlyExit = true;
            }

            // On the normal path the base startup continues. Otherwise the mutex taken above is
            // released before shutting down.
            if (!EarlyExit)
            {
                base.OnStartup(e);
                return;
            }

            mutex.ReleaseMutex();
            System.Windows.Application.Current.Shutdown();
        }

        private static void InitializeParameters(StartupEventArgs startupEventArgs)
        {
            commandLine = new CommandLine();

            commandLine.AddCommand("?", ShowHelp, "/?\tDisplays information about the valid command line arguments.");

            commandLine.AddArgument("identity", SetIdentity,
                "/identity\tDefines the identity for whom TellaLin does the time recording.");

            commandLine.AddArgument("principal", SetPrincipal,
                "/principal\tDefines the principal (rights owner) that uses TellaLin.");

            commandLine.ParseParameters(startupEventArgs.Args);
        }

        public static void ShowHelp()
        {
            var text = new StringBuilder();

            foreach (var parameter in commandLine.KnownParameters.Values)
            {
                text.AppendLine(parameter.HelpText);
            }

            System.Windows.MessageBox.Show(text.ToString(), "Syntax");

            earlyExit = true;
        }

        /// <summary>
        /// Stores the principal, then starts an asynchronous authentication check and blocks the
        /// caller on an AutoResetEvent until the callback signals it. If there is no fault, or the
        /// fault is not an authentication fault, AccountNotSecured is shown. An authentication
        /// fault other than NoInternet shows its own message. Both of these cases set earlyExit. A
        /// NoInternet failure lets startup continue.
        /// </summary>
        private static void SetPrincipal(string content)
        {
            NorneRexServiceLocator.Authentication.TpUser = content;

            var waitForAnswer = new AutoResetEvent(false);

            var authenticationService = IoC.Kernel.Get<AuthenticationServiceDelegate>();

            authenticationService(service => service.BeginValidateAuthentication(
                NorneRexServiceLocator.Authentication, WatcherApplicationKeys,
                asyncResult =>
                {
                    TpFault tpFault = null;

                    // Ending the call inside SecuredWebCall closes the service channel on success
                    // or aborts it on an exception. In either case tpFault stays whatever
                    // EndValidateAuthentication set before any throw.
                    SecuredWebCall(service, () =>
                    {
                        service.EndValidateAuthentication(out tpFault, asyncResult);
                    });

                    TpAuthenticationFault tpAuthenticationFault = tpFault as TpAuthenticationFault;

                    if (tpFault == null || tpAuthenticationFault == null)
                    {
                        System.Windows.MessageBox.Show(
                            StopWatchStrings.AccountNotSecured,
                            ApplicationHelper.GetProductLabel());

                        earlyExit = true;
                    }
                    else if (tpAuthenticationFault.Failure != AuthenticationFailure.NoInternet)
                    {
                        System.Windows.MessageBox.Show(
                            tpFault.Message,
                            ApplicationHelper.GetProductLabel());

                        earlyExit = true;
                    }
                    // Must run on every path, or the WaitOne below never returns and startup
                    // hangs.
                    waitForAnswer.Set();
                }, null), default(ClientSetting), false);

            waitForAnswer.WaitOne();
        }

        /// <summary>
        /// Runs the action and returns true, closing the object if it is a WCF
        /// ICommunicationObject. Any exception aborts the object instead and returns false.
        /// </summary>
        private static bool SecuredWebCall(object communicationObject, System.Action T)
        {
            var networkCommunicationObject = communicationObject as ICommunicationObject;

            try
            {
                T();

                if (networkCommunicationObject != null)
                {
                    networkCommunicationObject.Close();
                }
            }
            catch (Exception)
            {
                if (networkCommunicationObject != null)
                {
                    networkCommunicationObject.Abort();
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Only records the identity; unlike SetPrincipal it does no validation.
        /// </summary>
        private static void SetIdentity(string content)
        {
            NorneRexServiceLocator.Authentication.Identity = content;
        }

        /// <summary>
        /// On a normal run it releases the mutex, logs the exit code and waits for a pending
        /// stopwatch entry to be stored before stopping the service hoster. After an early exit it
        /// only logs, leaving the running Watcher and its mutex untouched.
        /// </summary>
        protected override void OnExit(ExitEventArgs e)
        {
            if (!EarlyExit)
            {
                mutex?.ReleaseMutex();
                IoC.TechLogService.LogInformation(GetType(), "OnExit", e.ApplicationExitCode.ToString(System.Globalization.CultureInfo.InvariantCulture));

                // Try to avoid TimeEntry loss on script termination due to missing User32. 
                NorneRexViewModelLocator.ExistingStopWatchViewModel?.WaitUntilEntryHasBeenStored();

                NorneRexServiceHoster.Stop();
            }
            else
            {
                IoC.TechLogService.LogInformation(GetType(), "OnExit - without disturbing running Watcher");
            }

            base.OnExit(e);
        }
    }
}
