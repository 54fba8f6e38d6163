/*
 * Carries a get-only TpAuthentication for the document store, with a publicly settable
 * DialogResult declared beside it.
 */
using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.TelviLia.Controls.NavigationEvents;

public class NavigateToDocumentStore {
    public NavigateToDocumentStore(TpAuthentication authentication) {
        Authentication = authentication;
    }

    public bool DialogResult { get; set; }
    public TpAuthentication Authentication { get; }
}
