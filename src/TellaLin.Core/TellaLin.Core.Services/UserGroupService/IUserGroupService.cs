/*
 * WCF contract for reading, searching, saving and deleting user groups and their memberships.
 * Every operation except Sanity takes the caller's authentication. Errors come back through the
 * out TpFault instead of exceptions, and the implementation returns null or nothing when a fault
 * is set.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.UserGroupService.Dto;
using TellaLin.Enums.Groups;

namespace TellaLin.Core.Services.UserGroupService
{
    [ServiceContract]
    public interface IUserGroupService
    {
        [OperationContract]
        UserGroupDto LoadUserGroup(out TpFault fault, TpAuthentication authentication, Guid groupId);

        [OperationContract]
        List<UserGroupDto> SearchUserGroups(out TpFault fault, TpAuthentication authentication, UserGroupSearchDto searchDto);

        [OperationContract]
        List<UserGroupDto> SearchCoveredUserGroups(out TpFault fault, TpAuthentication authentication, UserGroupSearchDto searchDto);

        [OperationContract]
        List<LeadingUserDto> SearchLeadingUsers(out TpFault fault, TpAuthentication authentication, LeadingUserSearchDto searchDto);

        /// <summary>
        /// The users are chosen by the user search, and only their memberships in groups of
        /// groupType are returned.
        /// </summary>
        [OperationContract]
        List<UserGroupAssignmentDto> SearchUserGroupAssignments(out TpFault fault, TpAuthentication authentication, UserSearchDto searchDto, GroupType groupType);

        [OperationContract]
        UserGroupDto SaveUserGroup(out TpFault fault, TpAuthentication authentication, UserGroupDto userGroup);

        /// <summary>
        /// Several groups can be removed in one call; the audit entry is worded by how many ids are
        /// passed.
        /// </summary>
        [OperationContract]
        void DeleteUserGroups(out TpFault fault, TpAuthentication authentication, Guid[] userGroupIds);

        /// <summary>
        /// The members are grouped by their group type and saved in one business call per type.
        /// </summary>
        [OperationContract]
        void SaveMembers(out TpFault fault, TpAuthentication authentication, List<UserGroupSaveMemberDto> members);

        /// <summary>
        /// Needs no authentication and returns the current UTC time.
        /// </summary>
        [OperationContract]
        DateTime Sanity(out TpFault fault);
    }
}
