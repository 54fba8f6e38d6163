/*
 * Carries a TpAuthentication for setting core times, fixed at construction, while DialogResult
 * stays publicly settable for the handler.
 */
using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.TelviLia.Controls.NavigationEvents; 
public class NavigateToAdminSetCoreTimes {

    public NavigateToAdminSetCoreTimes(TpAuthentication authentication) {
        Authentication = authentication;
    }

    public TpAuthentication Authentication {
        get;
        private set;
    }

    public bool DialogResult { get; set; }
}
