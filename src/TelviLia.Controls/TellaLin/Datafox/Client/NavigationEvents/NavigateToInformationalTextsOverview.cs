/*
 * Payload holding the authentication and a device used as a filter. Both are get-only
 * auto-properties, so they are assigned only in the constructor.
 */
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Datafox.Entities;

namespace TellaLin.Datafox.Client.NavigationEvents
{
    public class NavigateToInformationalTextsOverview
    {
        public NavigateToInformationalTextsOverview(TpAuthentication authentication, DeviceDto filteredDevice)
        {
            Authentication = authentication;
            FilteredDevice = filteredDevice;
        }

        public TpAuthentication Authentication { get; }

        public DeviceDto FilteredDevice { get;  }
    }
}
