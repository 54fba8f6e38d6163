/*
 * Converts overtime into leave or the reverse for a set of users by writing one system-project
 * time entry per user on a chosen day, and deletes such entries again while correcting each user's
 * yearly summary. Both public operations check the same permission, narrow the user list by
 * coverage, and load every conversion entry for that day in a single search. They then handle each
 * user inside a separate safe call, so one user's exception does not stop the others, and they
 * keep the first fault. A small extension helper turns a filter's single project and task ids into
 * explicit filter lists before saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Threading;

using System.ServiceModel;

using PrilaVia.Utils;

using TellaLin.Dao.AuditTrail;
using TellaLin.Dao.Projects;
using TellaLin.Dao.Security;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Interfaces.UserService;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Services.Resources;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Enums;
using TellaLin.Enums.Projects;
using TellaLin.Enums.TimeEntries;
using TellaLin.Interfaces.TimeEntryService;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TimeEntryFilterStub = TellaLin.Dao.TimeEntries.TimeEntryFilterStub;

namespace TellaLin.Core.Services
{
    /// <summary>
    /// Service implementation for time tracking relevant functionalities.
    /// Create and edit time entries.
    /// Load project time data for a user.
    /// </summary>
    public partial class TimeEntryServiceImpl : BaseServiceImpl, TimeEntryService.ITimeEntryService
    {
        /// <summary>
        /// Converts overtime into leave or vice-versa.
        /// </summary>
        /// <param name="fault">A TpFault in case of an exception.</param>
        public void ConvertOvertimeAndLeave(out TpFault fault, TpAuthentication authentication,
            List<Guid> userIds, ConvertOvertimeAndLeaveDto overtimeAndLeaveDto)
        {
            // Evaluate yields the connection and sets fault when the caller lacks the
            // "convertOvertimeAndLeave@manage" right; the delete operation checks the same right.
            var connection = Authentication.Evaluate(authentication, out fault, "convertOvertimeAndLeave@manage");
            if (fault != null)
                return;

            // A null or empty user list, or an unset date, ends the call with no fault, because
            // fault is still null from the successful evaluation.
            if (userIds.IsNullOrEmpty() || overtimeAndLeaveDto.Date == DateTime.MinValue)
                return;

            // The ids are reassigned, so the search, the work models and the loop below only see
            // users the caller's coverage allows.
            userIds = Authentication.ApplyCoverage(connection, out fault, userIds)
                .Select(u => u.Id)
                .ToList();

            // If coverage removes every user, the method returns without a fault and writes
            // nothing.
            if (fault != null || userIds.IsNullOrEmpty())
                return;

            //Recent entry that should either be overwritten per user or added at the selected date
            var selectedTask = overtimeAndLeaveDto.TimeEntryUsage == TimeEntryConvertOvertimeLeaveEnum.OvertimeToLeave
                                    ? new Tuple<TimeEntryType, Guid>(TimeEntryType.Conversion_Leave, SystemProjects.LEAVE_TO_OVERTIME_TASKID)
                                    : new Tuple<TimeEntryType, Guid>(TimeEntryType.Conversion_Schedule, SystemProjects.OVERTIME_TO_LEAVE_TASKID);
            // Both conversion tasks are filtered, so an entry in either direction on that day is
            // found and overwritten rather than a second entry being added beside it.
            var filter = new TimeEntryFilterStub
            {
                LogonTime = overtimeAndLeaveDto.Date.Date,
                ProjectId = SystemProjects.SYSTEMPROJECTID,
                FilterTasks = true,
                FilteredTasks = new TaskStub[] {
                    new TaskStub { Id = SystemProjects.OVERTIME_TO_LEAVE_TASKID },
                    new TaskStub { Id = SystemProjects.LEAVE_TO_OVERTIME_TASKID }
                },
                FilterUsers = true,
                FilteredUsers = userIds.Select(id => new UserStub { UserId = id }).ToArray()
            };
                
            // A single search for all users; each user's entry is picked from this list in memory
            // inside the loop.
            List<ITimeEntry> alreadyExistingEntries = TimeEntryServiceBl.SearchTimeEntries(connection, filter);

            // Work models at the selected day decide which users are skipped as short-time
            // workers.
            var workModels = WorkModelServiceBl.GetWorkModelsAtDate(connection, userIds, overtimeAndLeaveDto.Date.Date);

            // Collects the display names of skipped users for the combined fault set after the
            // loop.
            var shortTimeWorkUsers = new List<string>();
            foreach (Guid userId in userIds)
            {
                // The loaded user supplies both the identity set below and the name used in the
                // short-time message.
                var user = UserServiceBl.LoadUser(connection, userId);

                // change the identity to the employee so apiLogger can log the action
                var principal = Thread.CurrentPrincipal as TellaLinPrincipal;
                // Only a TellaLinPrincipal gets the new identity, and it is not restored here, so
                // it stays set to the last user processed.
                if (principal.IsNotNull())
                    principal.Identity = new TellaLinIdentity(user);

                // A user with no work model row, or with a null current model, is not treated as
                // short-time work and is converted.
                var currentWorkModel = workModels.FirstOrDefault(wm => wm.UserId == userId)?.CurrentWorkModel;
                if (currentWorkModel != null && currentWorkModel.IsShortTimeWork)
                {
                    // Skipped users get no entry, no audit region and no cache clearing.
                    shortTimeWorkUsers.Add(user.SaveAsName);
                    continue;
                }

                // When the principal and identity ids differ, the audit hint gets the "for user"
                // text appended.
                bool isDifferent = Authentication.PrincipalId != Authentication.IdentityId;
                // The audit records a Create at the selected date with the requested duration; the
                // title and hint are passed as lambdas and chosen by the conversion direction.
                using (var region = new AuditRegion(connection, authentication.Origin, AuditType.Create, overtimeAndLeaveDto.Date, () =>
                    overtimeAndLeaveDto.TimeEntryUsage == TimeEntryConvertOvertimeLeaveEnum.LeaveToOvertime ? AuditResource.TES_ConvertOTL : AuditResource.TES_ConvertLTO,
                    () => overtimeAndLeaveDto.TimeEntryUsage == TimeEntryConvertOvertimeLeaveEnum.LeaveToOvertime
                            ? AuditResource.TES_ConvertOTLHint + " " + (isDifferent ? AuditResource.ForUser : string.Empty)
                            : AuditResource.TES_ConvertLTOHint + " " + (isDifferent ? AuditResource.ForUser : string.Empty), Authentication.PrincipalId,
                            Authentication.IdentityId, overtimeAndLeaveDto.Duration, overtimeAndLeaveDto.DurationAsDay))
                {
                    // Each user's save runs in its own safe call, so one user's failure does not
                    // stop the others; the audit region's fault holds this user's outcome, and
                    // fault keeps the first failure among the users processed, unless short-time
                    // work replaces it at the end.
                    region.Fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(TimeEntryServiceImpl), exc), () =>
                    {
                        using (new ProfileRegion("ConvertOvertimeAndLeave"))
                        {
                            // Matching uses the date part only, so an entry made earlier the same
                            // day at another time is still found and updated.
                            var currentSystemEntry = alreadyExistingEntries.FirstOrDefault(entry => entry.UserId == userId && entry.LogonDate == overtimeAndLeaveDto.Date.Date);
                            if (currentSystemEntry == null)
                            {
                                // A new entry keeps the full selected date, including its time of
                                // day, as logon time and has no logoff time; only the duration
                                // fields carry the converted amount.
                                var systemEntry = new TimeEntryStub
                                {
                                    Id = Guid.NewGuid(),
                                    UserId = userId,
                                    LogonTime = overtimeAndLeaveDto.Date,
                                    LogoffTime = DateTime.MinValue,
                                    Description = overtimeAndLeaveDto.Description,
                                    Duration100 = overtimeAndLeaveDto.Duration,
                                    DurationAsDay = overtimeAndLeaveDto.DurationAsDay,
                                    ProjectId = SystemProjects.SYSTEMPROJECTID,
                                    TaskId = selectedTask.Item2,
                                    Usage = selectedTask.Item1
                                };
                                TellaLin.Enums.TimeEntries.TimeEntrySaveResult timeEntrySaveResult;
                                // The save result is not inspected; only an exception makes the
                                // safe call report a fault.
                                TimeEntryServiceBl.SaveTimeEntry(connection, systemEntry, true, out timeEntrySaveResult);
                            }
                            else
                            {
                                // The existing entry keeps its id and date; duration, task, usage
                                // and description are replaced from the request.
                                currentSystemEntry = UpdateSystemOvertimeAndLeaveEntry(currentSystemEntry, overtimeAndLeaveDto, selectedTask);
                                TellaLin.Enums.TimeEntries.TimeEntrySaveResult timeEntrySaveResult;
                                TimeEntryServiceBl.SaveTimeEntry(connection, currentSystemEntry, true, out timeEntrySaveResult);
                            }

                            // Clear YearlySummaryCache
                            SummaryServiceCacheBl.ClearYearlySummaryCacheData(connection, userId);
                        }
                    });
                    // Only the first fault is kept: if users A, B and C are processed and B and C
                    // both fail, the caller sees B's fault.
                    fault ??= region.Fault;
                }
            }

            // Set after the loop, so this message replaces any fault left by the users' saves.
            if (shortTimeWorkUsers.Any())
                fault = new TpFault(string.Format(TimeEntryServiceImplRes.ConvertOvertimeAndLeaveDuringShortTimeWorkException, string.Join(", ", shortTimeWorkUsers)));
        }

        /// <summary>
        /// Mutates the given entry in place and returns that same instance; it returns null if
        /// either the entry or the request is null.
        /// </summary>
        private ITimeEntry UpdateSystemOvertimeAndLeaveEntry(ITimeEntry existingSystemEntry, ConvertOvertimeAndLeaveDto overtimeAndLeaveDto, Tuple<TimeEntryType, Guid> selectedTask)
        {
            if (existingSystemEntry == null || overtimeAndLeaveDto == null)
                return null;

            existingSystemEntry.Duration100 = overtimeAndLeaveDto.Duration;
            existingSystemEntry.DurationAsDay = overtimeAndLeaveDto.DurationAsDay;
            existingSystemEntry.TaskId = selectedTask.Item2;
            existingSystemEntry.Description = overtimeAndLeaveDto.Description;
            existingSystemEntry.Usage = selectedTask.Item1;

            return existingSystemEntry;
        }

        /// <summary>
        /// Deletes the conversion entry per user for the given day after the same permission and
        /// coverage checks; there is no short-time check and no audit region.
        /// </summary>
        public void DeleteConvertOvertimeAndLeaveEntry(out TpFault fault, TpAuthentication authentication, List<Guid> userIds, DateTime date)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "convertOvertimeAndLeave@manage");
            if (fault != null)
                return;

            // A null or empty list, or an unset date, returns with no fault and deletes nothing.
            if (userIds.IsNullOrEmpty() || date == DateTime.MinValue)
                return;

            userIds = Authentication.ApplyCoverage(connection, out fault, userIds)
                .Select(u => u.Id)
                .ToList();

            if (fault != null || userIds.IsNullOrEmpty())
                return;

            // The filter is given the date as passed, while the per-user match below compares
            // against date.Date.
            var filter = new TimeEntryFilterStub
            {
                LogonTime = date,
                ProjectId = SystemProjects.SYSTEMPROJECTID,
                FilterTasks = true,
                FilteredTasks = new TaskStub[] {
                    new TaskStub { Id = SystemProjects.OVERTIME_TO_LEAVE_TASKID },
                    new TaskStub { Id = SystemProjects.LEAVE_TO_OVERTIME_TASKID }
                },
                FilterUsers = true,
                FilteredUsers = userIds.Select(id => new UserStub { UserId = id }).ToArray()
            };

            // One search for all covered users; users without a matching entry are passed over
            // silently.
            List<ITimeEntry> alreadyExistingEntries = TimeEntryServiceBl.SearchTimeEntries(connection, filter);

            foreach (Guid userId in userIds)
            {
                var user = UserServiceBl.LoadUser(connection, userId);

                // change the identity to the employee so apiLogger can log the action
                var principal = Thread.CurrentPrincipal as TellaLinPrincipal;
                if (principal.IsNotNull())
                    principal.Identity = new TellaLinIdentity(user);

                // Each user's deletion runs in its own safe call, so one failing user does not
                // stop the rest.
                var deleteFault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(TimeEntryServiceImpl), exc), () =>
                {
                    using (new ProfileRegion("DeleteConvertOvertimeAndLeaveEntry"))
                    {
                        var currentSystemEntry = alreadyExistingEntries.FirstOrDefault(entry => entry.UserId == userId && entry.LogonDate == date.Date);
                        if (currentSystemEntry != null)
                        {
                            // The summary is loaded for the month and year of the entry's own
                            // logon date.
                            var yearlySummary = SummaryServiceBl.LoadYearlySummary(connection, userId, currentSystemEntry.LogonDate.Month, currentSystemEntry.LogonDate.Year);
                            if (yearlySummary != null)
                            {
                                // Deleting reverses the entry's effect on converted leave: a
                                // Conversion_Schedule entry is subtracted and a Conversion_Leave
                                // entry added back, e.g. 5 converted days minus a 1.5-day schedule
                                // entry leaves 3.5.
                                if (currentSystemEntry.Usage == TimeEntryType.Conversion_Schedule)
                                {
                                    yearlySummary.ConvertedLeaveAsDays = yearlySummary.ConvertedLeaveAsDays - currentSystemEntry.DurationAsDay;
                                }
                                else if (currentSystemEntry.Usage == TimeEntryType.Conversion_Leave)
                                {
                                    yearlySummary.ConvertedLeaveAsDays = yearlySummary.ConvertedLeaveAsDays + currentSystemEntry.DurationAsDay;
                                }
                            }
                            // The summary is saved before the entry is deleted, both inside the
                            // same safe call.
                            SummaryServiceBl.SaveYearlySummaryOrUpdateUserDetails(connection, yearlySummary);

                            TimeEntryServiceBl.DeleteTimeEntry(connection, currentSystemEntry.Id);

                            // Clear YearlySummaryCache
                            SummaryServiceCacheBl.ClearYearlySummaryCacheData(connection, userId);
                        }
                    }
                });
                // As in the conversion, the first failing user's fault is the one returned.
                fault ??= deleteFault;
            }
        }
    }

    /// <summary>
    /// Prepares time entry filters for saving by turning single project and task ids into explicit
    /// filter lists.
    /// </summary>
    internal static class TimeEntryFilterUpdateHelper
    {
        /// <summary>
        /// Updates ITimeEntryFilter.Filter-Properties based on the fields Project and Task, resp. their settings
        /// Returns an ITimeEntryFilter object ready to be saved.
        /// <para>WARNING: Modifies input filter!</para>
        /// </summary>
        internal static ITimeEntryFilter AdjustFilterForSaving(this ITimeEntryFilter filter)
        {
            // Applies only when project filtering is off and a project id is set, so a list
            // already in use is never replaced; e.g. ProjectId X with FilterProjects false becomes
            // a one-item list [X] with filtering on.
            if (!filter.FilterProjects && filter.ProjectId != Guid.Empty)
            {
                filter.FilteredProjects = new List<IProject>() { new ProjectStub { Id = filter.ProjectId} };
                filter.FilterProjects = true;
            }

            // Tasks follow the same rule, independently of the project step.
            if (!filter.FilterTasks && filter.TaskId != Guid.Empty)
            {
                filter.FilteredTasks = new List<ITask>() { new TaskStub { Id = filter.TaskId } };
                filter.FilterTasks = true;
            }

            // Returns the same modified instance, so callers can chain the call or ignore the
            // return value.
            return filter;
        }
    }
}
