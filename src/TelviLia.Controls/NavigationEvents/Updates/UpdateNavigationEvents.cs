/*
 * Two message types for the update pages: one hands the login to the page that checks for an
 * update, and the other hands a found update to the download page.
 */
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.UIDataModel.WebUpdate;

namespace TellaLin.TelviLia.Controls.NavigationEvents.Updates
{
    /// <summary>Shows the page checking for an update.</summary>
    public class NavigateToCheckUpdatePage
    {
        public NavigateToCheckUpdatePage(TpAuthentication authentication)
        {
            Authentication = authentication;
        }

        public TpAuthentication Authentication { get; }
    }

    /// <summary>Shows the page downloading the given update.</summary>
    public class NavigateToDownloadUpdatePage
    {
        /// <summary>
        /// Unlike the check message, this one carries no login, only the update description.
        /// </summary>
        public NavigateToDownloadUpdatePage(WebUpdateInfo updateInfo)
        {
            UpdateInfo = updateInfo;
        }

        public WebUpdateInfo UpdateInfo { get; }
    }
}
