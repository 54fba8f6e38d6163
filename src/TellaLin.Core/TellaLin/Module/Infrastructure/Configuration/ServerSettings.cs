/*
 * Supplies the application server's settings. Most values are read afresh on each property access
 * from the ApplicationServer section of TellaLin.ini under the common application data folder, and
 * defaults apply when a key is missing. Register binds this class as a singleton in the Ninject
 * kernel. It also gives it an IRegistry bound only for injection into ServerSettings, so other
 * classes asking for IRegistry get their own sections. Init, called after construction, creates
 * the working folders. DataDirectory alone comes from the application's appSettings, not from the
 * ini file.
 */
namespace TellaLin.Module.Infrastructure.Configuration
{
	using System;
	using System.Configuration;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Net;
	using PrilaVia.Utils.IoC;
	using PrilaVia.Utils.Mapping;
	using PrilaVia.Utils.Registry;
	using Ninject;

	public class ServerSettings : IApplicationServerSettings
	{
		/// <summary>
		/// Static, so the address list is computed once per process and shared by all instances.
		/// </summary>
		private static string localIpAddresses;

		#region Service initialization and activation

		public static void Register()
		{
			// The bindings below are added only when TryRegister accepts this type's full name;
			// otherwise the method ends without binding anything.
			if (!Mapper.TryRegister(typeof(ServerSettings).FullName))
			{
				return;
			}
            // Register settings access object
            IoC.Kernel.Bind<IRegistry>().To<AppServerSection>().WhenInjectedInto<ServerSettings>().InSingletonScope();
			// Singleton scope makes every consumer share one instance and thus one section object.
			IoC.Kernel.Bind<IApplicationServerSettings>().To<ServerSettings>().InSingletonScope();
		}

        #endregion

		#region Constructor

        public ServerSettings(IRegistry registry)
        {
	        Registry = registry;
        }

        #endregion

		#region service life cycle handling

        /// <summary>
        /// One try block covers all four folders, so the first failure is logged and the folders
        /// after it are not created. Example: BackupFolder set to "!" yields an empty path,
        /// CreateDirectory then throws, and because backup comes last the other three already
        /// exist.
        /// </summary>
        public virtual void Init()
        {
			//create needed directories if not existing
            try
            {
                if (!Directory.Exists(DownloadFolder))
                {
                    Directory.CreateDirectory(DownloadFolder);
                }
                if (!Directory.Exists(CacheFolder))
                {
                    Directory.CreateDirectory(CacheFolder);
                }
                if (!Directory.Exists(LogsFolder))
                {
                    Directory.CreateDirectory(LogsFolder);
                }
                if (!Directory.Exists(BackupFolder))
                {
                    Directory.CreateDirectory(BackupFolder);
                }
            }
            catch (Exception exception)
            {
                IoC.TechLogService.LogException(typeof (ServerSettings), exception);
            }
		}
        
		#endregion
        
		#region Properties

        public IRegistry Registry { get; }

        /// <summary>
        /// Each property reads the registry on every call, so changes to the ini file take effect
        /// without a restart, as far as the registry rereads it.
        /// </summary>
        public virtual string ClientDownloadUrl => Registry.GetValue("ClientDownloadUrl", string.Empty);

        /// <summary>
        /// Static and read from appSettings, so it works without an instance or a registry.
        /// </summary>
        public static string DataDirectory => GetAppSettingsValue("DataDirectory", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "TellaLin"));

