using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.TelviLia.Controls.NavigationEvents.Terminals
{
    /// <summary>
    /// Navigation message whose only payload is the authentication; the message type itself picks
    /// the target screen.
    /// </summary>
    public  class NavigateToAddAutomaticTerminal
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NavigateToAddAutomaticTerminal"/> class.
        /// </summary>
        /// <param name="authentication">Contains the authentication information</param>
        public NavigateToAddAutomaticTerminal(TpAuthentication authentication)
        {
            // Stored as given; a null authentication is not rejected here.
            Authentication = authentication;
        }

        /// <summary>
        /// Gets the current authentication
        /// </summary>
        public TpAuthentication Authentication { get; private set; }
    }
}
