/*
 * Starts and initialises the desktop clients. StartApplication prepares WinForms rendering, runs
 * the caller's set-up delegate and subscribes the database assistant handler. It then initialises
 * once (log4net configuration, locale folder, module catalogue, UI culture, product line), checks
 * for a web update and runs the program. Initialize and InitializeWpfClient share the static
 * isInitialized flag, so only the first successful call does the work and later calls just return
 * the stored culture. The product line comes from the client settings and is either inferred from
 * the default connection or picked in a dialog. The assistant methods hand a cloned connection to
 * the wizard, so a cancelled wizard leaves the caller's connection untouched.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Localization;
using PrilaVia.Windows;
using log4net.Config;
using TellaLin.Business;
using TellaLin.Business.Client;
using TellaLin.CommonDialogs;
using TellaLin.Core.Services;
using TellaLin.Dao.Licensing;
using TellaLin.Enums.Core;
using TellaLin.Flow.CreateDatabase;
using TellaLin.Flow.OpenDatabase;
using TellaLin.Interfaces.ModuleProvider;
using TellaLin.MVVM.Controller;
using TellaLin.MVVM.EventAggregation;
using TellaLin.Wpf.Common.UI.NavigationEvents;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.TelviLia.Controls;
using TellaLin.TelviLia.Controls.Core;
using TellaLin.TelviLia.Controls.NavigationEvents;
using TellaLin.TelviLia.Controls.ViewModels;
using TellaLin.TelviLia.Controls.Windows;
using TellaLin.UIDataModel.Settings;
using TellaLin.UIDataModel.WebUpdate;
using TellaLin.Utils;
using TellaLin.Interfaces.LicensingService;
using ModuleLicensingState = TellaLin.Module.Infrastructure.LicensingService.LicensingState;

namespace TellaLin.Xtras
{
    public class TellaLinHelper
    {
        #region Constants

        private const string NUNIT = "NUnit";
        private const string NUNIT3 = "NUnit 3.0";
        private const string NANT = "NAnt";
        private const string WATCHER = "Watcher TellaLin";
        private const string RESHARPER = "ReSharper";
        private const string TP_COMMAND = "Command TellaLin";
        /// <summary>
        /// When the product name equals this value, Initialize takes the start-up path from the
        /// assembly's code base instead.
        /// </summary>
        private const string PSI = @"Psi.Features\UnitTesting";

        #endregion Constants

        #region Resources Enum

        /// <summary>
        /// Keys passed to Reader.GetRegisteredString together with typeof(ApplicationHelper).
        /// </summary>
        private enum Resources
        {
            OpenDatabase,
            CreateNewDatabase,
            CheckForUpdates,
            SqlServerCantBeUsedWithTpOne,
            TestLicense
        }

        #endregion Resources Enum

        #region private member variables

        /// <summary>
        /// Set only as the last step of a successful initialisation, so an exception during set-up
        /// leaves it false and the next call repeats the whole set-up.
        /// </summary>
        private static bool isInitialized = false;

        #endregion private member variables

        #region public methods

        /// <summary>
        /// The order matters. SetCompatibleTextRenderingDefault must run before any WinForms window
        /// exists, and Initialize needs whatever initApplication sets up. The culture action
        /// receives the culture Initialize settled on before the update check and the run delegate.
        /// </summary>
        public static void StartApplication(ApplicationRunDelegate initApplication,
            ApplicationRunDelegate runApplication,
            Action<CultureInfo> setCultureAction = null)
        {
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                initApplication();
                // DatabaseAssistants is a static field, so it already exists here; once
                // subscribed, it answers create and open database requests published from this
                // point on.
                Kernel.Instance.EventAggregator.Subscribe(DatabaseAssistants);

                var cultureInfo = Initialize(new WindowWrapper(Process.GetCurrentProcess().MainWindowHandle));

                if (setCultureAction != null)
                {
                    setCultureAction(cultureInfo);
                }

                CheckForUpdates();
                runApplication();
            }
            catch (Exception e)
            {
                // No parent window and no caption, because this catch also covers failures that
                // happen before any window exists.
                ApplicationHelper.ShowException(null, null, e);
            }
        }

        /// <summary>
        /// Starts a WinForms program that needs no set-up before the initialisation.
        /// </summary>
        public static void StartApplication(ApplicationRunDelegate runApplication)
        {
            // Passes an empty set-up delegate and leaves the culture action null, so no culture is
            // handed back.
            StartApplication(() => { }, runApplication);
        }

        /// <summary>
        /// Evaluates the licence of the user: tells the days left of a test licence, and without a valid
        /// licence tells so and downgrades the principal to view rights.
        /// </summary>
        public static ModuleLicensingState CheckLicense(IWin32Window parent, ITellaLinConnection connection, Guid userId, ILicensingService licensingService)
        {
            int daysLeft;
            string applicationKey;
            var state = licensingService.GetLicensingState(connection, userId, out daysLeft, out applicationKey);
            switch (state)
            {
                case ModuleLicensingState.LicenseValid:
                    break;
                case ModuleLicensingState.TestLicenseFound:
                    // The reminder appears only in the last 15 days: with 20 days left nothing is
                    // shown, with 15 the message gets "15".
                    if (daysLeft <= 15)
                        ApplicationHelper.ShowInformation(parent, Reader, Resources.TestLicense, ApplicationHelper.ProductLabel, daysLeft.ToString());
                    break;
                case ModuleLicensingState.TestLicenseExpired:
                    ApplicationHelper.ShowException(parent, null, new LicenseExpiredException());
                    ApplicationHelper.DowngradePrincipal(TellaLin.Enums.Users.UserRights.View);
                    break;
                // Covers every other state, not just a used-up licence: the user is told that no
                // licence is left and is limited to view rights.
                default:
                    ApplicationHelper.ShowException(parent, null, new NoUserLicenseLeftException(ApplicationHelper.PrincipalLogon));
                    ApplicationHelper.DowngradePrincipal(TellaLin.Enums.Users.UserRights.View);
                    break;
            }
            // Returned so that callers can react to a test or missing licence beyond the messages
            // shown here.
            return state;
        }

        #endregion public methods

        /// <summary>
        /// Resolved again on each access from the localization singleton.
        /// </summary>
        private static ReadLocalization Reader => Localization.Singleton.GetReader("TpCommonDialogs");

        /// <summary>
        /// Does nothing unless the stored web update settings ask for a check. When an update is
        /// available, it only publishes a navigation message; whichever subscriber handles it shows
        /// the update window.
        /// </summary>
        public static void CheckForUpdates()
        {
            var webUpdateSettings = ClientFactory.WebUpdateService.LoadWebUpdateSettings();

            if (false == webUpdateSettings.NeedToCheckForUpdates)
            {
                return;
            }

            // Read before the try block so that the error message below can use it as its caption.
            var caption = Reader.GetRegisteredString(typeof(ApplicationHelper), Resources.CheckForUpdates);
            try
            {
                WebUpdateInfo updateInfo;
                WebUpdateCheckEnum availabilityResult;
                var isAvailable = ClientFactory.WebUpdateService.IsUpdateAvailable(out updateInfo, out availabilityResult);

                if (false == isAvailable)
                {
                    return;
                }

                var authenticationViewModel = TpClientServiceLocator.Authentication;

                Kernel.Instance.EventAggregator.PublishMessage(new NavigateToUpdateWindow(authenticationViewModel));
                return;
            }
            catch (Exception exception)
            {
                ApplicationHelper.ShowException(null, caption, exception);
            }
        }

        /// <summary>
        /// Returns the UI culture and sets it on the current thread. Holds a lock on the type
        /// object while it configures logging, the locale folder, the module catalogue and the
        /// product line.
        /// </summary>
        public static CultureInfo Initialize(IWin32Window parentWindow)
        {
            if (isInitialized)
            {
                return ClientFactory.LocalizationProvider.CurrentCultureInfo;
            }

            lock (typeof(TellaLinHelper))
            {
                Console.WriteLine("Initialize: " + Application.ProductName);
                var isConsole = Application.ProductName == NUNIT ||
                                 Application.ProductName == NUNIT3 ||
                                 Application.ProductName == NANT ||
                                 Application.ProductName == RESHARPER;

                var isPsi = Application.ProductName == PSI;
                // Console tools run from their own working directory; other programs use the
                // folder of the executable.
                var startupPath = isConsole
                    ? Directory.GetCurrentDirectory()
                    : Path.GetDirectoryName(Application.ExecutablePath);

                if (isPsi)
                {
                    startupPath = Path.GetDirectoryName(typeof(TellaLinHelper).Assembly.CodeBase);
                    // The current directory drops the first six characters, taken as the scheme
                    // prefix left over from the code base URI.
                    Directory.SetCurrentDirectory(startupPath.Substring(6));
                }

                // Passed to EvaluateProductLine, where true suppresses the product line dialog and
                // defaults to Tp3.
                var isClient = isConsole || Application.ProductName == TP_COMMAND;

                // Lets a failed connection show the failure dialog and wait for the user's answer;
                // the WPF start-up clears this callback instead.
                Factory.OnConnectionFailed = OnConnectionFailed;
                ClientConnectionProvider.BindClientDatabaseProvider();

                XmlElement logNode = null;

                try
                {
                    var configurationFileName = startupPath + @"\logging.config";
                    var xml = new XmlDocument();
                    xml.Load(configurationFileName);
                    logNode = GetPreparedConfigNode(xml);
                }
                catch (FileNotFoundException)
                {
                    // Only console tools may run without logging.config; every other program gets
                    // the FileNotFoundException. Other load errors are not caught here.
                    if (!isConsole)
                    {
                        throw;
                    }

                    //ignore for console window
                }

                if (logNode != null)
                {
                    XmlConfigurator.Configure(logNode);
                }

                Localization.BaseDirectoryReader = startupPath + @"\locale";

                // Registers the directory of this assembly, the same value StartUpPath computes,
                // with the module provider together with two DLL file names.
                IoC.Kernel.Get<ITechModuleProvider>().UpdateModuleCatalogue(new[] { new Uri(Path.GetDirectoryName(typeof(TellaLinHelper).Assembly.CodeBase.Replace(@"file:///", "").Replace("/", @"\"))).LocalPath }, new[] { @"DFComDLL.dll", "Microsoft.VisualStudio.GraphModel.dll" });

                // The provider's stored culture wins; if it has none, the current UI culture is
                // stored in the provider and used.
                var simpleCultureInfo = ClientFactory.LocalizationProvider.CurrentCultureInfo ??
                                        (ClientFactory.LocalizationProvider.CurrentCultureInfo = CultureInfo.CurrentUICulture);
                Thread.CurrentThread.CurrentUICulture = simpleCultureInfo;

                // Its result is ignored here, so the WinForms start-up continues in the same
                // process even after the product line dialog.
                EvaluateProductLine(parentWindow, isClient);

                isInitialized = true;
                return simpleCultureInfo;
            }
        }

        /// <summary>
        /// Settles the product line and returns true only when the user was shown the product line
        /// dialog and the choice was saved. A NotSupported line is inferred from the default
        /// connection first. Access databases mean Tp3. An existing SQL Server database file means
        /// the product line of its first application licence.
        /// </summary>
        private static bool EvaluateProductLine(IWin32Window parent, bool console)
        {
            var regTpClientSettings = ClientFactory.TelviLiaProvider.LoadRegTpClientSettings();

            try
            {
                var defaultConnection = ClientFactory.TelviLiaProvider.GetDefaultConnection();

                if (regTpClientSettings.ProductLine == ProductLine.NotSupported && null != defaultConnection)
                {
                    if (defaultConnection.TpDatabaseType == TpDatabaseType.MsAccess ||
                        defaultConnection.TpDatabaseType == TpDatabaseType.MsAccess2007 ||
                        defaultConnection.TpDatabaseType == TpDatabaseType.MsAccess64)
                    {
                        regTpClientSettings.ProductLine = ProductLine.Tp3;
                        ClientFactory.TelviLiaProvider.SaveRegTpClientSettings(regTpClientSettings);
                    }

                    if (defaultConnection.TpDatabaseType == TpDatabaseType.SqlServer && File.Exists(defaultConnection.DatabaseFile))
                    {
                        var list = LicensingServiceImpl.GetTpClientLicensingService(LicensingServiceImpl.AllApplicationKeys).GetApplicationLicenses(defaultConnection);
                        var app = list.FirstOrDefault();
                        if (null != app)
                        {
                            regTpClientSettings.ProductLine = ProductLineHelper.ToProductLine(app.AppKey);
                            ClientFactory.TelviLiaProvider.SaveRegTpClientSettings(regTpClientSettings);
                        }
                    }
                }

                // TpOne cannot run on Access, so the user is told and the setting falls back to
                // Tp3.
                if (null != defaultConnection && regTpClientSettings.ProductLine == ProductLine.TpOne)
                {
                    if (defaultConnection.TpDatabaseType == TpDatabaseType.MsAccess ||
                        defaultConnection.TpDatabaseType == TpDatabaseType.MsAccess2007 ||
                        defaultConnection.TpDatabaseType == TpDatabaseType.MsAccess64)
                    {
                        ApplicationHelper.ShowInformation(parent, Reader.GetRegisteredString(typeof(ApplicationHelper), Resources.SqlServerCantBeUsedWithTpOne));
                        regTpClientSettings.ProductLine = ProductLine.Tp3;
                        ClientFactory.TelviLiaProvider.SaveRegTpClientSettings(regTpClientSettings);
                    }
                }
            }
            catch (Exception ex)
            {
                IoC.TechLogService.LogException(typeof(TellaLinHelper), ex);
                // Any failure during the inference is logged and the product line is reset to
                // NotSupported in memory only, which leads to the dialog below or, for console
                // tools, to Tp3.
                regTpClientSettings.ProductLine = ProductLine.NotSupported;
            }

            if (regTpClientSettings.ProductLine == ProductLine.NotSupported && false == console)
            {
                var productLineWindow = new ProductLineWindow();
                // If the window's data context is not a ProductLineViewModel, nothing is shown and
                // the method returns false with the setting left NotSupported and unsaved.
                if (productLineWindow.DataContext is ProductLineViewModel productLineViewModel)
                {
                    // The same message object is read back after the dialog closes to get the line
                    // the user picked.
                    var chooseProductLine = new NavigateToChooseProductLine(ProductLine.NotSupported);

                    productLineViewModel.InitializePage(chooseProductLine);

                    var result = productLineWindow.ShowDialog();
                    // ShowDialog returns a nullable bool, and only an explicit true accepts the
                    // choice; false or null fall back to Tp3.
                    if (result.HasValue && result.Value)
                    {
                        regTpClientSettings.ProductLine = chooseProductLine.ProductLine;
                    }
                    else
                    {
                        regTpClientSettings.ProductLine = ProductLine.Tp3;
                    }

                    ClientFactory.TelviLiaProvider.SaveRegTpClientSettings(regTpClientSettings);
                    return true;
                }
            }
            else if (regTpClientSettings.ProductLine == ProductLine.NotSupported && console)
            {
                // Console tools get Tp3 without a dialog, and the value is not saved.
                regTpClientSettings.ProductLine = ProductLine.Tp3;
            }

            return false;
        }

        public static string StartUpPath => new Uri(Path.GetDirectoryName(typeof(TellaLinHelper)
                .Assembly.CodeBase.Replace(@"file:///", "")
                .Replace("/", @"\"))).LocalPath;

        /// <summary>
        /// The WPF variant of Initialize. Only NUnit and NAnt count as console tools, and the
        /// Watcher product also counts as a client. It sets no connection-failure callback and does
        /// not tolerate a missing logging.config. It also does not set the thread's UI culture.
        /// </summary>
        public static CultureInfo InitializeWpfClient(IWin32Window parentWindow, out bool earlyExit)
        {
            earlyExit = false;
            if (isInitialized)
            {
                return ClientFactory.LocalizationProvider.CurrentCultureInfo;
            }

            lock (typeof(TellaLinHelper))
            {
                Console.WriteLine("Initialize: " + Application.ProductName);
                var isConsole = Application.ProductName == NUNIT ||
                                 Application.ProductName == NANT;

                var isClient = isConsole || Application.ProductName == WATCHER;

                var startupPath = isConsole ? Directory.GetCurrentDirectory() : StartUpPath;

                Factory.OnConnectionFailed = null;
                ClientConnectionProvider.BindClientDatabaseProvider();

                var configurationFileName = startupPath + @"\logging.config";
                var xml = new XmlDocument();
                xml.Load(configurationFileName);
                var logNode = GetPreparedConfigNode(xml);

                if (logNode != null)
                {
                    XmlConfigurator.Configure(logNode);
                }

                Localization.BaseDirectoryReader = startupPath + @"\locale";

                IoC.Kernel.Get<ITechModuleProvider>().UpdateModuleCatalogue(new[] { new Uri(Path.GetDirectoryName(typeof(TellaLinHelper).Assembly.CodeBase.Replace(@"file:///", "").Replace("/", @"\"))).LocalPath }, new[] { @"DFComDLL.dll", "Microsoft.VisualStudio.GraphModel.dll" });

                var simpleCultureInfo = ClientFactory.LocalizationProvider.CurrentCultureInfo ??
                                        (ClientFactory.LocalizationProvider.CurrentCultureInfo = CultureInfo.CurrentUICulture);

                // A product line picked in the dialog takes effect through a restart.
                // isInitialized is still set and the culture returned, so the caller must check
                // earlyExit and stop.
                if (EvaluateProductLine(parentWindow, isClient))
                {
                    earlyExit = true;
                    Application.Restart();
                }

                isInitialized = true;
                return simpleCultureInfo;
            }
        }

        /// <summary>
        /// Starts the failure dialog through the delegate's BeginInvoke and blocks right away in
        /// EndInvoke, so the caller waits for the dialog's answer. An exception from the dialog,
        /// rethrown by EndInvoke, counts as false.
        /// </summary>
        private static bool OnConnectionFailed(string connection, Exception exception, AutoResetEvent autoResetEvent)
        {
            try
            {
                var runner = new ConnectionFailureDialog.FailureThreadDelegate(ConnectionFailureDialog.Run);
                var async = runner.BeginInvoke(connection, exception, autoResetEvent, null, null);
                return runner.EndInvoke(async);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The wizard edits a forced clone kept in the form's Tag. On OK the clone is returned;
        /// otherwise the untouched original is returned and result is false. Without a parent
        /// window the dialog opens without an owner.
        /// </summary>
        public static ITellaLinConnection CreateNewConnection(IWin32Window parentWindow, ITellaLinConnection originalConnection, out bool result)
        {
            var frm = new AssistentDialog("TpFlow");
            var title = Reader.GetRegisteredString(typeof(ApplicationHelper), Resources.CreateNewDatabase);
            var connection = ObjectHelper.ForceClone<TellaLinConnection, ITellaLinConnection>(originalConnection);

            frm.Tag = connection;
            frm.StartAssistent(new CreateWelcomeControl(), title);

            if (parentWindow != null)
            {
                frm.ShowDialog(parentWindow);
            }
            else
            {
                frm.ShowDialog();
            }

            result = frm.DialogResult == DialogResult.OK;

            return result
                       ? connection
                       : originalConnection;
        }

        /// <summary>
        /// Works like CreateNewConnection but starts with the open database welcome page; this
        /// title key is passed as the enum member's string.
        /// </summary>
        public static ITellaLinConnection EstablishNewConnection(IWin32Window parentWindow, ITellaLinConnection originalConnection, out bool result)
        {
            var frm = new AssistentDialog("TpFlow");
            var connection = ObjectHelper.ForceClone<TellaLinConnection, ITellaLinConnection>(originalConnection);
            var title = Reader.GetRegisteredString(typeof(ApplicationHelper), Resources.OpenDatabase.ToString());

            frm.Tag = connection;
            frm.StartAssistent(new WelcomeControl(), title);

            if (parentWindow != null)
            {
                frm.ShowDialog(parentWindow);
            }
            else
            {
                frm.ShowDialog();
            }

            result = frm.DialogResult == DialogResult.OK;

            return result
                       ? connection
                       : originalConnection;
        }

        private static readonly LogonDatabaseAssistants DatabaseAssistants = new LogonDatabaseAssistants();

        /// <summary>Answers the logon window's asks for a new or another database with the assistants above.</summary>
        private class LogonDatabaseAssistants : IHandleMessage<NavigateToCreateDatabase>, IHandleMessage<NavigateToOpenDatabase>
        {
            /// <summary>
            /// Runs the wizard on the default connection and reports only whether it ended with OK;
            /// the returned connection is discarded.
            /// </summary>
            public void Handle(NavigateToCreateDatabase message)
            {
                CreateNewConnection(null, ClientFactory.TelviLiaProvider.GetDefaultConnection(), out var result);
                message.Result = result;
            }

            public void Handle(NavigateToOpenDatabase message)
            {
                EstablishNewConnection(null, ClientFactory.TelviLiaProvider.GetDefaultConnection(), out var result);
                message.Result = result;
            }
        }

        /// <summary>
        /// Returns the log4net element of the loaded logging configuration after expanding
        /// placeholders in the value attribute of each appender's file element, in place. %ts%
        /// becomes the current time, %app% the product name and %appdata% the local application
        /// data folder. For a product named Demo, %app%.log becomes Demo.log.
        /// </summary>
        private static XmlElement GetPreparedConfigNode(XmlDocument xml)
        {
            if (null == xml)
                return null;

            var currentTime = TimeHelper.Now().ToString("yyyy-MM-dd hh-mm-ss");

            var log4Net = (XmlElement)xml.SelectSingleNode(@"/configuration/log4net");

            // Only file elements directly under an appender child of the log4net element are
            // rewritten.
            var files = log4Net.SelectNodes("appender/file");
            if (files == null)
                return log4Net;

            var applicationData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

            foreach (XmlElement file in files)
            {
                var pathValue = file.GetAttribute("value");
                pathValue = pathValue.Replace("%ts%", currentTime);
                pathValue = pathValue.Replace("%app%", Application.ProductName);
                pathValue = pathValue.Replace("%appdata%", applicationData);
                file.SetAttribute("value", pathValue);
            }

            return log4Net;
        }

        public delegate void ApplicationRunDelegate();

        /// <summary>
        /// Screens at most 768 pixels high get MetroStyles8, taller ones MetroStyles. A 1366×768
        /// screen takes the first, a 1920×1080 screen the second.
        /// </summary>
        public static void MergeTpMetroWpfResourceDictionary(System.Windows.Application application, Screen selectedScreen)
        {
            string resource = selectedScreen.Bounds.Height <= 768 ? "/TpMetroWpfLibrary;component/Resources/MetroStyles8.xaml" : "/TpMetroWpfLibrary;component/Resources/MetroStyles.xaml";
            application.Resources.MergedDictionaries.Add(System.Windows.Application.LoadComponent(new Uri(resource, UriKind.Relative)) as System.Windows.ResourceDictionary);
        }
    }
}
