/*
 * Audited entity contract linking one user to one user group. It repeats the group type, stores
 * the user name, the member type, a deletion flag and a primary-group flag.
 */
using System;
using PrilaVia.Data;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.Organizations;
using TellaLin.Enums.Groups;

namespace TellaLin.Dao.Groups
{
    /// <summary>
    /// Contract of UserGroupMember.
    /// </summary>
    public interface IUserGroupMember : IAuditEntity
    {
        Guid UserGroupId { get; set; }
        GroupType GroupType { get; set; }
        Guid UserId { get; set; }
        string UserName { get; set; }
        GroupMemberType MemberType { get; set; }
        bool IsDeleted { get; set; }
        bool IsPrimaryGroup { get; set; }
    }
}
