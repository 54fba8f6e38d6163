/*
 * Carries the authentication that UpdateTerminalViewModel.NextStep publishes when it moves on to
 * the terminal overview.
 */
using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.Datafox.Client.NavigationEvents
{
    public class NavigateToTerminalOverview
    {
        public NavigateToTerminalOverview(TpAuthentication authentication)
        {
            Authentication = authentication;
        }

        public TpAuthentication Authentication { get; }
    }
}
