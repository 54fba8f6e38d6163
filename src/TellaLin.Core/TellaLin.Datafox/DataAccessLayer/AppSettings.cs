/*
 * Exposes Datafox and application server settings as typed properties read from two sections of
 * one INI file under the common application data folder. Nothing is cached: each getter calls the
 * registry's GetValue again and falls back to the default shown for a missing key. TimeSpan
 * properties convert the stored number into the unit of their factory call, for example minutes
 * for DeviceAliveDue. Callers may substitute the Datafox registry, but the application server
 * registry is always a new AppServerSection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using PrilaVia.Utils;
using PrilaVia.Utils.Registry;

namespace TellaLin.Datafox.DataAccessLayer
{
    public class AppSettings
    {
        #region Constructor

        public AppSettings()
            : this(new DatafoxSection(), new AppServerSection())
        {
        }

        private AppSettings(IRegistry datafoxSection, IRegistry appServerSection)
        {
            DatafoxRegistry = datafoxSection;
            AppServerRegistry = appServerSection;
        }


        /// <summary>
        /// Only the Datafox section can be replaced here; AppServerRegistry still reads the
        /// ApplicationServer section of the INI file.
        /// </summary>
        public AppSettings(IRegistry datafoxSection)
        {
            DatafoxRegistry = datafoxSection;
            AppServerRegistry = new AppServerSection();
        }

        #endregion

        #region Properties

        public string HostAddress
        {
            get
            {
                // The fallback is the first IPv4 address of this machine's DNS host entry, or an
                // empty string if there is none. The DNS lookup runs on every read because the
                // default argument is evaluated before GetValue, even when HOST_ADDRESS is set.
                return
                    DatafoxRegistry.GetValue("HOST_ADDRESS", Dns.GetHostEntry(Dns.GetHostName())
                       .AddressList.FirstOrDefault(ip => ip.AddressFamily == AddressFamily.InterNetwork)?.ToString() ?? string.Empty);
            }
        }


        public int DevicePort => DatafoxRegistry.GetValue("DEVICE_PORT", 8000);
        public int ActiveListenerPort => DatafoxRegistry.GetValue("LISTENER_PORT", 8000);
        public int ActiveModeTimeout => DatafoxRegistry.GetValue("ACTIVEMODE_TIMEOUT", 20000);
        public int AlivePing => DatafoxRegistry.GetValue("ALIVEPING", 60);
        public int MaxConnections => DatafoxRegistry.GetValue("MAX_CONNECTIONS", 20);

        /// <summary>
        /// Datafox update.
        /// </summary>
        public int UpdateInterval => DatafoxRegistry.GetValue("UPDATE_INTERVAL", 60);

        /// <summary>
        /// The default is one day expressed in seconds, 86400.
        /// </summary>
        public int DailyUpdateInterval => DatafoxRegistry.GetValue("DAILY_UPDATE_INTERVAL", (int)TimeSpan.FromDays(1).TotalSeconds);
        public int PollingInterval => DatafoxRegistry.GetValue("POLLING_INTERVAL", 60);

        public TimeSpan DeviceAliveDueTime =>
            TimeSpan.FromMinutes(DatafoxRegistry.GetValue("DeviceAliveDue", 5));

        public TimeSpan DeviceAlivePeriod => TimeSpan.FromHours(DatafoxRegistry.GetValue("DeviceAlivePeriod", 1));
        public TimeSpan DeviceAliveTimeout =>
            TimeSpan.FromHours(DatafoxRegistry.GetValue("DeviceAliveTimeout", 1));

        public TimeSpan DeviceAliveSendMailTimeBetween =>
            TimeSpan.FromHours(DatafoxRegistry.GetValue("DeviceAliveSendMailTimeBetween", 24));

        /// <summary>
        /// The value is split on commas and each entry trimmed; the empty default yields a single
        /// empty entry rather than an empty sequence.
        /// </summary>
        public IEnumerable<string> DeviceAliveExclusion =>
            DatafoxRegistry.GetValue("DeviceAliveExclusion", string.Empty).Split(',').Select(s => s.Trim());

        /// <summary>
        /// The default of 525600 minutes equals 365 days.
        /// </summary>
        public TimeSpan TimeStampMaximumOffset =>
            TimeSpan.FromMinutes(DatafoxRegistry.GetValue("MAX_OFFSET_MINUTES", 525600));

        public TimeSpan MaximumRequestTime => TimeSpan.FromMilliseconds(DatafoxRegistry.GetValue("REQUEST_TIMEOUT", 20000));

        public TimeSpan MaxDurationOfSingleEntry =>
            TimeSpan.FromHours(DatafoxRegistry.GetValue("MAX_DURATION_HOURS", 16));

        public int ComConnectionTimeout => DatafoxRegistry.GetValue("COM_TIMEOUT", 20000);
        public int IpConnectionTimeout => DatafoxRegistry.GetValue("IP_TIMEOUT", 20000);

        public DateTime GeneralDeviceUpdateTime
        {
            get
            {
                // The key is read twice, once for the emptiness test and once for parsing. If it
                // is missing, empty or not parseable as a DateTime, the result is today at 02:00;
                // otherwise the parsed value is passed together with today to
                // TimeHelper.MergeDateTime.
                if (String.IsNullOrEmpty(DatafoxRegistry.GetValue("DEVICE_UPDATETIME", String.Empty)) || 
                    !DateTime.TryParse(DatafoxRegistry.GetValue("DEVICE_UPDATETIME", String.Empty), out var updateTime))
                {
                    return TimeHelper.Today.AddHours(2);
                }
                else
                {
                    return TimeHelper.MergeDateTime(TimeHelper.Today, updateTime);
                }
            }
        }
        public int MaxSearchResults => DatafoxRegistry.GetValue("MAX_SEARCH_RESULTS", 500);
        public bool AutomaticDevicetimeUpdate => DatafoxRegistry.GetValue("AUTO_DEVICETIME_UPDATE", true);
        /// <summary>
        /// Builds a new CultureInfo on every read from SystemCulture in the application server
        /// section, defaulting to "de"; an unknown culture name makes the constructor throw.
        /// </summary>
        public virtual CultureInfo CultureInfo => new CultureInfo(AppServerRegistry.GetValue<string>("SystemCulture", "de"));

        /// <summary>
        /// Both section classes point at the same TellaLin.ini file and differ only in the section
        /// name they pass to RegistryBase.
        /// </summary>
        public class DatafoxSection : RegistryBase
        {
            public DatafoxSection()
                : base(Environment.SpecialFolder.CommonApplicationData, 
                    @"TellaLin\TellaLin.ini", "Datafox", true)
            {
            }
        }

        public class AppServerSection : RegistryBase
        {
            public AppServerSection()
                : base(Environment.SpecialFolder.CommonApplicationData, @"TellaLin\TellaLin.ini", "ApplicationServer", true)
            {
            }
        }

        public IRegistry DatafoxRegistry { get; }
        public IRegistry AppServerRegistry { get; }

        public string EmailOfApplicationServerAdmin => AppServerRegistry.GetValue("EmailOfApplicationServerAdmin", "");

        #endregion
    }
}
