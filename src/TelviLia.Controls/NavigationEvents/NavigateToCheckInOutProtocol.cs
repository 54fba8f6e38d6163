/*
 * Carries a TpAuthentication for the check-in/out protocol and exposes DialogResult as the one
 * member settable from outside.
 */
using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.TelviLia.Controls.NavigationEvents;

public class NavigateToCheckInOutProtocol {

    public NavigateToCheckInOutProtocol(TpAuthentication authentication) {
        Authentication = authentication;
    }

    public TpAuthentication Authentication {
        get;
        private set;
    }

    public bool DialogResult {
        get;
        set;
    }
}
