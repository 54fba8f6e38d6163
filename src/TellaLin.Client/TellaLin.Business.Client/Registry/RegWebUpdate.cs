/*
 * Tracks automatic update checks in the "WebUpdate" section: whether they are on, when the last
 * ran, which update channel to use, how many days lie between checks and the last version found
 * online. ReadEntries fills the fields in the constructor, Save writes them back, and
 * NeedToCheckForUpdates combines them to decide whether a check is due.
 */
using System;
using System.Configuration;
using IxriTra;
using TellaLin.UIDataModel.WebUpdate;
using TellaLin.UIDataModel.Settings;

namespace TellaLin.Business.Client.Registry
{
	internal class RegWebUpdate : RegistryBase, IRegWebUpdate
	{
		private bool isWebUpdateCheckActive;
		private DateTime lastWebUpdateCheck;
		private WebUpdateCheckEnum webUpdateCheckEnum;
		private int timeSpanInDaysBetweenCheck;
		private string lastFoundVersion;
		private readonly Crypt crypting = new Crypt();

		public RegWebUpdate() : base("WebUpdate")
		{
			ReadEntries();
		}

		public bool IsWebUpdateCheckActive
		{
			get { return isWebUpdateCheckActive; }
			set { isWebUpdateCheckActive = value; }
		}

		public DateTime LastWebUpdateCheck
		{
			get { return lastWebUpdateCheck; }
			set { lastWebUpdateCheck = value; }
		}

		/// <summary>
		/// gets or sets the last found version (online information)
		/// </summary>
		public string LastFoundVersion
		{
			get { return lastFoundVersion; }
			set { lastFoundVersion = value; }
		}

		public WebUpdateCheckEnum WebUpdateCheckEnum
		{
			get { return webUpdateCheckEnum; }
			set { webUpdateCheckEnum = value; }
		}

		public int TimeSpanInDaysBetweenCheck
		{
			get { return timeSpanInDaysBetweenCheck; }
			set { timeSpanInDaysBetweenCheck = value; }
		}

		protected void ReadEntries()
		{
			IsWebUpdateCheckActive = GetBoolean("WebUpdateCheckActive", true);
			// Stored as ticks. The MinValue default makes a check due at once for an active check
			// with no stored time.
			LastWebUpdateCheck = new DateTime(GetLong("LastWebUpdateCheck", DateTime.MinValue.Ticks));
			// With no stored channel, the build kind in the uipAppSettings configuration section
			// chooses one, and Daily is used without that section. A build kind not listed throws
			// ArgumentOutOfRangeException out of the constructor.
			if (string.IsNullOrEmpty(GetString("WebUpdateCheck")))
			{
				var config = ConfigurationManager.GetSection("uipAppSettings") as AppSettings;
				if (config == null)
				{
					WebUpdateCheckEnum = WebUpdateCheckEnum.Daily;
				}
				else
				{
					switch (config.BuildInfo)
					{
						case AppBuildInfo.Release:
						case AppBuildInfo.DllDebug:
							WebUpdateCheckEnum = WebUpdateCheckEnum.Daily;
							break;

						case AppBuildInfo.Debug:
							WebUpdateCheckEnum = WebUpdateCheckEnum.Staging;
							break;

						case AppBuildInfo.BetaRelease:
							WebUpdateCheckEnum = WebUpdateCheckEnum.BetaRelease;
							break;

						default:
							throw new ArgumentOutOfRangeException();
					}
				}
			}
			else
			{
				// Enum.Parse here is case-sensitive and throws on an unknown stored name.
				WebUpdateCheckEnum = (WebUpdateCheckEnum)Enum.Parse(typeof(WebUpdateCheckEnum), GetString("WebUpdateCheck"));
			}
			// Checks run 7 days apart when no interval is stored.
			TimeSpanInDaysBetweenCheck = GetInteger("TimeSpanBetweenCheck", 7);
			LastFoundVersion = GetString("LastWebFoundVersion");
		}

		public void Save()
		{
			SetBoolean("WebUpdateCheckActive", IsWebUpdateCheckActive);
			SetLong("LastWebUpdateCheck", LastWebUpdateCheck.Ticks);
			SetString("WebUpdateCheck", WebUpdateCheckEnum.ToString());
			SetInteger("TimeSpanBetweenCheck", TimeSpanInDaysBetweenCheck);
			SetString("LastWebFoundVersion", LastFoundVersion);
		}

		public bool NeedToCheckForUpdates
		{
			get
			{
				if (!IsWebUpdateCheckActive) return false;
			    var dateToday = PrilaVia.Utils.TimeHelper.Today;
			    // Compares dates only. Example: last check on day 1 at 14:00 with interval 7 gives
			    // day 8, so the check is due from the start of day 8 whatever the hour.
			    var nextCheck = LastWebUpdateCheck.AddDays(TimeSpanInDaysBetweenCheck);
			    return dateToday >= nextCheck.Date;
			}
		}
	}
}
