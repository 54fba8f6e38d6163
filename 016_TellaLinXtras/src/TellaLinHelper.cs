/*
 * Prepares and guards the desktop application's session: logging, localization, a default security
 * principal, an optional web-update check, wizard-driven opening or creation of database
 * connections, and license checks. StartApplication runs Initialize and then CheckForUpdates
 * before handing control to the caller's run delegate. Initialize is guarded by a static flag so
 * later calls return at once. The connection methods run a wizard on a copy of the current
 * connection and rebuild the thread principal from whichever connection they return. CheckLicense
 * may downgrade that principal when the licensing state forbids full use.
 */
namespace TellaLin.Xtras
{
    using System;
    using System.Threading;
    using System.Xml;
    using System.Windows.Forms;
    using System.Security.Principal;
    using MyDAO      = TellaLin.Dao;
    using MyUsers    = TellaLin.Dao.Users;
    using MyEnums    = TellaLin.Dao.Enums;
    using MySecurity = TellaLin.Dao.Security;
    using MyFacade   = TellaLin.Facade;
    using System.IO;
    using System.Diagnostics;
    using System.Globalization;
    using System.Text.RegularExpressions;
    using TellaLin.CommonDialogs;
    using PrilaVia.Windows;
    using MyInterfaces = TellaLin.Interfaces;
    using MyWebUpdate  = TellaLin.Registry;
    using MyFlow       = TellaLin.Flow;
    using TellaLin.Utils;
    using Wds          = TellaLin.Dao.WebUpdate;
    using TellaLin.Interfaces.LicensingService;
    using TellaLin.Dao.Licensing;
    using TellaLin.Dao.Enums;
    using System.Collections.Generic;

    public class TellaLinHelper
    {
        /// <summary>
        /// Product names that mark a run under a test or build host; such a run takes paths from
        /// the current directory and suppresses the language dialog.
        /// </summary>
        private const string NUNIT = "NUnit";

        private const string NANT = "NAnt";

        /// <summary>
        /// Parameterless delegate 
        /// </summary>
        public delegate void ApplicationRunDelegate();

        /// <summary>
        /// Set only at the end of a successful Initialize, so a run that throws part way leaves it
        /// false and the next call starts over.
        /// </summary>
        private static bool isInitialized;

        /// <summary>
        /// Resources 
        /// </summary>
        private enum Resources
        {
            OpenDatabase,
            CreateNewDatabase,
            CheckForUpdates,
            TestLicense
        }

        /// <summary>
        /// Static and built when the type is first used, so every method shares one reader over the
        /// "TpCommonDialogs" resources.
        /// </summary>
        private static readonly ReadLocalization reader = Localization.Singleton.GetReader("TpCommonDialogs");

        /// <summary>
        /// all the stuff that should happen prior to launching the application
        /// </summary>
        public static void StartApplication(ApplicationRunDelegate runApplication)
        {
            // Any exception from the three steps is shown without an owner window or title, and
            // runApplication is then not called. CheckForUpdates traps failures inside its own
            // try, but not those from its registry object or title lookup.
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Initialize();
                CheckForUpdates();
                runApplication();
            }
            catch (Exception e)
            {
                ApplicationHelper.ShowException(null, null, e);
            }
        }

        /// <summary>
        /// checks for updates
        /// </summary>
        public static void CheckForUpdates()
        {
            // Whether a check is due comes from this object; when none is due, nothing else,
            // including the title lookup, is done.
            MyWebUpdate.RegWebUpdate regWu = new MyWebUpdate.RegWebUpdate();
            if (!regWu.NeedToCheckForUpdates)
            {
                return;
            }

            String title = reader.GetRegisteredString(typeof (ApplicationHelper), Resources.CheckForUpdates);
            try
            {
                Wds.WebUpdateInfo wui;
                MyWebUpdate.WebUpdateCheck wuc;
                // The service reports availability and hands back the update info and check
                // objects, which are passed unchanged to the wizard page.
                if (!MyFacade.Factory.WebUpdateService.IsUpdateAvailable(out wui, out wuc))
                {
                    return;
                }

                AssistentDialog dlg = new AssistentDialog("TpFlow");
                dlg.StartAssistent(new MyFlow.WebUpdate.WebUpdateFoundControl(wui, wuc), title);
                dlg.ShowDialog();
            }
            catch (Exception e)
            {
                // Update errors are shown with the localized title and do not propagate, so
                // startup continues to runApplication.
                ApplicationHelper.ShowException(null, title, e);
            }
        }

