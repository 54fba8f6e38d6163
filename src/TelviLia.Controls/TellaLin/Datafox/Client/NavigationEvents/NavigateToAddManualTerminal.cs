/*
 * Payload whose authentication is fixed at construction. AddedDevice stays writable and remains
 * null until some code sets it.
 */
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Datafox.Entities;

namespace TellaLin.Datafox.Client.NavigationEvents
{
    public class NavigateToAddManualTerminal
    {
        public NavigateToAddManualTerminal(TpAuthentication authentication)
        {
            Authentication = authentication;
        }

        public TpAuthentication Authentication { get; private set; }
        public DeviceDto AddedDevice { get; set; }
    }
}
