/*
 * Carries a MonthlySummaryDto and its TpAuthentication, both private-set; ResultSummary is a
 * separate settable slot, so the input Summary is never replaced and a receiver can hand back an
 * edited one.
 */
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.SummaryService.Dto;

namespace TellaLin.TelviLia.Controls.NavigationEvents;
public class NavigateToEditMonthlySummary {

    public NavigateToEditMonthlySummary(TpAuthentication authentication, MonthlySummaryDto dto) {
        Authentication = authentication;
        Summary = dto;
    }

    public MonthlySummaryDto Summary {
        get;
        private set;
    }

    public bool DialogResult { get; set; }

    public TpAuthentication Authentication {
        get;
        private set;
    }
    public MonthlySummaryDto ResultSummary { get; set; }
}
