using System;
using TellaLin.Interfaces.Core;
using System.Net;
using System.Diagnostics;
using PrilaVia.Utils;
using System.ComponentModel;
using TellaLin.Dao.WebUpdate;
using TellaLin.Registry;

namespace TellaLin.Interfaces.WebUpdateService
{
	/// <summary>
	/// Interface for web update handling
	/// </summary>
	public interface IWebUpdateService : ITellaLinService
	{
		/// <summary>
		/// Checks if a web update is available
		/// </summary>
		/// <param name="updateInfo">The update info</param>
		/// <param name="checkRoutine">The webupdatecheck configuration</param>
		bool IsUpdateAvailable(out WebUpdateInfo updateInfo, out WebUpdateCheck checkRoutine);

		/// <summary>
		/// Checks if a web update is available
		/// </summary>
		/// <param name="updateInfo">The update info</param>
		/// <param name="checkRoutine">The webupdatecheck configuration</param>
		/// <param name="errorMsg">An error message, in the case an exception occurs while checking for the update</param>
		bool IsUpdateAvailable(out WebUpdateInfo updateInfo, out WebUpdateCheck checkRoutine, out string errorMsg);

		/// <summary>
		/// Initiates a asynchronous download of the web update file for local installation
		/// </summary>
		/// <param name="updateInfo">Information for the the update</param>
		/// <param name="downloadProgress">Is raised when the progress of the download changes</param>
		/// <param name="downloadCompleted">Is raised when the download has been completed</param>
		/// <param name="cancelDownload">Delegate to call to cancel the download</param>
		/// <returns>The local location of the downloaded file</returns>
		string DownloadWebUpdate(WebUpdateInfo updateInfo,
			DownloadProgressChangedEventHandler downloadProgress,
			AsyncCompletedEventHandler downloadCompleted,
			out PrilaVia.Utils.Action cancelDownload);
		
		/// <summary>
		/// Returns the web update information in a download file at padUrl
		/// </summary>
		/// <param name="padUrl">Url to PAD file</param>
		WebUpdateInfo GetWebUpdateInfo(string padUrl);

		/// <summary>
		/// Returns the web update information for a webupdatecheck routine
		/// </summary>
		/// <param name="webUpdateCheck">The routine to get web update information fro</param>
		WebUpdateInfo GetWebUpdateInfo(WebUpdateCheck webUpdateCheck);

		/// <summary>
		/// Start installation of a local file as web update package
		/// </summary>
		/// <param name="localInstallationFile">Path to the local installation file (MSI)</param>
		/// <param name="process">Returning the started process</param>
		/// <returns>Returns true when the process is started, false otherwise</returns>
		bool StartWebUpdateInstallation(String localInstallationFile, out Process process);
	}
}
