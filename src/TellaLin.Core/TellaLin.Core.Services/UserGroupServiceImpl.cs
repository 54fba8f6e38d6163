/*
 * WCF endpoint for user groups. Each operation first evaluates the caller's credentials against a
 * right: userGroups@access for reads, userGroups@manage for changes. On a fault it returns
 * immediately. Otherwise the business call runs inside ExecuteSafeCall, which logs exceptions
 * through LogException and returns them as the fault. Results are held in locals captured by the
 * lambdas, and DTOs are converted with the mapping extensions. Saves and deletes run inside an
 * AuditRegion whose Fault receives the same outcome that goes back to the caller.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.ServiceModel;
using PrilaVia.Utils;
using PrilaVia.Utils.Logging;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.AuthenticationService.Mappings;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Services.Resources;
using TellaLin.Core.Services.UserGroupService.Dto;
using TellaLin.Core.Services.UserGroupService.Mappings;
using TellaLin.Dao.AuditTrail;
using TellaLin.Dao.Groups;
using TellaLin.Enums.CustomFields;
using TellaLin.Enums.Groups;
using TellaLin.Interfaces.UserGroupService;
using TellaLin.Interfaces.UserService;
using TellaLin.Module.Infrastructure.Core;

namespace TellaLin.Core.Services
{
    /// <summary>
    /// A single instance serves every request concurrently, so per-request data must stay in locals
    /// and never be kept in fields.
    /// </summary>
    [ServiceBehavior(AddressFilterMode = AddressFilterMode.Any, ConcurrencyMode = ConcurrencyMode.Multiple, InstanceContextMode = InstanceContextMode.Single)]
    public class UserGroupServiceImpl : BaseServiceImpl, UserGroupService.IUserGroupService
    {
        [ExcludeFromCodeCoverage]
        public UserGroupServiceImpl() : this(null, null, null, null) { }

        /// <summary>
        /// Only the authentication, user, user-group and tech-log services reach the base class;
        /// all other slots are null.
        /// </summary>
        public UserGroupServiceImpl(IInternalAuthentication internalAuthentication, IUserGroupService userGroupService, IUserService userService, ITechLogService techLogService)
            : base(internalAuthentication, null, null, userService, null, null, null, null, null, null, null, null, null, null, null, null, userGroupService, null, null, techLogService, null, null) { }

        /// <summary>
        /// Passed to every ExecuteSafeCall, so logged exceptions are tagged with this service's
        /// type.
        /// </summary>
        private void LogException(Exception exception) => TechLogService.LogException(typeof(UserGroupServiceImpl), exception);

        public UserGroupDto LoadUserGroup(out TpFault fault, TpAuthentication authentication, Guid groupId)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "userGroups@access");
            if (fault != null)
                return null;

            UserGroupDto result = null;
            fault = ServiceHelper.ExecuteSafeCall(LogException, () =>
            {
                // An unknown group gives a null result without a fault, thanks to the
                // null-conditional call.
                result = UserGroupServiceBl.LoadUserGroup(connection, groupId)?.ToUserGroupDto();
            });
            return result;
        }

        public List<UserGroupDto> SearchUserGroups(out TpFault fault, TpAuthentication authentication, UserGroupSearchDto searchDto)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "userGroups@access");
            if (fault != null)
                return null;

            List<UserGroupDto> result = null;
            fault = ServiceHelper.ExecuteSafeCall(LogException, () =>
            {
                using (new ProfileRegion("SearchUserGroups"))
                {
                    // The ProfileRegion times the search under this name, and each found group is
                    // mapped to a DTO.
                    result = UserGroupServiceBl.SearchUserGroups(connection, searchDto.ToUserGroupSearch()).Select(g => g.ToUserGroupDto()).ToList();
                }
            });
            return result;
        }

        /// <summary>
        /// Only departments, business units and teams within the caller's coverage are returned.
        /// </summary>
        public List<UserGroupDto> SearchCoveredUserGroups(out TpFault fault, TpAuthentication authentication, UserGroupSearchDto searchDto)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "userGroups@access");
            if (fault != null)
                return null;

            List<UserGroupDto> result = null;
            fault = ServiceHelper.ExecuteSafeCall(LogException, () =>
            {
                using (new ProfileRegion("SearchCoveredUserGroups"))
                {
                    // All groups matching the search are loaded first and filtered by coverage
                    // afterwards.
                    var search = searchDto.ToUserGroupSearch();
                    var groups = UserGroupServiceBl.SearchUserGroups(connection, search);
                    var covered = new HashSet<Guid>();
                    // Without a GroupTypes list, the single GroupType is checked.
                    foreach (var groupType in search.GroupTypes ?? new List<GroupType> { search.GroupType })
                    {
                        // Only departments, business units and teams have a coverage source. For
                        // example, searching Team and Branch only collects teams' coverage, so
                        // branch groups never pass the filter below.
                        var sourceData = groupType switch
                        {
                            GroupType.Department => SourceData.Department,
                            GroupType.BusinessUnit => SourceData.BusinessUnit,
                            GroupType.Team => SourceData.Team,
                            _ => SourceData.None,
                        };
                        if (sourceData != SourceData.None)
                            covered.UnionWith(Authentication.ApplyCoverage(connection, out _, sourceData, groups.Select(g => g.Id), false).Select(e => e.Id));
                    }
                    // The filter keeps the order of the loaded groups; a group covered under two
                    // types appears once.
                    result = groups.Where(g => covered.Contains(g.Id)).Select(g => g.ToUserGroupDto()).ToList();
                }
            });
            return result;
        }

        public List<LeadingUserDto> SearchLeadingUsers(out TpFault fault, TpAuthentication authentication, LeadingUserSearchDto searchDto)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "userGroups@access");
            if (fault != null)
                return null;

            List<LeadingUserDto> result = null;
            fault = ServiceHelper.ExecuteSafeCall(LogException, () =>
            {
                // The user ids and group types are passed on as they are, including null lists.
                var leaders = UserServiceBl.GetLeadingUsers(connection, searchDto.UserIds, searchDto.GroupTypes);
                if (searchDto.OnlyDirectManagers)
                    leaders = leaders.Where(l => l.LeaderType == LeaderType.DirectLeader).ToList();
                result = leaders.Select(l => l.ToLeadingUserDto()).ToList();
            });
            return result;
        }

        public List<UserGroupAssignmentDto> SearchUserGroupAssignments(out TpFault fault, TpAuthentication authentication, UserSearchDto searchDto, GroupType groupType)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "userGroups@access");
            if (fault != null)
                return null;

            List<UserGroupAssignmentDto> result = null;
            fault = ServiceHelper.ExecuteSafeCall(LogException, () =>
            {
                // The user search is converted with the caller's identity id, and only the
                // matching user ids are used.
                var userIds = UserServiceBl.SearchUserIds(connection, searchDto.ToUserSearch(Authentication.IdentityId));
                // Each user id is paired with Guid.Empty for its group, and the members found are
                // flattened into assignment rows.
                result = UserGroupServiceBl.LoadUserGroupMembers(connection, groupType, userIds.Select(id => new UserGroupUserTuple(Guid.Empty, id)))
                    .Select(m => new UserGroupAssignmentDto { UserId = m.UserId, GroupId = m.UserGroupId, GroupName = m.GroupName, GroupType = m.GroupType, IsPrimaryGroup = m.IsPrimaryGroup })
                    .ToList();
            });
            return result;
        }

        public UserGroupDto SaveUserGroup(out TpFault fault, TpAuthentication authentication, UserGroupDto userGroup)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "userGroups@manage");
            if (fault != null)
                return null;

            // An empty id marks a new group, which selects the create texts instead of the save
            // texts for the audit. For example, a new Team gets UGS_CreateUserGroupTeamTitle.
            var isNew = userGroup.Id == Guid.Empty;
            // The title and hint are passed to the audit as delegates, and the group name is
            // passed as an extra audit argument.
            using (var audit = new AuditRegion(connection, authentication.Origin, AuditType.Saving, () => GroupTitle(userGroup.GroupType, isNew),
                () => isNew ? AuditResource.UGS_CreateUserGroupHint : AuditResource.UGS_SaveUserGroupHint, Authentication.PrincipalId, userGroup.GroupName))
            {
                UserGroupDto result = null;
                // The fault is stored on the audit as well, so the audit records the outcome.
                audit.Fault = fault = ServiceHelper.ExecuteSafeCall(LogException, () =>
                {
                    // The group returned by the business layer is mapped back, not the input.
                    result = UserGroupServiceBl.SaveUserGroup(connection, userGroup.ToUserGroup()).ToUserGroupDto();
                });
                return result;
            }
        }

        /// <summary>
        /// Team, Department and Branch have their own texts. Every other type, including
        /// BusinessUnit, falls back to the headquarter texts.
        /// </summary>
        private static string GroupTitle(GroupType groupType, bool isNew)
        {
            switch (groupType)
            {
                case GroupType.Team:
                    return isNew ? AuditResource.UGS_CreateUserGroupTeamTitle : AuditResource.UGS_SaveUserGroupTeamTitle;
                case GroupType.Department:
                    return isNew ? AuditResource.UGS_CreateUserGroupDepartmentTitle : AuditResource.UGS_SaveUserGroupDepartmentTitle;
                case GroupType.Branch:
                    return isNew ? AuditResource.UGS_CreateUserGroupBranchTitle : AuditResource.UGS_SaveUserGroupBranchTitle;
                default:
                    return isNew ? AuditResource.UGS_CreateUserGroupHeadquarterTitle : AuditResource.UGS_SaveUserGroupHeadquarterTitle;
            }
        }

        public void DeleteUserGroups(out TpFault fault, TpAuthentication authentication, Guid[] userGroupIds)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "userGroups@manage");
            if (fault != null)
                return;

            // Exactly one id selects the singular texts; zero or several ids select the plural
            // ones. The count is also passed to the audit.
            using (var audit = new AuditRegion(connection, authentication.Origin, AuditType.Delete,
                () => userGroupIds.Length == 1 ? AuditResource.UGS_DeleteUserGroupTitle : AuditResource.UGS_DeleteUserGroupsTitle,
                () => userGroupIds.Length == 1 ? AuditResource.UGS_DeleteUserGroupHint : AuditResource.UGS_DeleteUserGroupsHint, Authentication.PrincipalId, userGroupIds.Length))
            {
                audit.Fault = fault = ServiceHelper.ExecuteSafeCall(LogException, () => UserGroupServiceBl.DeleteUserGroups(connection, userGroupIds));
            }
        }

        /// <summary>The memberships the user profile editor sets (its primary team, department and branch), saved as fixed members.</summary>
        public void SaveMembers(out TpFault fault, TpAuthentication authentication, List<UserGroupSaveMemberDto> members)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "userGroups@manage");
            if (fault != null)
                return;

            fault = ServiceHelper.ExecuteSafeCall(LogException, () =>
            {
                // Two team members and one department member lead to two calls, one per type. An
                // empty list makes no call and returns no fault.
                foreach (var group in members.GroupBy(m => m.GroupType))
                    UserGroupServiceBl.SaveUserGroupMembers(connection, group.Key, group.Select(m => new UserGroupMemberStub
                        { UserId = m.UserId, UserGroupId = m.GroupId, GroupType = m.GroupType, IsPrimaryGroup = m.IsPrimaryGroup, MemberType = GroupMemberType.Fix }));
            });
        }

        /// <summary>
        /// Virtual and unauthenticated; TimeHelper's current time is converted to UTC.
        /// </summary>
        public virtual DateTime Sanity(out TpFault fault)
        {
            fault = null;
            return TimeHelper.Now().ToUniversalTime();
        }
    }
}
