/*
 * Exposes application server settings: folders for modules, downloads, backups, cache and logs,
 * proxy connection details, culture, administrator and update email addresses, logon rules, local
 * IPs, a crypt key and a registry accessor. BackupFolder is the only property with a setter.
 */
using TellaLin.Enums.Configuration;
using System.Globalization;

using PrilaVia.Utils.Registry;


namespace TellaLin.Core.Services.Core
{
    public interface IApplicationServerSettings
    {
        string CustomModuleConfigUrl { get; }
        string ModuleFolder { get; }
        string DownloadFolder { get; }
        string BackupFolder { get; set; }
        string CacheFolder { get; }
        int ModuleCacheTime { get; }
        string LogsFolder { get; }
        bool UseProxy { get; }
        bool UseProxyAuthentication { get; }
        bool BypassProxyOnLocal { get; }
        string ProxyUser { get; }
        string ProxyPassword { get; }
        string ProxyServer { get; }
        int ProxyPort { get; }
        CultureInfo CultureInfo { get; }
        string UpdateEmailAddress { get; }
        IRegistry Registry { get; }
        string EmailOfApplicationServerAdmin { get; }
        bool AllowLogonOnlyInLocalNetwork { get; }
        bool SendEmailOnLogon { get; }
        LogonMethod EmployeeLogonMethod { get; }
        string LocalIps { get; }
        string CryptKey { get; }
    }
}