        public static void Initialize()
        {
            if (isInitialized)
            {
                return;
            }

            // The flag is tested before this lock and not again inside it.
            lock (typeof (TellaLinHelper))
            {
                Console.WriteLine("Initialize : " + Application.ProductName);
                // Example: under NUnit the product name is "NUnit", so logging.config and the
                // locale folder are looked for in the current directory rather than beside the
                // executable.
                bool isTest = Application.ProductName == NUNIT ||
                              Application.ProductName == NANT;
                string baseDir = isTest ?
                    Directory.GetCurrentDirectory() :
                    Path.GetDirectoryName(Application.ExecutablePath);

                string configName = baseDir + @"\logging.config";

                XmlDocument configDoc = new XmlDocument();
                // Load throws when the file is missing or malformed; the exception leaves
                // Initialize with the flag unset.
                configDoc.Load(configName);

                XmlElement loggingElement = GetPreparedConfigNode(configDoc);
                // Null means the document lacks a /configuration/log4net element; log4net is then
                // left unconfigured and only a trace line is written.
                if (loggingElement == null)
                {
                    Trace.WriteLine("No valid configuration file found (logging.config).");
                }
                else
                {
                    log4net.Config.XmlConfigurator.Configure(loggingElement);
                }

                // The locale directory must be set before any culture is read, because the
                // provider and the selection dialog depend on localized resources.
                Localization.Singleton.BaseDirectoryReader = baseDir + @"\locale";

                CultureInfo ci =
                    MyFacade.Factory.LocalizationProvider.CurrentCultureInfo;

                // if no culture info is available, open the language selection dialog 
                if (ci == null)
                {
                    // A provisional culture is set before the dialog is built; it is replaced by
                    // the chosen culture further down.
                    Localization.Singleton.Culture = CultureInfo.CurrentUICulture;

                    LanguageSelection languageDlg = new LanguageSelection();
                    // The && short-circuits, so in a test run the dialog is never shown and the
                    // else branch stores the UI culture in the provider. A cancelled dialog takes
                    // the same path.
                    if ((isTest == false) && languageDlg.ShowDialog() == DialogResult.OK)
                    {
                        ci = MyFacade.Factory.LocalizationProvider.CurrentCultureInfo;
                    }
                    else
                    {
                        ci = MyFacade.Factory.LocalizationProvider.CurrentCultureInfo =
                            CultureInfo.CurrentUICulture;
                    }
                }

                Localization.Singleton.Culture = ci;

                // make sure a valid principal is set 
                MySecurity.TellaLinPrincipal principal = Thread.CurrentPrincipal as MySecurity.TellaLinPrincipal;
                // A principal set earlier, for example by a connection method, is kept. Only when
                // none is present is a "default" user with license and local database admin rights
                // created.
                if (principal == null)
                {
                    MyUsers.User user = new MyUsers.User();
                    user.LogonName = "default";
                    user.Rights = MyEnums.UserRights.LicenseAdmin | MyEnums.UserRights.LocalDbAdmin;
                    principal = new MySecurity.TellaLinPrincipal(user,
                                                                  new MySecurity.TellaLinIdentity(user));
                    // Setting the domain default as well gives threads created later the same
                    // principal; AppDomain.SetThreadPrincipal throws if a default was already set
                    // in this domain.
                    AppDomain.CurrentDomain.SetThreadPrincipal(principal);
                    Thread.CurrentPrincipal = principal;
                }

                isInitialized = true;
            }
        }

