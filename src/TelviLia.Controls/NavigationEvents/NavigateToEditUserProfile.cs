/*
 * Carries a TpAuthentication and a user Guid; its DialogResult is a nullable bool, so it stays
 * null until someone sets it.
 */
using System;
using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.TelviLia.Controls.NavigationEvents;

public class NavigateToEditUserProfile {
    public NavigateToEditUserProfile(TpAuthentication auth, Guid userId) {
        Authentication = auth;
        UserId = userId;
    }

    public TpAuthentication Authentication { get; }
    public Guid UserId { get; }

    public bool? DialogResult { get; set; }
}
