/*
 * Server settings are read through the inherited ServerSettings getters and written back through
 * Registry under fixed keys, so the admin pages can change culture, proxy and mail options.
 * Register must run before resolving: it binds the AppServerSection registry for this class only
 * and rebinds IApplicationServerSettings to it. CreateTechnicalUser builds a background login for
 * the core module whose password hash changes daily.
 */
using System.Globalization;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Mapping;
using PrilaVia.Utils.Registry;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Module.Infrastructure.Configuration;

namespace TellaLin.AppServer.Configuration
{
    /// <summary>
    /// Settings of the application server (section "ApplicationServer" of TellaLin.ini), writable from its admin pages.
    /// </summary>
    public class AppSettings : ServerSettings
    {
        public const string ORIGIN = "Application Server";

        public static new void Register()
        {
            // When TryRegister returns false, the method returns before any binding, so a repeated
            // call leaves the kernel unchanged.
            if (!Mapper.TryRegister(typeof(AppSettings).FullName))
            {
                return;
            }
            // The registry binding is conditional, so other classes asking for IRegistry do not
            // get the application server section.
            IoC.Kernel.Bind<IRegistry>().To<AppServerSection>().WhenInjectedInto<AppSettings>().InSingletonScope();
            IoC.Kernel.Bind<AppSettings>().ToSelf().InSingletonScope();
            // Rebind replaces any earlier IApplicationServerSettings binding instead of adding a
            // second one.
            IoC.Kernel.Rebind<IApplicationServerSettings>().To<AppSettings>().InSingletonScope();
        }

        public AppSettings(IRegistry registry) : base(registry)
        {
        }

        public new CultureInfo CultureInfo
        {
            get => base.CultureInfo;
            // The setter stores only the culture name, while reading goes through the base getter.
            set => Registry.SetValue("SystemCulture", value.Name);
        }

        public new bool UseProxy { get => base.UseProxy; set => Registry.SetValue("UseProxy", value); }

        public new bool UseProxyAuthentication { get => base.UseProxyAuthentication; set => Registry.SetValue("UseProxyAuthentication", value); }

        public new string ProxyServer { get => base.ProxyServer; set => Registry.SetValue("ProxyServer", value); }

        public new int ProxyPort { get => base.ProxyPort; set => Registry.SetValue("ProxyPort", value); }

        public new string ProxyUser { get => base.ProxyUser; set => Registry.SetValue("ProxyUser", value); }

        public new string ProxyPassword { get => base.ProxyPassword; set => Registry.SetValue("ProxyPassword", value); }

        /// <summary>Address of the description of the newest application server (web update), from the settings.</summary>
        public static string ServerConfigUrl => IoC.Kernel.Get<AppSettings>().Registry.GetValue("ServerConfigUrl", string.Empty);

        /// <summary>
        /// Null is stored as an empty string, as in the other string setters below.
        /// </summary>
        public void SetEmailOfApplicationServerAdmin(string value) => Registry.SetValue("EmailOfApplicationServerAdmin", value ?? string.Empty);

        public void SetAllowLogonOnlyInLocalNetwork(bool value) => Registry.SetValue("LogonOnlyInLocalNetwork", value);

        public void SetSendEmailOnLogon(bool value) => Registry.SetValue("SendEmailOnLogon", value);

        public void SetUpdateEmailAddress(string value) => Registry.SetValue("UpdateEmail", value ?? string.Empty);

        public void SetClientDownloadUrl(string value) => Registry.SetValue("ClientDownloadUrl", value ?? string.Empty);

        /// <summary>"!" stores "no backup" (an empty folder).</summary>
        public void SetBackupFolder(string value) => Registry.SetValue("BackupFolder", string.IsNullOrEmpty(value) ? "!" : value);

        /// <summary>The background user of the core module, with today's password, for the tenant given (or the request's).</summary>
        public TpAuthentication CreateTechnicalUser(string customerToken = null)
        {
            // The invariant short date pattern keeps this text, and with it the hash, the same
            // whatever the thread culture.
            var today = TimeHelper.Today.ToString(CultureInfo.InvariantCulture.DateTimeFormat.ShortDatePattern, CultureInfo.InvariantCulture);
            var passwordKey = IoC.Kernel.Get<ITechnicalAccounts>().GetModulePasswordKey("TpCoreDb");
            // Outside a web request no tenant is derived and the token stays null; a lookup that
            // returns no config also yields null.
            if (customerToken == null && System.Web.HttpContext.Current != null)
            {
                customerToken = IoC.Kernel.Get<IMandantenConfigHandler>().GetMandantenConfigByUrl(System.Web.HttpContext.Current.Request.Url)?.CustomerToken;
            }
            // The password is the SHA-1 hash of the date text, the module key and the date again,
            // so it changes with each day.
            return new TpAuthentication(CultureInfo.Name, customerToken, "tp_background", AuthentificationHelper.GetSha1Hash(today + passwordKey + today), ORIGIN);
        }
    }
}
