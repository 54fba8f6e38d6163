/*
 * Update channels with explicit values from 0 to 3, plus aliases.
 */
namespace TellaLin.UIDataModel.WebUpdate
{
    public enum WebUpdateCheckEnum
    {
        Release = 1,
        Beta = 2,
        NightlyBuild = 3,
        None = 0,
        /// <summary>
        /// Each alias equals its target: Daily, CheckSync and First are all Release (1).
        /// </summary>
        Daily = Release, CheckSync = Release, First = Release,
        BetaRelease = Beta, BetaCheckSync = Beta, All = Beta,
        Staging = NightlyBuild, DailyCheckSync = NightlyBuild, Last = NightlyBuild,
    }
}
