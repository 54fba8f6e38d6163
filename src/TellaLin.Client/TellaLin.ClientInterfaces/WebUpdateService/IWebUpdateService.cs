/*
 * Declares web update handling: checking for an update, fetching update info, downloading with
 * progress and completion handlers, starting the installation, and loading and saving update
 * settings.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using TellaLin.UIDataModel.WebUpdate;
using TellaLin.ClientInterfaces.Core;

namespace TellaLin.ClientInterfaces.WebUpdateService
{
    public interface IWebUpdateService : ITellaLinService
    {
        bool IsUpdateAvailable(out WebUpdateInfo updateInfo
            , out WebUpdateCheckEnum checkEnumRoutine);

        /// <summary>
        /// This overload adds an out error message to the check result.
        /// </summary>
        bool IsUpdateAvailable(out WebUpdateInfo updateInfo
            , out WebUpdateCheckEnum checkEnumRoutine
            , out string errorMsg);

        /// <summary>
        /// Besides the returned string, it gives back an Action through an out parameter, which the
        /// caller invokes to cancel the download.
        /// </summary>
        string DownloadWebUpdate(WebUpdateInfo updateInfo
            , DownloadProgressChangedEventHandler downloadProgress
            , AsyncCompletedEventHandler downloadCompleted
            , out Action cancelDownload);

        WebUpdateInfo GetWebUpdateInfo(string padUrl);

        WebUpdateInfo GetWebUpdateInfo(WebUpdateCheckEnum webUpdateCheckEnum);

        /// <summary>
        /// Reports success as a bool and returns a Process through an out parameter.
        /// </summary>
        bool StartWebUpdateInstallation(string localInstallationFile
            , out Process process);

        IRegWebUpdate LoadWebUpdateSettings();

        void SaveWebUpdateSettings(IRegWebUpdate webUpdate);
    }
}
