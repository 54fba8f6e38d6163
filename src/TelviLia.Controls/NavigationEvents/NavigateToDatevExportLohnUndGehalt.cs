/*
 * Adds no members to NavigateToSalaryExport; only its type distinguishes it from the other
 * salary-export messages.
 */
using System;
using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.TelviLia.Controls.NavigationEvents; 
public class NavigateToDatevExportLohnUndGehalt : NavigateToSalaryExport {
    public NavigateToDatevExportLohnUndGehalt(TpAuthentication authentication, DateTime exportDate) : base(authentication, exportDate) {
    }
}