        public static MyDAO.TellaLinConnection CreateNewConnection(IWin32Window parentWindow,
                                                                    MyDAO.TellaLinConnection originalConnection)
        {
            AssistentDialog ad = new AssistentDialog("TpFlow");
            String title = reader.GetRegisteredString(typeof (ApplicationHelper), Resources.CreateNewDatabase);

            // The wizard works on this copy through the dialog's Tag, so originalConnection is
            // untouched if the user cancels or is refused.
            MyDAO.TellaLinConnection newCon = new MyDAO.TellaLinConnection(originalConnection);
            // The current identity is captured before the wizard runs, because
            // InitTellaLinPrincipal replaces the thread principal; userId.Value throws if there
            // was no identity when the original connection is restored.
            Guid? userId = ApplicationHelper.Identity;
            ad.Tag = newCon;
            ad.StartAssistent(new MyFlow.CreateDatabase.CreateWelcomeControl(), title);
            if (parentWindow != null)
            {
                ad.ShowDialog(parentWindow);
            }
            else
            {
                ad.ShowDialog();
            }

            if (ad.DialogResult == DialogResult.OK)
            {
                // Only the masked form of the connection string reaches the log.
                MyFacade.Factory.TechLogService.LogMethodInvocation(typeof (ApplicationHelper),
                                                                    "CreateNewConnection",
                                                                    MaskConnectionString(newCon.ConnectionString));

                // The principal is rebuilt from the new connection before rights are checked, so
                // the check below sees the user of the new database.
                ApplicationHelper.InitTellaLinPrincipal(newCon);

                MySecurity.TellaLinPrincipal tpp = Thread.CurrentPrincipal as MySecurity.TellaLinPrincipal;
                // A null principal or one without NormalUser counts as refused. The caller then
                // gets originalConnection back, which may be null, with its principal restored
                // when it is not null.
                if (tpp == null || !tpp.IsInRole(MyEnums.UserRights.NormalUser))
                {
                    MyFacade.Factory.TechLogService.LogWarning(typeof (ApplicationHelper),
                                                               "CreateNewConnection",
                                                               "User has no access rights");
                    if (originalConnection != null)
                    {
                        MyUsers.User user = MyFacade.Factory.UserService.LoadUser(originalConnection, userId.Value);
                        ApplicationHelper.InitTellaLinPrincipal(originalConnection);
                        ApplicationHelper.SetTellaLinIdentity(originalConnection, user);
                    }
                    return originalConnection;
                }
                return newCon;
            }

            string messageText = string.Empty;
            // On cancel the old principal is restored only when the original database still
            // answers; otherwise the principal is left as the wizard left it. The message text is
            // filled by the provider and not used here.
            if ((originalConnection != null) &&
                MyFacade.Factory.DatabaseProvider.IsDatabaseAvailable(originalConnection, ref messageText))
            {
                MyUsers.User user = MyFacade.Factory.UserService.LoadUser(originalConnection, userId.Value);
                ApplicationHelper.InitTellaLinPrincipal(originalConnection);
                ApplicationHelper.SetTellaLinIdentity(originalConnection, user);
            }
            return originalConnection;
        }

        /// <summary>
        /// Follows the same pattern as CreateNewConnection with the open-database wizard. It
        /// differs in that only a missing principal counts as refused, with no NormalUser role
        /// test, and that on refusal it restores the old principal only if the original database is
        /// reachable.
        /// </summary>
        public static MyDAO.TellaLinConnection EstablishNewConnection(IWin32Window parentWindow,
                                                                       MyDAO.TellaLinConnection originalConnection)
        {
            AssistentDialog ad = new AssistentDialog("TpFlow");
            MyDAO.TellaLinConnection newCon = new MyDAO.TellaLinConnection(originalConnection);
            Guid? userId = ApplicationHelper.Identity;
            // The title key is passed here as the enum member's name string rather than as the
            // enum value.
            String title = reader.GetRegisteredString(typeof (ApplicationHelper), Resources.OpenDatabase.ToString());
            ad.Tag = newCon;
            ad.StartAssistent(new MyFlow.OpenDatabase.WelcomeControl(), title);
            if (parentWindow != null)
            {
                ad.ShowDialog(parentWindow);
            }
            else
            {
                ad.ShowDialog();
            }

            if (ad.DialogResult == DialogResult.OK)
            {
                MyFacade.Factory.TechLogService.LogMethodInvocation(typeof (ApplicationHelper),
                                                                    "EstablishNewConnection",
                                                                    MaskConnectionString(newCon.ConnectionString));
                ApplicationHelper.InitTellaLinPrincipal(newCon);
                MySecurity.TellaLinPrincipal tpp = Thread.CurrentPrincipal as MySecurity.TellaLinPrincipal;
                // Only the presence of a TellaLinPrincipal is checked; its roles are not examined.
                if (tpp == null)
                {
                    MyFacade.Factory.TechLogService.LogWarning(typeof (ApplicationHelper),
                                                               "EstablishNewConnection",
                                                               "User has no access rights");
                    string messageText = string.Empty;
                    if ((originalConnection != null) &&
                        MyFacade.Factory.DatabaseProvider.IsDatabaseAvailable(originalConnection, ref messageText))
                    {
                        MyUsers.User user = MyFacade.Factory.UserService.LoadUser(originalConnection, userId.Value);
                        ApplicationHelper.InitTellaLinPrincipal(originalConnection);
                        ApplicationHelper.SetTellaLinIdentity(originalConnection, user);
                    }
                    return originalConnection;
                }
                return newCon;
            }
            string message = string.Empty;
            if ((originalConnection != null) &&
                MyFacade.Factory.DatabaseProvider.IsDatabaseAvailable(originalConnection, ref message))
            {
                MyUsers.User user = MyFacade.Factory.UserService.LoadUser(originalConnection, userId.Value);
                ApplicationHelper.InitTellaLinPrincipal(originalConnection);
                ApplicationHelper.SetTellaLinIdentity(originalConnection, user);
            }
            return originalConnection;
        }

