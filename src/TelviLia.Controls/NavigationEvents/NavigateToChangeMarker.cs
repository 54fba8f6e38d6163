/*
 * Carries a TpAuthentication and a TimeEntrySearchDto, the latter exposed as TimeEntryFilter, both
 * fixed at construction, with DialogResult left settable for the handler.
 */
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;

namespace TellaLin.TelviLia.Controls.NavigationEvents;

public class NavigateToChangeMarker {
    public NavigateToChangeMarker(TpAuthentication tpAuthentication, TimeEntrySearchDto timeEntrySearchDto) {
        Authentication = tpAuthentication;
        TimeEntryFilter = timeEntrySearchDto;
    }

    public TimeEntrySearchDto TimeEntryFilter { get; }
    public TpAuthentication Authentication { get; }
    public bool DialogResult { get; set; }
}
