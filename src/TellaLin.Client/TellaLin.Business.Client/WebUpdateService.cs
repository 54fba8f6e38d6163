/*
 * Checks the update channels named in the "uipWebUpdate" configuration section for a newer version
 * by reading PAD-style XML files, downloads the installer to the temp folder and starts it. Each
 * call creates its own RegWebUpdate or RegProxySettings, so settings and proxy credentials are
 * read fresh every time. IsUpdateAvailable tries the channels from nightly down to release,
 * allowed by the stored check level, and stops at the first one whose version is newer than this
 * assembly. A caller then passes that info to DownloadWebUpdate and hands the returned temp path
 * to StartWebUpdateInstallation once downloadCompleted has fired, since the file is complete only
 * then.
 */
using System.ComponentModel;
using TellaLin.Dao.WebUpdate;
using TellaLin.ClientInterfaces.Core;
using TellaLin.ClientInterfaces.WebUpdateService;
using System.Net;
using System.Xml.XPath;
using System.Configuration;
using System.Diagnostics;
using TellaLin.Business.Client.Registry;
using TellaLin.UIDataModel.WebUpdate;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Mapping;
using System.IO;
using System;

namespace TellaLin.Business.Client
{
    public class WebUpdateService : ClientServiceBase, IWebUpdateService, ITellaLinService
    {
        public static void InitBinding()
        {
            // When TryRegister returns false the method returns early, so the IoC binding is made
            // only when registration of this type's name succeeds.
            if (!Mapper.TryRegister(typeof(WebUpdateService).FullName))
                return;
            IoC.Kernel.Bind<IWebUpdateService>().To(typeof(WebUpdateService)).InSingletonScope();
        }

        public IRegWebUpdate LoadWebUpdateSettings()
        {
            return new RegWebUpdate();
        }

        public void SaveWebUpdateSettings(IRegWebUpdate webUpdate)
        {
            // The values are copied into a new RegWebUpdate, so any IRegWebUpdate implementation
            // can be passed in and only RegWebUpdate's Save is used to store them.
            var regObj = new RegWebUpdate
            {
                IsWebUpdateCheckActive = webUpdate.IsWebUpdateCheckActive,
                LastWebUpdateCheck = webUpdate.LastWebUpdateCheck,
                WebUpdateCheckEnum = webUpdate.WebUpdateCheckEnum,
                TimeSpanInDaysBetweenCheck = webUpdate.TimeSpanInDaysBetweenCheck
            };
            regObj.Save();
        }

        /// <summary>
        /// Determines whether [is update available] [the specified update info].
        /// </summary>
        /// <param name="updateInfo">The update info.</param>
        /// <param name="checkRoutine">The check routine.</param>
        /// <returns></returns>
        public bool IsUpdateAvailable(out WebUpdateInfo updateInfo, out WebUpdateCheckEnum checkRoutine)
        {
            // Both out parameters get values first, so the early return for a missing
            // configuration section leaves them as None and null.
            checkRoutine = WebUpdateCheckEnum.None;
            updateInfo = null;
            var regObj = new RegWebUpdate();

            LogService.LogMethodInvocation(GetType(), "CheckForNewerVersion");

            var wus = ConfigurationManager.GetSection("uipWebUpdate") as WebUpdateSection;
            if (wus == null)
            {
                LogService.LogInformation(GetType(), "No WebUpdate Section found in configuration file");
                return false;
            }

            var localVersion = GetType().Assembly.GetName().Version;

            // The check date is stamped and saved before any server is contacted, so a check that
            // finds nothing or throws still counts as done.
            regObj.LastWebUpdateCheck = DateTime.Today;
            regObj.Save();

            // Given the >= comparisons, the channels cascade: with the level set to Beta, nightly
            // is skipped, Beta is tried, and if its version is not newer, Release is tried as
            // well.
            if (regObj.WebUpdateCheckEnum >= WebUpdateCheckEnum.NightlyBuild)
            {
                checkRoutine = WebUpdateCheckEnum.NightlyBuild;
                updateInfo = GetWebUpdateInfo(wus.Nightly);
                // A null info means the PAD file was not found (404); CompareTo above zero means
                // the remote version is newer than localVersion.
                if (updateInfo != null && updateInfo.CompareTo(localVersion) > 0)
                    return true;
            }

            if (regObj.WebUpdateCheckEnum >= WebUpdateCheckEnum.Beta)
            {
                checkRoutine = WebUpdateCheckEnum.Beta;
                updateInfo = GetWebUpdateInfo(wus.Beta);
                if (updateInfo != null && updateInfo.CompareTo(localVersion) > 0)
                    return true;
            }

            if (regObj.WebUpdateCheckEnum >= WebUpdateCheckEnum.Release)
            {
                checkRoutine = WebUpdateCheckEnum.Release;
                updateInfo = GetWebUpdateInfo(wus.Release);
                if (updateInfo != null && updateInfo.CompareTo(localVersion) > 0)
                    return true;
            }

            // On false, updateInfo and checkRoutine still hold the last channel tried, not None
            // and null, unless no channel was enabled.
            return false;
        }

