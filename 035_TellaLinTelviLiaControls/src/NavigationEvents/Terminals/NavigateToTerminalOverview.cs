using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.TelviLia.Controls.NavigationEvents.Terminals
{
    /// <summary>
    /// Navigation message; only the authentication travels with it and the type selects the
    /// overview.
    /// </summary>
    public class NavigateToTerminalOverview
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NavigateToTerminalOverview"/> class.
        /// </summary>
        /// <param name="authentication">Contains the authentication information</param>
        public NavigateToTerminalOverview(TpAuthentication authentication)
        {
            // Stored unchanged; null is not rejected.
            Authentication = authentication;
        }

        /// <summary>
        /// Gets the current authentication
        /// </summary>
        public TpAuthentication Authentication { get; private set; }
    }
}
