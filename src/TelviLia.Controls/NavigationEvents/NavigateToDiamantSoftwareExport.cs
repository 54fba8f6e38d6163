/*
 * Carries a TpAuthentication and an export DateTime, both set once in the constructor; it repeats
 * the NavigateToSalaryExport shape but does not derive from it.
 */
using System;
using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.TelviLia.Controls.NavigationEvents;

public class NavigateToDiamantSoftwareExport {
    public NavigateToDiamantSoftwareExport(TpAuthentication authentication, DateTime exportDate) {
        Authentication = authentication;
        ExportDate = exportDate;
    }

    public TpAuthentication Authentication {
        get;
        private set;
    }

    public DateTime ExportDate {
        get;
    }

    public bool DialogResult { get; set; }
}
