/*
 * Yearly counterpart of the monthly summary message: a private-set YearlySummaryDto and
 * TpAuthentication as input, with ResultSummary and DialogResult left settable for the receiver.
 */
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.SummaryService.Dto;

namespace TellaLin.TelviLia.Controls.NavigationEvents;
public class NavigateToEditYearlySummary {

    public NavigateToEditYearlySummary(TpAuthentication authentication, YearlySummaryDto dto) {
        Authentication = authentication;
        Summary = dto;
    }

    public YearlySummaryDto Summary {
        get;
        private set;
    }

    public bool DialogResult { get; set; }

    public TpAuthentication Authentication {
        get;
        private set;
    }

    public YearlySummaryDto ResultSummary { get; set; }
}
