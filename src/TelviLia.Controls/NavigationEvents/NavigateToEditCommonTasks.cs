/*
 * Carries a TpAuthentication, private-set in the constructor, for editing common tasks, and a
 * DialogResult the receiver can set.
 */
using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.TelviLia.Controls.NavigationEvents; 
public class NavigateToEditCommonTasks {

    public NavigateToEditCommonTasks(TpAuthentication authentication) {
        Authentication = authentication;
    }

    public TpAuthentication Authentication {
        get;
        private set;
    }

    public bool DialogResult { get; set; }
}
