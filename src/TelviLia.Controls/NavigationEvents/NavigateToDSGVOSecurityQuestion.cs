/*
 * Carries a TpAuthentication, a year count and UserDSGVOInfoDtoSelection items, all get-only;
 * Users keeps the passed IEnumerable, so a lazy query runs again each time it is enumerated.
 */
using System.Collections.Generic;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.TelviLia.Controls.Entities;

namespace TellaLin.TelviLia.Controls.NavigationEvents;

public class NavigateToDSGVOSecurityQuestion {
    public NavigateToDSGVOSecurityQuestion(TpAuthentication authentication, int years, IEnumerable<UserDSGVOInfoDtoSelection> users) {
        Authentication = authentication;
        Users = users;
        Years = years;
    }

    public TpAuthentication Authentication { get; }
    public IEnumerable<UserDSGVOInfoDtoSelection> Users { get; }
    public int Years { get; }
    public bool DialogResult { get; set; }
}
