using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.TelviLia.Controls.NavigationEvents.Terminals
{
    /// <summary>
    /// Navigation message carrying just the authentication; the type alone identifies the requested
    /// screen.
    /// </summary>
    public class NavigateToChooseDeviceHelp
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NavigateToChooseDeviceHelp"/> class.
        /// </summary>
        /// <param name="authentication">Contains the authentication information</param>
        public NavigateToChooseDeviceHelp(TpAuthentication authentication)
        {
            // No null check; the value is stored unchanged.
            Authentication = authentication;
        }

        /// <summary>
        /// Gets the current authentication
        /// </summary>
        public TpAuthentication Authentication { get; private set; }
    }
}
