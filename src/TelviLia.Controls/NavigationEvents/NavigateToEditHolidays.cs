/*
 * Carries a TpAuthentication for holiday editing, set only through the constructor, together with
 * a publicly settable DialogResult.
 */
using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.TelviLia.Controls.NavigationEvents;

public class NavigateToEditHolidays {

    public NavigateToEditHolidays(TpAuthentication authentication) {
        Authentication = authentication;
    }

    public TpAuthentication Authentication {
        get;
        private set;
    }

    public bool DialogResult { get; set; }
}
