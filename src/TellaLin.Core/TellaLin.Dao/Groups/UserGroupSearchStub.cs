/*
 * Serializable user group search criteria on the paging window. It takes a single group type, a
 * list of types, group ids, leader and assistant ids, and members. EnrichWithMembers is a flag
 * that asks for member data.
 */
using System;
using System.Collections.Generic;
using TellaLin.Dao.Core;
using TellaLin.Enums.Groups;

namespace TellaLin.Dao.Groups
{
    [Serializable]
    public class UserGroupSearchStub : PagingContextStub, IUserGroupSearch
    {
        public string GroupName { get; set; }
        public GroupType GroupType { get; set; }
        public List<GroupType> GroupTypes { get; set; }
        public List<Guid> GroupIds { get; set; }
        public Guid GroupLeaderId { get; set; }
        public Guid AssistantId { get; set; }
        public List<IUserGroupMember> GroupMembers { get; set; }
        public bool EnrichWithMembers { get; set; }
    }
}
