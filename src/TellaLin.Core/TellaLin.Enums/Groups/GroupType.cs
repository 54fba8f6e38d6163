/*
 * Lists group kinds as sequential values starting at Undefined = 0. Only the first five carry
 * UIDescription resource keys, and the last two lines add aliases for existing values.
 */
using System.ComponentModel;
using TellaLin.Enums.Core;

namespace TellaLin.Enums.Groups
{
    [TypeConverter(typeof(UITypeConverter))]
    public enum GroupType
    {

        [UIDescription(typeof(GroupTypeRes), "Undefined", UIAttributeUsage.Both)]
        Undefined,

        // Team
        [UIDescription(typeof(GroupTypeRes), "Team", UIAttributeUsage.Both)]
        Team,

        // Department
        [UIDescription(typeof(GroupTypeRes), "Department", UIAttributeUsage.Both)]
        Department,

        // Branch
        [UIDescription(typeof(GroupTypeRes), "Branch", UIAttributeUsage.Both)]
        Branch,

        // Organization
        [UIDescription(typeof(GroupTypeRes), "Organization", UIAttributeUsage.Both)]
        Organization,
        Customer,
        User,
        BusinessUnit,
        Cost,
        GlobalGroup,
        LocalGroup,
        ProjectGroup,
        SystemGroup,
        /// <summary>
        /// Aliases share values: None, NotSet, Default and All all equal Undefined (0), and Project
        /// equals ProjectGroup (11).
        /// </summary>
        None = Undefined, NotSet = Undefined, Default = Undefined, Group = Team, OrganizationGroup = Organization, Project = ProjectGroup,
        All = Undefined, Teams = Team, Departments = Department, Branches = Branch

    }

}
