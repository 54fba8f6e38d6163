/*
 * Adds no members to NavigateToSalaryExport; the constructor only forwards authentication and
 * export date to the base.
 */
using System;
using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.TelviLia.Controls.NavigationEvents; 

public class NavigateToGfpImpulsExport : NavigateToSalaryExport {

    public NavigateToGfpImpulsExport(TpAuthentication authentication, DateTime exportDate) : base(authentication, exportDate) { }
}
