/*
 * Serves as the base for periodic update timers built on ServiceTimerBase, adding helpers that
 * download module or server installation files into the configured download folder and mail an
 * error report. The download helpers catch any exception and report it through a false result and
 * an error message, which can then be passed to SendUpdateError. InProgressLock is one static
 * object shared by every derived timer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using PrilaVia.Utils.IoC;
using TellaLin.Business.Config;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.MailingService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.AuthenticationService;
using TellaLin.Core.Wcf.Client.MailingService;
using TellaLin.Core.Wcf.Client.ModuleService;
using TellaLin.Enums.Mails;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Update.Resources;
using TellaLin.Web.Infrastructure;

namespace TellaLin.Update.Services
{
  public abstract class ModuleUpdateTimer : ServiceTimerBase
  {
    protected ModuleUpdateTimer(AppSettings appSettings, UpdateSettings updateSettings, MailingServiceRegistry mailingSettings, TimeSpan dueTime, TimeSpan period, Func<bool> serviceHostStarted)
      : base(appSettings, dueTime, period, serviceHostStarted)
    {
      UpdateSettings = updateSettings;
      MailingSettings = mailingSettings;
    }

    protected UpdateSettings UpdateSettings { get; }
    protected MailingServiceRegistry MailingSettings { get; }

    protected List<PlainMailAddressDto> GetUpdateMailAdresses()
    {
      // Recipients come from UpdateEmailAddress, or from the SMTP administrator mail when that is
      // null or empty. The string is split on semicolons and commas and empty entries are dropped,
      // so "a@x;;b@x" yields two primary addresses.
      var mails = (!String.IsNullOrEmpty(AppSettings.UpdateEmailAddress) ? AppSettings.UpdateEmailAddress : MailingSettings.SmtpAdministratorMail).Split(';', ',').Select(mail => new PlainMailAddressDto
      {
        MailAddress = mail,
        MailAddressType = MailAddressType.PrimaryAddress
      }).Where(mail => !String.IsNullOrEmpty(mail.MailAddress)).ToList();

      return mails;
    }

    protected void SendUpdateError(String errorMsg)
    {
      var subject = UpdateCheck.ModuleUpdateError;
      var body = String.Format(UpdateCheck.ModuleUpdateErrorBody, errorMsg);
      var customerToken = IoC.Kernel.Get<TpUpdateProviderServiceLocator>().CustomerToken;
      var updateMails = GetUpdateMailAdresses();
      // Mail goes out only when a customer token exists and at least one recipient remains;
      // otherwise the error report is not sent.
      if (!String.IsNullOrEmpty(customerToken) && updateMails.Any())
      {
        var authentication = CreateTechnicalUser(customerToken);
        String msg;
        // The technical user built from the customer token authenticates the call, the
        // user-address list is empty, and every recipient is passed as a plain address.
        MailingService(s => StaticServiceCallHelper.SecuredWebCall(s as ICommunicationObject, out msg,
          () => s.SendMail(authentication, subject, body, new List<UserMailAddressDto>(), updateMails)));
      }
    }

    /// <summary>
    /// The target name is the last segment of the URL, so ".../pkg/Mod.zip" is saved as Mod.zip in
    /// DownloadFolder, while a URL ending in a slash gives an empty name and fails. Success returns
    /// true with an empty errorMsg; any failure returns false with the exception message.
    /// </summary>
    protected bool DownloadModuleUpdate(TellaLinModule module, out String errorMsg)
    {
      var result = true;
      try
      {
        errorMsg = String.Empty;
        String downloadUri = module.DownloadUrl;
        var fileName = Path.GetFileName(downloadUri);
        if (String.IsNullOrEmpty(fileName))
        {
          throw new Exception("The installation file name is null or empty");
        }

        var destinationFile = Path.Combine(AppSettings.DownloadFolder, fileName);
        var downloadService = new DownloadService(IoC.TechLogService, AppSettings);
        downloadService.DownloadFileWithException(downloadUri, destinationFile);
      }
      catch (Exception ex)
      {
        errorMsg = ex.Message;
        result = false;
      }
      return result;
    }

    /// <summary>
    /// Takes the same steps as DownloadModuleUpdate, but reads the server's DownloadUri.
    /// </summary>
    protected bool DownloadServerUpdate(TellaLinServer serverUpdate, out String errorMsg)
    {
      var result = true;
      try
      {
        errorMsg = String.Empty;
        String downloadUri = serverUpdate.DownloadUri;
        var fileName = Path.GetFileName(downloadUri);
        if (String.IsNullOrEmpty(fileName))
        {
          throw new Exception("The installation file name is null or empty");
        }

        var destinationFile = Path.Combine(AppSettings.DownloadFolder, fileName);
        var downloadService = new DownloadService(IoC.TechLogService, AppSettings);
        downloadService.DownloadFileWithException(downloadUri, destinationFile);
      }
      catch (Exception ex)
      {
        errorMsg = ex.Message;
        result = false;
      }
      return result;
    }

    /// <summary>
    /// Being static, this single lock object is shared across all derived timer instances and
    /// types.
    /// </summary>
    protected static Object InProgressLock = new Object();
  }
}
