/*
 * Serves a user's working-time models over WCF. Each call first checks the caller's authentication
 * against a permission string and returns early with that fault; otherwise it runs its work in
 * ServiceHelper.ExecuteSafeCall, which logs exceptions through TechLogService and gives back the
 * fault. Reads load models and day models from WorkModelServiceBl and adjust them with the user's
 * logon history from UserServiceBl and public-holiday entries from TimeEntryServiceBl.
 * SaveWorkModels and AddWorkModel run inside an AuditRegion and, after saving, publish a message
 * that drops the user from the cache. Per-user calls act on Authentication.IdentityId, never on an
 * id passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using PrilaVia.Utils;
using PrilaVia.Utils.Logging;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Services.Resources;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Services.TimeEntryService.Mappings;
using TellaLin.Core.Services.WorkModelService;
using TellaLin.Core.Services.WorkModelService.Dto;
using TellaLin.Core.Services.WorkModelService.Mappings;
using TellaLin.Dao.AuditTrail;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Dao.Users.Events;
using TellaLin.Enums.Users;
using TellaLin.Interfaces.TimeEntryService;
using TellaLin.Interfaces.UserService;
using TellaLin.Interfaces.WorkModelService;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.Core.Backend;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Core.Services
{
    /// <summary>
    /// One shared instance handles calls concurrently, so each method keeps its results in locals
    /// captured by the ExecuteSafeCall lambda rather than in fields.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, AddressFilterMode = AddressFilterMode.Any)]
    public class WorkModelServiceImpl : BaseServiceImpl, WorkModelService.IWorkModelService
    {
        #region --Public--

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public WorkModelServiceImpl() : this(null!, null!, null!, null!, null!)
        {
        }

        /// <summary>
        /// Only the authentication, user, time-entry, work-model and tech-log services reach the
        /// base; every other base slot receives null, and the methods below use only these
        /// services.
        /// </summary>
        public WorkModelServiceImpl(IInternalAuthentication internalAuthentication, Interfaces.WorkModelService.IWorkModelService workModelService, IUserService userService, ITimeEntryService timeEntryService, ITechLogService techLogService) 
        : base(internalAuthentication, null!, null!, userService, null!, null!, null!, null!, null!, null!, timeEntryService, null!, workModelService, null!, null!, null!, null!, null!, null!, techLogService, null!, null!)
        {
        }

        /// <summary>
        /// Returns day models for the range, ordered by date, with expected work reduced on public
        /// holidays; returns null when authentication yields a fault.
        /// </summary>
        public List<WorkdayDto>? GetWorkDayModels(out TpFault? fault, TpAuthentication authentication, DateTime startDate, DateTime endDate)
        {
            var connection = Authentication.Evaluate(authentication, out var f, "workdayModels@access", null);
            fault = f;
            if (fault != null)
                return null;
            List<WorkdayDto>? days = null;
            fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(WorkModelServiceImpl), exc), () =>
            {
                using (new ProfileRegion("GetWorkDayModels"))
                {
                    var dict = WorkModelServiceBl.GetWorkDayModels(connection, Authentication.IdentityId, startDate, endDate);
                    // Each dictionary value is mapped together with its key, then sorted by Date
                    // so callers get the days in order.
                    days = dict.Select(t => t.Value.ToWorkdayDto(t.Key))
                        .OrderBy(m => m.Date).ToList();

                    // Asks only for the current identity's public-holiday entries in the same
                    // range, unpaged, so every holiday can be matched to a day.
                    var timeEntriesFilter = new TimeEntrySearchDto
                    {
                        UsePaging = false,
                        FilteredUsers = new() {Authentication.IdentityId},
                        LogonTime = startDate,
                        LogoffTime = endDate,
                        ShowBreaks = false,
                        ShowMissingdays = false,
                        ShowPublicHolidays = true,
                        ShowWeekdays = false,
                        ShowWorkingTime = false,
                        ShowWeekends = false
                    };
                    var etFilter = timeEntriesFilter.ToTimeEntryFilter(Authentication.IdentityId);
                    var publicHolidays = TimeEntryServiceBl.SearchTimeEntries(connection, etFilter) ?? new List<ITimeEntry>();
                    // Pairs days and holiday entries by Date equal to LogonDate and skips days the
                    // user does not have to work; a day matched by two entries is adjusted twice.
                    foreach (var (wd, ph) in from wd in days
                        join ph in publicHolidays on wd.Date equals ph.LogonDate
                        where wd.HasToWork
                        select (wd, ph))
                    {
                        wd.IsPublicHoliday = ph.IsPublicHoliday;
                        // A full-day holiday clears the expectation entirely.
                        if (ph.DurationAsDay == 1)
                        {
                            wd.EstimatedDurationAsDay = 0;
                            wd.EstimatedWorkingTime = 0;
                        }
                        else if(ph.DurationAsDay == 0.5)
                        {
                            // test the user should work in that day
                            if (wd.EstimatedDurationAsDay == 1)
                            {
                                // A half holiday on a full working day halves the estimate, e.g. a
                                // working time of 480 becomes 240 and the day value 1 becomes 0.5.
                                wd.EstimatedDurationAsDay /= 2;
                                wd.EstimatedWorkingTime /= 2;
                            }
                            else
                            {
                                // test if work is done during half day public holiday on afternoon
                                if (wd.BeginOfWork.TimeOfDay >= TimeHelper.Midday)
                                {
                                    wd.EstimatedDurationAsDay = 0;
                                    wd.EstimatedWorkingTime = 0;
                                }
                            }
                        }

                        // Recomputed after every match, so a holiday whose DurationAsDay is
                        // neither 1 nor 0.5 leaves the estimates alone but still refreshes this
                        // flag.
                        wd.EstimatedHasToWork = wd.EstimatedDurationAsDay > 0;
                    }
                }
            });
            return days;
        }

        /// <summary>
        /// Returns the model valid at the given date, or null when no model applies.
        /// </summary>
        public WorkModelDto? GetWorkModel(out TpFault? fault, TpAuthentication authentication, DateTime date)
        {
            var connection = Authentication.Evaluate(authentication, out var f, "workdayModels@access", null);
            fault = f;
            if (fault != null)
                return null;
            WorkModelDto? wmDto = null;
            fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(WorkModelServiceImpl), exc), () =>
            {
                using (new ProfileRegion("GetWorkModel"))
                {
                    var logons = UserServiceBl.GetAuthorizedUserLogons(connection, new[] { Authentication.IdentityId });
                    // Takes FirstEntry of the first returned logon record; stays null when the
                    // user has never logged on.
                    var firstLogon = !logons.Any() ? (DateTime?) null : logons.First().FirstEntry;
                    var workModelCollection = WorkModelServiceBl.GetWorkModelsAtDate(connection, new() { Authentication.IdentityId }, date);
                    var wm = workModelCollection.FirstOrDefault();
                    if (wm == null)
                        return;
                    // A ValidSince of DateTime.MinValue marks an undated model. Its DTO is given
                    // the first day of the month of the first logon, or of today, and is flagged
                    // as default. For example, a first logon on the 17th of a month gives the 1st
                    // of that month.
                    if (wm.ValidSince == DateTime.MinValue)
                    {
                        wmDto = WorkModelMapping.ToWorkModelDto(wm);
                        wmDto.ValidSince = (firstLogon ?? TimeHelper.Today).FirstDateInMonth();
                        wmDto.IsDefaultModel = true;
                    }
                    else
                        wmDto = WorkModelMapping.ToWorkModelDto(wm);
                }
            });
            return wmDto;
        }

        /// <summary>
        /// Returns the user's models and treats the first loaded model as the undated default,
        /// which is dropped, dated or flagged depending on logons and on the other models.
        /// </summary>
        public List<WorkModelDto>? GetWorkModels(out TpFault? fault, TpAuthentication authentication)
        {
            var connection = Authentication.Evaluate(authentication, out var f, "workdayModels@access", null);
            fault = f;
            if (fault != null)
                return null;
            List<WorkModelDto>? wmDto = null;
            fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(WorkModelServiceImpl), exc), () =>
            {
                using (new ProfileRegion("GetWorkModels"))
                {
                    var wmList = WorkModelServiceBl.LoadUserWorkModels(connection, new() { Authentication.IdentityId });
                    var logons = UserServiceBl.GetAuthorizedUserLogons(connection, new[] { Authentication.IdentityId });
                    var firstLogon = !logons.Any() ? (DateTime?)null : logons.First().FirstEntry;
                    // Earliest ValidSince among all models after the first; null when there are
                    // zero or one models.
                    var secondValidSince = wmList.Count > 1 ? wmList.Skip(1).Min(m => m.ValidSince) : (DateTime?) null;
                    // With a logon and a single model, that model becomes the default, starting on
                    // the 1st of the first logon's month.
                    if (firstLogon.HasValue && !secondValidSince.HasValue)
                    {
                        // it is the default work model
                        wmDto = wmList.Select(wm => WorkModelMapping.ToWorkModelDto(wm)).ToList();
                        wmDto[0].IsDefaultModel = true;
                        wmDto[0].ValidSince = firstLogon.Value.FirstDateInMonth();
                    }
                    else if(!firstLogon.HasValue && secondValidSince.HasValue)
                    {
                        // no logon is made yet
                        wmDto = wmList.Skip(1).Select(wm => WorkModelMapping.ToWorkModelDto(wm)).ToList();
                    }
                    else if(firstLogon.HasValue && secondValidSince.HasValue && secondValidSince <= firstLogon)
                    {
                        // the 'default work model (which here is the secon object in the list) is the one that 
                        // should be ignored
                        wmDto = wmList.Skip(1).Select(wm => WorkModelMapping.ToWorkModelDto(wm)).ToList();
                    }
                    else
                    {
                        // regular work models
                        wmDto = wmList.Select(wm => WorkModelMapping.ToWorkModelDto(wm)).ToList();
                        // Remaining cases keep every model and date the first one by the first
                        // logon, or by today when there has been no logon.
                        wmDto[0].ValidSince = (firstLogon ?? TimeHelper.Today).FirstDateInMonth();
                        wmDto[0].IsDefaultModel = true;
                    }
                }
            });
            return wmDto;
        }

        /// <summary>
        /// Maps every DTO and hands the whole list to SaveUserWorkModels for the current identity,
        /// with audit texts for setting work models.
        /// </summary>
        public void SaveWorkModels(out TpFault? fault, TpAuthentication authentication, List<WorkModelDto> workModelsDto)
        {
            var conn = Authentication.Evaluate(authentication, out fault, "workdayModels@manage", null);
            if (fault != null)
                return;

            using (var region = new AuditRegion(conn, authentication.Origin, AuditType.Change, () => AuditResource.WS_SetWorkModels, () => AuditResource.WS_SetWorkModelsHint, Authentication.PrincipalId, Authentication.IdentityId))
            {
                // The chained assignment gives the audit region and the out parameter the same
                // outcome of the safe call.
                region.Fault = fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(WorkModelServiceImpl), exc), () =>
                {
                    using (new ProfileRegion("SaveWorkModels"))
                    {
                        var workModels = (from wm in workModelsDto select wm.ToWorkModel()).ToList();
                        WorkModelServiceBl.SaveUserWorkModels(conn, Authentication.IdentityId, workModels, true);
                        // Runs only after the save returns without throwing, so the cache is
                        // cleared only for a completed save.
                        Aggregator.PublishMessage(new RemoveUserFromCache(authentication.CustomerToken, Authentication.IdentityId));
                    }
                });
            }
        }

        /// <summary>
        /// Adds one model to the user's existing current models and saves the whole list.
        /// </summary>
        public void AddWorkModel(out TpFault? fault, TpAuthentication authentication, WorkModelDto workModel)
        {
            var conn = Authentication.Evaluate(authentication, out fault, "workdayModels@manage", null);
            if (fault != null)
                return;

            using (var region = new AuditRegion(conn, authentication.Origin, AuditType.Change, () => AuditResource.WS_AddWorkModel, () => AuditResource.WS_AddWorkModelHint, Authentication.PrincipalId, Authentication.IdentityId))
            {
                region.Fault = fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(WorkModelServiceImpl), exc), () =>
                {
                    using (new ProfileRegion("AddWorkModel"))
                    {
                        var wmCollection = WorkModelServiceBl.LoadUserWorkModels(conn, new() { Authentication.IdentityId });
                        var workModels = (from wm in wmCollection select wm.CurrentWorkModel).ToList();
                        // A second model with the same ValidSince is rejected with an exception
                        // carrying the user's SaveAsName; ExecuteSafeCall catches it, so nothing
                        // is saved.
                        if (workModels.Exists(wm => wm.ValidSince == workModel.ValidSince))
                            throw new WorkingTimeModelExistsException(UserServiceBl.LoadUser(conn, Authentication.IdentityId).SaveAsName, workModel.ValidSince);
                        // A single undated model is the placeholder default. If the user has
                        // logged on, it gets the exact first-logon time as its start, which is not
                        // rounded to the month as in the reads. It also gets fresh ids for itself
                        // and all seven days and IsNew, so it is stored as a new dated record.
                        // Without a logon it stays undated.
                        if (workModels.Count == 1 && workModels[0].ValidSince == DateTime.MinValue)
                        {
                            var logons = UserServiceBl.GetAuthorizedUserLogons(conn, new[] { Authentication.IdentityId });
                            var firstLogon = !logons.Any() ? (DateTime?)null : logons.First().FirstEntry;
                            if (firstLogon.HasValue)
                            {
                                workModels[0].ValidSince = firstLogon.Value;
                                workModels[0].IsNew = true;
                                workModels[0].Id = Guid.NewGuid();
                                workModels[0].Monday.Id = Guid.NewGuid();
                                workModels[0].Tuesday.Id = Guid.NewGuid();
                                workModels[0].Wednesday.Id = Guid.NewGuid();
                                workModels[0].Thursday.Id = Guid.NewGuid();
                                workModels[0].Friday.Id = Guid.NewGuid();
                                workModels[0].Saturday.Id = Guid.NewGuid();
                                workModels[0].Sunday.Id = Guid.NewGuid();
                            }
                        }
                        // Appended after the existing models, which may have been adjusted above.
                        workModels.Add(workModel.ToWorkModel());
                        WorkModelServiceBl.SaveUserWorkModels(conn, Authentication.IdentityId, workModels, true);
                        Aggregator.PublishMessage(new RemoveUserFromCache(authentication.CustomerToken, Authentication.IdentityId));
                    }
                });
            }
        }

        /// <summary>
        /// Needs core@administrate and writes the given core times into the model valid today of
        /// each non-archived covered user. A null coreTime passes null for both bounds. Unlike the
        /// two writes above, no audit region or cache message is issued.
        /// </summary>
        public void SetGlobalCoreTimes(out TpFault? fault, TpAuthentication authentication, CoreTimeDto coreTime)
        {
            var conn = Authentication.Evaluate(authentication, out fault, "core@administrate", null);
            if (fault != null)
                return;

            fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(WorkModelServiceImpl), exc), () =>
            {
                using (new ProfileRegion("SetGlobalCoreTimes"))
                {
                    var userList = UserServiceBl.SearchCoveredUsers(conn, new UserSearchStub {UserFiltering = UserFiltering.ShowNotArchived});
                    var workModels = WorkModelServiceBl.GetWorkModelsAtDate(conn, userList.Select(u => u.Id).ToList(), TimeHelper.Today);
                    foreach (var wm in workModels)
                        wm.CurrentWorkModel.SetCoreTime(coreTime?.BeginOfCoreTime, coreTime?.EndOfCoreTime);
                    // Saves only the CurrentWorkModel of each entry, in one call after all of them
                    // have been changed.
                    WorkModelServiceBl.UpdateWorkModels(conn, workModels.Select(m => m.CurrentWorkModel).ToList());
                }
            });
        }

        /// <summary>
        /// Needs no authentication; always sets the fault to null and returns the current time
        /// converted to UTC.
        /// </summary>
        public virtual DateTime Sanity(out TpFault fault)
        {
            fault = null!;
            return TimeHelper.Now().ToUniversalTime();
        }

        #endregion
    }
}
