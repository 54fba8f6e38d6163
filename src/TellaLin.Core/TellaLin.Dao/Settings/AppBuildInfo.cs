/*
 * Build kinds, ordered from debug (0) to release (3).
 */
namespace TellaLin.Dao.Settings {
	public enum AppBuildInfo {
		DebugBuild = 0,
		NightlyBuild = 1,
		BetaBuild = 2,
		ReleaseBuild = 3
	}
}
