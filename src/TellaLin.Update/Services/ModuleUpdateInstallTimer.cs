/*
 * Periodically fetches the module update list and, under DownloadAndInstall and only on the
 * configured UpdateDay, downloads, uninstalls and reinstalls each changed module, then mails that
 * it was installed. For the other behaviours it just records the version as handled. After the
 * module loop it always asks the module service whether a database update is pending, optionally
 * backs up first, and mails when updates ran. Finally a pending "InstallServer" action is cleared.
 * A blocking lock on InProgressLock serialises whole runs, and any exception is logged and sent as
 * an update-error mail.
 */
using System;
using System.Linq;
using System.ServiceModel;
using PrilaVia.Utils.IoC;
using Ninject;
using TellaLin.Core.Services.AuthenticationService;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.MailingService;
using TellaLin.Core.Services.MailingService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.ModuleService;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Update.Resources;
using TellaLin.Web.Infrastructure;
using TellaLin.Business.Config;

namespace TellaLin.Update.Services
{
    using System.IO;

    public class ModuleUpdateInstallTimer : ModuleUpdateTimer
    {
        /// <summary>
        /// The first run uses DueModuleUpdateTime and repeats every Period.
        /// </summary>
        public ModuleUpdateInstallTimer(AppSettings appSettings, UpdateSettings updateSettings, MailingServiceRegistry mailingSettings, Func<bool> serviceHostStarted) :
            base(appSettings, updateSettings, mailingSettings, updateSettings.DueModuleUpdateTime, updateSettings.Period, serviceHostStarted)
        {
        }

        protected override void DoWork(object state)
        {
            if (!ServiceHostStarted) return;
            // This is a blocking lock, so an overlapping tick waits for the running one instead of
            // being dropped.
            lock (InProgressLock)
            {
                try
                {
                    IoC.TechLogService.LogMethodInvocation(GetType(), "DoModuleUpdateInstallTimer");

                    var success = false;
                    string errorMsg = null;
                    var moduleUpdates = default(System.Collections.Generic.List<TellaLinModule>);

                    ModuleService.Invoke(s => success = StaticServiceCallHelper.SecuredWebCall(s as ICommunicationObject, out errorMsg,
                        () => moduleUpdates = s.GetModuleUpdates(AppSettings.CultureInfo.Name)));

                    // As in the check timer, only a failed call that leaves an error message
                    // throws here.
                    if (success && moduleUpdates != null && moduleUpdates.Any())
                    {
                        using (new CultureContext(AppSettings.CultureInfo))
                        {
                            foreach (var module in moduleUpdates)
                            {
                                var lastCheckedServerVersion = UpdateSettings.GetLastCheckedVersion(module.Key);
                                // The check timer never stores the version under
                                // DownloadAndInstall, so a downloaded version still reaches this
                                // point.
                                if (lastCheckedServerVersion == module.OnlineVersion) continue;

                                switch (UpdateSettings.UpdateBehaviour)
                                {
                                    case UpdateBehaviour.DownloadAndInstall:
                                        {
                                            // DateTime equality compares the full value and Today
                                            // has no time part, so UpdateDay matches only when its
                                            // time is midnight. The return ends the whole run,
                                            // skipping the remaining modules, the database steps
                                            // and the Action reset.
                                            if (UpdateSettings.UpdateDay != DateTime.Today)
                                            {
                                                IoC.TechLogService.LogMethodInvocation(GetType(), string.Format("No Install today. Next install at {0}", UpdateSettings.UpdateDay));
                                                return;
                                            }

                                            IoC.TechLogService.LogInformation(GetType(), "Install Module " + module.Key + " : " + module.Version + " -> " + module.OnlineVersion);
                                            // Each step runs only when the previous one succeeded,
                                            // so errorMsg holds the first failure's message.
                                            success = DownloadModuleUpdate(module, out errorMsg);
                                            if (success) success = UninstallModule(module, out errorMsg);
                                            if (success) success = InstallModule(module, out errorMsg);
                                            // With success false, the shared branch below throws
                                            // errorMsg.
                                            if (!success) goto case UpdateBehaviour.InformOnly;
                                            // The version is stored before the mail, so a failed
                                            // mail still throws but the module is not reinstalled
                                            // on the next tick.
                                            UpdateSettings.SetLastCheckedVersion(module.Key, module.OnlineVersion);
                                            success = SendModuleInstallUpdate(module, out errorMsg);
                                            goto case UpdateBehaviour.InformOnly;
                                        }

                                    case UpdateBehaviour.InformOnly:
                                    case UpdateBehaviour.DownloadAndInform:
                                        {
                                            // For InformOnly and DownloadAndInform, success is
                                            // still true from the update-list call, because an
                                            // earlier failure would already have thrown. So the
                                            // version is simply recorded as handled.
                                            if (success)
                                            {
                                                UpdateSettings.SetLastCheckedVersion(module.Key, module.OnlineVersion);
                                            }
                                            else
                                            {
                                                throw new Exception(errorMsg);
                                            }

                                            break;
                                        }

                                    default: throw new ArgumentOutOfRangeException();
                                }
                            }
                        }
                    }
                    else if (!string.IsNullOrEmpty(errorMsg))
                    {
                        throw new Exception(errorMsg);
                    }

                    // These database steps run on every completed tick, even when there were no
                    // module updates; their helpers throw FaultException on a service fault.
                    if (IsUpdateAvailable())
                    {
                        if (UpdateSettings.ForceDatabaseBackup)
                        {
                            BackupTellaLinDatabase();
                        }

                        // The mail goes out only when UpdateDatabase reports that updates actually
                        // ran.
                        if (UpdateTellaLinDatabase())
                        {
                            if (!SendModuleDatabaseUpdate(out errorMsg))
                            {
                                throw new Exception(errorMsg);
                            }
                        }
                    }

                    // Reached only when nothing threw and there was no early return, so a failed
                    // run leaves "InstallServer" in place.
                    if (UpdateSettings.Action == "InstallServer")
                    {
                        UpdateSettings.Action = string.Empty;
                    }
                }
                catch (Exception ex)
                {
                    IoC.TechLogService.LogException(GetType(), ex);
                    SendUpdateError(ex.Message);
                }
            }
        }

