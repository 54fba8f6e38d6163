/*
 * Entity contract for a read-side view of group membership. Besides the membership fields it
 * carries the group name and its own created and updated ids and times. It also holds the creating
 * and updating users as ICoreUser objects, since it does not extend IAuditEntity.
 */
using System;
using PrilaVia.Data;
using PrilaVia.Data.Projection.Attributes;
using TellaLin.Enums.Groups;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Groups
{
    /// <summary>
    /// Contract of UserGroupMemberProjection.
    /// </summary>
    public interface IUserGroupMemberProjection : IEntity
    {
        Guid UserGroupId { get; set; }
        GroupType GroupType { get; set; }
        Guid UserId { get; set; }
        GroupMemberType MemberType { get; set; }
        string GroupName { get; set; }
        bool IsPrimaryGroup { get; set; }
        Guid CreatedBy { get; set; }
        DateTime Created { get; set; }
        Guid LastUpdateBy { get; set; }
        DateTime LastUpdate { get; set; }
        ICoreUser CreatedByUser { get; set; }
        ICoreUser LastUpdateByUser { get; set; }
    }
}
