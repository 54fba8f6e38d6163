using System.ComponentModel;
using TellaLin.Dao.WebUpdate;
using TellaLin.Facade.Factory;
using TellaLin.Interfaces;
using TellaLin.Interfaces.Core;
using TellaLin.Interfaces.WebUpdateService;
using System.Net;
using System.Xml.XPath;
using System.Configuration;
using System.Diagnostics;
using TellaLin.Registry;
using System.IO;
using System;

namespace TellaLin.Business.Client
{
    public class WebUpdateService : ClientServiceBase, IWebUpdateService, ITellaLinService
    {
        /// <summary>
        /// Determines whether [is update available] [the specified update info].
        /// </summary>
        /// <param name="updateInfo">The update info.</param>
        /// <param name="checkRoutine">The check routine.</param>
        /// <returns></returns>
        public bool IsUpdateAvailable(out WebUpdateInfo updateInfo, out WebUpdateCheck checkRoutine)
        {
            checkRoutine = WebUpdateCheck.None;
            updateInfo = null;
            var regObj = new RegWebUpdate();

            TechLogService.LogMethodInvocation(GetType(), "CheckForNewerVersion");

            var wus = ConfigurationManager.GetSection("uipWebUpdate") as WebUpdateSection;
            if (wus == null)
            {
                TechLogService.LogInformation(GetType(), "No WebUpdate Section found in configuration file");
                return false;
            }

            var localVersion = GetType().Assembly.GetName().Version;

            regObj.LastWebUpdateCheck = DateTime.Today;
            regObj.Save();

            if (regObj.WebUpdateCheck >= WebUpdateCheck.Nightly)
            {
                checkRoutine = WebUpdateCheck.Nightly;
                updateInfo = GetWebUpdateInfo(wus.Nightly);
                if (updateInfo != null && updateInfo.CompareTo(localVersion) > 0)
                    return true;
            }

            if (regObj.WebUpdateCheck >= WebUpdateCheck.Beta)
            {
                checkRoutine = WebUpdateCheck.Beta;
                updateInfo = GetWebUpdateInfo(wus.Beta);
                if (updateInfo != null && updateInfo.CompareTo(localVersion) > 0)
                    return true;
            }

            if (regObj.WebUpdateCheck >= WebUpdateCheck.Release)
            {
                checkRoutine = WebUpdateCheck.Release;
                updateInfo = GetWebUpdateInfo(wus.Release);
                if (updateInfo != null && updateInfo.CompareTo(localVersion) > 0)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether [is update available] [the specified update info].
        /// </summary>
        /// <param name="updateInfo">The update info.</param>
        /// <param name="checkRoutine">The check routine.</param>
        /// <param name="errorMsg">The error MSG.</param>
        /// <returns></returns>
        public bool IsUpdateAvailable(out WebUpdateInfo updateInfo, out WebUpdateCheck checkRoutine, out string errorMsg)
        {
            try
            {
                errorMsg = string.Empty;
                return IsUpdateAvailable(out updateInfo, out checkRoutine);
            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
                TechLogService.LogException(GetType(), ex);
            }

            checkRoutine = WebUpdateCheck.None;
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
        public string DownloadWebUpdate(WebUpdateInfo updateInfo, DownloadProgressChangedEventHandler downloadProgress, AsyncCompletedEventHandler downloadCompleted, out PrilaVia.Utils.Action cancelDownload)
        {
            TechLogService.LogMethodInvocation(GetType(), "DownloadWebUpdate", updateInfo.DownloadUrl);

            IsNotNull(updateInfo, "The updateInfo object is null");
            var temppath = Path.Combine(Path.GetTempPath(), Path.GetFileName(updateInfo.DownloadUrl));

            var regObj = new RegWebUpdate();

            var wc = new WebClient();
            wc.Credentials = regObj.Credentials;
            wc.Proxy = regObj.Proxy;
            wc.Headers.Add("user-agent", UserAgent);
            wc.DownloadProgressChanged += downloadProgress;
            wc.DownloadFileCompleted += downloadCompleted;
            wc.DownloadFileAsync(new Uri(updateInfo.DownloadUrl), temppath);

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
            TechLogService.LogMethodInvocation(GetType(), "GetWebUpdateInfo", padUrl);
            IsNotEmpty(padUrl, "No url for the pad file specified");

            var regObj = new RegWebUpdate();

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

                        return new WebUpdateInfo(n1.Current.Value, n2.Current.Value, n3.Current.Value, n4.Current.Value);
                    }
                }
                catch (WebException ex)
                {
                    var res = ex.Response as HttpWebResponse;

                    if (res != null && res.StatusCode == HttpStatusCode.NotFound)
                    {
                        TechLogService.LogWarning(GetType(), string.Format("Not found: {0}", padUrl));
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
        public WebUpdateInfo GetWebUpdateInfo(WebUpdateCheck webUpdateCheck)
        {
            var wus = ConfigurationManager.GetSection("uipWebUpdate") as WebUpdateSection;
            if (wus == null)
            {
                TechLogService.LogInformation(GetType(), "No WebUpdate Section found in configuration file");
                return null;
            }

            TechLogService.LogMethodInvocation(GetType(), "GetWebUpdateInfo", webUpdateCheck);
            if (webUpdateCheck >= WebUpdateCheck.Nightly)
                return GetWebUpdateInfo(wus.Nightly);
            if (webUpdateCheck >= WebUpdateCheck.Beta)
                return GetWebUpdateInfo(wus.Beta);
            if (webUpdateCheck >= WebUpdateCheck.Release)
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
            if (!File.Exists(localInstallationFile)) return false;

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
            installationProcess.StartInfo.WorkingDirectory = StartUpPath;

            return installationProcess.Start();
        }
    }
}
