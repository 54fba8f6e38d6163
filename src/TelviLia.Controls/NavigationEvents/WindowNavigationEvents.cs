using System;
using TellaLin.Enums.Groups;
using TellaLin.Core.Services.AuthenticationService.Dto;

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
}