        /// <summary>
        /// Determines whether [is update available] [the specified update info].
        /// </summary>
        /// <param name="updateInfo">The update info.</param>
        /// <param name="checkRoutine">The check routine.</param>
        /// <param name="errorMsg">The error MSG.</param>
        /// <returns></returns>
        public bool IsUpdateAvailable(out WebUpdateInfo updateInfo, out WebUpdateCheckEnum checkRoutine, out string errorMsg)
        {
            // Any exception from the check becomes a false result, with its message in errorMsg,
            // and is logged.
            try
            {
                errorMsg = string.Empty;
                return IsUpdateAvailable(out updateInfo, out checkRoutine);
            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
                LogService.LogException(GetType(), ex);
            }

            // The out values are reset here because the failed inner call may have set them to a
            // channel before it threw.
            checkRoutine = WebUpdateCheckEnum.None;
            updateInfo = null;
            return false;
        }

        /// <summary>
        /// Downloads the web update.
        /// </summary>
        /// <param name="updateInfo">The update info.</param>
        /// <param name="downloadProgress">The download progress.</param>
        /// <param name="downloadCompleted">The download completed.</param>
        /// <param name="cancelDownload">The cancel download.</param>
        /// <returns></returns>
        public string DownloadWebUpdate(WebUpdateInfo updateInfo, DownloadProgressChangedEventHandler downloadProgress, AsyncCompletedEventHandler downloadCompleted, out Action cancelDownload)
        {
            LogService.LogMethodInvocation(GetType(), "DownloadWebUpdate", updateInfo.DownloadUrl);

            IsNotNull(updateInfo, "The updateInfo object is null");
            // The file name is the last segment of the download URL, e.g. ".../setup.exe" gives
            // setup.exe in the user's temp folder.
            var temppath = Path.Combine(Path.GetTempPath(), Path.GetFileName(updateInfo.DownloadUrl));

            var regObj = new RegProxySettings();

            // The client is not disposed here as in GetWebUpdateInfo, because the asynchronous
            // download keeps running after this method returns.
            var wc = new WebClient();
            wc.Credentials = regObj.Credentials;
            wc.Proxy = regObj.Proxy;
            wc.Headers.Add("user-agent", UserAgent);
            wc.DownloadProgressChanged += downloadProgress;
            wc.DownloadFileCompleted += downloadCompleted;
            // DownloadFileAsync returns at once; progress and completion are reported only through
            // the two handlers attached above.
            wc.DownloadFileAsync(new Uri(updateInfo.DownloadUrl), temppath);

            // The delegate is bound to this client, so calling it cancels exactly this download.
            cancelDownload = wc.CancelAsync;

            return temppath;
        }

        private string UserAgent
        {
            get
            {
                var v = GetType().Assembly.GetName().Version;
                return "TellaLin " + v.ToString();
            }
        }

