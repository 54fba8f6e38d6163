/*
 * Read-only settings of the application server: module, download, backup, cache and log folders,
 * proxy options, culture, logon restrictions, mail addresses, a crypt key and a registry handle.
 */
using PrilaVia.Utils.Registry;
using System;
using System.Globalization;
using System.Net;
using TellaLin.Module.Infrastructure.UpdateService;

namespace TellaLin.Module.Infrastructure.Configuration
{
    public interface IApplicationServerSettings
    {
        string ClientDownloadUrl { get; }
        string ModuleFolder { get; }
        string DownloadFolder { get; }
        string BackupFolder { get; }
        string CacheFolder { get; }
        /// <summary>
        /// A plain int; the interface states no unit for it.
        /// </summary>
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
        String UpdateEmailAddress { get; }
        IRegistry Registry { get; }
        string EmailOfApplicationServerAdmin { get; }
        bool AllowLogonOnlyInLocalNetwork { get; }
        bool SendEmailOnLogon { get; }
        string LocalIps { get; }
        string CryptKey { get; }
        /// <summary>
        /// GetWebProxy is the only method here; it returns a System.Net WebProxy.
        /// </summary>
        WebProxy GetWebProxy();
    }
}
