/*
 * Builds two reports for the reporting service: per-user monthly summaries and active time
 * entries. Both entry points authenticate with a permission string, resolve user ids, then load
 * group assignments, salary exports, logon views and summary locks and merge them into report user
 * DTOs keyed by user id. The heavy work runs inside ServiceHelper.ExecuteSafeCall, whose exception
 * callback logs through TechLogService and whose return value becomes the out fault. Monthly
 * summaries join summary rows to yearly summaries and work models through tuple keys, and drop
 * rows that have no match.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PrilaVia.Model.PublicHolidays;
using PrilaVia.Utils;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.AuthenticationService.Mappings;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Services.ReportingService;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Services.TimeEntryService.Mappings;
using TellaLin.Dao.AuditTrail;
using TellaLin.Dao.Groups;
using TellaLin.Dao.Settings;
using TellaLin.Dao.Users;
using TellaLin.Enums.Core;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Module.Infrastructure.Events;

namespace TellaLin.Core.Services
{
    public partial class ReportingServiceImpl : BaseServiceImpl, ReportingService.IReportingService, IDisposable,
        IHandleBackendMessage<AuditObjectModificationEvent>,
        IHandleBackendMessage<List<AuditObjectModificationEvent>>,
        IHandleBackendMessage<ReportingService.Events.SetUserAttendanceEvent>,
        IHandleBackendMessage<Dao.Users.Events.RemoveUserFromCache>
    {
        #region Cached Report

        /// <summary>
        /// Returns null when authentication fails, when either date bound has no value, when no
        /// users remain, or when coverage reports a fault; if the safe call faults instead, the
        /// list comes back empty with the fault set.
        /// </summary>
        public List<ReportSummaryDto> GetMonthlySummaries(out TpFault fault, TpAuthentication authentication, DateTime startDate, DateTime endDate, UserSearchDto userSearchDto)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "summary@access");

            if (fault != null)
            {
                return null;
            }

            var userIds = UserServiceBl.SearchUserIds(connection, UserSearchMapping.ToUserSearch(userSearchDto, Authentication.PrincipalId));

            // An empty search result falls back to the caller's own identity, so a caller with no
            // matches still gets their own summary.
            if (userIds.IsNullOrEmpty())
            {
                userIds = new List<Guid> { Authentication.IdentityId };
            }

            // Both bounds come from TimeHelper, and the checks below return null if either has no
            // value.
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

            if (searchDto.FilteredUsers.IsNullOrEmpty())
            {
                return null;
            }

            // Only IUser items from the coverage result are kept; a coverage fault aborts with
            // null.
            var users = Authentication.ApplyCoverage(connection, out fault, searchDto.FilteredUsers).OfType<IUser>().ToList();

            if (fault != null)
            {
                return null;
            }

            var ids = users.Select(u => u.UserId).ToList();

            var userGroups = LoadGroupAssignments(connection, ids);
            var salaryExport = LoadUserSalaryExports(connection, ids);

            var search = UserSearchMapping.ToUserSearch(new UserSearchDto { UserFiltering = Enums.Users.UserFiltering.IncludeUsersById, UserIds = ids.ToArray() }, Authentication.PrincipalId);

            var logonViews = UserServiceBl.SearchUserLogonViews(connection, search).ToDictionary(k => k.Id, v => v);
            var summaryLocks = SummaryServiceBl.GetSummaryLocks(connection, ids).ToDictionary(k => k.Item1, v => v.Item2);

            // TryGetValue leaves logon, lockMonth and userSalaryExport at their defaults when a
            // user has no entry, and a user without group assignments gets null groups;
            // ToDictionary throws if two DTOs share an Id.
            var usersDictionary = users.Select(u =>
             {
                 logonViews.TryGetValue(u.UserId, out var logon);
                 summaryLocks.TryGetValue(u.UserId, out var lockMonth);
                 salaryExport.UserSalaryExports.TryGetValue(u.UserId, out var userSalaryExport);

                 return ReportServiceFactory.CreateReportUserDto(u, true, userGroups.Contains(u.UserId) ? userGroups[u.UserId] : null, salaryExport.GlobalSalaryExports, userSalaryExport, logon, lockMonth);
             }).ToDictionary(u => u.Id);

            // The id list is rebuilt from the DTOs so that later lookups use exactly the users
            // that were mapped.
            ids = usersDictionary.Values.Select(u => u.Id).Distinct().ToList();

            // The join keeps only logon views whose key is in the rebuilt id list, so summary and
            // yearly data are fetched only for those users.
            logonViews = logonViews.Join(ids, lv => lv.Key, id => id, (lv, id) => lv).ToDictionary(lv => lv.Key, lv => lv.Value);

            searchDto.FilteredUsers = ids;

            var result = new List<ReportSummaryDto>();

            fault = ServiceHelper.ExecuteSafeCall(exc =>
            {
                TechLogService.LogException(typeof(ReportingServiceImpl), exc);
            }, () =>
            {
                using (new ProfileRegion("GetMonthlySummaries"))
                {
                    var countries = HolidayServiceBl.GetCountryCollection(connection).ToDictionary(c => c.Id);
                    var districts = HolidayServiceBl.GetDistrictCollection(connection, Guid.Empty).ToDictionary(d => d.Id);

                    ApplyCountryInformation(usersDictionary.Values, countries, districts);

                    // The key is (UserId, Item1, Item2), and the lookup below builds (UserId,
                    // Month, Year), so Item1 must be the month and Item2 the year for entries to
                    // match; Tuple compares by value.
                    var yearlies = GetYearlySummaries(connection, logonViews, searchDto.LogonTime.Value, searchDto.LogoffTime.Value)
                        .ToDictionary(s =>
                        {
                            if (!usersDictionary.TryGetValue(s.Item3.UserId, out _))
                            {
                                return null;
                            }

                            return new Tuple<Guid, int, int>(s.Item3.UserId, s.Item1, s.Item2);
                        }, s =>
                        {
                            if (!usersDictionary.TryGetValue(s.Item3.UserId, out var user))
                            {
                                return null;
                            }

                            return ReportServiceFactory.CreateReportYearlySummaryDto(s.Item3, user);
                        });

                    // Workdays are kept under their source keys and are used only by
                    // UpdateEstimatedWorkdays.
                    var workdays = WorkModelServiceBl.GetWorkdays(connection, ids, searchDto.LogonTime.Value, searchDto.LogoffTime.Value).Select(m => new { Value = ReportServiceFactory.CreateReportWorkdayDto(m.Value), m.Key }).ToDictionary(m => m.Key, m => m.Value);

                    var workModels = GetMonthlyWorkModels(connection, ids, searchDto.LogonTime.Value, searchDto.LogoffTime.Value).Select(m => new { Value = ReportServiceFactory.CreateReportWorkModelDto(m.Value), m.Key }).ToDictionary(m => m.Key, m => m.Value);

                    // Country and district stay null when their ids are not found. A row for user
                    // U in month 3 of year Y needs yearly key (U, 3, Y) and a work model under (U,
                    // row date); a row missing either becomes null and is filtered out below.
                    var summaries = GetSummaryData(connection, logonViews, searchDto.LogonTime.Value, searchDto.LogoffTime.Value).Select(m =>
                    {
                        countries.TryGetValue(m.CountryId, out var country);
                        districts.TryGetValue(m.DistrictId, out var district);
                        
                        var yearKey = new Tuple<Guid, int, int>(m.UserId, m.Date.Month, m.Date.Year);

                        if (!yearlies.TryGetValue(yearKey, out var yearly))
                        {
                            return null;
                        }

                        var workdayKey = new Tuple<Guid, DateTime>(m.UserId, m.Date);

                        if (!workModels.TryGetValue(workdayKey, out var workModel))
                        {
                            return null;
                        }

                        // The key has the same shape as the yearly key, so two rows for one user
                        // in the same month would make ToDictionary throw; one row per user per
                        // month is expected.
                        return new { Key = new Tuple<Guid, int, int>(m.UserId, m.Date.Month, m.Date.Year), Value = ReportServiceFactory.CreateReportSummaryDto(m, country, district, yearly, workModel) };
                    }).Where(m => m != null).ToDictionary(m => m.Key, m => m.Value);

                    // Estimated workdays are filled in on the summary DTOs before they are copied
                    // into the result.
                    this.UpdateEstimatedWorkdays(summaries, workdays);

                    // The result is filled only at this point, so an exception earlier in the call
                    // leaves it empty.
                    result.AddRange(summaries.Values);
                }
            });

            return result;
        }
        #endregion

        #region Active Time Entry Report
        /// <summary>
        /// Unlike the monthly report, the user search is built with IdentityId rather than
        /// PrincipalId, and users come from SearchCoveredUsers with no fallback. Returns null only
        /// on an authentication fault; otherwise it returns the private method's list, or an empty
        /// list if the safe call faulted.
        /// </summary>
        public List<ReportActiveTimeEntryDto> GetReportActiveTimeEntries(out TpFault fault, TpAuthentication authentication, UserSearchDto searchDto)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "logging@access");

            if (fault != null)
            {
                return null;
            }

            var search = UserSearchMapping.ToUserSearch(searchDto, Authentication.IdentityId);

            var coreUsers = UserServiceBl.SearchCoveredUsers(connection, search);
            var ids = coreUsers.Select(u => u.UserId).ToList();

            var userGroups = LoadGroupAssignments(connection, ids);
            var salaryExport = LoadUserSalaryExports(connection, ids);

            // Logon views come from the same search as the users, so each covered user can be
            // matched to a view by id.
            var logonViews = UserServiceBl.SearchUserLogonViews(connection, search).ToDictionary(k => k.Id, v => v);
            var summaryLocks = SummaryServiceBl.GetSummaryLocks(connection, ids).ToDictionary(k => k.Item1, v => v.Item2);

            var users = coreUsers.Select(u =>
            {
                logonViews.TryGetValue(u.UserId, out var logon);
                summaryLocks.TryGetValue(u.UserId, out var lockMonth);
                salaryExport.UserSalaryExports.TryGetValue(u.UserId, out var userSalaryExport);

                // The DTOs are built the same way as in the monthly report, but are keyed by
                // UserId instead of Id.
                return ReportServiceFactory.CreateReportUserDto(u, true, userGroups.Contains(u.UserId) ? userGroups[u.UserId] : null, salaryExport.GlobalSalaryExports, userSalaryExport, logon, lockMonth);
            }).ToDictionary(u => u.UserId);

            var result = new List<ReportActiveTimeEntryDto>();

            fault = ServiceHelper.ExecuteSafeCall(exc =>
            {
                TechLogService.LogException(typeof(ReportingServiceImpl), exc);
            }, () =>
            {
                // The empty list is replaced only when PrivateGetReportActiveTimeEntries returns
                // normally.
                result = PrivateGetReportActiveTimeEntries(connection, coreUsers, users);
            });

            return result;
        }
        #endregion
    }
}
