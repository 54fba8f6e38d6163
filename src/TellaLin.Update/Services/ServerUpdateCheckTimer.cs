/*
 * Periodically fetches the available server update for the configured culture and reacts once per
 * new online version, according to UpdateSettings.UpdateBehaviour. It either informs the update
 * mail addresses or, in AutomaticSilent mode with an unchanged major version, downloads the
 * update. The handled online version is stored under the key "ApplicationServer", so later ticks
 * return early until a different version is offered. Service errors and exceptions from the
 * handlers are logged and passed to SendUpdateError. The schedule comes from
 * UpdateSettings.DueTime and Period.
 */
using System;
using System.Linq;
using System.ServiceModel;
using PrilaVia.Utils.IoC;
using TellaLin.Business.Config;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.ModuleService;
using TellaLin.Update.Resources;
using TellaLin.Web.Infrastructure;

namespace TellaLin.Update.Services
{
    public class ServerUpdateCheckTimer : ModuleUpdateTimer
    {
        #region Constructor
        public ServerUpdateCheckTimer(
            AppSettings appSettings, UpdateSettings updateSettings,
            MailingServiceRegistry mailingSettings, Func<bool> serviceHostStarted)
            : base(appSettings, updateSettings, mailingSettings, updateSettings.DueTime, updateSettings.Period, serviceHostStarted)
        {
        }
        #endregion

        #region Timer
        protected override void DoWork(object state)
        {
            if (ServiceHostStarted == false) return;
            try
            {
                IoC.TechLogService.LogMethodInvocation(GetType(), "DoServerUpdateCheck");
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
                // A successful call that returns no update and no error text ends the tick without
                // any action.
                if (success && serverUpdate is not null)
                {
                    using (new CultureContext(AppSettings.CultureInfo))
                    {
                        if (UpdateSettings.GetLastCheckedVersion("ApplicationServer") == serverUpdate.OnlineVersion)
                        {
                            return;
                        }
                        switch (UpdateSettings.UpdateBehaviour)
                        {
                            case UpdateBehaviour.InformAboutAvailableUpdate:
                                IoC.TechLogService.LogInformation(GetType(), $"Inform Server Update : {serverUpdate.Version} -> {serverUpdate.OnlineVersion}");
                                success = SendServerUpdateIsAvailable(serverUpdate, out errorMsg);
                                break;
                            case UpdateBehaviour.DownloadUpdate:
                                {
                                    IoC.TechLogService.LogInformation(GetType(), $"Inform Server Update : {serverUpdate.Version} -> {serverUpdate.OnlineVersion}");
                                    success = SendServerUpdateIsAvailable(serverUpdate, out errorMsg);
                                    break;
                                }

                            case UpdateBehaviour.AutomaticSilent:
                                // Only the part before the first dot is compared. An update from
                                // 4.2.1 to 4.3.0 keeps major 4 and is downloaded, while 4.2.1 to
                                // 5.0.0 changes it and is only announced by mail.
                                if (GetMajorVersion(serverUpdate.Version) != GetMajorVersion(serverUpdate.OnlineVersion))
                                {
                                    IoC.TechLogService.LogInformation(GetType(), $"Inform Server Update : {serverUpdate.Version} -> {serverUpdate.OnlineVersion}");
                                    success = SendServerUpdateIsAvailable(serverUpdate, out errorMsg);
                                }
                                else
                                {
                                    IoC.TechLogService.LogInformation(GetType(), $"Download Server Update: {serverUpdate.Version} -> {serverUpdate.OnlineVersion}");
                                    success = DownloadServerUpdate(serverUpdate, out errorMsg);
                                    // Returning here skips SetLastCheckedVersion, so this version
                                    // stays unrecorded and the download is attempted again on
                                    // later ticks. The install timer, which checks the same key,
                                    // also still treats the version as new.
                                    return;
                                }
                                break;
                            default:
                                // An unknown behaviour lands in the catch below, which logs it and
                                // reports it through SendUpdateError.
                                throw new ArgumentOutOfRangeException();
                        }
                        // The version is recorded whatever the value of success, so a mail that
                        // failed is not sent again for this version.
                        UpdateSettings.SetLastCheckedVersion("ApplicationServer", serverUpdate.OnlineVersion);
                    }
                }
                else if (!string.IsNullOrEmpty(errorMsg))
                {
                    // Turning the service error into an exception routes it through the same
                    // logging and SendUpdateError path.
                    throw new Exception(errorMsg);
                }
            }
            catch (Exception exc)
            {
                IoC.TechLogService.LogException(GetType(), exc);
                SendUpdateError(exc.Message);
            }
        }
        /// <summary>
        /// Mails the update notice only when a customer token exists and at least one update
        /// address is configured; otherwise it returns true with an empty errorMsg. When mail is
        /// sent, the result is that of SecuredWebCall, and any message from the call becomes
        /// errorMsg.
        /// </summary>
        private bool SendServerUpdateIsAvailable(TellaLinServer serverUpdate, out string errorMsg)
        {
            string msg;
            var success = true;
            errorMsg = string.Empty;
            var subject = UpdateCheck.ServerUpdateIsAvailable;
            // The resource format receives Version, OnlineVersion, InformationUri and DownloadUri
            // as arguments 0 to 3.
            var body = string.Format(UpdateCheck.ServerUpdateBody, serverUpdate.Version, serverUpdate.OnlineVersion, serverUpdate.InformationUri, serverUpdate.DownloadUri);
            if (GetMajorVersion(serverUpdate.Version) != GetMajorVersion(serverUpdate.OnlineVersion))
            {
                body += UpdateCheck.ServerUpdateBodyImportant;
            }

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
                        // No user addresses are passed; all recipients come from updateMails.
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
        /// Returns the integer before the first dot, so 12.4.1 gives 12. A non-numeric part makes
        /// int.Parse throw, and DoWork's catch reports it.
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

        #endregion	
    }
}
