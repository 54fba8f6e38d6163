/*
 * Builds yearly summary report rows for a set of users over a date range widened to whole months.
 * GetYearlySummaries authenticates the caller and resolves the searched users, falling back to the
 * caller's own identity. It narrows them by coverage, then loads group assignments, salary
 * exports, logon views and summary locks keyed by user id to build one report user DTO per user.
 * Those DTOs and the matching logon views feed the connection-based overload, whose rows are
 * deduplicated and mapped inside a safe call that logs exceptions.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

using PrilaVia.Utils;

using System.ServiceModel;

using MoreLinq;

using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.AuthenticationService.Mappings;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Services.ReportingService;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Core.Services.ReportingService.Events;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Dao.AuditTrail;
using TellaLin.Dao.Groups;
using TellaLin.Dao.Settings;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Dao.Users.Events;
using TellaLin.Enums;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Module.Infrastructure.Events;

namespace TellaLin.Core.Services
{
    /// <summary>
    /// Implementation of ReportingService
    /// </summary>
    public partial class ReportingServiceImpl : BaseServiceImpl, ReportingService.IReportingService, IDisposable,
        IHandleBackendMessage<AuditObjectModificationEvent>,
        IHandleBackendMessage<List<AuditObjectModificationEvent>>,
        IHandleBackendMessage<SetUserAttendanceEvent>,
        IHandleBackendMessage<RemoveUserFromCache>
    {
        /// <summary>
        /// Carries the per-user salary exports, keyed by user id, together with the single global
        /// export, so both come back from one load.
        /// </summary>
        private class ReportingSalaryExport
        {
            internal ReportingSalaryExport(Dictionary<Guid, IMergedSalaryExport> userSalaryExports, IGlobalSalaryExport globalSalaryExports)
            {
                UserSalaryExports = userSalaryExports;
                GlobalSalaryExports = globalSalaryExports;
            }

            internal Dictionary<Guid, IMergedSalaryExport> UserSalaryExports { get; }

            internal IGlobalSalaryExport GlobalSalaryExports { get; }
        }

        /// <summary>
        /// Static, so this cache and the string-keyed lock table are shared by every instance of
        /// the service.
        /// </summary>
        private static readonly Cache UserAttendanceCache = new Cache(typeof(ReportAttendanceDto));
        private static readonly System.Collections.Concurrent.ConcurrentDictionary<string, System.Threading.ReaderWriterLockSlim> ReaderWriterLocks = new();

        public List<ReportYearlySummaryDto> GetYearlySummaries(out TpFault fault, TpAuthentication authentication, DateTime startDate, DateTime endDate, UserSearchDto userSearchDto)
        {
            // The returned connection serves every later lookup; on a fault the method returns
            // null and leaves the fault for the caller.
            var connection = Authentication.Evaluate(authentication, out fault, "summary@access", null);

            if (fault is not null)
                return null;

            var userIds = UserServiceBl.SearchUserIds(connection, UserSearchMapping.ToUserSearch(userSearchDto, Authentication.PrincipalId));

            // A search that finds no users falls back to the caller alone rather than producing an
            // empty report.
            if (userIds.IsNullOrEmpty())
            {
                userIds = new List<Guid> { Authentication.IdentityId };
            }

            // The range is widened to whole months before any data is read.
            var searchDto = new TimeEntrySearchDto
            {
                FilteredUsers = userIds,
                LogonTime = startDate.FirstDateInMonth(),
                LogoffTime = endDate.LastDateInMonth()
            };

            // These early exits return null with fault still null, so callers cannot tell them
            // apart from a valid request by the fault alone.
            if (searchDto.LogonTime is null || searchDto.LogoffTime is null)
            {
                return null;
            }

            if (searchDto.FilteredUsers.IsNullOrEmpty())
            {
                return null;
            }

            // Coverage can remove users the caller may not see, and only IUser entries are kept.
            var users = Authentication.ApplyCoverage(connection, out fault, searchDto.FilteredUsers).OfType<IUser>().ToList();
            if (fault is not null)
                return null;

            var userIdFilter = users.Select(u => u.UserId).ToList();

            var userGroups = LoadGroupAssignments(connection, userIdFilter);

            var salaryExport = LoadUserSalaryExports(connection, userIdFilter);

            var usFilter = new UserSearchDto { UserFiltering = UserFiltering.Users, UserIds = userIdFilter.ToArray(), UsePaging = false };
            var search = UserSearchMapping.ToUserSearch(usFilter, Authentication.PrincipalId);
            var logonViews = UserServiceBl.SearchUserLogonViews(connection, search).ToDictionary(k => k.Id, v => v);

            var summaryLocks = SummaryServiceBl.GetSummaryLocks(connection, userIdFilter).ToDictionary(k => k.Item1, v => v.Item2);

            var userDtos = users.Select(u =>
            {
                logonViews.TryGetValue(u.UserId, out var logonView);
                summaryLocks.TryGetValue(u.UserId, out var summaryLock);
                salaryExport.UserSalaryExports.TryGetValue(u.UserId, out var userSalaryExport);

                // Users without group assignments get null groups; missing logon views, locks or
                // user exports likewise pass through as defaults.
                return ReportServiceFactory.CreateReportUserDto(u, true, userGroups.Contains(u.UserId) ? userGroups[u.UserId] : null,
                    salaryExport.GlobalSalaryExports, userSalaryExport, logonView, summaryLock);
            }).ToDictionary(k => k.Id);

            // The ids are recomputed from the DTOs, and the logon views are cut down by Join to
            // those ids, so the overload only reads users that have a DTO; ToDictionary on Id
            // throws if two users share an id.
            userIdFilter = userDtos.Values.Select(u => u.Id).Distinct().ToList();
            logonViews = logonViews.Join(userIdFilter, lv => lv.Key, id => id, (lv, id) => lv).ToDictionary(lv => lv.Key, lv => lv.Value);

            searchDto.FilteredUsers = userIdFilter;

            var result = new List<ReportYearlySummaryDto>();
            // Any exception inside is logged and returned as the fault; since AddRange runs last,
            // result stays empty in that case.
            fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(ReportingServiceImpl), exc), () =>
            {
                using (new ProfileRegion("GetYearlySummaries"))
                {
                    // DistinctBy keeps only the first row for each summary id.
                    var data = GetYearlySummaries(connection, logonViews, searchDto.LogonTime.Value, searchDto.LogoffTime.Value)
                        .DistinctBy(y => y.Item3.Id)
                        .Select(s =>
                        {
                            if (!userDtos.TryGetValue(s.Item3.UserId, out var userDto))
                                return null;

                            return ReportServiceFactory.CreateReportYearlySummaryDto(s.Item3, userDto);
                        }).ToList();

                    result.AddRange(data);
                }
            });

            // The list is returned even when a fault was set by the safe call.
            return result;
        }
    }
}
