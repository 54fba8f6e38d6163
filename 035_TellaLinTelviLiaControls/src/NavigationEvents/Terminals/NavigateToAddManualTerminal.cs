using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.TelviLia.Controls.NavigationEvents.Terminals
{
    /// <summary>
    /// Navigation message; the type names the target and the authentication is the only data it
    /// carries.
    /// </summary>
    public class NavigateToAddManualTerminal
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NavigateToAddManualTerminal"/> class.
        /// </summary>
        /// <param name="authentication">Contains the authentication information</param>
        public NavigateToAddManualTerminal(TpAuthentication authentication)
        {
            // Kept as passed in, with no null check.
            Authentication = authentication;
        }

        /// <summary>
        /// Gets the current authentication
        /// </summary>
        public TpAuthentication Authentication { get; private set; }
    }
}