        /// <summary>
        /// Gets the web update info.
        /// </summary>
        /// <param name="padUrl">The pad path.</param>
        /// <returns></returns>
        public WebUpdateInfo GetWebUpdateInfo(string padUrl)
        {
            LogService.LogMethodInvocation(GetType(), "GetWebUpdateInfo", padUrl);
            IsNotEmpty(padUrl, "No url for the pad file specified");

            var regObj = new RegProxySettings();

            // Proxy and credentials come from the stored proxy settings, so the request goes out
            // the same way as the download.
            using (var wc = new WebClient())
            {
                wc.Credentials = regObj.Credentials;
                wc.Proxy = regObj.Proxy;
                wc.Headers.Add("user-agent", UserAgent);
                try
                {
                    using (var myResponse = wc.OpenRead(padUrl))
                    {
                        var nav = new XPathDocument(myResponse).CreateNavigator();
                        var n1 = nav.Select("/XML_DIZ_INFO/Program_Info/Program_Name");
                        var n2 = nav.Select("/XML_DIZ_INFO/Program_Info/Program_Version");
                        var n4 = nav.Select("/XML_DIZ_INFO/Web_Info/Application_URLs/Application_Info_URL");
                        var n3 = nav.Select("/XML_DIZ_INFO/Web_Info/Download_URLs/Primary_Download_URL");

                        n1.MoveNext();
                        n2.MoveNext();
                        n3.MoveNext();
                        n4.MoveNext();

                        // The arguments are name, version, download URL (n3) and then info URL
                        // (n4); the variables are numbered out of query order.
                        return new WebUpdateInfo(n1.Current.Value, n2.Current.Value, n3.Current.Value, n4.Current.Value);
                    }
                }
                catch (WebException ex)
                {
                    // Only a 404 turns into null so that IsUpdateAvailable moves on to the next
                    // channel; other web errors and XML parse errors are rethrown to the caller.
                    var res = ex.Response as HttpWebResponse;

                    if (res != null && res.StatusCode == HttpStatusCode.NotFound)
                    {
                        LogService.LogWarning(GetType(), string.Format("Not found: {0}", padUrl));
                        return null;
                    }
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets the web update info.
        /// </summary>
        /// <param name="webUpdateCheck">The web update check.</param>
        /// <returns></returns>
        public WebUpdateInfo GetWebUpdateInfo(WebUpdateCheckEnum webUpdateCheck)
        {
            var wus = ConfigurationManager.GetSection("uipWebUpdate") as WebUpdateSection;
            if (wus == null)
            {
                LogService.LogInformation(GetType(), "No WebUpdate Section found in configuration file");
                return null;
            }

            LogService.LogMethodInvocation(GetType(), "GetWebUpdateInfo", webUpdateCheck);
            // Unlike IsUpdateAvailable, this picks only the highest channel the level allows and
            // does not fall back to a lower one.
            if (webUpdateCheck >= WebUpdateCheckEnum.NightlyBuild)
                return GetWebUpdateInfo(wus.Nightly);
            if (webUpdateCheck >= WebUpdateCheckEnum.Beta)
                return GetWebUpdateInfo(wus.Beta);
            if (webUpdateCheck >= WebUpdateCheckEnum.Release)
                return GetWebUpdateInfo(wus.Release);

            return null;
        }

        /// <summary>
        /// Starts the web update installation.
        /// </summary>
        /// <param name="localInstallationFile">The local installation file.</param>
        /// <param name="installationProcess">The installation process.</param>
        /// <returns></returns>
        public bool StartWebUpdateInstallation(string localInstallationFile, out Process installationProcess)
        {
            installationProcess = null;
            // A missing file returns false with installationProcess left null.
            if (!File.Exists(localInstallationFile)) return false;

            // The listed programs are killed before the installer starts, except one whose name
            // matches the current process, e.g. when run from HolidayEditor the other three are
            // killed and HolidayEditor keeps running to start the installer.
            string[] processNamesToIgnore = {"HolidayEditor", "TelviLia", "TpDatabaseAssistent", "NorneRex"};
            string currentProcessName = Process.GetCurrentProcess().ProcessName;

            foreach (string process in processNamesToIgnore)
            {
                if (process != currentProcessName)
                {
                    var procs = Process.GetProcessesByName(process);
                    foreach (Process p in procs)
                    {
                        p.Kill();
                    }
                }
            }

            installationProcess = new Process();
            installationProcess.StartInfo.FileName = localInstallationFile;
            // The installer runs with the application's start-up folder as its working directory.
            installationProcess.StartInfo.WorkingDirectory = StartUpPath;

            // The result of Start is returned, and the process object goes back through the out
            // parameter so the caller can watch it.
            return installationProcess.Start();
        }
    }
}
