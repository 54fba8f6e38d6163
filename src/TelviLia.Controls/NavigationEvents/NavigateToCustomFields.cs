/*
 * Wraps a TpAuthentication, set only inside the constructor, for custom fields, alongside a
 * publicly settable DialogResult.
 */
using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.TelviLia.Controls.NavigationEvents; 
public class NavigateToCustomFields {

    public NavigateToCustomFields(TpAuthentication authentication) {
        Authentication = authentication;
    }

    public TpAuthentication Authentication {
        get;
        private set;
    }

    public bool DialogResult { get; set; }
}
