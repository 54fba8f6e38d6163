using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.TelviLia.Controls.NavigationEvents;

/// <summary>
/// Opens the client options with the given login.
/// </summary>
public class NavigateToClientOptions {

    public NavigateToClientOptions(TpAuthentication authentication) {
        Authentication = authentication;
    }

    public TpAuthentication Authentication {
        get;
        private set;
    }
}
