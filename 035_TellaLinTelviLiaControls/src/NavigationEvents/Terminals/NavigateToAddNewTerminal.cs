using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.TelviLia.Controls.NavigationEvents.Terminals
{
    /// <summary>
    /// Navigation message with no payload beyond the authentication; receivers tell it apart by
    /// type.
    /// </summary>
    public class NavigateToAddNewTerminal
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NavigateToAddNewTerminal"/> class.
        /// </summary>
        /// <param name="authentication">Contains the authentication information</param>
        public NavigateToAddNewTerminal(TpAuthentication authentication)
        {
            // Assigned as is; null is accepted.
            Authentication = authentication;
        }

        /// <summary>
        /// Gets the current authentication
        /// </summary>
        public TpAuthentication Authentication { get; private set; }
    }
}
