/*
 * Three update behaviours, with many alias names.
 */
namespace TellaLin.Web.Infrastructure
{
    public enum UpdateBehaviour
    {
        Inform,

        Download,

        Install,

        /// <summary>
        /// Aliases share a base member's value, so ToString may return any of the names that share
        /// it.
        /// </summary>
        InformOnly = Inform,
        InformAboutAvailableUpdate = Inform,
        DownloadAndInform = Download,
        DownloadAndInformOnly = Download,
        DownloadUpdate = Download,
        DownloadAndInstall = Install,
        DownloadInstallAndInformOnly = Install,
        AutomaticSilent = Install
    }
}
