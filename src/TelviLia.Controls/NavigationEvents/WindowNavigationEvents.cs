using System;
using TellaLin.Enums.Groups;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;

namespace TellaLin.TelviLia.Controls.NavigationEvents
{
    /// <summary>Opens the upgrade offer; <see cref="DialogResult"/> tells whether it was accepted.</summary>
    public class NavigateToUpgradeOffer
    {
        public NavigateToUpgradeOffer(TpAuthentication authentication)
        {
            Authentication = authentication;
        }

        public TpAuthentication Authentication { get; }

        public bool DialogResult { get; set; }
    }

    /// <summary>Opens the update window.</summary>
    public class NavigateToUpdateWindow
    {
        public NavigateToUpdateWindow(TpAuthentication authentication)
        {
            Authentication = authentication;
        }

        public TpAuthentication Authentication { get; }
    }

    /// <summary>Opens the transponder window.</summary>
    public class NavigateToTransponder
    {
        public NavigateToTransponder(TpAuthentication authentication)
        {
            Authentication = authentication;
        }

        public TpAuthentication Authentication { get; }
    }

    /// <summary>Opens the terminal window.</summary>
    public class NavigateToTerminal
    {
        public NavigateToTerminal(TpAuthentication authentication)
        {
            Authentication = authentication;
        }

        public TpAuthentication Authentication { get; }
    }

    /// <summary>Opens the list of teams.</summary>
    public class NavigateToTeamsView
    {
        public NavigateToTeamsView(TpAuthentication authentication)
        {
            Authentication = authentication;
        }

        public TpAuthentication Authentication { get; }
    }

    /// <summary>Opens the editor of the user group with the given id (<see cref="Guid.Empty"/>: a new group of the type).</summary>
    public class NavigateToEditUserGroup
    {
        public NavigateToEditUserGroup(TpAuthentication authentication, GroupType groupType, Guid userGroupId)
        {
            Authentication = authentication;
            GroupType = groupType;
            UserGroupId = userGroupId;
        }

        public TpAuthentication Authentication { get; }
        public GroupType GroupType { get; }
        public Guid UserGroupId { get; }
        public bool DialogResult { get; set; }
    }

    /// <summary>Opens the dialog that saves the report filter under a title, public or private.</summary>
    public class NavigateToSaveReportFilter
    {
        public NavigateToSaveReportFilter(TpAuthentication authentication, TimeEntrySearchDto timeEntryFilter)
        {
            Authentication = authentication;
            TimeEntryFilter = timeEntryFilter;
        }

        public TpAuthentication Authentication { get; }
        public TimeEntrySearchDto TimeEntryFilter { get; }
        public bool DialogResult { get; set; }
    }

    /// <summary>Opens the dialog that organizes the saved private and public report filters.</summary>
    public class NavigateToOrganizeReportFilter
    {
        public NavigateToOrganizeReportFilter(TpAuthentication authentication)
        {
            Authentication = authentication;
        }

        public TpAuthentication Authentication { get; }
        public bool DialogResult { get; set; }
    }

    /// <summary>Opens the list of projects.</summary>
    public class NavigateToProjects
    {
        public NavigateToProjects(TpAuthentication authentication)
        {
            Authentication = authentication;
        }

        public TpAuthentication Authentication { get; }
    }
}
