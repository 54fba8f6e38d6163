/*
 * Declares the user group service contract: loading, searching, saving and deleting groups by id,
 * and reading and saving group members per GroupType. Every member takes the ITellaLinConnection
 * to run against as its first argument.
 */
using System;
using System.Collections.Generic;

using TellaLin.Dao;
using TellaLin.Dao.Groups;
using TellaLin.Dao.Groups.Mappings;
using TellaLin.Enums.CustomFields;
using TellaLin.Enums.Groups;
using TellaLin.Interfaces.Core;
using TellaLin.Interfaces.CustomFieldService;
using TellaLin.Interfaces.DocumentService;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Interfaces.UserGroupService
{
    public interface IUserGroupService : ITellaLinService
    {
        IUserGroup LoadUserGroup(ITellaLinConnection connection, Guid userGroupId);
        List<IUserGroup> SearchUserGroups(ITellaLinConnection connection, IUserGroupSearch userGroupSearch);
        IUserGroup SaveUserGroup(ITellaLinConnection connection, IUserGroup userGroup);
        void DeleteUserGroups(ITellaLinConnection connection, IEnumerable<Guid> userGroupIds);
        /// <summary>
        /// Members are looked up for one GroupType at a time, by group and user pairs rather than
        /// by single ids.
        /// </summary>
        List<IUserGroupMemberProjection> LoadUserGroupMembers(ITellaLinConnection connection, GroupType groupType, IEnumerable<UserGroupUserTuple> userIds);
        void SaveUserGroupMembers(ITellaLinConnection connection, GroupType groupType, IEnumerable<IUserGroupMember> userGroupMembers);
    }
}
