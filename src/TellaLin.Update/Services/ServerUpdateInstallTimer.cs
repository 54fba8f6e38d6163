/*
 * Runs on its own schedule from UpdateSettings.DueServerUpdateTime and Period, fetching the
 * available server update. It installs the update only in AutomaticSilent mode, only when the
 * major version is unchanged, and only when today is UpdateSettings.UpdateDay. The install path
 * downloads the package, schedules a quiet msiexec run, sets UpdateSettings.Action to
 * "InstallServer" and mails that the server was installed, in that order. Other behaviours and
 * major-version changes do nothing here. Each failing step throws and stops the later steps, and
 * the exception is logged and passed to SendUpdateError.
 */
using System;
using System.Linq;
using System.ServiceModel;
using PrilaVia.Utils.IoC;
using TellaLin.Business.Config;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.ModuleService;
using TellaLin.Web.Infrastructure;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using TellaLin.Update.Resources;

namespace TellaLin.Update.Services
{
    public class ServerUpdateInstallTimer : ModuleUpdateTimer
    {
        #region Constructor
        public ServerUpdateInstallTimer(
            AppSettings appSettings, UpdateSettings updateSettings,
            MailingServiceRegistry mailingSettings, Func<bool> serviceHostStarted)
            : base(appSettings, updateSettings, mailingSettings, updateSettings.DueServerUpdateTime, updateSettings.Period, serviceHostStarted)
        {
        }
        #endregion

