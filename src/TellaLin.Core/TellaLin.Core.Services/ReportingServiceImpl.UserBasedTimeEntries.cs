/*
 * Builds a time entry report per user. The public method checks access, works out which users to
 * report on, and builds a report user DTO for each with its group assignments, salary exports,
 * logon view and summary lock. It then writes the final user list back into the search DTO. The
 * private overload turns that search DTO into a time entry filter and loads the entries along with
 * their workdays, customers, projects, tasks, calculation internals and bank holidays. It maps the
 * entries in user and logon order and drops any entry whose user or related data cannot be found.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.Design;
using System.Linq;
using System.Threading;
using PrilaVia.Utils;
using System.ServiceModel;
using Ninject;
using Ninject.Activation;
using TellaLin.Core.Services;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Services.ReportingService;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Services.TimeEntryService.Mappings;
using TellaLin.Dao;
using TellaLin.Dao.AuditTrail;
using TellaLin.Dao.Groups;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Dao.Users.Events;
using TellaLin.Enums;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Module.Infrastructure.Events;

namespace TellaLin.Core.Services
{
    public partial class ReportingServiceImpl : BaseServiceImpl, ReportingService.IReportingService, IDisposable,
        IHandleBackendMessage<AuditObjectModificationEvent>, IHandleBackendMessage<List<AuditObjectModificationEvent>>,
        IHandleBackendMessage<ReportingService.Events.SetUserAttendanceEvent>,
        IHandleBackendMessage<RemoveUserFromCache>
    {
        #region Interface Implementations

        #region IReportingService Members

        /// <summary>
        /// Returns the TimeEntry details based on
        /// given filter details
        /// </summary>
        /// <param name="fault">tp service fault</param>
        /// <param name="authentication">Identifies the user accessing this service.</param>
        /// <param name="searchDto">Contains the details for the time entry search</param>
        /// <returns>List of time entries</returns>
        public List<ReportTimeEntryDto> GetReportTimeEntriesUserBased(out TpFault fault,
            TpAuthentication authentication, TimeEntrySearchDto searchDto)
        {
            // Without the "timeEntries@access" right a fault is set and null is returned before
            // the search DTO is touched.
            var connection = Authentication.Evaluate(authentication, out fault, "timeEntries@access");
            if (fault != null)
            {
                return null;
            }

            // Only an empty list is replaced by the caller's own identity. A null list means no
            // explicit users and leads to the group-based covered user search below.
            if (searchDto.FilteredUsers?.Count == 0)
            {
                searchDto.FilteredUsers = new List<Guid> { Authentication.IdentityId };
            }

            // With &= the audit trail stays requested only if the caller asked for it and the
            // current principal also has the "lastUpdate@access" role.
            searchDto.EnhanceWithAuditTrail &= Thread.CurrentPrincipal.IsInRole("lastUpdate@access");

            // Explicit users are narrowed through coverage, and any item that is not an IUser is
            // dropped. Without explicit users, covered users are searched, including deleted ones,
            // and restricted to the requested group inclusions and exclusions.
            List<IUser> users = searchDto.FilteredUsers != null
                ? Authentication.ApplyCoverage(connection, out fault, searchDto.FilteredUsers).OfType<IUser>().ToList()
                : UserServiceBl.SearchCoveredUsers(connection,
                    new UserSearchStub()
                    {
                        UserFiltering = UserFiltering.None,
                        IsUserDeleted = null,
                        IsInGroupIds = searchDto.IsInGroupIds,
                        IsNotInGroupIds = searchDto.IsNotInGroupIds
                    });

            var userIds = users.Select(u => u.UserId).ToList();

            // only check for time entries if we don't explicitly want certain users
            var checkForData = searchDto.FilteredUsers != null || searchDto.IsInGroupIds != null ||
                               searchDto.IsNotInGroupIds != null;

            // Group assignments and salary exports are each loaded once for all ids and looked up
            // per user below.
            var userGroups = LoadGroupAssignments(connection, userIds);
            var salaryExport = LoadUserSalaryExports(connection, userIds);

            var search = new UserSearchStub
            {
                UserFiltering = UserFiltering.ByUserIds,
                FilteredUserIds = userIds.ToArray(),
            };

            // ToDictionary throws if two logon views share an Id.
            var logonViews = UserServiceBl.SearchUserLogonViews(connection, search)
                .ToDictionary(k => k.Id, v => v);

            var summaryLocks = SummaryServiceBl.GetSummaryLocks(connection, userIds)
                .ToDictionary(k => k.Item1, v => v.Item2);

            var users_ = users.Select(u =>
            {
                // A missing logon view, summary lock or user salary export leaves that value at
                // its default, and the user DTO is still built.
                logonViews.TryGetValue(u.UserId, out var logonView);
                summaryLocks.TryGetValue(u.UserId, out var summaryLock);
                salaryExport.UserSalaryExports.TryGetValue(u.UserId, out var userSalaryExport);
                // A user without a group assignment gets null groups. The global salary exports
                // are passed to every user.
                return ReportServiceFactory.CreateReportUserDto(u, true,
                    userGroups.Contains(u.UserId) ? userGroups[u.UserId] : null, salaryExport.GlobalSalaryExports,
                    userSalaryExport, logonView, summaryLock);
            }).ToDictionary(u => u.UserId);
            // The ids are rebuilt from the dictionary keys, which are already unique.
            userIds = users_.Values.Select(u => u.UserId).Distinct().ToList();
            // If the users were named or group-filtered, all of them are kept. With no filter at
            // all, only users who have data between LogonTime and LogoffTime remain in the search.
            // The userIds passed on below are not narrowed this way.
            if (checkForData)
            {
                searchDto.FilteredUsers = userIds;
            }
            else
            {
                searchDto.FilteredUsers = TimeEntryServiceBl.FilterToUserWithData(connection, userIds,
                    searchDto.LogonTime, searchDto.LogoffTime);
            }
            // The fault checked here can only have come from ApplyCoverage above.
            if (fault != null)
            {
                return null;
            }


            var result = new List<ReportTimeEntryDto>();

            // This flag is set before the search DTO is mapped to a time entry filter in the
            // overload.
            searchDto.PreventDataPreview = true;
            // Exceptions are logged and returned as the fault. If the call throws, result stays
            // the empty list created above.
            fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(ReportingServiceImpl), exc),
                () => { result = GetReportTimeEntriesUserBased(searchDto, connection, userIds, users_); });

            return result;
        }

        private List<ReportTimeEntryDto> GetReportTimeEntriesUserBased(
            TimeEntrySearchDto searchDto,
            ITellaLinConnection connection,
            List<Guid> userIds,
            Dictionary<Guid, ReportUserDto> users)
        {
            using (new ProfileRegion("GetReportTimeEntriesUserBased"))
            {

                // The filter takes its users from the FilteredUsers list that the public method
                // just assigned.
                var timeEntryFilter = TimeEntryFilterMapping.ToTimeEntryFilter(searchDto, Authentication.PrincipalId);
                var timeEntries = TimeEntryServiceBl.SearchTimeEntries(connection, timeEntryFilter);

                GetAdditionalTimeEntryDtos(connection, timeEntries, userIds, out var workdayDtos,
                    out var customerDtos, out var projectDtos, out var taskDtos, out var calculationInternals);

                var timeEntriesRange = TimeEntryServiceBl.GetTimeEntryRange(connection, timeEntryFilter);
                // Each user's bank holidays are loaded for that user's time entry range.
                // ToDictionary throws if the range query returns one user twice.
                var holidayDtos = timeEntriesRange.ToDictionary(
                    rangeProjection => rangeProjection.UserId,
                    rangeProjection => HolidayServiceBl.GetBankHolidays(connection, rangeProjection.UserId,
                        rangeProjection.LogonTime, rangeProjection.LogoffTime)
                );

                // This collects, per user and logon date, the entries already processed so later
                // entries of the same day can be given their predecessors.
                var entriesPerUserAndDay = new Dictionary<Tuple<Guid, DateTime>, List<ITimeEntryBase>>();

                // The order matters because related entries build up as the entries are processed.
                // For entries A at 08:00 and B at 12:00 on one day, A gets an empty list and B
                // gets the stored list that holds A, to which B is then added.
                var result = timeEntries.OrderBy(t => t.UserId)
                    .ThenBy(t => t.LogonTime)
                    .Select(t =>
                    {
                        // Entries of users outside the dictionary become null and are removed by
                        // the Where below.
                        if (!users.TryGetValue(t.UserId, out var user))
                        {
                            return null;
                        }

                        ReportProjectDto project = null;
                        // Guid.Empty means no project. A set id with no loaded DTO drops the
                        // entry, and the task and customer checks below work the same way.
                        if (t.ProjectId != Guid.Empty && !projectDtos.TryGetValue(t.ProjectId, out project))
                        {
                            return null;
                        }

                        ReportTaskDto task = null;
                        if (t.TaskId != Guid.Empty && !taskDtos.TryGetValue(t.TaskId, out task))
                        {
                            return null;
                        }

                        ReportCustomerDto customer = null;
                        if (t.CustomerId != Guid.Empty && !customerDtos.TryGetValue(t.CustomerId, out customer))
                        {
                            return null;
                        }

                        ReportWorkdayDto workday = null;
                        // Every entry with a user needs a workday for its user and logon date, or
                        // it is dropped.
                        if (t.UserId != Guid.Empty &&
                            !workdayDtos.TryGetValue(Tuple.Create(t.UserId, t.LogonDate), out workday))
                        {
                            return null;
                        }
                        ITimeEntry previousHolidayEntry = null;
                        ITimeEntry nextHolidayEntry = null;
                        if (holidayDtos.TryGetValue(t.UserId, out var bankHolidays))
                        {
                            // previousHolidayEntry is the bank holiday on the entry's own logon
                            // date, and nextHolidayEntry is the one on the following day.
                            previousHolidayEntry = bankHolidays.FirstOrDefault(h => h.LogonDate == t.LogonDate);

                            var tomorrow = t.LogonDate.AddDays(1);
                            nextHolidayEntry = bankHolidays.FirstOrDefault(h => h.LogonDate == tomorrow);
                        }
                        var entryKey = Tuple.Create(t.UserId, t.LogonDate);

                        // The first entry of a user-day gets a new empty list that is not stored,
                        // so it has no related entries.
                        if (!entriesPerUserAndDay.TryGetValue(entryKey, out var relatedEntries))
                        {
                            relatedEntries = new List<ITimeEntryBase>();
                        }

                        var reportTimeEntryDto = ReportServiceFactory.CreateReportTimeEntryDto(t, user, project, task,
                            customer,
                            workday, previousHolidayEntry, calculationInternals[user.UserId], nextHolidayEntry,
                            relatedEntries);

                        // Later entries of the same day append themselves to the stored list after
                        // their DTO has been created.
                        if (entriesPerUserAndDay.ContainsKey(entryKey))
                        {
                            relatedEntries = entriesPerUserAndDay[entryKey];
                            relatedEntries.Add(t);
                            return reportTimeEntryDto;
                        }

                        // The day's list is stored starting with the current entry.
                        entriesPerUserAndDay.Add(entryKey, new List<ITimeEntryBase> { t });

                        return reportTimeEntryDto;
                    }).Where(t => t != null)
                    .ToList();
                // The result keeps user and logon time order, and dropped entries have been
                // removed.
                return result;
            }
        }
        #endregion
        #endregion
    }
}
