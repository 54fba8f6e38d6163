/*
 * Holds a TpAuthentication and a TimeEntrySearchDto exposed as TimeEntryFilter, both assigned only
 * in the constructor through private setters, plus a publicly settable DialogResult for the
 * handler to record an outcome.
 */
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;

namespace TellaLin.TelviLia.Controls.NavigationEvents;

public class NavigateToChangeReportFilter {
    public NavigateToChangeReportFilter(TpAuthentication authentication, TimeEntrySearchDto filter) {
        Authentication = authentication;
        TimeEntryFilter = filter;
    }

    public TpAuthentication Authentication {
        get;
        private set;
    }

    public TimeEntrySearchDto TimeEntryFilter {
        get;
        private set;
    }

    public bool DialogResult { get; set; }
}
