using System.Collections.Generic;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Datafox.Entities;

namespace TellaLin.TelviLia.Controls.NavigationEvents.Terminals
{
    /// <summary>
    /// Message to open the update screen for the given devices; the flag says whether the window
    /// closes once the update completes.
    /// </summary>
    public class NavigateToUpdateTerminal
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NavigateToUpdateTerminal"/> class.
        /// </summary>
        /// <param name="authentication">Contains the authentication information</param>
        /// <param name="devices">A list of devices</param>
        /// <param name="closeWindowAfterUpdate">Check if the window should be closed after update</param>
        public NavigateToUpdateTerminal(TpAuthentication authentication, List<DeviceDto> devices, bool closeWindowAfterUpdate)
        {
            Authentication = authentication;
            // The list reference is kept, not copied, so later changes made by the sender show up
            // through this message.
            Devices = devices;
            CloseWindowAfterUpdate = closeWindowAfterUpdate;
        }

        /// <summary>
        /// Gets if the window should be closed after the update to the terminal is completed
        /// </summary>
        public bool CloseWindowAfterUpdate { get; private set; }

        /// <summary>
        /// Gets the current authentication
        /// </summary>
        public TpAuthentication Authentication { get; private set; }

        /// <summary>
        /// Gets the current list of devices
        /// </summary>
        public List<DeviceDto> Devices { get; private set; }
    }
}
