using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.TelviLia.Controls.NavigationEvents.Terminals
{
    /// <summary>
    /// Navigation message carrying only the authentication; the type alone selects the transponder
    /// overview.
    /// </summary>
    public class NavigateToTransponderOverview
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NavigateToTransponderOverview"/> class.
        /// </summary>
        /// <param name="authentication">Contains the authentication information</param>
        public NavigateToTransponderOverview(TpAuthentication authentication)
        {
            // Assigned as given, with no null check.
            Authentication = authentication;
        }

        /// <summary>
        /// Gets the current authentication
        /// </summary>
        public TpAuthentication Authentication { get; private set; }
    }
}
