/*
 * Builds the salary export rows for one reported month and the users covered by a search. Eligible
 * users get a report user record, and the month's daily summaries and time entries are loaded for
 * them. Several export producers then each add rows. For a past month under the Tellalin export
 * types, the newest earlier export is added with its signs flipped. Finally, rows with the same
 * key are merged into one sum, and rows with no time or no booking account are dropped.
 * `CurrentMonth` decides which month counts as current.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.Contracts;
using System.Linq;
using System.ServiceModel;
using PrilaVia.Data;
using PrilaVia.Utils;
using MoreLinq.Extensions;
using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Core.Services.ConfigurationService.Mappings;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Services.ReportingService;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Core.Services.ReportingService.Events;
using TellaLin.Core.Services.ReportingService.Mappings;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Services.TimeEntryService.Mappings;
using TellaLin.Dao.AuditTrail;
using TellaLin.Dao.Groups;
using TellaLin.Dao.Reporting;
using TellaLin.Dao.Settings;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Dao.Users.Events;
using TellaLin.Enums.Configuration;
using TellaLin.Enums.Reporting;
using TellaLin.Enums.TimeEntries;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using UserSearchDto = TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto;
using UserSearchMapping = TellaLin.Core.Services.AuthenticationService.Mappings.UserSearchMapping;

namespace TellaLin.Core.Services
{
    public partial class ReportingServiceImpl : BaseServiceImpl, IReportingService
    {
        #region Overtime Export

        /// <summary>
        /// Returns the rows of the newest BPO export history for the group and reported date,
        /// leaving out value-calculation rows. When the group has no history, it falls back to the
        /// history stored under `Guid.Empty`. An empty list means no export exists at all.
        /// </summary>
        private List<ReportSalaryTimeDto> GetOriginSalaryExportTimes(ITellaLinConnection connection, DateTime reportedDate, Guid userGroupId)
        {
            var searchResult = ReportingServiceBl.SearchSalaryExportHistory(connection, new SalaryExportHistoryStub
            {
                GroupId = userGroupId,
                ExportType = SalaryExportHistoryType.BpoExport,
                ReportedDate = reportedDate
            });

            // `OrderByDescending` is stable, so when two histories share the same `Created` value,
            // the one listed first by the search wins.
            var history = searchResult.OrderByDescending(he => he.Created).FirstOrDefault();
            if (history == null)
            {
                // The recursion is at most one level deep, because the retry passes `Guid.Empty`
                // and so goes straight to the empty-list branch if that search also finds nothing.
                if (userGroupId != Guid.Empty)
                    return GetOriginSalaryExportTimes(connection, reportedDate, Guid.Empty);
                return new List<ReportSalaryTimeDto>();
            }
            var loadOvertimeExport = ReportingServiceBl.LoadSalaryExport(connection, history.Id);
            var origins = loadOvertimeExport.Where(r => r.SalaryType != SalaryType.ValueCalculation).Select(r => SalaryExportMapping.ToReportSalaryTime(r)).Cast<ReportSalaryTimeDto>().ToList();

            return origins;
        }

        private List<ReportSalaryTimeDto> PrivateGetSalaryExportTimes(ITellaLinConnection connection, DateTime reportedDate, UserSearchDto searchDto)
        {
            var result = new List<ReportSalaryTimeDto>();
            var userSearch = UserSearchMapping.ToUserSearch(searchDto, Authentication.PrincipalId);
            var searchResult = UserServiceBl.SearchCoveredUsers(connection, userSearch);
            // A user is kept in two cases. Either they hold `EmployeeUntilToday` and the reported
            // date is strictly before their leaving date, or their rights value is at least
            // `EmployeeFromTomorrow`. In both cases they also need a personnel number. A leaver
            // whose `DateOfLeaving` equals `reportedDate` is excluded.
            var users = searchResult.Where(u => (u.Rights == UserRights.EmployeeUntilToday && reportedDate < u.DateOfLeaving ||
                                                 u.Rights >= UserRights.EmployeeFromTomorrow) && !string.IsNullOrEmpty(u.PersonnelNumber)).ToList();

            var userIds = users.Select(u => u.UserId).ToList();
            var userGroups = LoadGroupAssignments(connection, userIds);
            var salaryExport = LoadUserSalaryExports(connection, userIds);

            // These bounds define the month used for the summaries, the time entries and every
            // export producer below.
            var firstDayInMonth = reportedDate.FirstDateInMonth();
            var lastDayInMonth = reportedDate.LastDateInMonth();

            var configInternals = ConfigurationProviderBl.LoadCalculationInternals(connection);
            var internals = CalculationInternalsDtoMapping.ToCalculationInternalsDto(configInternals);

            // TM-4964: use different exports, if datev export type is 'tellalin' and firstDayInMonth is the current month or an earlier one
            var datevExportSettings = ConfigurationProviderBl.LoadDatevExportSettings(connection);
            // The two flags are exclusive only for the Tellalin export types; for any other type
            // both are false, so surcharges and fixed salary are exported and nothing is reversed.
            var exportCurrentMonth = (datevExportSettings.ExportType == SalaryExportType.Tellalin ||
                                      datevExportSettings.ExportType == SalaryExportType.TellalinWe) && firstDayInMonth == CurrentMonth;
            // With a Tellalin type, exactly one of the two flags is true, depending on whether the
            // reported month is the current month.
            var exportOldMonth = (datevExportSettings.ExportType == SalaryExportType.Tellalin ||
                                  datevExportSettings.ExportType == SalaryExportType.TellalinWe) && firstDayInMonth != CurrentMonth;

            // `ToDictionary` throws if the search returns the same logon view id twice.
            var logonViews =
                UserServiceBl.SearchUserLogonViews(connection, userSearch).ToDictionary(k => k.Id, v => v);
            var summaryLocks =
                SummaryServiceBl.GetSummaryLocks(connection, userIds).ToDictionary(k => k.Item1, v => v.Item2);

            // `TryGetValue` leaves the out variable at its default when a user has no logon view,
            // lock entry or personal salary export. The factory then receives null or the default.
            var usersWithLogs = users.Select(u =>
                                                         {
                                                             IUserLogonView lv;
                                                             logonViews.TryGetValue(u.UserId, out lv);
                                                             summaryLocks.TryGetValue(u.UserId, out var userLocked);
                                                             salaryExport.UserSalaryExports.TryGetValue(u.UserId, out var currentSalaryExport);
                                                             // A user's group assignments are passed when
                                                             // present, otherwise null. The global salary exports
                                                             // go to every user.
                                                             return ReportServiceFactory.CreateReportUserDto(u, true, userGroups.Contains(u.UserId) ? userGroups[u.UserId] : null, salaryExport.GlobalSalaryExports, currentSalaryExport, lv, userLocked);
                                                         }).DistinctBy(u => u.UserId).ToList();

            // The logon views are cut down to the ids of the report users built above. As a
            // result, `usersDict` holds only users that have a logon view.
            var distinctUsers = usersWithLogs.Select(u => u.Id).ToList();
            logonViews = logonViews.Join(distinctUsers, lv => lv.Key, id => id, (lv, id) => lv).ToDictionary(lv => lv.Key, lv => lv.Value);
            var usersDict = usersWithLogs.Join(logonViews, u => u.UserId, l => l.Key, (u, l) => u).ToDictionary(u => u.UserId, u => u);

            var dailySummariesDetails = GetDailySummaries(firstDayInMonth, lastDayInMonth, logonViews, connection, usersDict);

            // `DistinctBy` keeps the first summary for each user, month and year, so each user
            // contributes at most one monthly summary here.
            var summaryDtos = dailySummariesDetails.Select(s => s.Summary).DistinctBy(s => new { s.UserId, s.Month, s.Year }).ToList();

            // `distinctUsers` is narrowed to users who have a summary, so time entries are loaded
            // only for them.
            distinctUsers = summaryDtos.Select(ms => ms.UserId).Distinct().ToList();
            // Load time entries
            var searchTimesDto = new TimeEntrySearchDto
            {
                FilteredUsers = distinctUsers,
                LogonTime = firstDayInMonth,
                LogoffTime = lastDayInMonth,
                UsePaging = false,
                ShowBreaks = false,
                ShowMissingdays = false,
                ShowPublicHolidays = false,
                ShowWeekdays = false,
                ShowWeekends = false,
                ShowWorkingTime = true,
                MergeOvernightEntries = internals.OvernightEntries == OvernightEntries.ByTimePeriod
            };
            // Overnight entries are merged only when the calculation setting is `ByTimePeriod`.
            var allTimeEntries = GetReportTimeEntriesUserBased(searchTimesDto, connection, distinctUsers, usersDict);
            // Only working, present, commissioned and present-but-unpaid entries count as work
            // time. The full list is still used for the sick and special-leave exports.
            var workTimes = allTimeEntries.Where(t => t.Usage == TimeEntryType.Working ||
                                                       t.Usage == TimeEntryType.Present ||
                                                       t.Usage == TimeEntryType.Commissioned ||
                                                       t.Usage == TimeEntryType.PresentButNotPaid)
                                             .ToList();

            // The cost center settings are used only by the monthly times export.
            var costCenterSettings = ConfigurationProviderBl.LoadCostCenterSettings(connection);

            // The order in which producers add rows does not affect the outcome, because all rows
            // are regrouped and summed at the end.
            result.AddRange(ExportWorkingTimes(firstDayInMonth, workTimes, summaryDtos));
            result.AddRange(ExportDailySummaryOffset(firstDayInMonth, dailySummariesDetails));
            result.AddRange(ExportSickNotPaidTimes(firstDayInMonth, allTimeEntries));
            result.AddRange(ExportSpecialLeaveTimes(firstDayInMonth, allTimeEntries, summaryDtos));
            result.AddRange(ExportMonthlyTimes(firstDayInMonth, costCenterSettings, summaryDtos, exportCurrentMonth, datevExportSettings.BookMissingButPaidWorkTimesToPaidOvertime));
            // In the current month under the Tellalin types, surcharged times are not exported.
            if (!exportCurrentMonth)
                result.AddRange(ExportSurchargedTimes(firstDayInMonth, workTimes, dailySummariesDetails));
            // Fixed salary is left out of past-month re-exports under the Tellalin types.
            if (!exportOldMonth)
                result.AddRange(ExportFixedSalary(firstDayInMonth, summaryDtos));

            if (exportOldMonth)
            {
                // Only the first group filter is used. Without one, the lookup falls back to the
                // history stored under `Guid.Empty`.
                var userGroupId = searchDto.IsInGroupIds != null && searchDto.IsInGroupIds.Any() ? searchDto.IsInGroupIds[0] : Guid.Empty;
                var originSalaryExports = GetOriginSalaryExportTimes(connection, reportedDate, userGroupId);
                // Negating the earlier export means the final grouping yields only the difference.
                // For example, 10 hours exported before and 12 now sum to +2 hours. A nullable
                // `Days` that was null stays null.
                originSalaryExports = originSalaryExports.Select(oet =>
                                                                     {
                                                                         oet.Time *= -1;
                                                                         oet.Days *= -1;
                                                                         // Earlier rows are matched back to current users by
                                                                         // personnel number. The next step drops rows for
                                                                         // people who no longer match.
                                                                         oet.User = usersDict.Values.FirstOrDefault(cu => cu.PersonnelNumber == oet.PersonnelNumber);
                                                                         return oet;
                                                                     }).ToList();
                result.AddRange(originSalaryExports.Where(oet => oet.User != null));
            }

            // Rows merge only when the salary type, user, booking account, hourly wage, cost
            // center, personnel number and reported date all match.
            result = result.GroupBy(salary => new { salary.SalaryType, salary.User, salary.BookingAccount, salary.HourlyWage, salary.CostCenter, salary.PersonnelNumber, salary.ReportedDate })
                           .Select(s =>
                                       {
                                           var u = s.Key.User;
                                           var d = s.Key.ReportedDate;
                                           var st = s.Key.SalaryType;
                                           var cc = s.Key.CostCenter;
                                           var a = s.Key.BookingAccount;
                                           var p = s.Key.PersonnelNumber;

                                           var sum = s.Sum(v => v.Time);
                                           double? days = null;
                                           // Days are summed only when every row in the group has
                                           // a value. If even one row has no days, the merged row
                                           // gets null days.
                                           if (!s.Any(v => v.Days == null))
                                           {
                                               // When `IsDayPartRounded` is set, the summed day
                                               // part is rounded. For example, 0.5 + 1.5 sums to
                                               // 2.0 before rounding.
                                               days = internals.IsDayPartRounded ? (s.Sum(v => v.Days) ?? 0).RoundDayPart() : s.Sum(v => v.Days);
                                           }
                                           return ReportServiceFactory.CreateReportSalaryTimeDto(u, d, st, cc, a, p, sum, s.Key.HourlyWage, days);
                                       })
                           .Where(s => s.Time != 0 && !string.IsNullOrEmpty(s.BookingAccount) && s.BookingAccount != "0")
                           .ToList();
            return result;
        }

        #endregion

        #region current Month
        /// <summary>
        /// The first day of the current month according to `TimeHelper.Now()`. It is compared with
        /// the reported month's first day to pick the current-month or past-month behaviour.
        /// </summary>
        DateTime CurrentMonth
        {
            // ReSharper disable once EnforceWhitespaceLines
            get { return TimeHelper.Now().FirstDateInMonth(); }
        }

        #endregion
    }
}
