/*
 * Carries a RegionDto and an IsNewRegion flag, both fixed by the constructor, plus a publicly
 * settable DialogResult.
 */
using TellaLin.Core.Services.HolidayService.Dto;

namespace TellaLin.TelviLia.Controls.NavigationEvents;

public class NavigateToEditRegion {
    public NavigateToEditRegion(RegionDto region, bool isNewRegion) {
        Region = region;
        IsNewRegion = isNewRegion;
    }

    public RegionDto Region {
        get;
    }

    public bool IsNewRegion {
        get;
    }

    public bool DialogResult { get; set; }
}
