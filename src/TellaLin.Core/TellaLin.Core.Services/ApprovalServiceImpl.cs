/*
 * Serves the approval screens from one shared, concurrently called instance. It counts and lists
 * open project-time approvals and unapproved change requests, and reads, saves and deletes cover
 * persons and approvers. Each public operation except Sanity starts with Authentication.Evaluate
 * for its own permission string and returns early on a fault. It then narrows its input by role
 * checks or coverage, and runs the business-layer work inside ServiceHelper.ExecuteSafeCall, which
 * logs exceptions through TechLogService and returns the resulting fault. The four write
 * operations also open an AuditRegion around that call, and every safe call opens a ProfileRegion
 * named after its operation. Business objects come back as DTOs through CoverPersonMapping and
 * ApproverMapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using System.ServiceModel;

using MoreLinq;


using PrilaVia.Utils;
using PrilaVia.Utils.Logging;


using TellaLin.Core.Services.ApprovalService.Dto;
using TellaLin.Core.Services.ApprovalService.Mappings;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Services.Resources;
using TellaLin.Dao.AuditTrail;
using TellaLin.Dao.Groups;
using TellaLin.Dao.Organizations;
using TellaLin.Dao.Projects;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Enums.Approval;
using TellaLin.Enums.CustomFields;
using TellaLin.Enums.Groups;
using TellaLin.Enums.Projects;
using TellaLin.Enums.TimeEntries;
using TellaLin.Enums.Users;
using TellaLin.Interfaces.ChangeRequestTimeEntryService;
using TellaLin.Interfaces.MailingService;
using TellaLin.Interfaces.UserService;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Core.Services
{
    /// <summary>
    /// WCF creates one instance and lets calls run on it in parallel. The class declares no fields
    /// of its own and keeps each call's data in locals, so a field added here would be shared by
    /// every request at once. AddressFilterMode.Any accepts messages whatever their To address.
    /// </summary>
    [ServiceBehavior(
        InstanceContextMode = InstanceContextMode.Single,
        ConcurrencyMode = ConcurrencyMode.Multiple,
        AddressFilterMode = AddressFilterMode.Any)]
    public class ApprovalServiceImpl : BaseServiceImpl, ApprovalService.IApprovalService
    {
        /// <summary>
        /// Parameterless entry point; it delegates to the optional-parameter constructor with null
        /// user and mailing services and a defaulted null tech log service.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public ApprovalServiceImpl() : this(userService: null, mailingService: null)
        {
        }

        /// <summary>
        /// Only the tech log, user and mailing services reach the base constructor, each in a fixed
        /// positional slot, and every other slot gets null. Moving an argument would hand that
        /// service to a different base parameter.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public ApprovalServiceImpl(
            ITechLogService? techLogService = null,
            IUserService? userService = null,
            IMailingService? mailingService = null)
            : base(
                  null,
                  null,
                  null,
                  userService,
                  null,
                  null,
                  null,
                  null,
                  null,
                  mailingService,
                  null,
                  null,
                  null,
                  null,
                  null,
                  null,
                  null,
                  null,
                  null,
                  techLogService,
                  null,
                  null)
        {
        }
        /// <summary>
        /// Returns at most two panels: one for project time entries waiting for approval and one
        /// for unapproved change requests. A panel is added only when its count is above zero.
        /// </summary>
        public List<ApprovalPanelsInformationDto> GetOpenApprovalCountForIdentity(
            out TpFault fault,
            TpAuthentication authentication
        )
        {
            // Evaluate receives the permission string for this operation and returns the
            // connection that every later business-layer call uses.
            var connection = Authentication.Evaluate(authentication, out fault, "timeEntries@manageTimesApproval");
            // On an authentication fault the caller gets null rather than an empty list, so
            // callers must tell the two apart.
            if (fault is not null)
            {
                return null;
            }

            // Created outside the lambda so that panels added before an exception are still
            // returned together with the fault from ExecuteSafeCall.
            var result = new List<ApprovalPanelsInformationDto>();

            // The fault from Evaluate is known to be null at this point and is replaced by
            // whatever the safe call reports.
            fault = ServiceHelper.ExecuteSafeCall(
                exc => TechLogService.LogException(typeof(ApprovalServiceImpl), exc),
                () =>
                {
                    // The profiling region ends when this block is left, including by an exception
                    // inside the lambda.
                    using (new ProfileRegion("GetOpenApprovalCountForIdentity"))
                    {
                        List<IProject>? authorizedProjects = null;
                        // Non-administrators see only authorized projects where they are manager
                        // or owner; administrators see all active projects. The same rule is used
                        // in GetOpenProjectTimeApprovalsForIdentity.
                        if (!Thread.CurrentPrincipal.IsInRole("core@administrate"))
                        {
                            // User relations are requested because the manager filter below reads
                            // UserRelations on each project.
                            var projects = ProjectServiceBl.SearchAuthorizedProjectsByIdentity(connection, new ProjectSearchStub()
                            {
                                EnrichWithUserRelations = true
                            });

                            // A project is kept when the current user holds a Manager relation on
                            // it or owns it. Example: a project owned by someone else where the
                            // user is only an ordinary member is dropped.
                            authorizedProjects = projects
                                .Where(p => p.UserRelations.Any(ur => ur.UserId == connection.CurrentUserId && ur.MemberType == ProjectMemberType.Manager) || p.ProjectOwnerId == connection.CurrentUserId).ToList();
                        }
                        else
                        {
                            // Administrators bypass the manager/owner test but are limited to
                            // active projects; the non-administrator search above sets no
                            // life-cycle filter.
                            authorizedProjects = ProjectServiceBl.SearchProjects(connection, new ProjectSearchStub()
                            {
                                EnrichWithUserRelations = true,
                                ProjectLifeCycle = ProjectLifeCycle.Active,
                            });
                        }

                        // Declared here and filled after the project part, which never reads it.
                        UserStub[]? authorizedUsers = null;
                        // With no projects, the project search is skipped, as an empty project
                        // filter would not express "none".
                        if (authorizedProjects.Any())
                        {
                            // Waiting entries across all time frames, restricted to the authorized
                            // projects; each ProjectStub carries only the project id.
                            var timeEntriesByProject = TimeEntryServiceBl.SearchTimeEntries(
                                connection,
                                new TimeEntryFilterStub()
                                {
                                    TimesApprovalFilter = TimesApprovalFilter.WaitingForApproval,
                                    TimeFrame = TimeFrameFiltering.All,
                                    FilterProjects = true,
                                    FilteredProjects = authorizedProjects
                                        .Select(p => new ProjectStub()
                                        {
                                            ProjectId = p.ProjectId
                                        })
                                        .ToArray()
                                }
                            );

                            // Callers without projects@manage never count their own entries, so a
                            // manager cannot approve their own project time.
                            if (!Thread.CurrentPrincipal.IsInRole("projects@manage"))
                            {
                                // Filtering happens in memory after the search, so the search
                                // itself still returns the caller's own entries.
                                timeEntriesByProject = timeEntriesByProject
                                .Where(te => te.UserId != connection.CurrentUserId).ToList();
                            }

                            if (timeEntriesByProject.Any())
                            {
                                // Count is the number of distinct projects with waiting entries,
                                // not the number of entries. Five entries spread over two projects
                                // give Count 2.
                                result.Add(new ApprovalPanelsInformationDto()
                                {
                                    Count = timeEntriesByProject.DistinctBy(te => te.ProjectId).Count(),
                                    Origin = TimesApprovalFilter.WaitingForApproval
                                });
                            }
                        }

                        // This user search runs whatever the project part found, so a caller with
                        // no projects can still get a change-request panel.
                        var authorizedUsersById = UserServiceBl.SearchCoveredUsers(connection, new UserSearchStub()
                        {
                            UserFiltering = UserFiltering.FilterByRights,
                        });
                        // Reduced to stubs holding only UserId, which is all the time-entry filter
                        // below reads from them.
                        authorizedUsers = authorizedUsersById
                        .Select(au => new UserStub()
                        {
                            UserId = au.UserId
                        }).ToArray();

                        // Non-administrators never see their own change requests; administrators
                        // may.
                        if (!Thread.CurrentPrincipal.IsInRole("core@administrate"))
                        {
                            authorizedUsers = authorizedUsers
                            .Where(fu => fu.UserId != connection.CurrentUserId)
                            .ToArray();
                        }

                        // With no users left, the change-request search is skipped and no
                        // change-request panel is added.
                        if (authorizedUsers.Any())
                        {

                            // Unapproved change requests of the remaining users, across all time
                            // frames.
                            var timeEntriesByUser = TimeEntryServiceBl.SearchTimeEntries(
                                connection,
                                new TimeEntryFilterStub()
                                {
                                    TimesApprovalFilter = TimesApprovalFilter.UnapprovedChangeRequests,
                                    TimeFrame = TimeFrameFiltering.All,

                                    FilteredUsers = authorizedUsers
                                    .ToArray()
                                    ,
                                    FilterUsers = true
                                }
                            );

                            if (timeEntriesByUser.Any())
                            {
                                // Count is the number of distinct users with open change requests.
                                // Three requests from two users give Count 2.
                                result.Add(new ApprovalPanelsInformationDto()
                                {
                                    Count = timeEntriesByUser.DistinctBy(te => te.UserId).Count(),
                                    Origin = TimesApprovalFilter.UnapprovedChangeRequests
                                });
                            }
                        }
                    }
                }
            );

            // Empty when neither search found anything; the list may hold one or two panels, and
            // may be partial when the fault is set.
            return result;
        }

        /// <summary>
        /// Returns one item per project and user pair with time entries waiting for approval in
        /// projects the caller manages or owns, or in all active projects for administrators.
        /// </summary>
        public List<ProjectTimeApprovalItemDto> GetOpenProjectTimeApprovalsForIdentity(
            out TpFault fault,
            TpAuthentication authentication
        )
        {
            // Uses a different permission than the count method, so a caller may be allowed the
            // count but not this list, or the reverse.
            var connection = Authentication.Evaluate(authentication, out fault, "timeEntries@accessProjectApproval");
            if (fault is not null)
            {
                return null;
            }

            // Stays empty when no project or entry qualifies, because the early returns below
            // leave the lambda without touching it.
            var result = new List<ProjectTimeApprovalItemDto>();

            fault = ServiceHelper.ExecuteSafeCall(
                exc => TechLogService.LogException(typeof(ApprovalServiceImpl), exc),
                () =>
                {
                    using (new ProfileRegion("GetOpenProjectTimeApprovalsForIdentity"))
                    {
                        // Chosen by the same administrator and manager/owner rule as in
                        // GetOpenApprovalCountForIdentity.
                        List<IProject>? authorizedProjects = null;
                        if (!Thread.CurrentPrincipal.IsInRole("core@administrate"))
                        {
                            var projects = ProjectServiceBl.SearchAuthorizedProjectsByIdentity(connection, new ProjectSearchStub()
                            {
                                EnrichWithUserRelations = true
                            });

                            authorizedProjects = projects
                                .Where(p => p.UserRelations.Any(ur => ur.UserId == connection.CurrentUserId && ur.MemberType == ProjectMemberType.Manager) || p.ProjectOwnerId == connection.CurrentUserId).ToList();
                        }
                        else
                        {
                            // Only active projects for administrators, with user relations loaded
                            // as in the non-administrator branch.
                            authorizedProjects = ProjectServiceBl.SearchProjects(connection, new ProjectSearchStub()
                            {
                                EnrichWithUserRelations = true,
                                ProjectLifeCycle = ProjectLifeCycle.Active
                            });
                        }

                        // An empty project list returns the empty result rather than searching
                        // without a project filter.
                        if (!authorizedProjects.Any())
                        {
                            // Leaves only the lambda; ExecuteSafeCall then returns no fault and
                            // the method returns the empty list.
                            return;
                        }

                        // Each ProjectStub carries only the project id, which is all the filter
                        // needs.
                        var timeEntriesForProjectApproval = TimeEntryServiceBl.SearchTimeEntries(connection, new TimeEntryFilterStub()
                        {
                            TimesApprovalFilter = TimesApprovalFilter.WaitingForApproval,
                            TimeFrame = TimeFrameFiltering.All,
                            FilteredProjects = authorizedProjects.Select(p => new ProjectStub()
                            {
                                ProjectId = p.ProjectId
                            }).ToArray(),
                            FilterProjects = true
                        });

                        // Without projects@manage the caller's own waiting entries are removed, as
                        // in the count method.
                        if (!Thread.CurrentPrincipal.IsInRole("projects@manage"))
                        {
                            timeEntriesForProjectApproval = timeEntriesForProjectApproval
                                .Where(te => te.UserId != connection.CurrentUserId).ToList();
                        }
                        // When no entries remain, no user search is made and the result stays
                        // empty.
                        if (timeEntriesForProjectApproval.Any())
                        {
                            // This user search only resolves display names, and it is limited to
                            // the distinct user ids that occur in the remaining entries.
                            var authorizedUsersById = UserServiceBl.SearchAuthorizedUsers(connection,
                                new UserSearchStub()
                                {
                                    UserFiltering = UserFiltering.IgnoreUsers,
                                    FilteredUserIds = timeEntriesForProjectApproval.Select(te => te.UserId)
                                        .Distinct().ToArray()
                                });
                            // The same distinct ids as a list, used to keep only matching users in
                            // the name map.
                            var userIds = timeEntriesForProjectApproval.Select(te => te.UserId).Distinct().ToList();
                            // Maps UserId to SaveAsName. ToDictionary throws if the search returns
                            // the same UserId twice, and the safe call turns that into the
                            // returned fault.
                            var authorizedUserNamesById = authorizedUsersById.Where(au =>
                                    userIds.Any(u => u == au.UserId))
                                .ToDictionary(g => g.UserId, g => g.SaveAsName);
                            // Each (ProjectId, UserId) pair becomes one item, and the first entry
                            // of a pair supplies ProjectName. A user missing from the name map is
                            // still listed with an empty UserName. Example: entries (P1,U1),
                            // (P1,U1), (P1,U2) give two items.
                            result = timeEntriesForProjectApproval.Select(te => new ProjectTimeApprovalItemDto()
                            {
                                ProjectName = te.ProjectName,
                                ProjectId = te.ProjectId,
                                UserId = te.UserId,
                                UserName = authorizedUserNamesById.TryGetValue(te.UserId, out var userName) ? userName : "",
                            }).DistinctBy(x => (x.ProjectId, x.UserId)).ToList();
                        }
                    }
                }
            );

            // Null only on an authentication fault; otherwise a list that may be empty.
            return result;
        }

        /// <summary>
        /// Lists users with unapproved change requests. With a selected organisation unit, every
        /// item carries that unit; with Guid.Empty, each user is placed in one covered group, as
        /// chosen below.
        /// </summary>
        public List<WorkTimeApprovalItemDto> GetOpenWorkTimeApprovalsForIdentity(
            out TpFault fault,
            TpAuthentication authentication,
            Guid selectedOrgaUnitId
        )
        {
            // Its own permission string, separate from the project-approval methods.
            var connection = Authentication.Evaluate(authentication, out fault, "timeEntries@accessWorkTimesApproval");
            if (fault is not null)
            {
                return null;
            }

            // Stays null when no unit is selected; the safe-call branch below is chosen by the id,
            // not by this reference.
            IUserGroup selectedOrgaUnit = null;
            // The unit is loaded before the safe call, so a failing load or coverage check here is
            // not caught by ExecuteSafeCall.
            if (selectedOrgaUnitId != Guid.Empty)
            {
                // An unknown unit id ends with an empty list and no fault.
                selectedOrgaUnit = UserGroupServiceBl.LoadUserGroup(connection, selectedOrgaUnitId);
                if (selectedOrgaUnit is null)
                {
                    return new List<WorkTimeApprovalItemDto>();
                }
                // The unit's group type selects the source data for the coverage check. The
                // covered ids are only tested for emptiness; the users actually searched later
                // come from selectedOrgaUnit.GroupMembers.
                var groupMemberIds = Authentication.ApplyCoverage(connection, out fault, GetSourceDataFromGroupType(selectedOrgaUnit.GroupType), new[] { selectedOrgaUnitId }.AsEnumerable()).Select(u => u.Id).ToList();
                // A unit with no covered members yields an empty list instead of a fault or null.
                if (fault is not null || groupMemberIds.IsNullOrEmpty())
                {
                    // When coverage reports a fault, that fault reaches the caller through the out
                    // parameter together with the empty list.
                    return new List<WorkTimeApprovalItemDto>();
                }
            }

            // Stays empty unless one of the branches below finds open change requests.
            var result = new List<WorkTimeApprovalItemDto>();

            fault = ServiceHelper.ExecuteSafeCall(
                exc => TechLogService.LogException(typeof(ApprovalServiceImpl), exc),
                () =>
                {
                    using (new ProfileRegion("GetOpenWorkTimeApprovalsForIdentity"))
                    {
                        // In the unit branch these users only supply names; in the no-unit branch
                        // they also decide whose change requests are searched.
                        var authorizedUsers = UserServiceBl.SearchCoveredUsers(connection, new UserSearchStub()
                        {
                            UserFiltering = UserFiltering.FilterByRights,
                        });

                        // Tests the id again rather than the loaded unit, so this branch matches
                        // the load made before the safe call.
                        if (selectedOrgaUnitId != Guid.Empty)
                        {
                            // use loaded scope org unit and select user ids in that org unit
                            if (selectedOrgaUnit is null || !selectedOrgaUnit.GroupMembers.Any())
                            {
                                // A unit without members ends with an empty result and no fault.
                                return;
                            }

                            // Distinct user ids of the unit's members; a user listed twice in the
                            // unit is searched once.
                            var usersInOrgaUnit = selectedOrgaUnit.GroupMembers.Select(te => te.UserId).Distinct().ToList();
                            if (!Thread.CurrentPrincipal.IsInRole("core@administrate"))
                            {
                                // Non-administrators are removed from their own unit's list, so
                                // they never approve their own change requests.
                                usersInOrgaUnit = usersInOrgaUnit.Except(new[] { connection.CurrentUserId }).ToList();
                            }
                            // When the caller was the only member, nothing is searched.
                            if (!usersInOrgaUnit.Any())
                            {
                                return;
                            }

                            // Names come from SaveAsName, and only for members who are also among
                            // the covered users. Other members get an empty name in the items
                            // below but are still listed.
                            var authorizedUserNamesById = authorizedUsers.Where(au =>
                                    usersInOrgaUnit.Any(u => u == au.UserId))
                                .ToDictionary(g => g.UserId, g => g.SaveAsName);

                            // Change requests of the unit's members across all time frames, with
                            // one UserStub per member id.
                            var timeEntries = TimeEntryServiceBl.SearchTimeEntries(connection, new TimeEntryFilterStub()
                            {
                                TimesApprovalFilter = TimesApprovalFilter.UnapprovedChangeRequests,
                                TimeFrame = TimeFrameFiltering.All,
                                FilteredUsers = usersInOrgaUnit.Select(g => new UserStub()
                                {
                                    UserId = g
                                }).ToArray(),
                                FilterUsers = true
                            });

                            if (timeEntries.Any())
                            {
                                // Every item carries the selected unit's id and name, and a user
                                // appears once however many requests they have. Items with an
                                // empty name are kept in this branch.
                                result = timeEntries.Select(te => new WorkTimeApprovalItemDto()
                                {
                                    OrganisationUnitId = selectedOrgaUnit.Id,
                                    OrganisationUnitName = selectedOrgaUnit.Name,
                                    UserId = te.UserId,
                                    UserName = authorizedUserNamesById.TryGetValue(te.UserId, out var userName) ? userName : "",
                                }).DistinctBy(x => (x.OrganisationUnitId, x.UserId)).ToList();
                            }
                        }
                        else
                        {
                            // no organisation unit filter given, use all covered users
                            if (!Thread.CurrentPrincipal.IsInRole("core@administrate"))
                            {
                                // Removes the caller so a non-administrator never sees their own
                                // change requests in the unit-less list.
                                authorizedUsers = authorizedUsers.Where(cu => cu.UserId != connection.CurrentUserId).ToList();
                            }

                            // Nothing is searched when no covered user is left.
                            if (!authorizedUsers.Any())
                            {
                                return;
                            }
                            // Change requests of all remaining covered users across all time
                            // frames.
                            var timeEntries = TimeEntryServiceBl.SearchTimeEntries(connection, new TimeEntryFilterStub()
                            {
                                TimesApprovalFilter = TimesApprovalFilter.UnapprovedChangeRequests,
                                TimeFrame = TimeFrameFiltering.All,
                                FilteredUsers = authorizedUsers.Select(au => new UserStub()
                                {
                                    UserId = au.UserId
                                }).ToArray(),
                                FilterUsers = true
                            });

                            // Groups are loaded only when there are change requests to place.
                            if (timeEntries.Any())
                            {
                                // Members are loaded with the groups because the assignment loop
                                // below reads GroupMembers, IsDeleted and IsPrimaryGroup.
                                UserGroupSearchStub userGroupStub = new()
                                {
                                    EnrichWithMembers = true,
                                    GroupType = GroupType.None
                                };
                                // The group search does not depend on the users found above; group
                                // membership is matched to those users later.
                                var userGroups = UserGroupServiceBl.SearchUserGroups(connection, userGroupStub);

                                // The full id list goes into every per-type coverage call, so each
                                // call may return ids of groups of any type.
                                Guid[] groupIds = userGroups.Select(g => g.Id).ToArray();
                                // A set, so an id returned by several coverage calls is added
                                // once.
                                HashSet<Guid> groupsInCoverageSet = new HashSet<Guid>();

                                // Coverage is checked once per distinct group type against all
                                // group ids, and the union of covered ids is kept. Types that map
                                // to SourceData.None are skipped, so their groups are never in the
                                // set and are dropped by the filter below.
                                foreach (GroupType gt in userGroups
                                             .Select(g => g.GroupType).Distinct())
                                {
                                    SourceData sourceData = gt switch
                                    {
                                        GroupType.Cost => SourceData.Cost,
                                        GroupType.ProjectGroup => SourceData.ProjectGroup,
                                        GroupType.OrganizationGroup => SourceData.OrganizationGroup,
                                        _ => SourceData.None,
                                    };

                                    if (sourceData == SourceData.None)
                                    {
                                        continue;
                                    }

                                    // Any fault from this coverage call is discarded; a failing
                                    // type just contributes no groups.
                                    foreach (var id in Authentication.ApplyCoverage(connection, out var _, sourceData, groupIds))
                                    {
                                        // Only the Id of each covered item is kept; membership in
                                        // this set decides which groups survive.
                                        groupsInCoverageSet.Add(id.Id);
                                    }
                                }

                                // Groups not returned by any coverage call are dropped before a
                                // group type is chosen.
                                userGroups = userGroups
                                    .Where(g => groupsInCoverageSet.Contains(g.Id))
                                    .ToList();

                                // Only one group type is used for assigning users to units: Cost
                                // if any covered group is a cost group, else ProjectGroup, else
                                // OrganizationGroup. Users who belong only to groups of another
                                // type fall through to the "no group assigned" unit.
                                GroupType selectedType =
                                    userGroups.Any(g => g.GroupType == GroupType.Cost)
                                    ? GroupType.Cost
                                    : (userGroups.Any(g => g.GroupType == GroupType.ProjectGroup)
                                        ? GroupType.ProjectGroup
                                        : GroupType.OrganizationGroup
                                    );

                                // Lazily filtered and enumerated once, by the loop below.
                                var relevantUserGroups = userGroups
                                    .Where(g => g.GroupType == selectedType);

                                // One result item is produced per distinct user id with an open
                                // change request.
                                var userIdsToApprove = timeEntries
                                    .Select(te => te.UserId)
                                    .Distinct()
                                    .ToList();

                                // The name here is UserName, whereas the org-unit branch and the
                                // project list use SaveAsName.
                                var userNameById = authorizedUsers
                                    .Where(au => userIdsToApprove.Any(u => u == au.UserId))
                                    .ToDictionary(g => g.UserId, g => g.UserName);

                                // Group members outside the covered users are ignored, so a group
                                // cannot be chosen for a user the caller may not see.
                                var tpUserIdSet = new HashSet<Guid>(authorizedUsers.Select(u => u.UserId));

                                // Holds the one group chosen for each user; users missing from it
                                // fall back to the no-group item.
                                var groupByUserId = new Dictionary<Guid, IUserGroup>();
                                // Records users whose current group came from a primary
                                // membership, so a later primary group cannot replace it.
                                var chosenPrimaryUsers = new HashSet<Guid>();
                                foreach (var group in relevantUserGroups)
                                {
                                    var members = group.GroupMembers;
                                    // A group whose member list was not loaded contributes
                                    // nothing.
                                    if (members == null) continue;

                                    foreach (var member in members)
                                    {
                                        // Deleted memberships never place a user in a group.
                                        if (member.IsDeleted) continue;
                                        if (!tpUserIdSet.Contains(member.UserId)) continue;

                                        // The first group seen for a user wins unless a later
                                        // group is that user's primary group; once a primary group
                                        // is taken, later groups never replace it. Example: a user
                                        // in groups A (not primary), B (primary) and C (primary)
                                        // maps to B.
                                        if (!groupByUserId.ContainsKey(member.UserId))
                                        {
                                            groupByUserId[member.UserId] = group;
                                            if (member.IsPrimaryGroup)
                                            {
                                                chosenPrimaryUsers.Add(member.UserId);
                                            }
                                        }
                                        else if (member.IsPrimaryGroup && !chosenPrimaryUsers.Contains(member.UserId))
                                        {
                                            groupByUserId[member.UserId] = group;
                                            chosenPrimaryUsers.Add(member.UserId);
                                        }
                                    }
                                }

                                // Builds one item per user with open change requests. A user
                                // without a mapped group gets the NoGroupAssigned resource text
                                // and Guid.Empty as unit id. Items whose name is null or empty are
                                // dropped. Example: U1 in group G and U2 without a group give
                                // [G/U1, NoGroupAssigned/U2].
                                result = userIdsToApprove
                                    .Select(userId =>
                                    {
                                        groupByUserId.TryGetValue(userId, out var group);
                                        userNameById.TryGetValue(userId, out var userName);

                                        return new WorkTimeApprovalItemDto
                                        {
                                            OrganisationUnitName = group?.Name ?? TellaLin.Core.Services.Resources.ApprovalServiceImplRes.NoGroupAssigned,
                                            OrganisationUnitId = group?.Id ?? Guid.Empty,
                                            UserId = userId,
                                            UserName = userName ?? "",
                                        };
                                    })
                                    .Where(item => !string.IsNullOrEmpty(item.UserName))
                                    .ToList();
                            }
                        }
                    }
                }
            );

            // Null only on an authentication fault; otherwise a list that may be empty.
            return result;
        }

        /// <summary>
        /// Unknown group types map to SourceData.UserGroup here, while the loop above maps them to
        /// SourceData.None and skips them.
        /// </summary>
        private SourceData GetSourceDataFromGroupType(GroupType groupType) => groupType switch
        {
            GroupType.Cost => SourceData.Cost,
            GroupType.ProjectGroup => SourceData.ProjectGroup,
            GroupType.OrganizationGroup => SourceData.OrganizationGroup,
            _ => SourceData.UserGroup,
        };

        //CoverPerson
        public List<CoverPersonDto> GetCoverPersons(
            out TpFault fault,
            TpAuthentication authentication,
            List<Guid>? userIds,
            ApprovalOrigin origin
        )
        {
            // All three cover-person operations use the same permission.
            var connection = Authentication.Evaluate(authentication, out fault, "coverPerson@manage");
            if (fault is not null)
            {
                // Null on an authentication fault, whereas the coverage failures below return an
                // empty list.
                return null;
            }
            // A missing or empty list means the caller's own identity.
            if (userIds == null || userIds.Count == 0)
            {
                // IdentityId is used as the default, so the call reads the cover persons of the
                // identity being acted for.
                userIds = new List<Guid>() { Authentication.IdentityId };
            }
            // Only users the caller covers are kept; an empty result returns an empty list rather
            // than null.
            userIds = Authentication
                .ApplyCoverage(connection, out fault, userIds)
                .Select(u => u.Id)
                .ToList();
            // A coverage fault reaches the caller through the out parameter together with the
            // empty list.
            if (fault is not null || userIds.IsNullOrEmpty())
            {
                return new List<CoverPersonDto>();
            }

            // Starts empty and is replaced inside the lambda, so an exception before that
            // assignment returns an empty list with the fault.
            var result = new List<CoverPersonDto>();
            fault = ServiceHelper.ExecuteSafeCall(
                exc => TechLogService.LogException(typeof(ApprovalServiceImpl), exc),
                () =>
                {
                    using (new ProfileRegion("GetCoverPersons"))
                    {
                        // A null result from the business layer becomes an empty list.
                        result = ApprovalServiceBl.GetCoverPersons(connection, userIds, origin)?.Select(cp => CoverPersonMapping.ToCoverPersonDto(cp)).ToList() ?? new List<CoverPersonDto>();
                    }
                }
            );

            // Null only on an authentication fault; otherwise a list that may be empty.
            return result;
        }

        public List<CoverPersonDto> GetAvailableCoverPersonForIdentity(
            out TpFault fault,
            TpAuthentication authentication
        )
        {
            // The identity switch is validated here rather than coverage, since this call reads
            // only the current identity.
            var connection = Authentication.Evaluate(authentication, out fault, "coverPerson@manage");
            if (fault is not null)
            {
                return null;
            }

            // The identity switch must be valid before the identity's cover persons are read;
            // otherwise an empty list is returned with the fault set.
            if (!Authentication.ValidateIdentitySwitch(connection, out fault))
            {
                // The fault set by ValidateIdentitySwitch is what the caller receives with this
                // empty list.
                return new List<CoverPersonDto>();
            }

            // Stays empty if the business call throws; the fault then comes from ExecuteSafeCall.
            var result = new List<CoverPersonDto>();

            fault = ServiceHelper.ExecuteSafeCall(
                exc => TechLogService.LogException(typeof(ApprovalServiceImpl), exc),
                () =>
                {
                    using (new ProfileRegion("GetAvailableCoverPersonForIdentity"))
                    {
                        // Reads the cover persons available to IdentityId and maps each one; a
                        // null business result becomes an empty list.
                        result = ApprovalServiceBl.GetAvailableCoverPersonForIdentity(connection, Authentication.IdentityId)?.Select(r => CoverPersonMapping.ToCoverPersonDto(r)).ToList() ?? new List<CoverPersonDto>();
                    }
                }
            );

            return result;
        }
        /// <summary>
        /// Stores cover persons with the current identity as approver. The approver is never taken
        /// from the input, so a caller can only set cover persons for the identity they act as.
        /// </summary>
        public List<CoverPersonDto> SaveCoverPersons(
            out  TpFault fault,
            TpAuthentication authentication,
            List<CoverPersonSaveDto> coverPersons)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "coverPerson@manage");
            if (fault is not null)
            {
                // Null on an authentication fault, the same value as for empty input below, so
                // callers must inspect the fault.
                return null;
            }

            // An empty or null input returns null with no fault and writes no audit entry.
            if (coverPersons.IsNullOrEmpty())
            {
                return null;
            }
            if (!Authentication.ValidateIdentitySwitch(connection, out fault))
            {
                // An invalid identity switch returns null with the switch fault and writes no
                // audit entry.
                return null;
            }

            // The audit hint shows the count when more than one cover person is saved, else the
            // identity id. The origin recorded is that of the first entry only, even when entries
            // differ.
            using (new AuditRegion(connection, authentication.Origin, AuditType.DagoSpecific, TimeHelper.Now(), TimeHelper.Now(), () => AuditResource.APLS_SaveCoverPersons,
                coverPersons.Count > 1 ? () => AuditResource.APLS_SaveCoverPersonsHintMultiple : () => AuditResource.APLS_SaveCoverPersonsHint,
                Authentication.PrincipalId,
                MapApprovalOriginToString(coverPersons.Select(c => c.Origin).FirstOrDefault()),
                coverPersons.Count > 1 ? coverPersons.Count : Authentication.IdentityId))
            {
                // Stays null unless the business layer returns a list.
                List<CoverPersonDto> savedCoverPersons = null;

                // The audit region is disposed after this call returns, including when the safe
                // call reports a fault.
                fault = ServiceHelper.ExecuteSafeCall(
                    exc => TechLogService.LogException(typeof(ApprovalServiceImpl), exc),
                    () =>
                    {
                        using (new ProfileRegion("SaveCoverPersons"))
                        {
                            // Each entry becomes a CoverPersonStub with ApproverId forced to
                            // IdentityId. ToList<ICoverPerson> yields the interface-typed list
                            // that the business call takes.
                            var result = ApprovalServiceBl.SaveCoverPersons(connection, coverPersons.Select(c => new CoverPersonStub()
                            {
                                ApproverId = Authentication.IdentityId,
                                DefaultCoverPersonId = c.DefaultCoverPersonId,
                                Origin = c.Origin
                            }).ToList<ICoverPerson>());

                            if (result != null)
                            {
                                // Each saved object is mapped back to a DTO in the order the
                                // business layer returns them.
                                savedCoverPersons = result
                                    .Select(r => CoverPersonMapping.ToCoverPersonDto(r))
                                    .ToList();
                            }
                        }
                    }
                );

                // Null when saving failed or the business layer returned null; fault then tells
                // which.
                return savedCoverPersons;
            }
        }

        /// <summary>
        /// Removes cover persons for the given approvers and origin, limited to approvers the
        /// caller covers and recorded in the audit trail.
        /// </summary>
        public void DeleteCoverPersons(
            out TpFault fault,
            TpAuthentication authentication,
            List<Guid> approverIds,
            ApprovalOrigin origin
        )
        {
            // Same permission as reading and saving cover persons.
            var connection = Authentication.Evaluate(authentication, out fault, "coverPerson@manage");
            if (fault is not null)
            {
                return;
            }

            // An empty list returns before coverage and auditing; a null list throws here, outside
            // the safe call.
            if (!approverIds.Any())
            {
                // Returns with no fault and no audit entry.
                return;
            }

            // Here coverage results are projected by UserId, whereas the other methods use Id.
            approverIds = Authentication.ApplyCoverage(connection, out fault, approverIds).Select(u => u.UserId).ToList();
            // The fault from the coverage call is not checked here, only whether any ids remain.
            if (!approverIds.Any())
            {
                // Returns with whatever fault the coverage call set, and writes no audit entry.
                return;
            }

            // The hint and its argument depend on how many approvers remain after coverage.
            // Example: three ids give the multiple-hint with 3, one id gives the single hint with
            // IdentityId. The origin is passed as resource text.
            using (new AuditRegion(connection, authentication.Origin, AuditType.DagoSpecific, TimeHelper.Now(), TimeHelper.Now(), () => AuditResource.APLS_DeleteCoverPersons,
                approverIds.Count > 1 ? () => AuditResource.APLS_DeleteCoverPersonsHintMultiple : () => AuditResource.APLS_DeleteCoverPersonsHint,
                Authentication.PrincipalId,
                MapApprovalOriginToString(origin),
                approverIds.Count > 1 ? approverIds.Count : Authentication.IdentityId))
            {
                fault = ServiceHelper.ExecuteSafeCall(
                    exc => TechLogService.LogException(typeof(ApprovalServiceImpl), exc),
                    () =>
                    {
                        using (new ProfileRegion("DeleteCoverPersons"))
                        {
                            // The covered ids and the caller's origin go to the business layer
                            // unchanged.
                            ApprovalServiceBl.DeleteCoverPersons(connection, approverIds, origin);
                        }
                    }
                );
            }
        }

        /// <summary>
        /// Unknown origins give an empty string in the audit text.
        /// </summary>
        private string MapApprovalOriginToString(ApprovalOrigin origin) => origin switch
        {
            ApprovalOrigin.MonthEndClosing => ApprovalServiceImplRes.OriginMonthEndClosing,
            ApprovalOrigin.ChangeRequests => ApprovalServiceImplRes.OriginChangeRequest,
            ApprovalOrigin.All => ApprovalServiceImplRes.OriginAll,_ => string.Empty
        };

        /// <summary>
        /// Lists the approvers for the given users and origin, limited to users the caller covers.
        /// </summary>
        public List<ApproverDto> GetApprovers(
            out TpFault fault,
            TpAuthentication authentication,
            List<Guid>? userIds,
            ApprovalOrigin origin
        )
        {
            // A read-only permission, different from the one that SaveApprover and DeleteApprovers
            // require.
            var connection = Authentication.Evaluate(authentication, out fault, "timeEntries@accessApprover");
            if (fault is not null)
            {
                return null;
            }


            // A missing or empty list means the caller's own identity.
            if (userIds == null || userIds.Count == 0)
            {
                // IdentityId is used as the default, so the call returns the approvers of the
                // identity being acted for.
                userIds = new List<Guid>() { Authentication.IdentityId };
            }

            // Coverage reduces the requested users to those the caller covers, keeping each
            // result's Id.
            userIds = Authentication
                .ApplyCoverage(connection, out fault, userIds)
                .Select(u => u.Id)
                .ToList();
            // A coverage fault reaches the caller through the out parameter together with the
            // empty list.
            if (fault is not null || userIds.IsNullOrEmpty())
            {
                return new List<ApproverDto>();
            }

            // Starts empty and is replaced inside the lambda, so a failing business call returns
            // an empty list with the fault.
            var result = new List<ApproverDto>();
            fault = ServiceHelper.ExecuteSafeCall(
                exc => TechLogService.LogException(typeof(ApprovalServiceImpl), exc),
                () =>
                {
                    using (new ProfileRegion("GetApprovers"))
                    {
                        // A null business result becomes an empty list; otherwise each approver is
                        // mapped to a DTO.
                        result = ApprovalServiceBl.GetApprovers(connection, userIds, origin)?.Select(a => ApproverMapping.ToApproverDto(a)).ToList() ?? new List<ApproverDto>();
                    }
                }
            );

            return result;
        }

        /// <summary>
        /// Sets the approver for the current identity's change requests, but only when that
        /// approver is one of the identity's leading users.
        /// </summary>
        public ApproverDto SaveApprover(
            out TpFault fault,
            TpAuthentication authentication,
            ApproverSaveDto approver)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "timeEntries@adminWorkTimesApproval");
            if (fault is not null)
            {
                // Null on an authentication fault, the same value as for a null approver, so
                // callers must inspect the fault.
                return null;
            }

            if (approver is null)
            {
                // A null approver returns null with no fault and no audit entry.
                return null;
            }

            if (!Authentication.ValidateIdentitySwitch(connection, out fault))
            {
                // The fault from the switch check is returned with null and nothing is audited.
                return null;
            }

            // The audit region covers the whole method, and its Fault is set below so a failed
            // save is recorded.
            using var auditRegion = new AuditRegion(connection, authentication.Origin, AuditType.DagoSpecific, TimeHelper.Now(), TimeHelper.Now(), () => AuditResource.CR_SetChangeRequestApprover, () => AuditResource.CR_SetChangeRequestApprover_Hint,
                Authentication.PrincipalId,
                Authentication.IdentityId,
                approver.ApproverId);

            // Stays null when the save fails or the business layer returns null.
            ApproverDto savedApprover = null;

            // The same fault is stored on the audit region and returned, so the audit entry
            // records whether the save succeeded.
            auditRegion.Fault = fault = ServiceHelper.ExecuteSafeCall(
                exc => TechLogService.LogException(typeof(ApprovalServiceImpl), exc),
                () =>
                {
                    using (new ProfileRegion("SetApprover"))
                    {
                        // An unknown approver id also ends as a fault, not as a null result.
                        var approverUser = UserServiceBl.LoadUser(connection, approver.ApproverId) ?? throw new ArgumentNullException("approverData", "Approver not found");
                        // The approver must be one of the identity's leading users; anyone else
                        // raises an exception, which ExecuteSafeCall turns into the returned
                        // fault.
                        var hasApproverSufficientRigths = UserServiceBl.GetLeadingUsers(connection, new[] { Authentication.IdentityId }, Array.Empty<GroupType>()).Any(lu => lu.LeadingUser.Id == approver.ApproverId);
                        // Passing an empty group-type array to GetLeadingUsers sets no group-type
                        // restriction in this call.
                        if (hasApproverSufficientRigths)
                        {

                            // UserId is always the current identity, so a caller can only set
                            // their own identity's approver.
                            ApproverStub approverStub = new ApproverStub()
                            {
                                ApproverId = approver.ApproverId,
                                UserId = Authentication.IdentityId,
                                Origin = approver.Origin
                            };

                            // A null result leaves savedApprover null with no fault.
                            var result = ApprovalServiceBl.SaveApprover(connection, approverStub);
                            if (result != null)
                            {
                                savedApprover = ApproverMapping.ToApproverDto(result);
                            }
                        }
                        else
                        {
                            // Raised inside the safe call, so it reaches the caller as the
                            // returned fault, not as an unhandled exception.
                            throw new ApproverHasNotSufficientRigthsException();
                        }
                    }
                }
            );

            return savedApprover;
        }

        /// <summary>
        /// Removes the approvers of the given users for one origin, limited to users the caller
        /// covers, with an audit entry.
        /// </summary>
        public void DeleteApprovers(
            out TpFault fault,
            TpAuthentication authentication,
            List<Guid> userIds,
            ApprovalOrigin origin
        )
        {
            // Same permission as SaveApprover.
            var connection = Authentication.Evaluate(authentication, out fault, "timeEntries@adminWorkTimesApproval");
            if (fault is not null)
            {
                return;
            }

            // An empty list returns before coverage and auditing; a null list throws here, outside
            // the safe call.
            if (!userIds.Any())
            {
                // Returns with no fault and no audit entry.
                return;
            }

            // Coverage keeps only users the caller covers and takes each result's Id.
            userIds = Authentication.ApplyCoverage(connection, out fault, userIds).Select(u => u.Id).ToList();
            if (fault is not null || userIds.IsNullOrEmpty())
            {
                // Returns with the coverage fault, if any, and no audit entry.
                return;
            }

            // Here the hint lambda reads userIds.Count when it is invoked. userIds is not
            // reassigned after this point, so the choice matches the argument passed below: more
            // than one id gives the count, one id gives IdentityId.
            using (new AuditRegion(connection, authentication.Origin, AuditType.DagoSpecific, TimeHelper.Now(), TimeHelper.Now(), () => AuditResource.APLS_DeleteApprover,
                () => userIds.Count > 1 ? AuditResource.APLS_DeleteApproverHintMultiple : AuditResource.APLS_DeleteApproverHint,
                Authentication.PrincipalId,
                MapApprovalOriginToString(origin),
                userIds.Count > 1 ? userIds.Count : Authentication.IdentityId))
            {
                fault = ServiceHelper.ExecuteSafeCall(
                    exc => TechLogService.LogException(typeof(ApprovalServiceImpl), exc),
                    () =>
                    {
                        using (new ProfileRegion("DeleteApprovers"))
                        {
                            // The covered ids and the origin go to the business layer, and its
                            // exceptions become the returned fault.
                            ApprovalServiceBl.DeleteApprovers(connection, userIds, origin);
                        }
                    }
                );
            }
        }

        /// <summary>
        /// Liveness check: never sets a fault and returns the server's current time in UTC.
        /// </summary>
        public virtual DateTime Sanity(out TpFault fault)
        {
            // default for the reference type TpFault is null, so this method never reports a
            // fault.
            fault = default;

            // ToUniversalTime treats a DateTime of Unspecified kind as local time, and leaves a
            // value that is already UTC unchanged.
            return TimeHelper.Now().ToUniversalTime();
        }
    }
}
