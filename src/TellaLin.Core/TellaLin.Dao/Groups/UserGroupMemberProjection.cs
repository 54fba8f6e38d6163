/*
 * Flat read model of a group membership. Every value is projected from UserGroupMember except
 * GroupName, which comes from the linked UserGroup, so a reader gets the group's name without
 * loading the group itself. The three Ignore properties are not filled by the projection.
 */
using System;
using PrilaVia.Data;
using PrilaVia.Data.Projection.Attributes;
using TellaLin.Enums.Groups;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Groups
{
    [Serializable]
    public class UserGroupMemberProjection : IUserGroupMemberProjection
    {
        /// <summary>
        /// Not projected, so it keeps its default unless something sets it.
        /// </summary>
        [Ignore]
        public bool IsNew { get; set; }

        /// <summary>
        /// The projection's key is the membership row's own Id.
        /// </summary>
        [ProjectOntoProperty(typeof(UserGroupMember), "Id")]
        [PrimaryKey]
        public Guid Id { get; set; }

        [ProjectOntoProperty(typeof(UserGroupMember), "UserGroupId")]
        public Guid UserGroupId { get; set; }

        [ProjectOntoProperty(typeof(UserGroupMember), "GroupType")]
        public GroupType GroupType { get; set; }

        [ProjectOntoProperty(typeof(UserGroupMember), "UserId")]
        public Guid UserId { get; set; }

        [ProjectOntoProperty(typeof(UserGroupMember), "MemberType")]
        public GroupMemberType MemberType { get; set; }

        /// <summary>
        /// The only value taken from UserGroup rather than from the membership.
        /// </summary>
        [ProjectOntoProperty(typeof(UserGroup), "GroupName")]
        public string GroupName { get; set; }

        [ProjectOntoProperty(typeof(UserGroupMember), "IsPrimaryGroup")]
        public bool IsPrimaryGroup { get; set; }

        /// <summary>
        /// This value and the three below read the membership row's audit columns.
        /// </summary>
        [ProjectOntoProperty(typeof(UserGroupMember), "CreatedBy")]
        public Guid CreatedBy { get; set; }

        [ProjectOntoProperty(typeof(UserGroupMember), "Created")]
        public DateTime Created { get; set; }

        [ProjectOntoProperty(typeof(UserGroupMember), "LastUpdateBy")]
        public Guid LastUpdateBy { get; set; }

        [ProjectOntoProperty(typeof(UserGroupMember), "LastUpdate")]
        public DateTime LastUpdate { get; set; }

        /// <summary>
        /// Not projected; like LastUpdateByUser, it stays null until set.
        /// </summary>
        [Ignore]
        public ICoreUser CreatedByUser { get; set; }

        [Ignore]
        public ICoreUser LastUpdateByUser { get; set; }
    }

}
