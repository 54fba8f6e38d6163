/*
 * Holds a TpAuthentication fixed at construction and a publicly settable DialogResult; it carries
 * no data about what to delete.
 */
using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.TelviLia.Controls.NavigationEvents; 
public class NavigateToDSGVDataDeletion {

    public NavigateToDSGVDataDeletion(TpAuthentication authentication) {
        Authentication = authentication;
    }

    public TpAuthentication Authentication {
        get;
        private set;
    }

    public bool DialogResult { get; set; }
}
