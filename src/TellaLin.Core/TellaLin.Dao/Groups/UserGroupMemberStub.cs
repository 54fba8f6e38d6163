/*
 * Serializable, audited implementation of IUserGroupMember. Each instance is one user's membership
 * in one group, with type, member role, deletion and primary-group flags.
 */
using TellaLin.Dao.Core;
using PrilaVia.Data;
using System;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.Organizations;
using TellaLin.Enums.Groups;

namespace TellaLin.Dao.Groups
{
    [Serializable]
    public class UserGroupMemberStub : AuditEntityStub, IUserGroupMember
    {
        public Guid UserGroupId { get; set; }
        public GroupType GroupType { get; set; }
        public Guid UserId { get; set; }
        public string UserName { get; set; }
        public GroupMemberType MemberType { get; set; }
        public bool IsDeleted { get; set; }
        public bool IsPrimaryGroup { get; set; }
    }
}
