/*
 * Payload carrying only the authentication, which is set once in the constructor and is read-only
 * afterwards.
 */
using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.Datafox.Client.NavigationEvents
{
    public class NavigateToChooseDeviceHelp
    {
        public NavigateToChooseDeviceHelp(TpAuthentication authentication)
        {
            Authentication = authentication;
        }

        public TpAuthentication Authentication { get; private set; }
    }
}