        public virtual string ModuleFolder => Registry.GetValue("ModuleFolder", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "TellaLin\\TellaLin AppServer\\Web\\bin"));

        public virtual string DownloadFolder => Registry.GetValue("DownloadFolder", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "TellaLin\\Downloads"));

        public virtual string BackupFolder
        {
            get
            {
                var backupFolder = Registry.GetValue("BackupFolder", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "TellaLin\\Backups"));
                // The value "!" in the ini file switches the backup folder off and is returned as
                // an empty string.
                return backupFolder == "!" ? string.Empty : backupFolder;
            }
        }

        public virtual string CacheFolder => Registry.GetValue("CacheFolder", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "TellaLin\\Caches"));

        /// <summary>
        /// Given in minutes; the default of 720 is twelve hours.
        /// </summary>
        public virtual int ModuleCacheTime => Registry.GetValue("ModuleCacheInMinutes", 720);

        public virtual string LogsFolder => Registry.GetValue("LogsFolder", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "TellaLin\\Logs"));

        public virtual bool UseProxy => Registry.GetValue("UseProxy", false);

        public virtual bool UseProxyAuthentication => Registry.GetValue("UseProxyAuthentication", false);

        public virtual bool BypassProxyOnLocal => Registry.GetValue("BypassProxyOnLocal", true);

        public virtual string ProxyUser => Registry.GetValue("ProxyUser", string.Empty);

        public virtual string ProxyPassword => Registry.GetValue("ProxyPassword", string.Empty);

        public virtual string ProxyServer => Registry.GetValue("ProxyServer", string.Empty);

        public virtual int ProxyPort => Registry.GetValue("ProxyPort", 8080);

        /// <summary>
        /// A new CultureInfo is built on each access; a name that is not a valid culture throws.
        /// </summary>
        public virtual CultureInfo CultureInfo => new CultureInfo(Registry.GetValue("SystemCulture", "de"));

        public string UpdateEmailAddress => Registry.GetValue("UpdateEmail", "");

        public string EmailOfApplicationServerAdmin => Registry.GetValue("EmailOfApplicationServerAdmin", "");

        public bool AllowLogonOnlyInLocalNetwork => Registry.GetValue("LogonOnlyInLocalNetwork", true);

        public bool SendEmailOnLogon => Registry.GetValue("SendEmailOnLogon", true);

        /// <summary>
        /// An empty string comes back when no key is configured.
        /// </summary>
        public string CryptKey => Registry.GetValue("CryptKey", string.Empty);

        public string LocalIps
        {
            get
            {
                // The default is computed before GetValue runs, so the first access always does
                // the DNS lookup, even when LocalIpV6 is set in the ini file.
                var ipString = Registry.GetValue("LocalIpV6", GetLocalIpAddresses());
                return ipString;
            }
        }

        protected static string GetLocalIpAddresses()
        {
            // An empty cached value counts as not computed, so the lookup runs again in that case.
            if (string.IsNullOrEmpty(localIpAddresses))
            {
                var addr = Dns.GetHostEntry(Dns.GetHostName());
                // Joins the host's addresses as text with commas; Select(ip => ip) passes the
                // addresses through, and string.Join formats each with ToString.
                localIpAddresses = string.Join(",", addr.AddressList.Select(ip => ip));
                // Makes sure both the IPv6 and IPv4 loopback addresses are in the list, appending
                // each with a comma when the text lacks it.
                if (!localIpAddresses.Contains("::1"))
                {
                    localIpAddresses += ",::1";
                }

                if (!localIpAddresses.Contains("127.0.0.1"))
                {
                    localIpAddresses += ",127.0.0.1";
                }
            }

            return localIpAddresses;
        }

        #endregion

		#region Methods

        /// <summary>
        /// Returns null when no proxy is configured, which callers must handle.
        /// </summary>
        public virtual WebProxy GetWebProxy()
        {
            if (!UseProxy)
            {
                return null;
            }
            // With proxy authentication the ini user and password are sent. Without it the
            // process's default credentials are used.
            return new WebProxy(ProxyServer, ProxyPort)
                    {
                        UseDefaultCredentials = !UseProxyAuthentication,
                        Credentials = UseProxyAuthentication ? new NetworkCredential(ProxyUser, ProxyPassword) : CredentialCache.DefaultCredentials,
                        BypassProxyOnLocal = BypassProxyOnLocal
                    };
        }
        
        #endregion

		#region Helper methods

        private static string GetAppSettingsValue(string key, string defaultValue)
        {
            // Only a missing key falls back to the default; an empty value in appSettings is
            // returned as is.
            return ConfigurationManager.AppSettings.Get(key) ?? defaultValue;
        }

        #endregion

		#region Nested types

        /// <summary>
        /// Maps its registry onto the ApplicationServer section of TellaLin.ini in the common
        /// application data folder.
        /// </summary>
        public class AppServerSection : RegistryBase
        {
            public AppServerSection()
                : base(Environment.SpecialFolder.CommonApplicationData, "TellaLin\\TellaLin.ini", "ApplicationServer", true)
            {
            }
        }

        #endregion
    }
}
