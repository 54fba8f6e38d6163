/*
 * Salary-export message that adds nothing, passing authentication and export date straight to
 * NavigateToSalaryExport.
 */
using System;
using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.TelviLia.Controls.NavigationEvents; 
public class NavigateToDatevExportLODAS : NavigateToSalaryExport {
    public NavigateToDatevExportLODAS(TpAuthentication authentication, DateTime exportDate) : base(authentication, exportDate) {}    
}
