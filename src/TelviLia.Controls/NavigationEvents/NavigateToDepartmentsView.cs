/*
 * Read-only message carrying just a TpAuthentication for a departments view, with no DialogResult
 * member.
 */
using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.TelviLia.Controls.NavigationEvents; 
public class NavigateToDepartmentsView {

    public NavigateToDepartmentsView(TpAuthentication authentication) {
        Authentication = authentication;
    }

    public TpAuthentication Authentication {
        get;
        private set;
    }
}
