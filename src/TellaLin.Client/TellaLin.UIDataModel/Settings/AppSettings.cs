/*
 * Defines a configuration section whose required buildInfo attribute is an AppBuildInfo defaulting
 * to NightlyBuild; each alias, such as DllDebug, equals one of the four base values.
 */
using System.Configuration;

namespace TellaLin.UIDataModel.Settings
{
  public class AppSettings : ConfigurationSection
  {
    public const string Section = "uipAppSettings";

    [ConfigurationProperty("buildInfo", IsRequired = true, DefaultValue = AppBuildInfo.NightlyBuild)]
    public AppBuildInfo BuildInfo
    {
      get { return (AppBuildInfo) this["buildInfo"]; }
      set { this["buildInfo"] = value; }
    }
  }

  public enum AppBuildInfo
  {
    DebugBuild,
    NightlyBuild,
    BetaBuild,
    ReleaseBuild,
    Debug = DebugBuild, DllDebug = NightlyBuild, BetaRelease = BetaBuild, Release = ReleaseBuild
  }
}
