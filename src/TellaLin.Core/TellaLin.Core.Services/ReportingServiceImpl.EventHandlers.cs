/*
 * Keeps a per-customer cache of user attendance and absence entries current by reacting to backend
 * events: time-entry and user modifications, explicit attendance-state changes and user removal.
 * Each single-event handler takes a lock for the message's customer token, returns silently when
 * none is obtained, and releases it in a finally block. Cache keys come in pairs from
 * GetUserAttendanceCacheKey, one built with true and one with false, for the same user and date,
 * so every handler removes or inserts both together. GetReportUserGroups separately builds report
 * DTOs for user groups, enriched with leaders, two ancestor levels, coverage and the organization
 * group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Services.ReportingService;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Core.Services.ReportingService.Events;
using TellaLin.Core.Services.UserGroupService.Dto;
using TellaLin.Core.Services.UserGroupService.Mappings;
using TellaLin.Dao.AuditTrail;
using TellaLin.Dao.Groups;
using TellaLin.Dao.Users;
using TellaLin.Dao.Users.Events;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.Core;
using TellaLin.Enums.CustomFields;
using TellaLin.Enums.Groups;
using TellaLin.Enums.Reporting;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Module.Infrastructure.Events;

namespace TellaLin.Core.Services
{
    public partial class ReportingServiceImpl : BaseServiceImpl, IReportingService, IDisposable, IHandleBackendMessage<AuditObjectModificationEvent>, IHandleBackendMessage<List<AuditObjectModificationEvent>>, IHandleBackendMessage<SetUserAttendanceEvent>, IHandleBackendMessage<RemoveUserFromCache>
    {
        /// <summary>
        /// Two independent checks run in sequence: a time-entry modification can invalidate the
        /// pair of keys for its LogonDate, and a user modification invalidates the pair for that
        /// user's current date.
        /// </summary>
        public void Handle(AuditObjectModificationEvent message)
        {
            var timeEntry = message.Object.Object as ITimeEntryBase;

            if (timeEntry != null)
            {
                // Only LogonDate values from TimeHelper.Today minus one day through Today plus one
                // day pass these two checks. With Today as day D, an entry on D-2 leaves the cache
                // untouched. RemoveUserFromCache clears the same three-day window.
                if (timeEntry.LogonDate >= TimeHelper.Today.AddDays(-1))
                {
                    if (timeEntry.LogonDate <= TimeHelper.Today.AddDays(1))
                    {
                        // A null lock means the method returns without invalidating anything. The
                        // user check further down is then skipped as well.
                        var lockSlim = AcquireWriteLock(message.CustomerToken);

                        if (lockSlim == null)
                        {
                            return;
                        }

                        try
                        {
                            var userAttendanceCacheKey = GetUserAttendanceCacheKey(message.IdentityId, true, timeEntry.LogonDate);
                            var userAbsenceCacheKey = GetUserAttendanceCacheKey(message.IdentityId, false, timeEntry.LogonDate);

                            // Both keys are dropped by default. They survive only when the cached
                            // attendance is ClockedIn and the change is either a removed
                            // IActiveTimeEntry or a new ITimeEntry. The decision is based on the
                            // attendance key alone, and the absence key follows it.
                            var removeCache = true;

                            var cachedAttendance = UserAttendanceCache.Get(userAttendanceCacheKey) as ReportAttendanceDto;

                            if (cachedAttendance != null)
                            {
                                if (cachedAttendance.AttendanceState == AttendanceState.ClockedIn)
                                {
                                    switch (message.Object.Object)
                                    {
                                        // IActiveTimeEntry is matched before ITimeEntry, so an
                                        // object implementing both takes this branch.
                                        case IActiveTimeEntry _:
                                            if (message.Object.Modification == Modification.Removed)
                                            {
                                                removeCache = false;
                                            }

                                            break;
                                        case ITimeEntry _:
                                            if (message.Object.Modification == Modification.New)
                                            {
                                                removeCache = false;
                                            }

                                            break;
                                    }
                                }
                            }

                            if (removeCache)
                            {
                                UserAttendanceCache.Remove(userAttendanceCacheKey);
                                UserAttendanceCache.Remove(userAbsenceCacheKey);
                            }
                        }
                        finally
                        {
                            lockSlim.ExitWriteLock();
                        }
                    }
                }
            }

            // Keys are built from UserStub.GetCurrentUserTime for the user, so only that date's
            // pair is removed, and entries for other dates stay cached.
            if (message.Object.Object is IUser user)
            {
                var lockSlim = AcquireWriteLock(message.CustomerToken);

                if (lockSlim == null)
                {
                    return;
                }

                try
                {
                    var userAttendanceCacheKey = GetUserAttendanceCacheKey(user.UserId, true, UserStub.GetCurrentUserTime(user, null));
                    var userAbsenceCacheKey = GetUserAttendanceCacheKey(user.UserId, false, UserStub.GetCurrentUserTime(user, null));

                    UserAttendanceCache.Remove(userAttendanceCacheKey);
                    UserAttendanceCache.Remove(userAbsenceCacheKey);
                }
                finally
                {
                    lockSlim.ExitWriteLock();
                }
            }
        }

        /// <summary>
        /// Messages are handled one by one in list order. Each one acquires and releases its own
        /// lock, so a message that gets no lock does not stop the rest.
        /// </summary>
        public void Handle(List<AuditObjectModificationEvent> messageList)
        {
            foreach (var message in messageList)
            {
                this.Handle(message);
            }
        }

        /// <summary>
        /// Recomputes and stores fresh attendance and absence entries for one user and date. It
        /// holds a read lock from AcquireReadLock, released as an upgradeable read lock, and takes
        /// the write lock inside it. The inner finally releases the write lock before the outer
        /// finally releases the read lock.
        /// </summary>
        public void Handle(SetUserAttendanceEvent message)
        {
            var lockSlim = AcquireReadLock(message.CustomerToken);

            if (lockSlim == null)
            {
                return;
            }

            try
            {
                var userAttendanceCacheKey = GetUserAttendanceCacheKey(message.User.Id, true, message.Date);
                var userAbsenceCacheKey = GetUserAttendanceCacheKey(message.User.Id, false, message.Date);

                var attendanceState = message.AttendanceState;

                // The absence entry keeps only absence-type states. For example, ClockedIn,
                // ClockedOut, ClockedOutWithInputs and Break all map to NoAttendance, while Absent
                // and Holiday are kept. An unlisted state throws before the write lock is taken,
                // and the outer finally still releases the read lock.
                var absenceState = attendanceState switch
                {
                    AttendanceState.Absent => AttendanceState.Absent,
                    AttendanceState.NoAccountAssigned => AttendanceState.NoAccountAssigned,
                    AttendanceState.ClockedOut => AttendanceState.NoAttendance,
                    AttendanceState.ClockedOutWithInputs => AttendanceState.NoAttendance,
                    AttendanceState.ClockedIn => AttendanceState.NoAttendance,
                    AttendanceState.AbsentWithInputs => AttendanceState.AbsentWithInputs,
                    AttendanceState.Break => AttendanceState.NoAttendance,
                    AttendanceState.Holiday => AttendanceState.Holiday,
                    AttendanceState.NoAttendance => AttendanceState.NoAttendance,
                    _ => throw new ArgumentOutOfRangeException()
                };

                var lockSlimWrite = AcquireWriteLock(message.CustomerToken);

                if (lockSlimWrite == null)
                {
                    // Returning here still runs the outer finally, so the read lock is released.
                    return;
                }

                try
                {
                    // Both keys are cleared before recomputing, so a null result below leaves no
                    // stale entry behind.
                    UserAttendanceCache.Remove(userAttendanceCacheKey);
                    UserAttendanceCache.Remove(userAbsenceCacheKey);

                    // Computes attendance with the user in both lists. The computed state is then
                    // replaced by the state carried in the event before caching, with no absolute
                    // expiration and userAttendanceCacheTimeSpan.
                    var attendance = PrivateGetUserAttendance(message.Connection, new UserSearchStub { FilteredUserIds = new[] { message.User.Id }, UserFiltering = UserFiltering.IdsOnly },
                        new List<IUser>(1) { message.User }, new List<IUser>(1) { message.User })?.FirstOrDefault();

                    if (attendance != null)
                    {
                        attendance.AttendanceState = attendanceState;
                        UserAttendanceCache.Insert(userAttendanceCacheKey, attendance, Cache.NoAbsoluteExpiration, this.userAttendanceCacheTimeSpan);
                    }

                    // Differs from the call above only in the empty last list. The result is
                    // stored under the absence key with the mapped absenceState.
                    var absence = PrivateGetUserAttendance(message.Connection, new UserSearchStub { FilteredUserIds = new[] { message.User.Id }, UserFiltering = UserFiltering.IdsOnly },
                        new List<IUser>(1) { message.User }, new List<IUser>())?.FirstOrDefault();

                    if (absence != null)
                    {
                        absence.AttendanceState = absenceState;
                        UserAttendanceCache.Insert(userAbsenceCacheKey, absence, Cache.NoAbsoluteExpiration, this.userAttendanceCacheTimeSpan);
                    }
                }
                finally
                {
                    lockSlimWrite.ExitWriteLock();
                }
            }
            finally
            {
                lockSlim.ExitUpgradeableReadLock();
            }
        }

        /// <summary>
        /// Clears both keys for the user on three dates. The loop starts at Today minus one day and
        /// runs while the date is at most Today plus one day, so it covers D-1, D and D+1.
        /// </summary>
        public void Handle(RemoveUserFromCache message)
        {
            var lockSlim = AcquireWriteLock(message.CustomerToken);

            if (lockSlim == null)
            {
                return;
            }

            try
            {
                var currentDate = TimeHelper.Today.AddDays(-1);

                while (currentDate <= TimeHelper.Today.AddDays(1))
                {
                    var userAttendanceCacheKey = GetUserAttendanceCacheKey(message.UserId, true, currentDate);
                    var userAbsenceCacheKey = GetUserAttendanceCacheKey(message.UserId, false, currentDate);

                    UserAttendanceCache.Remove(userAttendanceCacheKey);
                    UserAttendanceCache.Remove(userAbsenceCacheKey);

                    currentDate = currentDate.AddDays(1);
                }
            }
            finally
            {
                lockSlim.ExitWriteLock();
            }
        }

        /// <summary>
        /// Evaluates the "userGroups@access" right first and returns null when that yields a fault.
        /// Otherwise the work runs through ServiceHelper.ExecuteSafeCall, which logs exceptions via
        /// TechLogService, and its result becomes the returned fault.
        /// </summary>
        public List<ReportUserGroupDto> GetReportUserGroups(out TpFault fault, TpAuthentication authentication, UserGroupSearchDto searchDto)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "userGroups@access", null);

            if (fault != null)
            {
                return null;
            }

            // Starts as an empty list, which is what gets returned if the body never reaches the
            // assignment at the end.
            var reportGroups = new List<ReportUserGroupDto>();

            fault = ServiceHelper.ExecuteSafeCall(
                exc => { TechLogService.LogException(typeof(ReportingServiceImpl), exc); },
                () =>
                {
                    using (new ProfileRegion($"GetReportUserGroups"))
                    {
                        var search = searchDto.ToUserGroupSearch();

                        // Takes the first Organization group, or null when there is none. The same
                        // value is passed to the factory for every group.
                        var organization = UserGroupServiceBl.SearchUserGroups(connection, new UserGroupSearchStub { GroupType = GroupType.Organization, EnrichWithMembers = false })
                            .FirstOrDefault();
                        
                        var groups = UserGroupServiceBl.SearchUserGroups(connection, search);

                        // Leader ids are deduplicated and fetched in one batched search. A leader
                        // the search does not return leaves gl null further down.
                        var groupLeaderIds = groups.Select(g => g.GroupLeaderId).Distinct().ToArray();

                        var groupLeaders = new Dictionary<Guid, IUser>();

                        if (groupLeaderIds.Any())
                        {
                            var userSearch = new UserSearchStub { UserFiltering = UserFiltering.IdsOnly, FilteredUserIds = groupLeaderIds };
                            groupLeaders = UserServiceBl.SearchAuthorizedUsers(connection, userSearch).ToDictionary(u => u.Id, u => u);
                        }

                        var groupsInCoverage = new List<Guid>();

                        // When GroupTypes is null, the single GroupType is wrapped in a local
                        // list. The search object itself is not changed.
                        var searchGroupTypes = search.GroupTypes;

                        if (searchGroupTypes == null)
                        {
                            searchGroupTypes = new List<GroupType>();
                            searchGroupTypes.Add(search.GroupType);
                        }

                        foreach (var groupType in searchGroupTypes)
                        {
                            // Only Department, BusinessUnit and Team map to coverage sources.
                            // Other group types add nothing, so their groups never appear in
                            // groupsInCoverage.
                            var sourceData = groupType switch
                            {
                                GroupType.Department => SourceData.Department,
                                GroupType.BusinessUnit => SourceData.BusinessUnit,
                                GroupType.Team => SourceData.Team,
                                _ => SourceData.None,
                            };

                            if (sourceData != SourceData.None)
                            {
                                // Coverage is applied to the ids of all found groups for each
                                // mapped type, so the same id can be added more than once. The
                                // fault output of ApplyCoverage is discarded.
                                groupsInCoverage.AddRange(Authentication.ApplyCoverage(connection, out _, sourceData, groups.Select(g => g.Id), false).Select(e => e.Id));
                            }
                        }

                        // Ancestors are loaded in two batched levels: first the parents of the
                        // found groups, then the parents of those parents. Deeper ancestors are
                        // never fetched, and an empty id list skips the search.
                        var parentGroupIds = groups.Where(g => g.ParentUserGroupId.HasValue).Select(g => g.ParentUserGroupId.Value).Distinct().ToList();

                        var parentGroups = (parentGroupIds.Any() ? UserGroupServiceBl.SearchUserGroups(connection, new UserGroupSearchStub { GroupIds = parentGroupIds, EnrichWithMembers = false }) : new List<IUserGroup>())
                            .ToDictionary(g => g.Id, g => g);

                        var secondParentGroupIds = parentGroups.Values.Where(g => g.ParentUserGroupId.HasValue).Select(g => g.ParentUserGroupId.Value).Distinct().ToList();

                        var secondParentGroups = (secondParentGroupIds.Any() ? UserGroupServiceBl.SearchUserGroups(connection, new UserGroupSearchStub { GroupIds = secondParentGroupIds, EnrichWithMembers = false }) : new List<IUserGroup>())
                            .ToDictionary(g => g.Id, g => g);

                        // Each group is joined with its leader, parent and grandparent through
                        // dictionary lookups. Any of these stays null when its id is absent or was
                        // not returned, and the factory receives the nulls.
                        reportGroups = groups.Select(g =>
                        {
                            groupLeaders.TryGetValue(g.GroupLeaderId, out var gl);
                            IUserGroup pg = null;

                            if (g.ParentUserGroupId.HasValue)
                            {
                                parentGroups.TryGetValue(g.ParentUserGroupId.Value, out pg);
                            }

                            IUserGroup spg = null;

                            if (pg != null)
                            {
                                if (pg.ParentUserGroupId.HasValue)
                                {
                                    secondParentGroups.TryGetValue(pg.ParentUserGroupId.Value, out spg);
                                }
                            }

                            return ReportServiceFactory.CreateReportUserGroup(g, gl, groupsInCoverage, pg, spg, organization);
                        }
                        ).ToList();
                    }

                    return;
                });

            return reportGroups;
        }
    }
}
