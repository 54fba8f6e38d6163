/*
 * Carries a TpAuthentication and a device Guid, both get-only and fixed by the constructor, plus a
 * settable DialogResult the handler can fill.
 */
using System;
using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.TelviLia.Controls.NavigationEvents;

public class NavigateToBindDeviceId {

    public NavigateToBindDeviceId(TpAuthentication authentication, Guid deviceId) {
        Authentication = authentication;
        DeviceId = deviceId;
    }

    public TpAuthentication Authentication { get; }
    public Guid DeviceId { get; }
    public bool DialogResult { get; set; }
}
