/*
 * Message wrapping a TpAuthentication for adding a license; DialogResult is the only member
 * writable after construction, so a handler can set it.
 */
using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.TelviLia.Controls.NavigationEvents;

public class NavigateToAddApplicationLicense {

    public NavigateToAddApplicationLicense(TpAuthentication authentication) {
        Authentication = authentication;
    }

    public TpAuthentication Authentication {
        get;
        private set;
    }

    public bool DialogResult { get; set; }
}
