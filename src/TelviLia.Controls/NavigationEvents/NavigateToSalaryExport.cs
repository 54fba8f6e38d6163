/*
 * Abstract base for four salary-export messages: its protected constructor fixes a
 * TpAuthentication and export date, and DialogResult stays publicly settable.
 */
using System;
using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.TelviLia.Controls.NavigationEvents;

public abstract class NavigateToSalaryExport {
    protected NavigateToSalaryExport(TpAuthentication authentication, DateTime exportDate) {
        Authentication = authentication;
        ExportDate = exportDate;
    }

    public TpAuthentication Authentication { get; }
    public DateTime ExportDate { get; }
    public bool DialogResult { get; set; }
}
