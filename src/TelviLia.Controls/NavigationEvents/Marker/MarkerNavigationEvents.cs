using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.TelviLia.Controls.NavigationEvents.Marker
{
    /// <summary>Shows the page choosing the markers for the entries the filter finds.</summary>
    public class NavigateToSetMarkerPage
    {
        public NavigateToSetMarkerPage(TpAuthentication authentication, TimeEntrySearchDto timeEntryFilter)
        {
            Authentication = authentication;
            TimeEntryFilter = timeEntryFilter;
        }

        public TpAuthentication Authentication { get; }

        public TimeEntrySearchDto TimeEntryFilter { get; }
    }

    /// <summary>Shows the page setting <see cref="SetMarker"/> and removing <see cref="DeleteMarker"/> on the entries the filter finds.</summary>
    public class NavigateToShowMarkerResultPage
    {
        public NavigateToShowMarkerResultPage(TpAuthentication authentication, TimeEntrySearchDto timeEntryFilter, TimeEntryMarkAs setMarker, TimeEntryMarkAs deleteMarker)
        {
            Authentication = authentication;
            TimeEntryFilter = timeEntryFilter;
            SetMarker = setMarker;
            DeleteMarker = deleteMarker;
        }

        public TpAuthentication Authentication { get; }

        public TimeEntrySearchDto TimeEntryFilter { get; }

        public TimeEntryMarkAs SetMarker { get; }

        public TimeEntryMarkAs DeleteMarker { get; }
    }
}
