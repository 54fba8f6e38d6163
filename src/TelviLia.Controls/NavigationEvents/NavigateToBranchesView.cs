/*
 * Read-only message carrying just a TpAuthentication for a branches view, with no DialogResult
 * member.
 */
using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.TelviLia.Controls.NavigationEvents;

public class NavigateToBranchesView {

    public NavigateToBranchesView(TpAuthentication authentication) {
        Authentication = authentication;
    }

    public TpAuthentication Authentication {
        get;
        private set;
    }
}
