/*
 * Payload carrying only the authentication, which is a get-only property assigned in the
 * constructor.
 */
using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.Datafox.Client.NavigationEvents
{
    public class NavigateToTransponderOverview
    {
        public NavigateToTransponderOverview(TpAuthentication authentication)
        {
            Authentication = authentication;
        }

        public TpAuthentication Authentication { get; }
    }
}
