/*
 * Payload pairing a fixed authentication with a device. Device has a public setter, so it can be
 * replaced after construction.
 */
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Datafox.Entities;

namespace TellaLin.Datafox.Client.NavigationEvents
{
    public class NavigateToEditTerminal
    {
        public NavigateToEditTerminal(TpAuthentication authentication, DeviceDto device)
        {
            Authentication = authentication;
            Device = device;
        }

        public TpAuthentication Authentication { get; private set; }
        public DeviceDto Device { get; set; }
    }
}
