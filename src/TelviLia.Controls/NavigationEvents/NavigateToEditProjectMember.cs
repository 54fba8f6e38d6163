/*
 * Carries a ProjectUserRelationDto, its TpAuthentication and the IsOrderBased and HasQuotaOfHours
 * flags, all private-set in the constructor; DialogResult is the only member writable from
 * outside.
 */
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;

namespace TellaLin.TelviLia.Controls.NavigationEvents; 
public class NavigateToEditProjectMember {

    /// <summary>
    /// Argument order differs from property order: the two bools precede the relation, and swapping
    /// them still compiles.
    /// </summary>
    public NavigateToEditProjectMember(TpAuthentication authentication,bool isOrderBased, bool hasQuotaOfHours, ProjectUserRelationDto userRelation) {
        Authentication = authentication;
        ProjectUserRelation = userRelation;
        IsOrderBased = isOrderBased;
        HasQuotaOfHours = hasQuotaOfHours;
    }

    public bool IsOrderBased { get; private set; }
    public bool HasQuotaOfHours { get; private set; }

    public TpAuthentication Authentication {
        get;
        private set;
    }

    public bool DialogResult { get; set; }

    public ProjectUserRelationDto ProjectUserRelation {
        get;
        private set;
    }
}
