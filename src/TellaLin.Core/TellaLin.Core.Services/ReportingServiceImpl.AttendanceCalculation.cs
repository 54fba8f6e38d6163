/*
 * Builds one attendance row per user for the current moment: whether each user is working, mobile,
 * on break, absent, in an absence period, after work or without a device. PrivateGetUserAttendance
 * first bulk-loads settings, group assignments, salary exports, logon views, summary locks and
 * time entries. Per time zone it then loads today's daily summaries and the entry covering the
 * local current time, before walking every core user through a chain of lookups and a state
 * decision. Users whose project, customer, workday, salary export or daily summary cannot be
 * resolved are logged and get no row. The local function RemoveWeekendTrailEndOfAbsence trims
 * trailing virtual days from a computed end of absence.
 */
using System.Linq;
using System.ServiceModel;
using TellaLin.Core.Services.ReportingService;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Enums.Reporting;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Core.Services.Core;
using TellaLin.Dao.Settings;
using System;
using System.Collections.Generic;
using PrilaVia.Utils;
using MoreLinq;
using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Core.Services.ConfigurationService.Mappings;
using TellaLin.Core.Services.ReportingService.Events;
using TellaLin.Core.Services.Resources;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Services.TimeEntryService.Mappings;
using TellaLin.Dao.AuditTrail;
using TellaLin.Dao.Customers;
using TellaLin.Dao.Groups;
using TellaLin.Dao.Projects;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Dao.Users.Events;
using TellaLin.Enums.Settings;
using TellaLin.Enums.TimeEntries;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.Events;
using TellaLin.Interfaces.WorkModelService;

