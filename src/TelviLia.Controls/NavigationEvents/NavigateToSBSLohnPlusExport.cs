/*
 * Another member-free NavigateToSalaryExport subclass, forwarding authentication and export date
 * unchanged to the base constructor.
 */
using System;
using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.TelviLia.Controls.NavigationEvents; 
public class NavigateToSBSLohnPlusExport : NavigateToSalaryExport {

    public NavigateToSBSLohnPlusExport(TpAuthentication authentication, DateTime exportDate) : base(authentication, exportDate) {
    }
}