        /// <summary>
        /// Skips sending and returns true when the token or the mail addresses are missing.
        /// Otherwise it returns the result of the SecuredWebCall and copies a non-empty message
        /// into errorMsg.
        /// </summary>
        private bool SendModuleInstallUpdate(TellaLinModule module, out string errorMsg)
        {
            string msg;
            var success = true;

            errorMsg = string.Empty;

            var subject = string.Format(UpdateCheck.ModuleInstalled, module.Name);
            var body = string.Format(UpdateCheck.ModuleInstalledBody, module.Name, module.Version, module.OnlineVersion, module.InformationUri);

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
        /// Uses the same mail flow with fixed database texts, since no module is involved.
        /// </summary>
        private bool SendModuleDatabaseUpdate(out string errorMsg)
        {
            string msg;
            var success = true;

            errorMsg = string.Empty;

            var subject = UpdateCheck.ModuleDatabase;
            var body = UpdateCheck.ModuleDatabaseBody;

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
        /// A timeout of MaxInstallationTime throws, and the catch turns that exception, or any
        /// other, into false plus the exception message.
        /// </summary>
        private bool UninstallModule(TellaLinModule module, out string errorMsg)
        {
            var success = true;
            try
            {
                errorMsg = string.Empty;

                var installService = new InstallationService(IoC.TechLogService);
                var uninstallTask = installService.StartUninstall(module.ProductCode, null);
                if (!uninstallTask.Wait(UpdateSettings.MaxInstallationTime))
                {
                    throw new ApplicationException(
                        string.Format(UpdateCheck.UninstallTimedOut, module.Name, UpdateSettings.MaxInstallationTime.TotalMinutes));
                }
            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
                success = false;
            }

            return success;
        }

        private bool InstallModule(TellaLinModule module, out string errorMsg)
        {
            var success = true;
            try
            {
                // The file name is taken from the end of DownloadUrl and looked up in
                // DownloadFolder, where the download step is expected to have put it.
                var fileName = Path.GetFileName(module.DownloadUrl);
                if (string.IsNullOrEmpty(fileName))
                {
                    throw new Exception("The installation file name is null or empty");
                }

                var msiPath = Path.Combine(AppSettings.DownloadFolder, fileName);
                var cfg = IoC.Kernel.Get<TpUpdateProviderServiceLocator>().FirstConfiguration;
                // A missing configuration throws with an empty message, so the caller ends up
                // throwing an exception whose text is empty.
                if (cfg == null)
                {
                    throw new TellaLin.Core.Wcf.Client.Mandant.MandantNotFoundException(string.Empty);
                }

                //  Use client download url, if there is something configured there
                var baseUrl = string.IsNullOrEmpty(AppSettings.ClientDownloadUrl) ? cfg.ApplicationBaseUrl : AppSettings.ClientDownloadUrl;

                // The placeholders in SetupParameter are replaced: the clients path is a sibling
                // "Clients" folder next to ModuleFolder, and the server URL has trailing slashes
                // and spaces removed.
                var parameter = module.SetupParameter;
                parameter = parameter.Replace("@MODULE_PATH@", AppSettings.ModuleFolder);
                parameter = parameter.Replace("@CLIENTS_PATH@", Path.Combine(Directory.GetParent(AppSettings.ModuleFolder).FullName, "Clients"));
                parameter = parameter.Replace("@SERVER_URL@", baseUrl.TrimEnd('/', ' '));
                parameter = parameter.Replace("@LOG_PATH@", AppSettings.LogsFolder);

                errorMsg = string.Empty;
                var installService = new InstallationService(IoC.TechLogService);
                var installTask = installService.StartInstall(msiPath, parameter, null);
                // As with uninstall, a run longer than MaxInstallationTime becomes false with the
                // InstallTimedOut text.
                if (!installTask.Wait(UpdateSettings.MaxInstallationTime))
                {
                    throw new ApplicationException(
                        string.Format(UpdateCheck.InstallTimedOut, module.Name, UpdateSettings.MaxInstallationTime.TotalMinutes));
                }
            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Call IsDatabaseUpdateAvailable from website
        /// </summary>
        private bool IsUpdateAvailable()
        {
            // This call does not go through SecuredWebCall; a returned fault becomes a
            // FaultException, which DoWork's catch logs and mails.
            var customerToken = IoC.Kernel.Get<TpUpdateProviderServiceLocator>().CustomerToken;
            var authentication = CreateTechnicalUser(customerToken);
            TpFault fault = null;
            var isUpdateAvailable = false;
            ModuleService.Invoke(service =>
            {
                isUpdateAvailable = service.IsDatabaseUpdateAvailable(out fault, authentication);
            });

            if (fault != null) throw new FaultException(fault.Message);

            return isUpdateAvailable;
        }

        /// <summary>
        /// Call UpdateTellaLinDatabase from website
        /// </summary>
        private bool UpdateTellaLinDatabase()
        {
            var customerToken = IoC.Kernel.Get<TpUpdateProviderServiceLocator>().CustomerToken;
            var authentication = CreateTechnicalUser(customerToken);
            TpFault fault = null;
            var didRunUpdates = false;
            ModuleService.Invoke(service =>
            {
                // The fault is the return value here and the run flag comes back as the out
                // parameter, the reverse of IsDatabaseUpdateAvailable.
                fault = service.UpdateDatabase(out didRunUpdates, authentication);
            });

            if (fault != null) throw new FaultException(fault.Message);

            return didRunUpdates;
        }

        /// <summary>
        /// Call BackupTellaLinDatabase from website
        /// </summary>
        private void BackupTellaLinDatabase()
        {
            // Called before UpdateTellaLinDatabase when ForceDatabaseBackup is set; a fault throws
            // and so stops the database update.
            var customerToken = IoC.Kernel.Get<TpUpdateProviderServiceLocator>().CustomerToken;
            var authentication = CreateTechnicalUser(customerToken);
            TpFault fault = null;
            ModuleService.Invoke(service =>
            {
                fault = service.BackupDatabase(authentication);
            });

            if (fault != null) throw new FaultException(fault.Message);
        }
    }
}
