/*
 * Carries a CountryDto with the IsNewRegion flag, both fixed by the constructor, and a
 * DialogResult left publicly settable.
 */
using TellaLin.Core.Services.HolidayService.Dto;

namespace TellaLin.TelviLia.Controls.NavigationEvents;

public class NavigateToEditCountry {
    public NavigateToEditCountry(CountryDto country, bool isNewRegion) {
        Country = country;
        IsNewRegion = isNewRegion;
    }

    public CountryDto Country {
        get;
    }

    public bool IsNewRegion {
        get;
    }

    public bool DialogResult { get; set; }
}
