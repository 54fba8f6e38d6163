/*
 * Periodically fetches the list of module updates from the module service and, per module, acts on
 * the configured UpdateBehaviour: it mails that an update exists, downloads and then mails, or
 * only downloads so the install timer can act on it. The last online version handled is stored per
 * module key, so each new version is processed once. A failure throws out of the loop, which means
 * the remaining modules wait for the next tick. All errors end in the catch, which logs them and
 * sends an update-error mail.
 */
using System;
using System.Linq;
using System.ServiceModel;
using PrilaVia.Utils.IoC;
using Ninject;
using TellaLin.Core.Services.AuthenticationService;
using TellaLin.Core.Services.MailingService;
using TellaLin.Core.Services.MailingService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.ModuleService;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Update.Resources;
using TellaLin.Web.Infrastructure;
using TellaLin.Business.Config;

namespace TellaLin.Update.Services
{
    public class ModuleUpdateCheckTimer : ModuleUpdateTimer
    {
        /// <summary>
        /// The timing comes from UpdateSettings.DueTime and Period.
        /// </summary>
        public ModuleUpdateCheckTimer(AppSettings appSettings, UpdateSettings updateSettings, MailingServiceRegistry mailingSettings, Func<bool> serviceHostStarted) :
            base(appSettings, updateSettings, mailingSettings, updateSettings.DueTime, updateSettings.Period, serviceHostStarted)
        {
        }

        protected override void DoWork(object state)
        {
            // Ticks that arrive before the service host has started are ignored.
            if (!ServiceHostStarted) return;
            try
            {
                IoC.TechLogService.LogMethodInvocation(GetType(), "DoModuleUpdateCheck");

                var success = false;
                string errorMsg = null;
                var moduleUpdates = default(System.Collections.Generic.List<TellaLinModule>);

                // The update list is requested for the culture name of AppSettings.CultureInfo.
                ModuleService.Invoke(s => success = StaticServiceCallHelper.SecuredWebCall(s as ICommunicationObject, out errorMsg,
                    () => moduleUpdates = s.GetModuleUpdates(AppSettings.CultureInfo.Name)));

                // When the call succeeded but the list is null or empty, nothing happens; the else
                // branch throws only if the call left an error message.
                if (success && moduleUpdates != null && moduleUpdates.Any())
                {
                    // The module loop runs inside a CultureContext for AppSettings.CultureInfo,
                    // which is disposed when the loop ends.
                    using (new CultureContext(AppSettings.CultureInfo))
                    {
                        foreach (var module in moduleUpdates)
                        {
                            var lastCheckedServerVersion = UpdateSettings.GetLastCheckedVersion(module.Key);
                            // A version that was already handled is skipped. E.g. a stored 2.1
                            // with online 2.1 is skipped, while online 2.2 is processed and then
                            // stored as the new value.
                            if (lastCheckedServerVersion == module.OnlineVersion) continue;

                            switch (UpdateSettings.UpdateBehaviour)
                            {
                                case UpdateBehaviour.InformOnly:
                                    IoC.TechLogService.LogInformation(GetType(), "Inform Module " + module.Key + " : " + module.Version + " -> " + module.OnlineVersion);
                                    success = SendModuleUpdateIsAvailable(module, out errorMsg);

                                    break;

                                case UpdateBehaviour.DownloadAndInform:
                                    IoC.TechLogService.LogInformation(GetType(), "Download Module " + module.Key + " : " + module.Version + " -> " + module.OnlineVersion);
                                    // The mail is sent only when the download succeeded; otherwise
                                    // the download's error text reaches the failure branch below.
                                    success = DownloadModuleUpdate(module, out errorMsg);
                                    if (success)
                                    {
                                        success = SendModuleDownloadUpdate(module, out errorMsg);
                                    }

                                    break;

                                // The download result is ignored, and continue skips storing the
                                // version, so the install timer still sees this version as
                                // unhandled.
                                case UpdateBehaviour.DownloadAndInstall:
                                    IoC.TechLogService.LogInformation(GetType(), "Download Module " + module.Key + " : " + module.Version + " -> " + module.OnlineVersion);
                                    DownloadModuleUpdate(module, out errorMsg);
                                    continue;

                                default:
                                    throw new ArgumentOutOfRangeException();
                            }

                            // On failure nothing is stored and the throw stops the remaining
                            // modules, so the same version is tried again on the next tick.
                            if (success)
                            {
                                UpdateSettings.SetLastCheckedVersion(module.Key, module.OnlineVersion);
                            }
                            else
                            {
                                throw new Exception(errorMsg);
                            }
                        }
                    }
                }
                else if (!string.IsNullOrEmpty(errorMsg))
                {
                    throw new Exception(errorMsg);
                }
            }
            catch (Exception ex)
            {
                IoC.TechLogService.LogException(GetType(), ex);
                // After logging, the exception message is also sent as an update-error mail.
                SendUpdateError(ex.Message);
            }
        }

        /// <summary>
        /// Returns true with an empty errorMsg when there is no customer token or no update mail
        /// address, since no mail is attempted in that case. Otherwise the result is
        /// SecuredWebCall's, and its message is copied only when it is non-empty.
        /// </summary>
        protected bool SendModuleUpdateIsAvailable(TellaLinModule module, out string errorMsg)
        {
            string msg;
            var success = true;

            errorMsg = string.Empty;

            var subject = string.Format(UpdateCheck.ModuleUpdateIsAvailable, module.Name);
            var body = string.Format(UpdateCheck.ModuleUpdateBody, module.Name, module.Version, module.OnlineVersion, module.InformationUri);

            var customerToken = IoC.Kernel.Get<TpUpdateProviderServiceLocator>().CustomerToken;
            var updateMails = GetUpdateMailAdresses();
            if (!string.IsNullOrEmpty(customerToken) && updateMails.Any())
            {
                var authentication = CreateTechnicalUser(customerToken);
                msg = null;

                MailingService.Invoke(s => success = StaticServiceCallHelper.SecuredWebCall(s as ICommunicationObject, out msg, () => s.SendMail(authentication, subject, body, new System.Collections.Generic.List<UserMailAddressDto>(), updateMails)));
                if (!string.IsNullOrEmpty(msg))
                {
                    errorMsg = msg;
                }
            }

            return success;
        }

        /// <summary>
        /// Uses the same flow as SendModuleUpdateIsAvailable, but with the texts for a module that
        /// has been downloaded.
        /// </summary>
        protected bool SendModuleDownloadUpdate(TellaLinModule module, out string errorMsg)
        {
            string msg;
            var success = true;

            errorMsg = string.Empty;

            var subject = string.Format(UpdateCheck.ModuleDownloaded, module.Name);
            var body = string.Format(UpdateCheck.ModuleDownloadedBody, module.Name, module.Version, module.OnlineVersion, module.InformationUri);

            var customerToken = IoC.Kernel.Get<TpUpdateProviderServiceLocator>().CustomerToken;
            var updateMails = GetUpdateMailAdresses();
            if (!string.IsNullOrEmpty(customerToken) && updateMails.Any())
            {
                var authentication = CreateTechnicalUser(customerToken);
                msg = null;

                MailingService.Invoke(s => success = StaticServiceCallHelper.SecuredWebCall(s as ICommunicationObject, out msg, () => s.SendMail(authentication, subject, body, new System.Collections.Generic.List<UserMailAddressDto>(), updateMails)));
                if (!string.IsNullOrEmpty(msg))
                {
                    errorMsg = msg;
                }
            }

            return success;
        }
    }
}
