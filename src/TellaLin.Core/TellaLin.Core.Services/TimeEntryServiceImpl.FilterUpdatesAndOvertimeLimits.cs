/*
 * Saves time entry search filters and sets or deletes per-day overtime limit entries on the system
 * project. Each public method first evaluates the caller's authentication against a permission
 * string and returns at once if that yields a fault. The work then runs inside
 * ServiceHelper.ExecuteSafeCall, which logs exceptions through TechLogService and hands back the
 * fault to report. The filter methods map DTOs to filter objects and pass them to
 * TimeEntryFilterServiceBl. The overtime methods narrow the user list with ApplyCoverage and load
 * all matching limit entries of the day in one search. They then process each user in a separate
 * safe call, so one user's failure does not stop the rest.
 */
using PrilaVia.Utils;
using System.ServiceModel;
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Services.Resources;
using TellaLin.Core.Services.WorkModelService;
using TellaLin.Dao.AuditTrail;
using TellaLin.Dao.Projects;
using TellaLin.Dao.Security;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Enums.Projects;
using TellaLin.Enums.TimeEntries;
using TellaLin.Interfaces.TimeEntryService;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Core.Services
{
  public partial class TimeEntryServiceImpl : BaseServiceImpl, TimeEntryService.ITimeEntryService
  {
    #region [ UpdateTimeEntryFilter ]

    /// <summary>
    /// Saves one filter and returns it mapped back to a DTO. The result is null both when
    /// authentication fails and when the safe call fails; in either case fault carries the reason.
    /// </summary>
    public TimeEntryService.Dto.TimeEntrySearchDto UpdateTimeEntryFilter(out AuthenticationService.Dto.TpFault fault,
                                                                          AuthenticationService.Dto.TpAuthentication authentication,
                                                                          TimeEntryService.Dto.TimeEntrySearchDto filter)
    {
      var connection = this.Authentication.Evaluate(authentication, out fault, "timeEntryFilter@manage");

      if (fault != null)
      {
        return null;
      }

      TimeEntryService.Dto.TimeEntrySearchDto result = null;

      fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(TimeEntryServiceImpl), exc),
                                            () =>
                                            {
                                              using (new ProfileRegion("UpdateTimeEntryFilter"))
                                              {
                                                // The DTO is mapped with the connection's current
                                                // user id, and the filter returned by the business
                                                // layer is mapped back to give the result.
                                                var filterToUse = TimeEntryService.Mappings.TimeEntryFilterMapping.ToTimeEntryFilter(filter, connection.CurrentUserId);

                                                result = TimeEntryService.Mappings.TimeEntryFilterMapping.ToTimeEntryFilter(TimeEntryFilterServiceBl.UpdateTimeEntryFilter(connection, filterToUse));
                                              }
                                            });

      return result;
    }

    #endregion [ UpdateTimeEntryFilter ]

    #region [ BatchFilterUpdate ]

    /// <summary>
    /// Saves the private and public filter lists in one business-layer call. The fault is the
    /// return value rather than an out parameter, and null means success.
    /// </summary>
    public AuthenticationService.Dto.TpFault BatchFilterUpdate(AuthenticationService.Dto.TpAuthentication authentication,
                                                                List<TimeEntryService.Dto.TimeEntrySearchDto> privateFilters,
                                                                List<TimeEntryService.Dto.TimeEntrySearchDto> publicFilters)
    {
      var connection = this.Authentication.Evaluate(authentication, out var fault, "timeEntryFilter@manage");

      if (fault != null)
      {
        // When authentication fails, the fault is returned to the caller.
        return fault;
      }

      fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(TimeEntryServiceImpl), exc),
                                            () =>
                                            {
                                              using (new ProfileRegion("BatchFilterUpdate"))
                                              {
                                                // Each filter is mapped with the principal id and
                                                // passed through AdjustFilterForSaving. ToList
                                                // finishes both lists before the batch update
                                                // starts. A null list throws inside the safe call
                                                // and comes back as the returned fault.
                                                var privateFilterCollection = privateFilters.Select(f => TimeEntryFilterUpdateHelper.AdjustFilterForSaving(TimeEntryService.Mappings.TimeEntryFilterMapping.ToTimeEntryFilter(f, Authentication.PrincipalId)))
                                                                                            .ToList();

                                                var publicFilterCollection = publicFilters.Select(f => TimeEntryFilterUpdateHelper.AdjustFilterForSaving(TimeEntryService.Mappings.TimeEntryFilterMapping.ToTimeEntryFilter(f, Authentication.PrincipalId)))
                                                                                          .ToList();

                                                TimeEntryFilterServiceBl.BatchFilterUpdate(connection, privateFilterCollection, publicFilterCollection);
                                              }
                                            });

      return fault;
    }

    #endregion [ BatchFilterUpdate ]

    #region [ SetOvertimeLimit ]

    /// <summary>
    ///  Sets the overtime limit.
    /// </summary>
    public void SetOvertimeLimit(out AuthenticationService.Dto.TpFault fault, AuthenticationService.Dto.TpAuthentication authentication, List<Guid> userIds, TimeEntryService.Dto.SetOvertimeLimitDto overtimeLimitDto)
    {
      // Writes one overtime limit entry per user for the given day, creating it or updating the
      // one already there.
      var connection = Authentication.Evaluate(authentication, out fault, "withinOvertimelimit@manage");

      if (fault != null) return;

      // An empty user list, a MinValue date or a negative duration ends the call with no fault and
      // nothing changed. A duration of zero is still saved.
      if (userIds.IsNullOrEmpty() || overtimeLimitDto.Date == DateTime.MinValue || overtimeLimitDto.Duration < 0) return;

      // userIds is replaced by the ids of the users ApplyCoverage returns. If it reports a fault
      // or returns no users, the method stops before anything is saved.
      userIds = Authentication.ApplyCoverage(connection, out fault, userIds).Select(u => u.Id).ToList();
      if (fault != null || userIds.IsNullOrEmpty()) return;

      // Balance usage selects the SetOvertimeLimit type and task, and any other usage selects the
      // paid pair. Item1 becomes the entry's Usage and Item2 its TaskId.
      var selectedTask = overtimeLimitDto.TimeEntryUsage == TimeEntryOvertimeLimitEnum.Balance
        ? new Tuple<TimeEntryType, Guid>(TimeEntryType.SetOvertimeLimit, SystemProjects.SET_OVERTIMELIMITID)
        : new Tuple<TimeEntryType, Guid>(TimeEntryType.SetOvertimeLimitPaid, SystemProjects.SET_OVERTIMELIMIT_PAIDID);

      var x = this.TimeEntryServiceBl;

      // A single search loads the day's entries of both limit tasks for all users, and each user's
      // entry is then picked in memory. Because both tasks are searched, switching a user from
      // balance to paid updates the existing entry instead of adding a second one.
      var alreadyExistingEntries = x.SearchTimeEntries(connection, new TimeEntryFilterStub()
      {
        LogonTime = overtimeLimitDto.Date.Date,
        ProjectId = SystemProjects.SYSTEMPROJECTID,
        FilterTasks = true,
        FilteredTasks = new[]
        {
          new TaskStub() { Id = SystemProjects.SET_OVERTIMELIMITID },
          new TaskStub() { Id = SystemProjects.SET_OVERTIMELIMIT_PAIDID }
        },
        FilterUsers = true,
        FilteredUsers = userIds.Select(id => new UserStub() { UserId = id }).ToArray()
      });

      // Work models are fetched once for all users at that day. A user with no match here has no
      // model and is treated as not on short time work.
      var workModelsOfFilteredUsers = WorkModelServiceBl.GetWorkModelsAtDate(connection,
                                                                             userIds,
                                                                             overtimeLimitDto.Date.Date);

      var savedUserNames = new List<string>();
      foreach (var userId in userIds)
      {
        var user = this.UserServiceBl.LoadUser(connection, userId);

        // The loaded user becomes the identity of the current principal before that user's save.
        // After the loop it remains set to the last user processed.
        if (Thread.CurrentPrincipal is TellaLinPrincipal principal &&
            principal.IsNotNull())
        {
          principal.Identity = new TellaLinIdentity(user);
        }

        var workModelAtDate = workModelsOfFilteredUsers.FirstOrDefault(wm => wm.UserId == userId)
                                                       ?.CurrentWorkModel;

        // Users on short time work at that date get no entry. Their save-as names are collected
        // for the message built after the loop.
        if (workModelAtDate != null && workModelAtDate.IsShortTimeWork)
        {
          savedUserNames.Add(user.SaveAsName);
        }
        else
        {
          // When the principal and identity ids differ, the ForUser text is appended to the audit
          // hint.
          var isDifferent = this.Authentication.PrincipalId != Authentication.IdentityId;
          // Each user's save is wrapped in its own audit region. The region is built from the
          // request origin, the date, the duration and both ids.
          using (var region = new AuditRegion(connection,
                                              authentication.Origin,
                                              AuditType.Change,
                                              overtimeLimitDto.Date,
                                              () => AuditResource.TES_SetOvertimeLimit,
                                              () => AuditResource.TES_SetOvertimeLimitHint + " " + (isDifferent ? AuditResource.ForUser : string.Empty),
                                              Authentication.PrincipalId,
                                              Authentication.IdentityId,
                                              overtimeLimitDto.Duration,
                                              overtimeLimitDto.Date))
          {
            // The audit region takes the outcome of the save, and the method's fault keeps the
            // first failure among the users processed.
            var earlierFault = fault;
            region.Fault = fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(TimeEntryServiceImpl), exc),
                                                                () =>
                                                                {
                                                                  using (new ProfileRegion("SetOvertimeLimit"))
                                                                  {
                                                                    // Entries are matched by user and day only. Because
                                                                    // Date.Date drops the time of day, a request
                                                                    // carrying a time still finds that day's entry.
                                                                    var entryAtDay = alreadyExistingEntries.FirstOrDefault(entry => entry.UserId == userId && entry.LogonDate == overtimeLimitDto.Date.Date);
                                                                    if (entryAtDay == null)
                                                                    {
                                                                      // A new entry starts at midnight of the day, with
                                                                      // logoff MinValue and the limit stored in
                                                                      // Duration100, on the system project under the
                                                                      // selected task.
                                                                      var newEntry = new TimeEntryStub()
                                                                      {
                                                                        Id = Guid.NewGuid(),
                                                                        UserId = userId,
                                                                        LogonTime = overtimeLimitDto.Date.Date,
                                                                        LogoffTime = DateTime.MinValue,
                                                                        Duration100 = overtimeLimitDto.Duration,
                                                                        ProjectId = SystemProjects.SYSTEMPROJECTID,
                                                                        TaskId = selectedTask.Item2,
                                                                        Description = overtimeLimitDto.Description,
                                                                        Usage = selectedTask.Item1
                                                                      };
                                                                      TimeEntryServiceBl.SaveTimeEntry(connection, newEntry, true, out var saveResult);
                                                                    }
                                                                    else
                                                                    {
                                                                      // The found entry is changed in place: duration,
                                                                      // task, description and usage are overwritten, while
                                                                      // logon time and project stay as they were.
                                                                      entryAtDay = UpdateSystemOvertimeLimitEntry(entryAtDay, overtimeLimitDto, selectedTask);

                                                                      TimeEntryServiceBl.SaveTimeEntry(connection, entryAtDay, true, out var saveResult);
                                                                    }
                                                                  }
                                                                });
            fault = earlierFault ?? fault;
          }
        }
      }

      // If any user was skipped, the final fault is replaced by a message listing their names
      // joined by ", ". For two skipped users this gives "A, B". It replaces any save fault kept
      // from the loop, and entries already saved for the other users remain.
      if (savedUserNames.Any())
      {
        fault = new AuthenticationService.Dto.TpFault(string.Format(TimeEntryServiceImplRes.OvertimeLimitDuringShortTimeWorkException, String.Join(", ", savedUserNames)));
      }
    }

    /// <summary>
    /// Copies the request's duration and description, and the selected usage and task id, onto the
    /// given entry and returns the same instance. Returns null if the entry or the DTO is null.
    /// </summary>
    private ITimeEntry UpdateSystemOvertimeLimitEntry(ITimeEntry existingTimeEntry,
                                                      TimeEntryService.Dto.SetOvertimeLimitDto overtimeLimitDto,
                                                      Tuple<TimeEntryType, Guid> selectedTask)
    {
      if (existingTimeEntry == null || overtimeLimitDto == null) return null;

      existingTimeEntry.Duration100 = overtimeLimitDto.Duration;
      existingTimeEntry.TaskId = selectedTask.Item2;
      existingTimeEntry.Description = overtimeLimitDto.Description;
      existingTimeEntry.Usage = selectedTask.Item1;
      return existingTimeEntry;
    }

    #endregion [ SetOvertimeLimit ]

    #region [ DeleteOvertimeLimitEntry ]

    /// <summary>
    /// Deletes each user's overtime limit entry for the given day and removes the paid overtime it
    /// added from that month's summary.
    /// </summary>
    public void DeleteOvertimeLimitEntry(out AuthenticationService.Dto.TpFault fault, AuthenticationService.Dto.TpAuthentication authentication, List<Guid> userIds, DateTime date)
    {
      var connection = Authentication.Evaluate(authentication, out fault, "withinOvertimelimit@manage");

      if (fault != null) return;

      // An empty user list or a MinValue date ends the call with no fault and nothing deleted.
      if (userIds.IsNullOrEmpty() || date == DateTime.MinValue) return;

      userIds = Authentication.ApplyCoverage(connection, out fault, userIds).Select(u => u.Id).ToList();
      if (fault != null || userIds.IsNullOrEmpty()) return;
      var x = this.TimeEntryServiceBl;

      // As in SetOvertimeLimit, one search covers both limit tasks and all remaining users. The
      // search uses date as passed, while the per-user match below compares against date.Date.
      var alreadyExistingEntries = x.SearchTimeEntries(connection, new TimeEntryFilterStub()
      {
        LogonTime = date,
        ProjectId = SystemProjects.SYSTEMPROJECTID,
        FilterTasks = true,
        FilteredTasks = new[]
        {
          new TaskStub() { Id = SystemProjects.SET_OVERTIMELIMITID },
          new TaskStub() { Id = SystemProjects.SET_OVERTIMELIMIT_PAIDID }
        },
        FilterUsers = true,
        FilteredUsers = userIds.Select(id => new UserStub() { UserId = id }).ToArray()
      });

      foreach (var userId in userIds)
      {
        var user = this.UserServiceBl.LoadUser(connection, userId);

        if (Thread.CurrentPrincipal is TellaLinPrincipal principal &&
            principal.IsNotNull())
        {
          principal.Identity = new TellaLinIdentity(user);
        }

        // Each user runs in its own safe call, so one failure does not stop the others. The fault
        // keeps the first failure among the users processed.
        var earlierFault = fault;
        fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(TimeEntryServiceImpl), exc),
                                              () =>
                                              {
                                                using (new ProfileRegion("DeleteOvertimeLimitEntry"))
                                                {
                                                  var entryAtDay = alreadyExistingEntries.FirstOrDefault(entry => entry.UserId == userId && entry.LogonDate == date.Date);
                                                  // A user with no limit entry on that day is skipped,
                                                  // and that user's summary is left untouched.
                                                  if (entryAtDay != null)
                                                  {
                                                    // The summary is the one for the month and year of
                                                    // the entry's logon date. When none exists, only the
                                                    // entry is deleted.
                                                    var summary = this.SummaryServiceBl.LoadSummary(connection,
                                                                                                    userId,
                                                                                                    entryAtDay.LogonDate.Month,
                                                                                                    entryAtDay.LogonDate.Year);
                                                    if (summary != null)
                                                    {
                                                      // For example, PaidOvertime 10 with
                                                      // WithinCalcPaidOvertime 4 becomes PaidOvertime 6
                                                      // and WithinCalcPaidOvertime 0. A null
                                                      // WithinCalcPaidOvertime counts as zero and leaves
                                                      // PaidOvertime unchanged.
                                                      summary.PaidOvertime -= summary.WithinCalcPaidOvertime.GetValueOrDefault();
                                                      summary.WithinCalcPaidOvertime = 0;

                                                      this.SummaryServiceBl.SaveSummary(connection, summary);
                                                    }

                                                    // The summary is saved first and the entry deleted
                                                    // afterwards, both inside the same safe call for
                                                    // this user.
                                                    this.TimeEntryServiceBl.DeleteTimeEntry(connection, entryAtDay.Id);
                                                  }
                                                }
                                              });
        fault = earlierFault ?? fault;
      }
    }

    #endregion [ DeleteOvertimeLimitEntry ]
  }
}
