/*
 * Carries what UpdateTerminalViewModel.InitializePage reads: the authentication, the devices to
 * update in list order, and whether the window closes after the run instead of navigating to the
 * overview. A null device list starts no update.
 */
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Datafox.Entities;
using System.Collections.Generic;

namespace TellaLin.Datafox.Client.NavigationEvents
{
    public class NavigateToUpdateTerminal
    {
        public NavigateToUpdateTerminal(TpAuthentication authentication, List<DeviceDto> devices, bool closeWindowAfterUpdate)
        {
            Authentication = authentication;
            Devices = devices;
            CloseWindowAfterUpdate = closeWindowAfterUpdate;
        }

        public bool CloseWindowAfterUpdate { get; }

        public TpAuthentication Authentication { get; }

        public List<DeviceDto> Devices { get; }
    }
}
