/*
 * Declares user group storage. It loads, saves, searches and deletes groups, and checks whether a
 * group name is duplicated for a group type. Members are handled per GroupType and addressed by
 * UserGroupUserTuple keys; UpdateGroupMembers applies delete, update and add sets in one call.
 */
using System;
using System.Collections.Generic;
using TellaLin.Dao.Groups;
using TellaLin.Enums.Groups;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.DataAccess
{
    public interface IUserGroupStorage
    {
        IUserGroup LoadUserGroup(ITellaLinConnection connection, Guid userGroupId);

        /// <summary>
        /// The duplicate check takes the group's own id as well as the name and group type.
        /// </summary>
        bool IsDuplicated(ITellaLinConnection connection, Guid userGroupId, string groupName, GroupType groupType);

        IUserGroup SaveUserGroup(ITellaLinConnection connection, IUserGroup userGroup);

        /// <summary>
        /// Flat counterpart to SaveUserGroup with the same parameter and return type.
        /// </summary>
        IUserGroup SaveFlatUserGroup(ITellaLinConnection connection, IUserGroup userGroup);

        List<IUserGroup> SearchUserGroups(ITellaLinConnection connection, IUserGroupSearch userGroupSearch);

        void DeleteUserGroups(ITellaLinConnection connection, IEnumerable<Guid> userGroupIds);

        List<IUserGroupMemberProjection> LoadUserGroupMembers(ITellaLinConnection connection, GroupType groupType, IEnumerable<UserGroupUserTuple> userIds);

        /// <summary>
        /// The delete set is keyed by UserGroupUserTuple, while the update and add sets carry full
        /// IUserGroupMember objects.
        /// </summary>
        void UpdateGroupMembers(ITellaLinConnection connection, GroupType groupType, IEnumerable<UserGroupUserTuple> toDelete, IEnumerable<IUserGroupMember> toUpdate,
            IEnumerable<IUserGroupMember> toAdd);
    }
}