        #region Timer
        protected override void DoWork(object state)
        {
            if (ServiceHostStarted == false)
                return;
            // Ticks of System.Threading.Timer can overlap when a run outlasts the period. Holding
            // InProgressLock over the whole run serializes this work with any other code that
            // locks the same object.
            lock (InProgressLock)
            {
                try
                {
                    IoC.TechLogService.LogMethodInvocation(GetType(), "DoServerUpdateInstallTimer");
                    var success = false;
                    string errorMsg = null;
                    TellaLinServer serverUpdate = null;
                    ModuleService.Invoke(s =>
                    {
                        success = (s as ICommunicationObject).SecuredWebCall(out errorMsg, () =>
                        {
                            serverUpdate = s.GetServerUpdate(AppSettings.CultureInfo.Name);
                        });
                    });
                    if (success && serverUpdate is not null)
                    {
                        using (new CultureContext(AppSettings.CultureInfo))
                        {
                            // This uses the same "ApplicationServer" key as the check timer, so a
                            // version already recorded there is not installed here.
                            if (UpdateSettings.GetLastCheckedVersion("ApplicationServer") == serverUpdate.OnlineVersion)
                            {
                                return;
                            }
                            switch (UpdateSettings.UpdateBehaviour)
                            {
                                case UpdateBehaviour.InformAboutAvailableUpdate:
                                case UpdateBehaviour.DownloadUpdate:
                                    break;
                                case UpdateBehaviour.AutomaticSilent:
                                    if (GetMajorVersion(serverUpdate.Version) != GetMajorVersion(serverUpdate.OnlineVersion))
                                    {
                                        // A major version change jumps to the empty
                                        // InformAboutAvailableUpdate case, so nothing is
                                        // installed; for example, 4.9.0 to 5.0.0 is skipped here.
                                        goto case UpdateBehaviour.InformAboutAvailableUpdate;
                                    }
                                    // Installation runs only when UpdateDay equals DateTime.Today.
                                    // On any other day the tick ends after logging the planned
                                    // date.
                                    if (UpdateSettings.UpdateDay != DateTime.Today)
                                    {
                                        IoC.TechLogService.LogMethodInvocation(GetType(), string.Format("No Install today. Next install at {0}", UpdateSettings.UpdateDay));
                                        return;
                                    }
                                    IoC.TechLogService.LogInformation(GetType(), $"Install Server Update: {serverUpdate.Version} -> {serverUpdate.OnlineVersion}");
                                    success = DownloadServerUpdate(serverUpdate, out errorMsg);
                                    if (!success)
                                        throw new Exception(errorMsg);
                                    // InstallServer only schedules msiexec, so success here means
                                    // the process was prepared, not that the installation
                                    // finished.
                                    success = InstallServer(serverUpdate, out errorMsg);
                                    if (!success)
                                        throw new Exception(errorMsg);
                                    // Action is set before the mail is sent, so it stays set even
                                    // when the mail fails.
                                    UpdateSettings.Action = "InstallServer";
                                    success = SendServerInstallUpdate(serverUpdate, out errorMsg);
                                    if (!success)
                                        throw new Exception(errorMsg);
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException();
                            }
                        }
                    }
                    else if (!string.IsNullOrEmpty(errorMsg))
                    {
                        throw new Exception(errorMsg);
                    }
                }
                catch (Exception exc)
                {
                    IoC.TechLogService.LogException(GetType(), exc);
                    SendUpdateError(exc.Message);
                }
            }
        }
        /// <summary>
        /// Follows the same sending rules as the notification: mail goes out only with a customer
        /// token and at least one update address, otherwise the method returns true with an empty
        /// errorMsg. The body receives Version, OnlineVersion and InformationUri as arguments 0 to
        /// 2.
        /// </summary>
        private bool SendServerInstallUpdate(TellaLinServer serverUpdate, out string errorMsg)
        {
            string msg;
            var success = true;
            errorMsg = string.Empty;
            var subject = UpdateCheck.ServerInstalled;
            var body = string.Format(UpdateCheck.ServerInstalledBody, serverUpdate.Version, serverUpdate.OnlineVersion, serverUpdate.InformationUri);

            var customerToken = IoC.Kernel.Get<TpUpdateProviderServiceLocator>().CustomerToken;
            var updateMails = GetUpdateMailAdresses();
            if (!string.IsNullOrEmpty(customerToken) && updateMails.Any())
            {
                var authentication = CreateTechnicalUser(customerToken);
                msg = null;
                MailingService.Invoke(s =>
                {
                    success = (s as ICommunicationObject).SecuredWebCall(out msg, () =>
                    {
                        s.SendMail(authentication, subject, body, new System.Collections.Generic.List<Core.Services.MailingService.Dto.UserMailAddressDto>(), updateMails);
                    });
                });
                if (!string.IsNullOrEmpty(msg))
                {
                    errorMsg = msg;
                }
            }
            return success;
        }
        /// <summary>
        /// Returns the integer before the first dot, for example 12 for 12.4.1. Non-numeric text
        /// makes int.Parse throw, and DoWork's catch handles it.
        /// </summary>
        private int GetMajorVersion(string version)
        {
            var v = version.Split('.');
            if (v.Length < 1)
            {
                return 0;
            }
            return int.Parse(v[0]);
        }
        /// <summary>
        /// Expects the package in AppSettings.DownloadFolder under the last segment of DownloadUri,
        /// for example setup.msi for a URI ending in /files/setup.msi. It runs msiexec /i on that
        /// file with /quiet /qn, without a shell and without a window.
        /// </summary>
        private bool InstallServer(TellaLinServer serverUpdate, out string errorMsg)
        {
            var success = true;
            errorMsg = string.Empty;
            try
            {
                var fileName = Path.GetFileName(serverUpdate.DownloadUri);
                if (string.IsNullOrEmpty(fileName))
                {
                    // A DownloadUri that ends in a separator yields an empty file name and fails
                    // here.
                    throw new Exception($"The installation file name is null or empty");
                }
                var msiPath = Path.Combine(AppSettings.DownloadFolder, fileName);
                var process = new Process
                {
                    StartInfo = new ProcessStartInfo("msiexec", $"/i \"{msiPath}\" /quiet /qn")
                    {
                        UseShellExecute = false,
                        CreateNoWindow = true
                    },
                    EnableRaisingEvents = false
                };
                // The process starts on a continuation after 10 seconds, so this method returns
                // first and DoWork goes on to set Action and send the mail. An exception from
                // Start arises on that task and is not caught by this try.
                Task.Delay(TimeSpan.FromSeconds(10)).ContinueWith(_ =>
                {
                    process.Start();
                });
            }
            catch (Exception exc)
            {
                // Only errors raised while building the path or the process reach this catch; they
                // become errorMsg with a false result.
                errorMsg = exc.Message;
                success = false;
            }
            return success;
        }

        #endregion		
    }
}
