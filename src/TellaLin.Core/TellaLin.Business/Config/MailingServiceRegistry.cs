/*
 * Exposes mail and application-server settings kept in TellaLin.ini under the common application
 * data folder. They are read through two registry sections, "Mail" and "ApplicationServer". Each
 * getter reads one key and falls back to a default when the key is absent, and each setter writes
 * the key back. CultureInfo and ExtendedAssistantRights have no setter. InitBindings registers the
 * class as a singleton and binds the interface to that same instance.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Mapping;
using IMailServiceRegistry = TellaLin.Interfaces.MailingService.IMailServiceRegistry;

namespace TellaLin.Business.Config
{
  public class MailingServiceRegistry : IMailServiceRegistry
  {

    #region  Registry Sections

    public class MailServerSection : PrilaVia.Utils.Registry.RegistryBase
    {
      public MailServerSection() : base(Environment.SpecialFolder.CommonApplicationData, @"TellaLin\TellaLin.ini", "Mail")
      {
      }
    }

    public class AppServerSection : PrilaVia.Utils.Registry.RegistryBase
    {
      public AppServerSection() : base(Environment.SpecialFolder.CommonApplicationData, @"TellaLin\TellaLin.ini", "ApplicationServer")
      {
      }
    }

    #endregion
    
    #region IMailServiceRegistry Member

    #region Registry Props
    private PrilaVia.Utils.Registry.RegistryBase MailSettings { get; }
    private PrilaVia.Utils.Registry.RegistryBase ServerSettings { get; }
    #endregion

    [ExcludeFromCodeCoverage]
    public static void InitBindings()
    {
      // Returns without binding anything when Mapper.TryRegister returns false for this type name.
      if (!Mapper.TryRegister(typeof(MailingServiceRegistry).FullName))
        return;
      IoC.Kernel.Bind<MailingServiceRegistry>().ToSelf().InSingletonScope();
      // The interface is bound to the instance resolved from the singleton binding, so both
      // resolve to one object, and Rebind replaces any earlier interface binding.
      IoC.Kernel.Rebind<IMailServiceRegistry>().ToConstant(IoC.Kernel.Get<MailingServiceRegistry>());
    }

    public MailingServiceRegistry()
    {
      MailSettings = new MailServerSection();
      ServerSettings = new AppServerSection();
    }


    public bool UseCustomMailTemplate
    {    
      get
      {
        return MailSettings.GetValue("UseCustomMailTemplate", false);
      }  
      set
      {
        MailSettings.SetValue("UseCustomMailTemplate", value);
      }
    }

    /// <summary>
    /// Stored key names do not always match property names: "MailTemplate", "SmtpAuthentication",
    /// "SmtpSSLRequired" and "AdministratorMail". Renaming a key would make existing ini values
    /// unreadable.
    /// </summary>
    public string MailTemplatePath
    {
      get { return MailSettings.GetValue("MailTemplate", String.Empty); }
      set { MailSettings.SetValue("MailTemplate", value); }
    }

    public string SmtpServer
    {
      // With no stored values the mailer targets localhost on port 25.
      get { return MailSettings.GetValue("SmtpServer", "localhost"); }
      set { MailSettings.SetValue("SmtpServer", value); }
    }

    public int SmtpPort
    {
      get { return MailSettings.GetValue("SmtpPort", 25); }
      set { MailSettings.SetValue("SmtpPort", value); }
    }

    public bool SmtpAuthenticationRequired
    {
      get { return MailSettings.GetValue("SmtpAuthentication", false); }
      set { MailSettings.SetValue("SmtpAuthentication", value); }
    }

    public bool SmtpIsSSLRequired
    {
      get { return MailSettings.GetValue("SmtpSSLRequired", false); }
      set { MailSettings.SetValue("SmtpSSLRequired", value); }
    }

    public string SmtpUser
    {
      get { return MailSettings.GetValue("SmtpUser", String.Empty); }
      set { MailSettings.SetValue("SmtpUser", value); }
    }

    public string SmtpPassword
    {
      get { return MailSettings.GetValue("SmtpPassword", String.Empty); }
      set { MailSettings.SetValue("SmtpPassword", value); }
    }

    public string SmtpAdministratorMail
    {
      get { return MailSettings.GetValue("AdministratorMail", String.Empty); }
      set { MailSettings.SetValue("AdministratorMail", value); }
    }

    public bool SmtpRelayPermission
    {
      get { return MailSettings.GetValue("SmtpRelayPermission", false); }
      set { MailSettings.SetValue("SmtpRelayPermission", value); }
    }

    public bool SmtpUseTellaLin
    {
      // The default depends on SmtpServer: with no stored key, a server of "localhost", including
      // its own default, gives true, and any other server name gives false.
      get { return this.MailSettings.GetValue("SmtpUseTellaLin", this.SmtpServer == "localhost"); }
      set { MailSettings.SetValue("SmtpUseTellaLin", value); }
    }

    public string CultureInfo
    {
      // Falls back to "de" when SystemCulture is missing.
      get { return ServerSettings.GetValue("SystemCulture", "de"); }
    }

    public bool ExtendedAssistantRights
    {
      get
      {
        return ServerSettings.GetValue("ExtendedAssistantRights", false);
      }
    }

    #endregion
  }
}
