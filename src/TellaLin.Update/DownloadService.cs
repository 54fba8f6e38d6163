/*
 * Downloads a file from a URL to a local path with WebClient, through the configured proxy when
 * AppSettings enables one, and optionally writes the outcome to a status file.
 * DownloadFileWithException logs and rethrows failures, while DownloadFile calls it and discards
 * any exception. That leaves the status file and the log as the only record of a failure.
 */
namespace TellaLin.Update
{
    using System;
    using System.IO;
    using System.Net;
    using System.ServiceModel;
    using PrilaVia.Utils.Logging;
    using PrilaVia.Utils.IoC;

    /// <summary>
    /// One instance serves every call, so the two injected fields are shared across requests.
    /// </summary>
    [ServiceBehavior (InstanceContextMode = InstanceContextMode.Single)]
    public class DownloadService : IDownloadService
    {
        private readonly ITechLogService techLogService;
        private readonly AppSettings appSettings;

        public DownloadService(ITechLogService techLogService, AppSettings appSettings)
        {
            this.techLogService = techLogService;
            this.appSettings = appSettings;
        }

        public void DownloadFileWithException(string downloadUrl, string targetFile, string statusFile = null)
        {
            techLogService.LogMethodInvocation (GetType (), nameof (this.DownloadFile), downloadUrl, targetFile);
            // An existing target larger than 2048 bytes counts as already downloaded and still
            // reports success; a file of 2048 bytes or less is fetched again and overwritten.
            if (File.Exists (targetFile) && new FileInfo(targetFile).Length > 2048)
            {
                if (!string.IsNullOrEmpty (statusFile))
                {
                    File.WriteAllText (statusFile, "download-success");
                }
                return;
            }
            try
            {
                WebClient wc = new WebClient ();
                if (this.appSettings.UseProxy)
                {
                    wc.Proxy = this.appSettings.GetWebProxy ();
                }
                // A malformed URL makes new Uri throw here, which the catch below records like any
                // download error.
                wc.DownloadFile (new Uri (downloadUrl), targetFile);
                if (!string.IsNullOrEmpty (statusFile))
                {
                    File.WriteAllText (statusFile, "download-success");
                }
            }
            catch (Exception ex)
            {
                if (!string.IsNullOrEmpty (statusFile))
                {
                    // The status text is "Error:" followed by the exception message, for example
                    // "Error:Invalid URI".
                    File.WriteAllText (statusFile, "Error:" +ex.Message);
                }
                techLogService.LogException (GetType (), ex);
                // A bare throw keeps the original stack trace for callers.
                throw;
            }
        }

        public void DownloadFile(string downloadUrl, string targetFile, string statusFile)
        {
            try
            {
                // Any exception is swallowed here; with a null or empty statusFile the caller gets
                // no sign that the download failed.
                this.DownloadFileWithException (downloadUrl, targetFile, statusFile);
            }
            catch
            {
                // ignored
            }
        }
    }
}
