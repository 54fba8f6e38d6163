/*
 * Contract for a user group, extending IOrganizationUnit. It adds a name, group type, leader id,
 * member list, own-tax-data flag and an optional parent group id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Data;
using PrilaVia.Utils;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.Organizations;
using TellaLin.Enums.Groups;

namespace TellaLin.Dao.Groups
{
    /// <summary>
    /// Contract of UserGroup.
    /// </summary>
    public interface IUserGroup : IOrganizationUnit
    {
        string GroupName { get; set; }
        GroupType GroupType { get; set; }
        Guid GroupLeaderId { get; set; }
        List<IUserGroupMember> GroupMembers { get; set; }
        bool HasOwnTaxData { get; set; }
        /// <summary>
        /// Nullable, so a group need not have a parent group.
        /// </summary>
        Guid? ParentUserGroupId { get; set; }
    }
}