        /// <summary>
        /// Hides password values of a connection string before it is logged.
        /// </summary>
        private static string MaskConnectionString(string connectionString)
        {
            // Null and empty input are returned unchanged, since there is nothing to mask.
            if (string.IsNullOrEmpty(connectionString))
            {
                return connectionString;
            }
            // The match ignores case, and the value runs up to the next semicolon. For example,
            // "Server=s; PWD = abc;x=1" becomes "Server=s; PWD=*****;x=1": the key keeps its
            // casing and the spaces around '=' are dropped.
            return Regex.Replace(connectionString, @"(?i)(password|pwd)\s*=\s*[^;]*", "$1=*****");
        }

        private static XmlElement GetPreparedConfigNode(XmlDocument xml)
        {
            if (xml == null)
            {
                return null;
            }

            // The timestamp uses hyphens instead of colons so it can be part of a Windows file
            // name; the same value is used for every appender in one call.
            String currentTime = DateTime.Now.ToString("yyyy-MM-dd hh-mm-ss");

            XmlElement loggingNode = (XmlElement)xml.SelectSingleNode("/configuration/log4net");
            if (loggingNode == null)
            {
                return null;
            }
            // Only the file child of each direct appender element is rewritten; other placeholders
            // and elements are left as they are.
            XmlNodeList fileAttributes = loggingNode.SelectNodes("appender/file");
            if (fileAttributes == null)
            {
                return loggingNode;
            }
            foreach (XmlElement et in fileAttributes)
            {
                // Example: a value of "logs\%app%_%ts%.log" with product name "App" becomes
                // "logs\App_" followed by the timestamp and ".log". A missing value attribute
                // yields an empty string, which is written back empty.
                string val = et.GetAttribute("value");
                val = val.Replace("%ts%", currentTime);
                val = val.Replace("%app%", Application.ProductName);
                et.SetAttribute("value", val);
            }

            return loggingNode;
        }

        /// <summary>
        /// Checks the license state. If the license expired or no user license is left,
        /// the current principal is downgraded to downgradeTo.
        /// </summary>
        /// <param name="parent">The parent view</param>
        /// <param name="connection">The connection</param>
        /// <param name="userId">The user Id</param>
        /// <param name="licensingService">The licensing service</param>
        /// <param name="downgradeTo">The downgrade To; this can be NoUser or NormalUser which should be 
        /// delivered in the case the license expired. For a license with more than
        /// one user, the user is downgraded to a normal user.</param>
        public static void CheckLicense(
            IWin32Window parent,
            MyDAO.TellaLinConnection connection,
            Guid userId,
            ILicensingService licensingService,
            UserRights downgradeTo)
        {
            // The list holds only the given user and is used solely to register that user when the
            // database has none.
            List<Guid> userIds = new List<Guid>();
            userIds.Add(userId);

            try
            {
                int userCount;
                // userCount is filled by the service; it is used here only for the demo-mode
                // message.
                LicensingState state = licensingService.GetLicensingState(connection, userId, out userCount);
                switch (state)
                {
                    case LicensingState.NoUsersDefined:
                        licensingService.RegisterUsers(connection, userIds);
                        break;
                    case LicensingState.InDemoMode:
                        // The information is shown only when the count is 15 or less, and the
                        // count is passed to the message as text.
                        if (userCount <= 15)
                        {
                            ApplicationHelper.ShowInformation(parent, reader, Resources.TestLicense,
                                                              ApplicationHelper.ProductLabel, userCount.ToString());
                        }
                        break;
                    case LicensingState.LicenseExpired:
                    case LicensingState.NoUserLeft:
                        // Both states are turned into an exception so they share the catch below
                        // that shows the error and downgrades the principal.
                        throw new LicenseExpiredException();
                    case LicensingState.ExactUserNumber:
                    case LicensingState.MoreUsers:
                        break;
                    // An unknown state is logged and otherwise ignored, so the principal keeps its
                    // rights.
                    default:
                        MyFacade.Factory.TechLogService.LogUndefinedState(typeof (TellaLinHelper),
                                                                          "CheckLicense", state);
                        break;
                }
            }
            catch (LicenseExpiredException le)
            {
                ApplicationHelper.ShowException(parent, null, le);
                ApplicationHelper.DowngradePrincipal(downgradeTo);
            }
            catch (NoUserLicenseLeftException ne)
            {
                ApplicationHelper.ShowException(parent, null, ne);
                ApplicationHelper.DowngradePrincipal(downgradeTo);
            }
        }
    }
}
