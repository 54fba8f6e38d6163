/*
 * Keeps the web update options in the "WebUpdate" section: whether checks run, when the last one
 * ran, which build channel to follow, the interval in days, and optional proxy host, port and
 * credentials. The constructor reads all entries, the properties change only the fields, and Save
 * writes every one back. The proxy password is written through Crypt with the fixed key, as hex.
 * NeedToCheckForUpdates combines the active flag, the last check date and the interval, while
 * Proxy and Credentials build web request objects from the proxy fields.
 */
using System;
using System.Net;
using de.prilavia.low.crypt.IxriTra;
using TellaLin.Dao.Settings;

namespace TellaLin.Registry{
    /// <summary>
    /// This class encapsulates all Web Update settings stored in the "WebUpdate" section.
    /// </summary>
    public class RegWebUpdate : RegistryBase{
        #region DataMember

        /// <summary>
        /// Used key for transforming registry entries - DO NOT CHANGE
        /// </summary>
        private const string DB_KEY = "WEBUPDATE_KEY_PLACEHOLDER";

        private bool isWebUpdateCheckActive;
        private bool useProxySettings;
        private DateTime lastWebUpdateCheck;
        private WebUpdateCheck webUpdateCheck;
        private int timeSpanInDaysBetweenCheck;
        private string proxyHost;
        private string domain;
        private string user;
        private string password;
        private int proxyPort;

        /// <summary>
        /// Used with DB_KEY both to read the "Pwd" entry in ReadEntries and to write it in Save.
        /// </summary>
        private readonly Crypt crypting = new de.prilavia.low.crypt.IxriTra.Crypt();

        #endregion

        #region Ctor

