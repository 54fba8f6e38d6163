/*
 * Carries the PublicHolidayDto to edit and a list of reference holidays, both get-only; the list
 * is the caller's instance, not a copy.
 */
using System.Collections.Generic;
using TellaLin.Core.Services.HolidayService.Dto;

namespace TellaLin.TelviLia.Controls.NavigationEvents;

public class NavigateToEditPublicHoliday {
    public NavigateToEditPublicHoliday(PublicHolidayDto publicHoliday, List<PublicHolidayDto> refHolidays) {
        PublicHoliday = publicHoliday;
        RefHolidays = refHolidays;
    }

    public List<PublicHolidayDto> RefHolidays { get; }
    public PublicHolidayDto PublicHoliday { get; }

    public bool DialogResult { get; set; }
}
