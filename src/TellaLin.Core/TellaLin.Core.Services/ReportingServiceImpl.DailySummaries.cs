/*
 * Builds per-day report summaries for a set of users over a date period, in a plain form and an
 * anonymized form. Each public method checks the caller's permission, resolves user ids from the
 * search criteria and falls back to the caller's own identity. Inside a logged, profiled call it
 * loads group assignments, salary exports, logon views and summary locks for the users, and merges
 * them into one report user per id. Only users that also have a logon view are passed, with their
 * logon views, to the private GetDailySummaries overload. The anonymized variant then rewrites the
 * resulting list in place.
 */
namespace TellaLin.Core.Services
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using PrilaVia.Utils;
    using System.ServiceModel;
    using MoreLinq;
    using TellaLin.Core.Services.AuthenticationService.Dto;
    using TellaLin.Core.Services.AuthenticationService.Mappings;
    using TellaLin.Core.Services.Core;
    using TellaLin.Core.Services.ReportingService;
    using TellaLin.Core.Services.ReportingService.Dto;
    using TellaLin.Core.Services.ReportingService.Events;
    using TellaLin.Core.Services.TimeEntryService.Dto;
    using TellaLin.Dao.Settings;
    using TellaLin.Dao.Users;
    using TellaLin.Enums.Users;
    using TellaLin.Module.Infrastructure.Core;
    using TellaLin.Module.Infrastructure.DatabaseProvider;

    public partial class ReportingServiceImpl : BaseServiceImpl, IReportingService
    {
        #region public methods

        /// <summary>
        /// Returns the daily summaries of the users for the given period.
        /// </summary>
        /// <param name="fault">Technical exception or exception to be displayed</param>
        /// <param name="authentication">Identifies the caller</param>
        /// <param name="startDate">Startdate</param>
        /// <param name="endDate">Enddate</param>
        /// <param name="userSearchDto">The user search criteria.</param>
        /// <returns>
        /// The daily summaries of all covered users in the given period.
        /// </returns>
        public List<ReportDailySummaryDto> GetDailySummaries(out TpFault fault, TpAuthentication authentication, DateTime startDate, DateTime endDate, UserSearchDto userSearchDto)
        {
            // The permission key decides which operation the caller must be allowed. On failure
            // the fault is handed back through the out parameter and null is returned, so callers
            // must check fault before using the result.
            var connection = this.Authentication.Evaluate(authentication, out fault, "summary@access");
            if (fault != null)
            {
                return null;
            }

            // A null search is replaced by an empty one, so the mapping below always receives an
            // object.
            userSearchDto = userSearchDto ?? new UserSearchDto();
            var userSearch = UserSearchMapping.ToUserSearch(userSearchDto, this.Authentication.PrincipalId);
            var userIds = UserServiceBl.SearchUserIds(connection, userSearch);

            // if no user selected, take current one
            if (BasicExtensions.IsNullOrEmpty(userIds))
            {
                // An empty search result therefore never yields an empty report; it narrows to the
                // caller's own identity.
                userIds = new List<Guid> { Authentication.IdentityId };
            }

            var searchDto = new TimeEntrySearchDto
            {
                FilteredUsers = userIds,
                LogonTime = startDate,
                LogoffTime = endDate
            };

            if (!searchDto.LogonTime.HasValue || !searchDto.LogoffTime.HasValue)
            {
                return null;
            }

            if (BasicExtensions.IsNullOrEmpty(searchDto.FilteredUsers))
            {
                return null;
            }

            var dailySummaries = new List<ReportDailySummaryDto>();

            // The result of the wrapped call replaces fault, which is null at this point.
            // Exceptions thrown inside the lambda are logged through TechLogService.
            fault = ServiceHelper.ExecuteSafeCall(
                exc => TechLogService.LogException(typeof(ReportingServiceImpl), exc),
                () =>
                {
                    using (new ProfileRegion("GetDailySummaries"))
                    {
                        TpFault coverageFault;
                        // Coverage limits the requested ids to the users this connection may see.
                        // OfType drops any returned item that is not an IUser.
                        var users = this.Authentication.ApplyCoverage(connection, out coverageFault, searchDto.FilteredUsers).OfType<IUser>().ToList();

                        if (coverageFault != null)
                        {
                            // Returning from the lambda leaves dailySummaries as the empty list
                            // created above. coverageFault is not copied into fault.
                            return;
                        }

                        var coveredUserIds = users.Select(u => u.UserId).ToList();

                        var userGroups = LoadGroupAssignments(connection, coveredUserIds);

                        // Load Exports
                        var salaryExport = LoadUserSalaryExports(connection, coveredUserIds);

                        // Logon views are looked up only for the covered ids, and the caller's
                        // IsUserDeleted flag is passed on.
                        var userSearchStub = new UserSearchStub { UserFiltering = UserFiltering.FilteredUsers, FilteredUserIds = coveredUserIds.ToArray(), IsUserDeleted = userSearchDto.IsUserDeleted };

                        // ToDictionary throws on a duplicate Id, which the safe call would catch
                        // and log.
                        var logonViews = UserServiceBl.SearchUserLogonViews(connection, userSearchStub).ToDictionary(k => k.Id, v => v);

                        // Each lock tuple is keyed by Item1, the user id, and holds Item2, the
                        // lock date.
                        var summaryLocks = SummaryServiceBl.GetSummaryLocks(connection, coveredUserIds).ToDictionary(k => k.Item1, v => v.Item2);

                        var coveredUsers = users
                            .Select(u =>
                            {
                                IUserLogonView logonView;

                                // A missing entry leaves logonView null. The same holds for the
                                // lock date and the per-user export below, so a user with none of
                                // them still gets a report user.
                                logonViews.TryGetValue(u.UserId, out logonView);

                                DateTime? dtLock;

                                summaryLocks.TryGetValue(u.UserId, out dtLock);

                                IMergedSalaryExport salaryExportForUser;

                                salaryExport.UserSalaryExports.TryGetValue(u.UserId, out salaryExportForUser);

                                // The second argument is always true here, because every user in
                                // this list passed coverage.
                                return ReportServiceFactory.CreateReportUserDto(u, true, userGroups.Contains(u.UserId) ? userGroups[u.UserId] : null, salaryExport.GlobalSalaryExports, salaryExportForUser, logonView, dtLock);
                            })
                            .DistinctBy(u => u.UserId).ToList();

                        // DistinctBy keeps the first report user per UserId, so the ids collected
                        // here are unique.
                        userIds = coveredUsers.Select(u => u.Id).ToList();

                        // Check if logon views available in actual summaries
                        logonViews = logonViews
                            .Join(userIds, lv => lv.Key, id => id, (lv, id) => lv)
                            .ToDictionary(lv => lv.Key, lv => lv.Value);

                        // Only report users with a matching logon view survive this join. For
                        // example, if users A and B are covered but only A has a logon view, the
                        // dictionary holds A alone.
                        var reportUsersByUserId = coveredUsers.Join(logonViews, u => u.UserId, l => l.Key, (u, l) => u).ToDictionary(u => u.UserId, u => u);

                        // The private overload receives the original period together with the
                        // filtered logon views and report users.
                        dailySummaries = GetDailySummaries(startDate, endDate, logonViews, connection, reportUsersByUserId);
                    }
                });

            return dailySummaries;
        }

        /// <summary>
        /// Gets anonymized daily summaries between the given startDate and endDate for the given user search.
        /// </summary>
        /// <param name="fault">Technical exception or exception to be displayed.</param>
        /// <param name="authentication">Identifies the caller.</param>
        /// <param name="startDate">The start date of the time period, for which the summaries should be generated.</param>
        /// <param name="endDate">The end date of the time period, for which the summaries should be generated.</param>
        /// <param name="userSearchDto">The user search criteria.</param>
        /// <returns>A list of anonymized daily summaries for the caller and its subordinates.</returns>
        public List<ReportDailySummaryDto> GetDailySummariesAnonymized(out TpFault fault, TpAuthentication authentication, DateTime startDate, DateTime endDate, UserSearchDto userSearchDto)
        {
            // Uses a different permission key from the plain report. The fault handling is the
            // same: null is returned and the fault comes back through the out parameter.
            var connection = this.Authentication.Evaluate(authentication, out fault, "summary@reportAnon");

            if (fault != null)
            {
                return null;
            }

            var userSearch = UserSearchMapping.ToUserSearch(userSearchDto, this.Authentication.PrincipalId);
            var userIds = UserServiceBl.SearchUserIds(connection, userSearch);

            // if no user selected, take current one
            if (BasicExtensions.IsNullOrEmpty(userIds))
            {
                // As in the plain variant, an empty search falls back to the caller's own
                // identity.
                userIds = new List<Guid> { this.Authentication.IdentityId };
            }

            var searchDto = new TimeEntrySearchDto
            {
                FilteredUsers = userIds,
                LogonTime = TimeHelper.FirstDateInMonth(startDate),
                LogoffTime = TimeHelper.LastDateInMonth(endDate)
            };

            if (!searchDto.LogonTime.HasValue || !searchDto.LogoffTime.HasValue)
            {
                return null;
            }

            if (BasicExtensions.IsNullOrEmpty(searchDto.FilteredUsers))
            {
                return null;
            }

            var dailySummaries = new List<ReportDailySummaryDto>();

            fault = ServiceHelper.ExecuteSafeCall(
                exc => TechLogService.LogException(typeof(ReportingServiceImpl), exc),
                () =>
                {
                    using (new ProfileRegion("GetDailySummariesAnonymized"))
                    {
                        IUserSearch userSearchStub = new UserSearchStub { FilteredUserIds = userIds.ToArray(), UserFiltering = UserFiltering.FilteredUsers };

                        // Two lists are loaded from the same filter. existingUsers holds every
                        // matching user, and coveredUsers holds those visible to this connection.
                        var existingUsers = UserServiceBl.SearchUsers(connection, userSearchStub);
                        var coveredUsers = UserServiceBl.SearchCoveredUsers(connection, userSearchStub);
                        var coveredUserIds = coveredUsers.Select(u => u.UserId).ToList();

                        // Group assignments are loaded for all existing users. Exports, logon
                        // views and locks below are loaded only for the covered ids.
                        var userGroups = LoadGroupAssignments(connection, existingUsers.Select(u => u.UserId));

                        // Load Exports
                        var salaryExport = LoadUserSalaryExports(connection, coveredUserIds);

                        var userSearchStubForLogon = new UserSearchStub { UserFiltering = UserFiltering.FilteredUsers, FilteredUserIds = coveredUserIds.ToArray() };

                        var logonViews = UserServiceBl.SearchUserLogonViews(connection, userSearchStubForLogon).ToDictionary(k => k.Id, v => v);

                        var summaryLocks = SummaryServiceBl.GetSummaryLocks(connection, coveredUserIds).ToDictionary(k => k.Item1, v => v.Item2);

                        var coveredReportUsers = existingUsers
                            .Select(u =>
                            {
                                IUserLogonView logonView;

                                logonViews.TryGetValue(u.UserId, out logonView);

                                DateTime? dtLock;

                                summaryLocks.TryGetValue(u.UserId, out dtLock);

                                IMergedSalaryExport salaryExportForUser;

                                salaryExport.UserSalaryExports.TryGetValue(u.UserId, out salaryExportForUser);

                                // Each user is flagged covered when its id appears in
                                // coveredUsers. Any is a linear scan, so the check costs one pass
                                // over coveredUsers per existing user.
                                return ReportServiceFactory.CreateReportUserDto(u, coveredUsers.Any(c => c.UserId == u.UserId), userGroups.Contains(u.UserId) ? userGroups[u.UserId] : null, salaryExport.GlobalSalaryExports, salaryExportForUser, logonView, dtLock);
                            })
                            .DistinctBy(u => u.UserId).ToList();

                        userIds = coveredReportUsers.Select(u => u.Id).ToList();

                        // Check if logon views available in actual summaries
                        logonViews = logonViews
                            .Join(userIds, lv => lv.Key, id => id, (lv, id) => lv)
                            .ToDictionary(lv => lv.Key, lv => lv.Value);

                        // Logon views were loaded only for covered ids. An existing but uncovered
                        // user therefore drops out here. For example, with existing A, B and C and
                        // covered A and B, C never reaches the summaries.
                        var reportUsersByUserId = coveredReportUsers.Join(logonViews, u => u.UserId, l => l.Key, (u, l) => u).ToDictionary(u => u.UserId, u => u);

                        dailySummaries = GetDailySummaries(startDate, endDate, logonViews, connection, reportUsersByUserId);

                        // The list is passed by ref, so the anonymization may replace it as well
                        // as change its entries. This replacement is what gets returned.
                        AnonymizeSummaryData(ref dailySummaries);
                    }
                });

            return dailySummaries;
        }
        #endregion public methods
    }
}
