using System.Configuration;
using TellaLin.Dao.Enums;
using TellaLin.Dao.Licensing;

namespace TellaLin.Dao.Settings
{
	/// <summary>
	/// The application settings.
	/// </summary>
	public class AppSettings : ConfigurationSection
	{
		/// <summary>
		/// The name of the section to access it using configuration manager.
		/// </summary>
		public const string Section = "uipAppSettings";

		/// <summary>
		/// Gets or sets the build info.
		/// </summary>
		/// <value>The build info.</value>
		[ConfigurationProperty("buildInfo", IsRequired = true, IsKey = false, DefaultValue = "NightlyBuild")]
		public AppBuildInfo BuildInfo
		{
			// The cast relies on the configuration system converting the stored string to
			// AppBuildInfo; an unconvertible value in the config file surfaces as a configuration
			// error when the section is read.
			get { return (AppBuildInfo)this["buildInfo"]; }
			set { this["buildInfo"] = value; }
		}
	}
}