namespace TellaLin.Core.Services
{
    public partial class ReportingServiceImpl : BaseServiceImpl, IReportingService, IHandleBackendMessage<AuditObjectModificationEvent>, IHandleBackendMessage<List<AuditObjectModificationEvent>>, IHandleBackendMessage<SetUserAttendanceEvent>, IHandleBackendMessage<RemoveUserFromCache>
    {
        /// <summary>
        /// Returns attendance rows for coreUsers; coveredUsers decides which of them are "in
        /// coverage", which controls whether dates, active entry and daily summary are exposed in
        /// the result. userSearch is mutated here: its filtered ids and filtering mode are
        /// overwritten before the logon view search.
        /// </summary>
        private List<ReportAttendanceDto> PrivateGetUserAttendance(ITellaLinConnection connection, IUserSearch userSearch, List<IUser> coreUsers, List<IUser> coveredUsers)
        {
            // Read once up front; only FinishWorkByManuallyBooking is consulted later, when
            // deciding the AfterWorkday state.
            var attendanceSettings = ConfigurationProviderBl.LoadAttendanceSettings(connection);

            // Ids of all core users; this list drives the group, time entry, active entry and bank
            // holiday lookups, while salary exports and summary locks use only covered users.
            var userIds = coreUsers.Select(u => u.Id).ToList();
            var today = TimeHelper.Today;
            var attendances = new List<ReportAttendanceDto>();

            // Indexed later with Contains and the user's UserId; users without an entry get null
            // groups in their report DTO.
            var userGroups = LoadGroupAssignments(connection, userIds);

            var coveredUserIds = coveredUsers.Select(u => u.Id).ToList();
            // The result carries both global exports and a per-user map; a user missing from the
            // per-user map gets a null merged export in the DTO.
            var salaryExport = LoadUserSalaryExports(connection, coveredUserIds);

            //internals
            var internals = CalculationInternalsDtoMapping.ToCalculationInternalsDto(ConfigurationProviderBl.LoadCalculationInternals(connection));

            //userlogon
            userSearch.FilteredUserIds = userIds.ToArray();
            userSearch.UserFiltering = UserFiltering.SelectedUsersAndUsersWithActiveTimeEntries;
            // Keyed by logon view Id, but looked up below with each core user's UserId, so a user
            // without a matching view gets a null logon view rather than an error.
            var logonViews = UserServiceBl.SearchUserLogonViews(connection, userSearch).ToDictionary(k => k.Id, v => v);

            // Each lock is a tuple of user id and optional lock date; ToDictionary throws if the
            // same user id appears twice.
            var summaryLocks = SummaryServiceBl.GetSummaryLocks(connection, coveredUserIds).ToDictionary(k => k.Item1, v => v.Item2);
            // One report user DTO per core user, keyed by the DTO's Id; it carries the time zone
            // used for grouping below and the FirstEntry checked later to detect users with a
            // device.
            var reportUserDtos = coreUsers.Select(u =>
                {
                    IUserLogonView userLogonView;
                    logonViews.TryGetValue(u.UserId, out userLogonView);

                    DateTime? summaryLock;
                    summaryLocks.TryGetValue(u.UserId, out summaryLock);

                    IMergedSalaryExport mergedSalaryExport;
                    salaryExport.UserSalaryExports.TryGetValue(u.UserId, out mergedSalaryExport);

                    return ReportServiceFactory.CreateReportUserDto(u, coveredUsers.Any(c => c.UserId == u.UserId),
                        userGroups.Contains(u.UserId) ? userGroups[u.UserId] : null,
                        salaryExport.GlobalSalaryExports, mergedSalaryExport,
                        userLogonView, summaryLock);
                })
                .ToDictionary(u => u.Id);

            // fullTimeEntries collects, across all time zones, the entry covering each user's
            // local current time; emptyDailySummaries collects today's daily summary per user.
            var fullTimeEntries = new List<ITimeEntry>();
            var emptyDailySummaries = new Dictionary<Guid, ReportDailySummaryDto>();
            // Work is split by time zone because "now" and "today" differ per zone: each group
            // gets its own local current time and date.
            foreach (var usersInSameTimeZone in reportUserDtos.GroupBy(u => u.Value.TimeZone))
            {
                // Current UTC-side time converted into the group's time zone and rounded through
                // TimeHelper.Round; its Date is the local day used for the summaries.
                var currentUserTime = TimeHelper.Round(TimeHelper.ConvertToTargetTimeZone(TimeHelper.Now(), UserStub.GetTimeZoneInfo(usersInSameTimeZone.Key)), 1);
                // Keeps the core users whose Id equals one of this group's DTO keys.
                var coreUsersInThisTimeZone = coreUsers.Join(usersInSameTimeZone, cu => cu.Id, btz => btz.Key, (cu, btz) => cu).ToList();

                // Narrows the logon views to users of this time zone by matching the view key to
                // the core user's UserId.
                var logonViewsInThisTimeZone = logonViews.Join(coreUsersInThisTimeZone, lv => lv.Key, cu => cu.UserId, (lv, cu) => lv).ToDictionary(k => k.Key, v => v.Value);

                // Keeps only those report DTOs of this zone whose key also appears among the
                // zone's logon views, so summaries are computed only for users who have a logon
                // view.
                var reportUserDtosInThisTimeZone = logonViewsInThisTimeZone.Join(usersInSameTimeZone, cu => cu.Key, ut => ut.Key, (cu, ut) => ut).ToDictionary(us => us.Key, vs => vs.Value);
                // Zones without any logon view are skipped, leaving their users without a daily
                // summary and without a current entry.
                if (logonViewsInThisTimeZone.Any())
                {
                    // Requests summaries for a single day (start and end both the local date).
                    foreach (var dailySummaryDto in GetDailySummaries(currentUserTime.Date, currentUserTime.Date, logonViewsInThisTimeZone, connection, reportUserDtosInThisTimeZone))
                    {
                        // Dictionary.Add throws on a repeated user id, so each user must produce
                        // at most one summary across all time zone groups.
                        emptyDailySummaries.Add(dailySummaryDto.UserId, dailySummaryDto);
                    }

                    // Asks for the working-time entry that spans the local current moment;
                    // overnight merging is off so the entry keeps its own, narrower limits.
                    var entriesForIdleTime = TimeEntryServiceBl.SearchTimeEntries(connection,
                        new TimeEntryFilterStub
                            {
                                FilteredUsers = coreUsersInThisTimeZone.CloneCollection<UserStub, IUser>().ToArray(),
                                FilterUsers = true,
                                EntryAtTime = currentUserTime,
                                EnhanceWithAuditTrail = false,
                                FilterCustomers = false,
                                FilterProjects = false,
                                FilterTasks = false,
                                MergeOvernightEntries = false, // To ignore narrow time limits
                                ShowBreaks = false,
                                ShowMissingdays = false,
                                ShowPublicHolidays = false,
                                ShowWeekdays = false,
                                ShowWeekends = false,
                                ShowWorkingTime = true
                            });

                    // These entries also feed the additional DTO lookup below, so projects, tasks
                    // and customers of the current entry are resolvable.
                    fullTimeEntries.AddRange(entriesForIdleTime);
                }
            }

            // Looks two months ahead from today; this range is what the absence look-ahead below
            // can see, so an absence ending later is cut at the last workday found inside it.
            var timeEntrySearchDto = new TimeEntrySearchDto
            {
                LogonTime = today, LogoffTime = today.AddMonths(2),
                FilteredUsers = userIds,
                ShowBreaks = false,
                ShowMissingdays = false,
                ShowWeekdays = false,
                ShowWorkingTime = true,
                ShowPublicHolidays = true, //Changed, because breaks might be fragmented by bankholidays
                ShowWeekends = true, //Changed, because breaks might be fragmented by weekends
                MergeOvernightEntries = internals.OvernightEntries == OvernightEntries.Merge
            };

            // Besides the per-user current and next entry, this list supplies the last date for
            // the work day models and the entries searched for absence runs and breaks.
            var timeEntryComplete = TimeEntryServiceBl.SearchTimeEntries(connection, TimeEntryFilterMapping.ToTimeEntryFilter(timeEntrySearchDto, Guid.Empty));

            var activeTimeEntryFilter = new ActiveTimeEntryFilterStub
            {
                FilteredUsers = coreUsers.CloneCollection<UserStub, IUser>().ToArray(),
                FilterUsers = true
            };

            // Currently running (logged) entries for all core users.
            var activeEntries = TimeEntryLoggingServiceBl.SearchActiveTimeEntries(connection, activeTimeEntryFilter);
            // Active and current entries together determine which workdays, customers, projects,
            // tasks and salary exports are loaded in the next call.
            var allDays = activeEntries.Cast<ITimeEntryBase>().Concat(fullTimeEntries).ToList();

            Dictionary<Tuple<Guid, DateTime>, ReportWorkdayDto> workdays;
            Dictionary<Guid, ReportCustomerDto> customers;
            Dictionary<Guid, ReportProjectDto> projects;
            Dictionary<Guid, ReportTaskDto> tasks;
            Dictionary<Guid, IMergedSalaryExport> salaryExports;
            // Fills the lookup dictionaries used per user below; a miss in any of these except
            // tasks makes the user skip its row.
            GetAdditionalTimeEntryDtos(connection, allDays, userIds, out workdays, out customers, out projects, out tasks, out salaryExports);

            // Bank holidays per user for today and tomorrow only.
            var bankholidays = userIds.ToDictionary(userId => userId, userId => HolidayServiceBl.GetBankHolidays(connection, userId, today, today.AddDays(1)));

            // Read once; only used to choose between HomeOffice and NotSet when a user has to work
            // but has recorded no work time.
            var devicesAreInSync = ReportingServiceBl.DevicesAreInSync(connection);

            // Declared outside the loop and reassigned for every user before use.
            DateTime? logon = null;
            DateTime? logoff = null;

            // Each pass either adds exactly one row via a continue-free path or skips the user
            // with continue after logging.
            foreach (var user in coreUsers)
            {
                IActiveTimeEntry activeTimeEntry = null;
                DateTime? endOfAbsence = null;
                // All of this user's entries from today onward; index 0 is treated as the current
                // entry and index 1 as the next one.
                var userEntries = timeEntryComplete.Where(e => e.UserId == user.UserId).ToList();

                // No entry, or a virtual logoff as the current entry, means there is no known end
                // of the current entry.
                if (userEntries.Count < 1 || userEntries[0].Usage == TimeEntryType.VirtualLogoff)
                {
                    logoff = null;
                }
                else
                {
                    logoff = userEntries[0].LogoffTime;
                }


                // Fewer than two entries, or a virtual logoff as the next entry, leaves the next
                // logon unknown.
                if (userEntries.Count < 2 || userEntries[1].Usage == TimeEntryType.VirtualLogoff)
                {
                    logon = null;
                }
                else
                {
                    logon = userEntries[1].LogonTime;
                }


                // Coverage is decided by the user's Id against the covered users' Ids.
                var isUserInCoverage = coveredUserIds.Contains(user.Id);
                //Attendance
                var attendance = new AttendanceStub
                {
                    IsUserInCoverage = isUserInCoverage,
                    AttendanceState = AttendanceState.Absent,
                    Date = today,
                    UserId = user.Id,
                    SaveAsName = user.SaveAsName,
                    LogonOfNextEntry = logon, //Remark: determines also if user is overnight
                    LogoffOfCurrentEntry = logoff
                };

                // Work day models from today up to the logon date of the last entry in the whole
                // two-month result; they are only read in the absence look-ahead.
                var workDayModels = WorkModelServiceBl.GetWorkDayModels(connection, user.UserId, DateTime.Now.Date, timeEntryComplete.Last().LogonDate.Date);
                ReportUserDto reportUserDto;

                // Every core user should have a DTO, since the dictionary was built from
                // coreUsers; a miss is logged and the user is skipped.
                if (!reportUserDtos.TryGetValue(user.Id, out reportUserDto))
                {
                    TechLogService.LogInformation(GetType(), $"GetUserAttendance: User with {user.Id} not found.");
                    continue;
                }

                // Only the first active entry of the user is used.
                activeTimeEntry = activeEntries.FirstOrDefault(t => t.UserId == user.Id);
                var timeEntryToday = fullTimeEntries.FirstOrDefault(t => t.UserId == user.Id);

                // An active entry whose current work time exceeds the single-entry limit is
                // ignored, as if nothing were running.
                if (activeTimeEntry != null &&activeTimeEntry.CurrentWorktime100 > MAX_DURATION_OF_SINGLE_ENTRY)
                {
                    activeTimeEntry = null;
                }

                // A locked entry expires once its lock time plus the remaining allowed hours has
                // passed; e.g. with a limit of 10 and a Duration100 of 4 it expires 6 hours after
                // the lock. Math.Max keeps the offset at zero for entries already over the limit,
                // so they expire at the lock time.
                if (activeTimeEntry != null && (activeTimeEntry.LockTime != DateTime.MinValue) &&
                    (activeTimeEntry.LockTime.AddHours(Math.Max(0, MAX_DURATION_OF_SINGLE_ENTRY - activeTimeEntry.Duration100))) < TimeHelper.Now())
                {
                    activeTimeEntry = null;
                }


                // A DTO with a FirstEntry marks a user who has logged anything before.
                var firstEntryExists = reportUserDtos.Any(id => id.Key == user.Id && id.Value.FirstEntry != null);

                // Covered users with nothing running and no first entry get a NoDevice row with
                // empty entry and summary DTOs.
                if (activeTimeEntry == null && !firstEntryExists && isUserInCoverage)
                {
                    attendance.AttendanceState = AttendanceState.NoDevice;
                    attendances.Add(ReportServiceFactory.CreateReportAttendanceDto(attendance, reportUserDto, new ReportActiveTimeEntryDto(), new ReportDailySummaryDto()));
                    continue;
                }

                ReportProjectDto project = null;

                // A lookup is attempted only for a non-empty project id; an unknown project skips
                // the user.
                if (activeTimeEntry != null && (activeTimeEntry.ProjectId != Guid.Empty) && !projects.TryGetValue(activeTimeEntry.ProjectId, out project))
                {
                    TechLogService.LogError(GetType(), $"GetUserAttendance: project with {activeTimeEntry?.ProjectId} not found.");
                    continue;
                }

                // Runs after the active-entry lookup, so when this lookup is attempted and
                // succeeds its project replaces the one found for the active entry.
                if ((timeEntryToday != null) && (timeEntryToday.ProjectId != Guid.Empty) && !projects.TryGetValue(timeEntryToday.ProjectId, out project))
                {
                    TechLogService.LogError(GetType(), $"GetUserAttendance: project with {timeEntryToday?.ProjectId} not found.");
                    continue;
                }

                ReportTaskDto task = null;

                // Unlike projects, a task missing from the preloaded map is loaded directly; only
                // if that also fails is the user skipped, otherwise a warning is logged and the
                // loaded task is used.
                if (activeTimeEntry != null && (activeTimeEntry.TaskId != Guid.Empty) && !tasks.TryGetValue(activeTimeEntry.TaskId, out task))
                {
                    task = ReportServiceFactory.CreateReportTaskDto(ProjectServiceBl.LoadTask(connection, activeTimeEntry.TaskId));
                    if (task == null)
                    {
                        TechLogService.LogError(GetType(), $"GetUserAttendance: active task with {activeTimeEntry?.TaskId} not found.");
                        continue;
                    }
                    else
                    {
                        TechLogService.LogWarning(GetType(), $"GetUserAttendance: active task with {activeTimeEntry?.TaskId} not found.");
                    }
                }

                // Same fallback for the current entry's task; when attempted, its result
                // overwrites the active entry's task.
                if (timeEntryToday != null && (timeEntryToday.TaskId != Guid.Empty) && !tasks.TryGetValue(timeEntryToday.TaskId, out task))
                {
                    task = ReportServiceFactory.CreateReportTaskDto(ProjectServiceBl.LoadTask(connection, timeEntryToday.TaskId));
                    if (task == null)
                    {
                        TechLogService.LogError(GetType(), $"GetUserAttendance: surrounding task with {timeEntryToday?.TaskId} not found.");
                        continue;
                    }
                    else
                    {
                        TechLogService.LogWarning(GetType(), $"GetUserAttendance: surrounding task with {timeEntryToday?.TaskId} not found.");
                    }
                    
                }

                ReportCustomerDto customer = null;

                // Customers follow the project rule: no fallback load, an unknown non-empty
                // customer id skips the user.
                if (activeTimeEntry != null && (activeTimeEntry.CustomerId != Guid.Empty) && !customers.TryGetValue(activeTimeEntry.CustomerId, out customer))
                {
                    TechLogService.LogError(GetType(), $"GetUserAttendance: customer with {activeTimeEntry?.CustomerId} not found.");
                    continue;
                }

                if (timeEntryToday != null && (timeEntryToday.CustomerId != Guid.Empty) && !customers.TryGetValue(timeEntryToday.CustomerId, out customer))
                {
                    TechLogService.LogError(GetType(), $"GetUserAttendance: customer with {timeEntryToday?.CustomerId} not found.");
                    continue;
                }

                ReportWorkdayDto workday = null;

                // Workdays are keyed by user id and logon date of the entry; a missing workday for
                // either entry skips the user.
                if (activeTimeEntry != null && (activeTimeEntry.UserId != Guid.Empty) && !workdays.TryGetValue(new Tuple<Guid, DateTime>(activeTimeEntry.UserId, activeTimeEntry.LogonDate), out workday))
                {
                    TechLogService.LogError(GetType(), $"GetUserAttendance: workday with {activeTimeEntry?.UserId} / {activeTimeEntry?.LogonDate} not found.");
                    continue;

                }

                if (timeEntryToday != null && (timeEntryToday.UserId != Guid.Empty) && !workdays.TryGetValue(new Tuple<Guid, DateTime>(timeEntryToday.UserId, timeEntryToday.LogonDate), out workday))
                {
                    TechLogService.LogError(GetType(), $"GetUserAttendance: workday with {timeEntryToday?.UserId} / {timeEntryToday?.LogonDate} not found.");
                    continue;
                }

                IMergedSalaryExport mergedSalaryExport;

                // Every user shown must have a merged salary export in the map filled by
                // GetAdditionalTimeEntryDtos.
                if (!salaryExports.TryGetValue(user.Id, out mergedSalaryExport))
                {
                    TechLogService.LogError(GetType(), $"GetUserAttendance: internals with {user.Id} not found.");
                    continue;
                }

                ITimeEntry todaysBankholidays = null;
                ITimeEntry tomorrowsBankholidays = null;

                // Picks the first holiday entry dated today and the first dated tomorrow; both
                // stay null when the user has none.
                if (bankholidays.TryGetValue(user.Id, out var bankholidaysOfThisUser))
                {
                    todaysBankholidays = bankholidaysOfThisUser.FirstOrDefault(h => h.LogonDate == today);
                    var tomorrow = today.AddDays(1);
                    tomorrowsBankholidays = bankholidaysOfThisUser.FirstOrDefault(h => h.LogonDate == tomorrow);
                }

                ReportDailySummaryDto dailySummary;

                // Missing summaries stay null here; the next two checks decide between skipping
                // and using an empty summary.
                emptyDailySummaries.TryGetValue(user.Id, out dailySummary);

                // A user who has logged before is expected to have a summary; without one the user
                // is skipped.
                if ((dailySummary == null) && firstEntryExists)
                {
                    TechLogService.LogInformation(GetType(), $"GetUserAttendance: daily summary for {user.Id} not found.");
                    continue;
                }

                // Users who never logged get a blank summary so the state logic below can run on
                // default values.
                if (dailySummary == null && !firstEntryExists)
                {
                    dailySummary = new ReportDailySummaryDto();
                }

                //BreakTime
                //This does not pay attention to settings, Only needed to have a calculated value if summary is not complete
                if (activeTimeEntry != null)
                {
                    // Earlier, non-virtual entries of the same user that started on the same
                    // calendar day as the running entry.
                    var previousEntries = timeEntryComplete.Where(e =>
                            {
                                if (e.UserId == activeTimeEntry.UserId)
                                {
                                    if (e.LogonTime.Date == activeTimeEntry.LogonTime.Date && e.LogonTime < activeTimeEntry.LogonTime)
                                    {
                                        return !e.IsVirtual;
                                    }
                                }

                                return false;
                            }).ToList();

                    // MoreLinq's Maxima returns all entries sharing the latest logoff time; the
                    // first of them is taken.
                    ITimeEntry previousEntry = (previousEntries.Count > 0) ? previousEntries.Maxima(e => e.LogoffTime).FirstOrDefault() : null;

                    if (previousEntry != null)
                    {
                        // An overlapping previous entry, or one without a logoff
                        // (DateTime.MinValue), yields no gap and is discarded.
                        if ((previousEntry.LogoffTime >= activeTimeEntry.LogonTime) || (previousEntry.LogoffTime == DateTime.MinValue))
                        {
                            previousEntry = null;
                        }
                    }

                    if (previousEntry != null)
                    {
                        // The gap between the previous logoff and the running entry's logon is
                        // added to the break time, so a break already in progress before the
                        // summary is updated still counts.
                        dailySummary.DailyBreaktime += activeTimeEntry.LogonTime100 - previousEntry.LogoffTime100;
                    }
                }

                // Prefers the running entry; falls back to the entry spanning the current time;
                // null when neither exists.
                var activeTimeEntryDto = activeTimeEntry != null
                    ? ReportServiceFactory.CreateReportActiveTimeEntryDto(activeTimeEntry, reportUserDto, project, task, customer, workday, todaysBankholidays, mergedSalaryExport, tomorrowsBankholidays, new List<ITimeEntryBase>())
                    : timeEntryToday != null
                        ? ReportServiceFactory.CreateReportActiveTimeEntryDto(timeEntryToday, reportUserDto, project, task, customer, workday, todaysBankholidays, mergedSalaryExport, tomorrowsBankholidays, new List<ITimeEntryBase>())
                        : null;

                // Last logoff comes from the summary, last logon only from a running entry.
                attendance.LastLogOff = dailySummary.LogoffTime;

                if (activeTimeEntry != null)
                {
                    attendance.LastLogOn = activeTimeEntry.LogonTime;
                }

                // When the summary has no logon yet, the running entry's logon fills both the cut
                // and uncut logon times.
                if (!dailySummary.LogonTime.HasValue && activeTimeEntry != null)
                {
                    dailySummary.LogonTime = activeTimeEntry.LogonTime;
                }

                if (!dailySummary.LogonTimeUncut.HasValue && activeTimeEntry != null)
                {
                    dailySummary.LogonTimeUncut = activeTimeEntry.LogonTime;
                }

                // The logging state is derived from the running entry; with no running entry the
                // NotSet branch below does the full calculation.
                var state = TimeEntryHelper.GetTimeEntryLoggingState(activeTimeEntry);

                switch (state)
                {
                    // Logged on splits into Mobile or Working by the summary's daily usage.
                    case TimeEntryLoggingState.LoggedOn:

                        //This state is only used by user logon data; daily summary is more accurate (but bound to local logging interval)
                        attendance.AttendanceState = dailySummary.DailyUsage == TimeEntryType.Mobile
                                                          ? AttendanceState.Mobile
                                                         : AttendanceState.Working;

                        break;
                    case TimeEntryLoggingState.LoggedMobile:

                        attendance.AttendanceState = AttendanceState.Mobile;
                        break;
                    case TimeEntryLoggingState.Onbreak:

                        attendance.AttendanceState = AttendanceState.OnBreak;

                        break;
                    case TimeEntryLoggingState.NotSet:
                        {
                            // Recomputed in the summary's own time zone, which can differ from the
                            // group time computed above.
                            var currentUserTime = TimeHelper.Round(TimeHelper.ConvertToTargetTimeZone(TimeHelper.Now(), UserStub.GetTimeZoneInfo(dailySummary.TimeZone)), 1);

                            // After the workday only when finishing is not manual booking, the end
                            // of work has passed, the summary's logoff has passed and overtime is
                            // not negative.
                            if ((!attendanceSettings.FinishWorkByManuallyBooking) && (currentUserTime >= dailySummary.EndOfWork) && ((dailySummary.LogoffTime != null) && (currentUserTime > dailySummary.LogoffTime) && (dailySummary.DailyOvertime >= 0)))
                            {
                                attendance.AttendanceState = AttendanceState.AfterWorkday;
                                break;
                            }

                            // Before the first logon of today the user counts as absent.
                            if ((dailySummary.LogonTime != null) && (currentUserTime < dailySummary.LogonTime))
                            {
                                attendance.AttendanceState = AttendanceState.Absent;
                                break;
                            }
       
                            // Inside the working window: either an entry spans now, or now lies
                            // between summary logon and logoff while the current entry's logoff is
                            // unknown or still ahead.
                            if (timeEntryToday != null || ((dailySummary.LogonTime != null) && (currentUserTime >= dailySummary.LogonTime) && (dailySummary.LogoffTime != null) && (currentUserTime < dailySummary.LogoffTime) && (logoff == null || logoff > currentUserTime)))
                            {
                                attendance.SpecialInformation = dailySummary.Description;

                                // The type check also rejects a null DTO, so these branches apply
                                // only when an entry DTO was built.
                                if (activeTimeEntryDto is ReportActiveTimeEntryDto && activeTimeEntryDto.IsAbsence)
                                {
                                    attendance.AttendanceState = AttendanceState.Absent;
                                    break; 
                                }

                                // Leave, taken overtime, both sickness kinds, special leave and
                                // on-call mark the user as inside an absence period.
                                if (activeTimeEntryDto is ReportActiveTimeEntryDto && (activeTimeEntryDto.IsLeave || activeTimeEntryDto.IsTakeOvertime || activeTimeEntryDto.IsSickness || activeTimeEntryDto.IsSicknessNotPaid || activeTimeEntryDto.IsSpecialLeave || activeTimeEntryDto.IsOnCallService))
                                {
                                    attendance.AttendanceState = AttendanceState.DuringAbsence;
                                    break;
                                }

                                // Otherwise the user counts as working, or mobile for mobile
                                // usage.
                                attendance.AttendanceState = dailySummary.DailyUsage == TimeEntryType.Mobile ? AttendanceState.Mobile : AttendanceState.Working;

                                break; 
                               
                            } 
                           
                            //Standard question
                            var attendanceState = dailySummary.DailyWorktime > 0
                                                                 ? AttendanceState.OnBreak
                                                                 : ((dailySummary.DailyUsage == TimeEntryType.Normal) || (dailySummary.DailyUsage == TimeEntryType.Mobile))
                                                                       ? AttendanceState.HomeOffice
                                                                       : AttendanceState.Absent;


                            // Trace: worked time above zero gives OnBreak; zero worked time with
                            // Normal or Mobile usage gives HomeOffice; anything else gives Absent.
                            attendance.AttendanceState = attendanceState;


                            // The absence refinement runs when the day's usage is neither Normal
                            // nor Mobile, or when any leave, special leave, sickness or taken
                            // overtime amount is non-zero.
                            if (!((dailySummary.DailyUsage == TimeEntryType.Normal) || (dailySummary.DailyUsage == TimeEntryType.Mobile)) || ((dailySummary.DailyLeave + dailySummary.DailySpecialLeave + dailySummary.DailySick + dailySummary.DailyTakenOvertime) != 0))
                            {
                                // Each inner array is one absence kind; both sickness types share
                                // a group so a run mixing them counts as one absence.
                                TimeEntryType[][] typesOfAbsence =
                                    {
                                        new[] {TimeEntryType.Leave},
                                        new[] {TimeEntryType.TakeOvertime},
                                        new[] {TimeEntryType.Sick, TimeEntryType.SicknessNotPaid},
                                        new[] {TimeEntryType.SpecialLeave},
                                        new[] {TimeEntryType.OnCall}

                                    };

                                // A user who has to work, has estimated work time but no worked
                                // time after the start of core time (or of work, when no core time
                                // is set) is shown as HomeOffice when devices are in sync,
                                // otherwise NotSet.
                                attendance.AttendanceState = ((dailySummary.HasToWork) && (dailySummary.DailyEstimatedWorktime > 0) && (dailySummary.DailyWorktime == 0) && (currentUserTime >= (dailySummary.BeginOfCoreTime ?? dailySummary.BeginOfWork))) ? (devicesAreInSync ? AttendanceState.HomeOffice : AttendanceState.NotSet) : attendance.AttendanceState;

                                // Groups are checked in order and the loop stops at the first
                                // group that matches the end-of-absence day, so an earlier group
                                // wins.
                                foreach (var absence in typesOfAbsence)
                                {
                                    // Dates from the local current day onward whose entry is of
                                    // this absence kind or virtual, in ascending order; virtual
                                    // days are kept so weekends and holidays do not break the run.
                                    var endOfAbsenceList = timeEntryComplete.Where(e => e.UserId == user.UserId && e.LogonTime.Date >= currentUserTime.Date && (absence.Contains(e.Usage) || e.Usage == TimeEntryType.VirtualLogoff || e.Usage == TimeEntryType.VirtualLogon)).Select(e => e.LogonTime.Date).OrderBy(e => e).ToList();
                                    var lookAheadSequence = endOfAbsenceList.ToList();
                                    var firstDateOfAbsence = lookAheadSequence.FirstOrDefault();
                                    // Only an absence run that starts today is considered.
                                    if (firstDateOfAbsence == today)
                                    {
                                        // Dates of the work day models on which the user has to
                                        // work.
                                        var listOfWorkDays = workDayModels.Where(wd => wd.Value.HasToWork).Select(wd => wd.Key).ToList();
                                        // The first working day not covered by the run; DateTime's
                                        // default is returned when every working day is covered.
                                        var firstAfterWorkDay = listOfWorkDays.FirstOrDefault(wd => ! lookAheadSequence.Contains(wd));
                                        var firstAfterWorkDayIndex = listOfWorkDays.IndexOf(firstAfterWorkDay);
                                        // Every working day is covered (index -1), so the run
                                        // reaches at least the last working day in range.
                                        if (firstAfterWorkDayIndex == -1)
                                        {
                                            endOfAbsence = RemoveWeekendTrailEndOfAbsence(listOfWorkDays.Last(), timeEntryComplete, user, lookAheadSequence);

                                        }
                                        // The run ends at the working day just before the first
                                        // uncovered one; at index 0 nothing is set, since today
                                        // itself is not covered.
                                        if (firstAfterWorkDayIndex > 0)
                                        {
                                            endOfAbsence = RemoveWeekendTrailEndOfAbsence(listOfWorkDays[firstAfterWorkDayIndex-1], timeEntryComplete, user, lookAheadSequence);
                                        }
                                    }

                                    // endOfAbsence is per user, so a value found for an earlier
                                    // group is still seen by later groups.
                                    if (endOfAbsence != null)
                                    {
                                         
                                        // First throws if the user has no entry on that date; the
                                        // state is set only when that day's usage belongs to the
                                        // current group.
                                        if (absence.Contains(timeEntryComplete.First(t => t.UserId == user.UserId && t.LogonDate == endOfAbsence).Usage))
                                        {
                                            attendance.AttendanceState = AttendanceState.DuringAbsence;
                                            // The group's first type selects the resource text,
                                            // which is followed by the end date in short date
                                            // format.
                                            switch (absence.First())
                                            {
                                                case TimeEntryType.VirtualLogon:
                                                case TimeEntryType.VirtualLogoff:
                                                case TimeEntryType.OnBreak:
                                                case TimeEntryType.VirtualOnBreak:
                                                    break;
                                                case TimeEntryType.TakeOvertime:
                                                    attendance.SpecialInformation = TellaLin.Core.Services.Resources.ReportingResource.TakeOvertimeThrough + " " + endOfAbsence.Value.ToShortDateString();
                                                    break;
                                                case TimeEntryType.Leave:
                                                    attendance.SpecialInformation = TellaLin.Core.Services.Resources.ReportingResource.LeaveThrough + " " + endOfAbsence.Value.ToShortDateString();
                                                    break;
                                                case TimeEntryType.Sick:
                                                case TimeEntryType.SicknessNotPaid:
                                                    attendance.SpecialInformation = TellaLin.Core.Services.Resources.ReportingResource.SickThrough + " " + endOfAbsence.Value.ToShortDateString();
                                                    break;
                                                case TimeEntryType.SpecialLeave:
                                                    attendance.SpecialInformation = TellaLin.Core.Services.Resources.ReportingResource.IdleTimeThrough + " " + endOfAbsence.Value.ToShortDateString();
                                                    break;
                                                case TimeEntryType.OnCall:
                                                    attendance.SpecialInformation = TellaLin.Core.Services.Resources.ReportingResource.OnCallServiceThrough + " " + endOfAbsence.Value.ToShortDateString();
                                                    break;
                                            }

                                            // Leaves the group loop once a matching absence has
                                            // been reported.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        break;
                }

                // Attendances without active userlogon should have no dates on information page
                if (!isUserInCoverage)
                {
                    attendance.LastLogOn = attendance.LastLogOff = null;
                    attendance.SpecialInformation = null;

                    switch (attendance.AttendanceState)
                    {
                        //No change
                        case AttendanceState.NotSet:
                        // Working, Mobile and NotSet stay as they are.
                        case AttendanceState.Working:
                        case AttendanceState.Mobile:
                            break;
                        case AttendanceState.OnBreak:
                        case AttendanceState.AfterWorkday:
                        case AttendanceState.Absent:
                        case AttendanceState.HomeOffice:
                        case AttendanceState.NoDevice:
                            // Break, after-work, home office and no-device states are all shown as
                            // plain Absent.
                            attendance.AttendanceState = AttendanceState.Absent;
                            break;
                        case AttendanceState.DuringAbsence:
                            // Without a computed end, today is used as the end date in the text.
                            endOfAbsence = endOfAbsence ?? TimeHelper.Today;
                            attendance.SpecialInformation = TellaLin.Core.Services.Resources.ReportingResource.AbsentThrough + " " + endOfAbsence.Value.ToShortDateString();
                            break;
                        default:
                            // Guards against any AttendanceState value not listed above.
                            throw new ArgumentOutOfRangeException();
                    }
                }

                // Only covered users carry the active entry DTO and daily summary; others get
                // nulls for both.
                attendances.Add(ReportServiceFactory.CreateReportAttendanceDto(attendance, reportUserDto, isUserInCoverage ? activeTimeEntryDto : null, isUserInCoverage ? dailySummary : null));

            }

            return attendances;

            // Moves a computed end date back over trailing virtual days in sequence. Trace with
            // sequence [Mon, Tue, Wed] and workDay Wed having a virtual entry: index drops to Tue;
            // if Tue holds a leave entry, Tue is returned.
            DateTime? RemoveWeekendTrailEndOfAbsence(DateTime? workDay, IReadOnlyCollection<ITimeEntry> timeEntries, ICoreUser coreUser, IList<DateTime> sequence)
            {
                // A missing start date has nothing to trim.
                if (!workDay.HasValue)
                {
                    return null;
                }

                // Position of the start date in the sorted run; -1 if absent, in which case the
                // first step back ends the loop.
                var index = sequence.IndexOf(workDay.Value);
                bool stepBack;
                do
                {
                    stepBack = false;
                    var candidate = workDay;
                    // Usage of the first entry of this user dated on the candidate day, or null
                    // when there is none.
                    var usage = timeEntries.FirstOrDefault(t => t.UserId == coreUser.UserId && t.LogonDate == candidate)?.Usage;

                    if (usage == TimeEntryType.VirtualLogoff || usage == TimeEntryType.VirtualLogon)
                    {
                        // Stepping before the first element ends the loop and returns the current,
                        // virtual day unchanged.
                        index--;
                        if (index < 0)
                        {
                            continue;
                        }

                        workDay = sequence[index];
                        // A default date in the sequence means no usable day, so null is returned.
                        if (workDay == DateTime.MinValue)
                        {
                            workDay = null;
                            continue;
                        }

                        // Repeats the check on the earlier day, so consecutive virtual days are
                        // skipped one by one.
                        stepBack = true;
                        continue;
                    }

                    // A day with no entry at all yields null; a day with a non-virtual entry is
                    // returned as the end.
                    if (!usage.HasValue)
                    {
                        workDay = null;
                    }
                } while (stepBack);

                // Either a day holding a real entry, a virtual day at the run's start, or null.
                return workDay;
            }
        }
    }
}
