/*
 * Carries a TpAuthentication and an export DateTime set in the constructor; like
 * NavigateToDiamantSoftwareExport it mirrors NavigateToSalaryExport without deriving from it.
 */
using System;
using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.TelviLia.Controls.NavigationEvents;

public class NavigateToInSoftwareExport {
    public NavigateToInSoftwareExport(TpAuthentication authentication, DateTime exportDate) {
        Authentication = authentication;
        ExportDate = exportDate;
    }

    public TpAuthentication Authentication { get; private set; }
    public DateTime ExportDate { get; }
    public bool DialogResult { get; set; }
}