        /// <summary>
        /// Constructor for the web update registry settings. 
        /// </summary>
        public RegWebUpdate()
            : base("WebUpdate"){
            ReadEntries();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Is the web update chechk active in the tellalin system?
        /// </summary>
        public bool IsWebUpdateCheckActive{
            get { return isWebUpdateCheckActive; }
            set { isWebUpdateCheckActive = value; }
        }

        /// <summary>
        /// The last time checked. Only date portion used!
        /// </summary>
        public DateTime LastWebUpdateCheck{
            get { return lastWebUpdateCheck; }
            set { lastWebUpdateCheck = value; }
        }

        /// <summary>
        /// Use nightly build, release version, beta version.
        /// </summary>
        public WebUpdateCheck WebUpdateCheck{
            get { return webUpdateCheck; }
            set { webUpdateCheck = value; }
        }

        /// <summary>
        /// Number of days between regular check.
        /// </summary>
        public int TimeSpanInDaysBetweenCheck{
            get { return timeSpanInDaysBetweenCheck; }
            set { timeSpanInDaysBetweenCheck = value; }
        }

        /// <summary>
        /// Gets optional credentials for a proxy.
        /// </summary>
        public NetworkCredential Credentials{
            // Without proxy settings an empty credential is returned; otherwise User, Password and
            // Domain are passed on as they are.
            get{
                // no special settings
                if (!UseProxySettings) return new NetworkCredential();
                // settings
                return new NetworkCredential(User, Password, Domain);
            }
        }

        #endregion

        protected void ReadEntries(){

            isWebUpdateCheckActive = GetBoolean("WebUpdateCheckActive", true);

            // The date is stored as ticks. A missing or invalid entry gives DateTime.MinValue,
            // which makes the first check due at once.
            lastWebUpdateCheck = new DateTime(GetLong("LastWebUpdateCheck", DateTime.MinValue.Ticks));

            // Only an empty entry triggers the default from the "uipAppSettings" configuration
            // section; that value is then kept in the field and written by Save.
            if (string.IsNullOrEmpty(GetString("WebUpdateCheck"))){
                // default value determined by application configuration

                AppSettings appSettings = System.Configuration.ConfigurationManager.GetSection("uipAppSettings") as AppSettings;
                if (appSettings == null){
                    // Without the configuration section the widest channel, nightly builds, is
                    // chosen.
                    webUpdateCheck = Registry.WebUpdateCheck.NightlyBuild;
                }else{
                    switch (appSettings.BuildInfo){
                        case AppBuildInfo.Dev:
                            // DEV and ITEST are nightly builds
                        case AppBuildInfo.ITest:
                            webUpdateCheck = Registry.WebUpdateCheck.NightlyBuild;
                            break;
                        case AppBuildInfo.Beta:
                            webUpdateCheck = Registry.WebUpdateCheck.Beta;
                            break;
                        case AppBuildInfo.Release:
                            webUpdateCheck = Registry.WebUpdateCheck.Release;
                            break;
                        default:
                            // Any other build info value stops construction with an exception.
                            throw new ArgumentOutOfRangeException();
                    }

                }

            }else{
                // Save writes the enum name, so this parses names such as "Beta". A name that is
                // not a member makes Enum.Parse throw out of the constructor.
                webUpdateCheck =
                    (WebUpdateCheck) Enum.Parse(typeof (WebUpdateCheck), GetString("WebUpdateCheck"));
            }

            // Defaults to 7 days when the entry is missing or not a number.
            timeSpanInDaysBetweenCheck = GetInteger("TimeSpanBetweenCheck", 7);
            domain = GetString("Domain");
            user = GetString("User");
            // The stored text is hex of the transformed password; this reverses the steps Save
            // uses to produce it.
            password = crypting.BinaryTransform( DB_KEY, crypting.HexToBin(GetString("Pwd")));
            
            // Proxy use is off unless stored, and the port falls back to 80.
            useProxySettings = GetBoolean("UseProxy", false);
            proxyHost = GetString("ProxyHost");
            proxyPort = GetInteger("ProxyPort", 80);
        }

        public void Save(){
            SetBoolean("WebUpdateCheckActive",isWebUpdateCheckActive);
            // The date is written as its tick count, which GetLong in ReadEntries reads back.
            SetLong("LastWebUpdateCheck",lastWebUpdateCheck.Ticks);
            WriteString("WebUpdateCheck",webUpdateCheck.ToString());
            SetInteger("TimeSpanBetweenCheck",timeSpanInDaysBetweenCheck);

            WriteString("Domain", domain);
            WriteString("User", user);
            WriteString("Pwd", crypting.BinToHex(crypting.BinaryTransform(DB_KEY, password)));

            SetBoolean("UseProxy",useProxySettings);
            WriteString("ProxyHost",proxyHost);
            SetInteger("ProxyPort",proxyPort);
        }

        /// <summary>
        /// Do you heed to check for updates?
        /// </summary>
        public bool NeedToCheckForUpdates{
            get{
                if (!IsWebUpdateCheckActive)return false;
                // Only dates are compared. Example: a last check on day 1, at any hour, with an
                // interval of 7 gives day 8, so the check is due from day 8 on. A MinValue last
                // check is always due, and a zero interval makes a check due every day.
                return DateTime.Today.Date >= LastWebUpdateCheck.AddDays(TimeSpanInDaysBetweenCheck).Date;
            }
        }

        /// <summary>
        /// Gets the proxy settings if to be used.
        /// </summary>
        public IWebProxy Proxy{
            get{
                // Without proxy settings the system default proxy is used, and Credentials is not
                // applied.
                if (!UseProxySettings) return WebRequest.DefaultWebProxy;
                // The proxy gets its credentials from Credentials, which at this point always
                // carries User, Password and Domain.
                IWebProxy proxy = new WebProxy(ProxyHost, ProxyPort);
                proxy.Credentials = Credentials;
                return proxy;
            }
        }

        /// <summary>
        /// Flag indicating if special proxy settings shall be used. Usually not to be taken.
        /// </summary>
        public bool UseProxySettings{
            get { return useProxySettings; }
            set { useProxySettings = value; }
        }

        /// <summary>
        /// Host name if use proxy settings.
        /// </summary>
        public string ProxyHost{
            get { return proxyHost; }
            set { proxyHost = value; }
        }

        /// <summary>
        /// Proxy port (80 is default).
        /// </summary>
        public int ProxyPort{
            get { return proxyPort; }
            set { proxyPort = value; }
        }

        /// <summary>
        /// Domain if needed.
        /// </summary>
        public string Domain{
            get { return domain; }
            set { domain = value; }
        }

        /// <summary>
        /// User name to access the proxy server.
        /// </summary>
        public string User{
            get { return user; }
            set { user = value; }
        }


        /// <summary>
        /// The password to access the proxy server.
        /// </summary>
        public string Password{
            get { return password; }
            set { password = value; }
        }
    }

    /// <summary>
    /// It is a kind of magic. The higher the number the better (we are think build numbers).
    /// </summary>
    public enum WebUpdateCheck{
        /// <summary>
        /// Values rise with the range of accepted builds: Release accepts only releases and
        /// NightlyBuild accepts all. The configuration default in ReadEntries never picks None,
        /// though a stored "None" parses to it.
        /// </summary>
        None = 0,

        /// <summary>
        /// Only release and above.
        /// </summary>
        Release = 1,

        /// <summary>
        /// Only beta build and above.
        /// </summary>
        Beta = 2,

        /// <summary>
        /// Nightly builds and above.
        /// </summary>
        NightlyBuild = 3,
    }
}
