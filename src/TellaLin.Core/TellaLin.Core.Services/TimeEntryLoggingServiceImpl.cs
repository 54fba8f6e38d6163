/*
 * Serves the stopwatch side of time recording over WCF for whoever calls. Every public operation
 * first runs Authentication.Evaluate with the role it needs and returns at once if that sets a
 * fault. Otherwise it wraps its work in ServiceHelper.ExecuteSafeCall with LogException, whose
 * return value becomes the fault sent back. Reads and writes go through business members inherited
 * from BaseServiceImpl, always for IdentityId. The service is a single instance with multiple
 * concurrency, so one object serves all calls at once; each call keeps its results in locals
 * captured by its lambdas and copies them to the out values afterwards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using Ninject;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.AuthenticationService.Mappings;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Services.CustomerService.Mappings;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.ProjectService.Mappings;
using TellaLin.Core.Services.TimeEntryLoggingService.Dto;
using TellaLin.Core.Services.TimeEntryLoggingService.Mappings;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Services.TimeEntryService.Mappings;
using TellaLin.Dao.Customers;
using TellaLin.Dao.Projects;
using TellaLin.Dao.Settings;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.Projects;
using TellaLin.Enums.Settings;
using TellaLin.Enums.TimeEntries;
using TellaLin.Enums.Users;
using TellaLin.Interfaces.ConfigurationProvider;
using TellaLin.Interfaces.ProjectService;
using TellaLin.Interfaces.TimeEntryLoggingService;
using TellaLin.Interfaces.TimeEntryService;
using TellaLin.Interfaces.UserService;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Core.Services
{
    /// <summary>
    /// Stopwatch logging for the calling identity: start, break, end and the running entry.
    /// </summary>
    [ServiceBehavior(AddressFilterMode = AddressFilterMode.Any, ConcurrencyMode = ConcurrencyMode.Multiple, InstanceContextMode = InstanceContextMode.Single)]
    public class TimeEntryLoggingServiceImpl : BaseServiceImpl, TimeEntryLoggingService.ITimeEntryLoggingService
    {
        /// <summary>
        /// Parameterless form for hosts that create the service type themselves; all seven
        /// dependencies go to the main constructor as null.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public TimeEntryLoggingServiceImpl() : this(null, null, null, null, null, null, null) { }

        /// <summary>
        /// Hands the seven dependencies to their slots in the base constructor, and every other
        /// slot receives null.
        /// </summary>
        public TimeEntryLoggingServiceImpl(IInternalAuthentication internalAuthentication, ITimeEntryLoggingService timeEntryLoggingService, ITimeEntryService timeEntryService, IProjectService projectService,
            IConfigurationProvider configurationProvider, IUserService userService, ITechLogService techLogService)
            : base(internalAuthentication, configurationProvider, null, userService, projectService, null, null, null, null, null, timeEntryService, timeEntryLoggingService, null, null, null, null, null, null, null, techLogService, null, null) { }

        /// <summary>
        /// Given to every ExecuteSafeCall as the handler for thrown exceptions, which are written
        /// to the tech log under this type.
        /// </summary>
        private void LogException(Exception exception) => TechLogService.LogException(typeof(TimeEntryLoggingServiceImpl), exception);

        /// <summary>
        /// The user every operation reads or writes for, taken from Authentication once Evaluate
        /// has succeeded for the call.
        /// </summary>
        private Guid IdentityId => Authentication.IdentityId;

        /// <summary>
        /// Plain logging@access is enough because only the caller's own running entry is read.
        /// </summary>
        public ActiveTimeEntryDto GetActiveTimeEntry(out TpFault fault, TpAuthentication authentication)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "logging@access");
            if (fault != null)
                return null;

            ActiveTimeEntryDto dto = null;
            // On failure dto stays null and the fault from ExecuteSafeCall is returned instead.
            fault = ServiceHelper.ExecuteSafeCall(LogException, () => dto = TimeEntryLoggingServiceBl.LoadActiveTimeEntry(connection, IdentityId).ToActiveTimeEntryDto());
            return dto;
        }

        /// <summary>
        /// Entries of other users need core@switchIdentity besides timeEntries@access.
        /// </summary>
        public List<ActiveTimeEntryDto> SearchActiveTimeEntries(out TpFault fault, TpAuthentication authentication, ActiveTimeEntrySearchDto searchDto)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "timeEntries@access");
            if (fault != null)
                return null;

            var filter = searchDto.ToActiveTimeEntryFilter(IdentityId);
            // FilterUsers alone triggers the role check even when UserId is the caller. Either
            // condition without core@switchIdentity on the thread principal ends the call with a
            // RoleBasedAccessControl fault before any data is read.
            if ((filter.FilterUsers || filter.UserId != IdentityId) && !Thread.CurrentPrincipal.IsInRole("core@switchIdentity"))
            {
                fault = new TpAuthenticationFault(AuthenticationFailure.RoleBasedAccessControl);
                return null;
            }

            List<ActiveTimeEntryDto> dtos = null;
            fault = ServiceHelper.ExecuteSafeCall(LogException, () => dtos = TimeEntryLoggingServiceBl.SearchActiveTimeEntries(connection, filter).Select(t => t.ToActiveTimeEntryDto()).ToList());
            return dtos;
        }

        /// <summary>
        /// Without a project the user's default (fixed mode) or last used project is taken. A
        /// given start time needs logging@manage.
        /// </summary>
        public ActiveTimeEntryDto StartWorkTimeLogging(out TpFault fault, TpAuthentication authentication, Guid projectId, Guid? taskId, string description, DateTime? startTime, out List<TimeEntryDto> todayEntries)
        {
            // Out values must be assigned on every path, including the early return after a failed
            // Evaluate.
            todayEntries = null;
            var connection = Authentication.Evaluate(authentication, out fault, startTime != null ? "logging@manage" : "logging@access");
            if (fault != null)
                return null;

            ActiveTimeEntryDto dto = null;
            // Starts as an empty list so the Select after the safe call still runs when that call
            // fails, leaving todayEntries empty and dto null.
            var entries = new List<ITimeEntry>();
            fault = ServiceHelper.ExecuteSafeCall(LogException, () =>
            {
                // Guid.Empty counts as no project given. In Fixed mode both project and task come
                // from the stored settings and replace any taskId the caller sent; otherwise the
                // last used project and its task are taken.
                if (projectId == Guid.Empty)
                {
                    var settings = LoadSettings(connection, IdentityId);
                    if (settings != null && settings.DefaultProjectMode == DefaultProjectMode.Fixed)
                    {
                        projectId = settings.DefaultProjectId;
                        taskId = settings.DefaultTaskId;
                    }
                    else
                    {
                        var lastProject = ProjectServiceBl.GetLastProjectUsedByUser(connection, IdentityId);
                        // Example: with no last used project, the configured default project id is
                        // used and the caller's taskId is kept, possibly still null.
                        projectId = lastProject?.ProjectId ?? ProjectServiceBl.GetDefaultProjectId(connection);
                        taskId = lastProject?.TaskId ?? taskId;
                    }
                }

                // A missing task is passed on as Guid.Empty.
                TimeEntryLoggingServiceBl.StartWorkTimeLogging(connection, IdentityId, projectId, taskId ?? Guid.Empty, Guid.Empty, description);
                var activeTimeEntry = TimeEntryLoggingServiceBl.LoadActiveTimeEntry(connection, IdentityId);
                // The entry is first started at the current time; then its LogonTime is
                // overwritten with the rounded start time and saved, and the saved entry is what
                // the DTO is built from.
                if (startTime != null)
                {
                    activeTimeEntry.LogonTime = TimeHelper.Round(startTime.Value, 1);
                    activeTimeEntry = TimeEntryLoggingServiceBl.SaveActiveTimeEntry(connection, activeTimeEntry);
                }
                dto = activeTimeEntry.ToActiveTimeEntryDto();
                // Read after starting, so it reflects the state this call left behind.
                entries = TodayEntries(connection);
            });
            todayEntries = entries.Select(x => x.ToTimeEntryDto()).ToList();
            return dto;
        }

        public ActiveTimeEntryDto StartBreakTimeLogging(out TpFault fault, TpAuthentication authentication)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "logging@access");
            if (fault != null)
                return null;

            ActiveTimeEntryDto dto = null;
            fault = ServiceHelper.ExecuteSafeCall(LogException, () =>
            {
                TimeEntryLoggingServiceBl.StartBreakTimeLogging(connection, IdentityId);
                dto = TimeEntryLoggingServiceBl.LoadActiveTimeEntry(connection, IdentityId).ToActiveTimeEntryDto();
            });
            return dto;
        }

        /// <summary>
        /// A given end time needs logging@manage and is stored on the running entry first.
        /// </summary>
        public ActiveTimeEntryDto EndLogging(out TpFault fault, TpAuthentication authentication, DateTime? endTime, out TimeSpan? committedWorkTime, out List<TimeEntryDto> todayEntries)
        {
            committedWorkTime = null;
            todayEntries = null;
            var connection = Authentication.Evaluate(authentication, out fault, endTime != null ? "logging@manage" : "logging@access");
            if (fault != null)
                return null;

            ActiveTimeEntryDto dto = null;
            TimeSpan? workTime = null;
            var entries = new List<ITimeEntry>();
            fault = ServiceHelper.ExecuteSafeCall(LogException, () =>
            {
                // A given end time is written onto the running entry before EndLogging runs, so
                // the closing step sees it. With no running entry this is skipped and EndLogging
                // is still called.
                if (endTime != null)
                {
                    var activeTimeEntry = TimeEntryLoggingServiceBl.LoadActiveTimeEntry(connection, IdentityId);
                    if (activeTimeEntry != null)
                    {
                        activeTimeEntry.LogoffTime = TimeHelper.Round(endTime.Value, 1);
                        TimeEntryLoggingServiceBl.SaveActiveTimeEntry(connection, activeTimeEntry);
                    }
                }
                TimeEntryLoggingServiceBl.EndLogging(connection, IdentityId, out workTime);
                // Whatever entry is active after ending is read fresh from storage and returned.
                dto = TimeEntryLoggingServiceBl.LoadActiveTimeEntry(connection, IdentityId).ToActiveTimeEntryDto();
                entries = TodayEntries(connection);
            });
            todayEntries = entries.Select(x => x.ToTimeEntryDto()).ToList();
            // workTime stays null if the safe call failed before EndLogging set it.
            committedWorkTime = workTime;
            return dto;
        }

        /// <summary>
        /// All entries of the caller, of any kind, in a custom time frame with both bounds at
        /// TimeHelper.Today. GetLoggingContext narrows them to work time, while the start and end
        /// operations return them all.
        /// </summary>
        private List<ITimeEntry> TodayEntries(ITellaLinConnection connection)
        {
            return TimeEntryServiceBl.SearchTimeEntries(connection, new TimeEntryFilterStub { UserId = IdentityId, TimeFrame = TimeFrameFiltering.Custom, LogonTime = TimeHelper.Today, LogoffTime = TimeHelper.Today });
        }

        public void CancelLogging(out TpFault fault, TpAuthentication authentication)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "logging@access");
            if (fault != null)
                return;

            fault = ServiceHelper.ExecuteSafeCall(LogException, () => TimeEntryLoggingServiceBl.CancelLogging(connection, IdentityId));
        }

        /// <summary>
        /// The full DTO can change any member and so needs logging@manage.
        /// </summary>
        public ActiveTimeEntryDto ValidateAndSaveActiveTimeEntry(out TpFault fault, TpAuthentication authentication, ActiveTimeEntryDto activeTimeEntry)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "logging@manage");
            // When Evaluate succeeded, its null fault is replaced by the one from ValidateAndSave.
            return fault != null ? null : ValidateAndSave(out fault, connection, dao => Mapper.Map(activeTimeEntry, dao));
        }

        public ActiveTimeEntryDto ValidateAndSaveRestrictedActiveTimeEntry(out TpFault fault, TpAuthentication authentication, TimeEntryRestrictedSaveDto activeTimeEntry)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "logging@access");
            return fault != null ? null : ValidateAndSave(out fault, connection, dao => Mapper.Map(activeTimeEntry, dao));
        }

        /// <summary>
        /// The stored running entry takes the sent members, is validated, saved and read again.
        /// </summary>
        private ActiveTimeEntryDto ValidateAndSave(out TpFault fault, ITellaLinConnection connection, Action<IActiveTimeEntry> update)
        {
            ActiveTimeEntryDto dto = null;
            fault = ServiceHelper.ExecuteSafeCall(LogException, () =>
            {
                // The stored entry is loaded and the sent members are mapped onto it, then
                // validation runs before the save, so if it throws, nothing is written and the
                // exception becomes the fault. The entry is then loaded again, so the DTO shows
                // what was stored.
                var dao = TimeEntryLoggingServiceBl.LoadActiveTimeEntry(connection, IdentityId);
                update(dao);
                TimeEntryServiceBl.ValidateTimeEntry(connection, dao, false);
                TimeEntryLoggingServiceBl.SaveActiveTimeEntry(connection, dao);
                dto = TimeEntryLoggingServiceBl.LoadActiveTimeEntry(connection, IdentityId).ToActiveTimeEntryDto();
            });
            return dto;
        }

        public void LockSession(out TpFault fault, TpAuthentication authentication, DateTime? lockTime)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "logging@access");
            if (fault != null)
                return;

            // lockTime is passed on unchanged, null included.
            fault = ServiceHelper.ExecuteSafeCall(LogException, () => TimeEntryLoggingServiceBl.LockSesssion(connection, IdentityId, lockTime));
        }

        public ActiveTimeEntryDto UnlockSession(out TpFault fault, TpAuthentication authentication, DateTime? unlockTime)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "logging@access");
            if (fault != null)
                return null;

            ActiveTimeEntryDto dto = null;
            // The DTO is built from what UnlockSession returns, not from a fresh load.
            fault = ServiceHelper.ExecuteSafeCall(LogException, () => dto = TimeEntryLoggingServiceBl.UnlockSession(connection, IdentityId, unlockTime).ToActiveTimeEntryDto());
            return dto;
        }

        /// <summary>
        /// Stored watcher settings keep what the DTO does not carry.
        /// </summary>
        public void SaveLoggingSettings(out TpFault fault, TpAuthentication authentication, LoggingSettingsDto settingsDto)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "logging@settings");
            if (fault != null)
                return;

            fault = ServiceHelper.ExecuteSafeCall(LogException, () =>
            {
                // The caller's stored settings, or the defaults when none exist, form the base the
                // DTO is applied to.
                var settings = settingsDto.ToNorneRexSettings(LoadSettings(connection, IdentityId) ?? ConfigurationProviderBl.DefaultNorneRexSettings());
                // UserId is set after mapping, so both records are always saved for the caller
                // whatever the DTO held.
                settings.UserId = IdentityId;
                ConfigurationProviderBl.SaveNorneRexSettings(connection, settings);
                // The same DTO also yields a separate logging-settings record, saved after the
                // first.
                var loggingSettings = settingsDto.ToLoggingSettings();
                loggingSettings.UserId = IdentityId;
                ConfigurationProviderBl.SaveLoggingSettings(connection, loggingSettings);
            });
        }

        public List<LoggingSettingsDto> SearchLoggingSettings(out TpFault fault, TpAuthentication authentication, UserSearchDto searchDto)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "logging@settings");
            if (fault != null)
                return null;

            List<LoggingSettingsDto> result = null;
            fault = ServiceHelper.ExecuteSafeCall(LogException, () =>
            {
                // Only users returned by SearchAuthorizedUsers for the caller's search can appear
                // in the result.
                var users = UserServiceBl.SearchAuthorizedUsers(connection, searchDto.ToUserSearch(IdentityId));
                // Settings for all found users are loaded in one call and keyed by UserId;
                // ToDictionary throws on two records with the same UserId, which ends the call
                // with a fault.
                var settings = ConfigurationProviderBl.LoadNorneRexSettings(connection, users.Select(u => u.Id).ToList()).ToDictionary(s => s.UserId);
                var retroactive = ConfigurationProviderBl.LoadRetroactiveProjectAssignment(connection);
                // Users without stored settings are dropped rather than given defaults; for
                // example, three users of whom two have settings give two DTOs. The retroactive
                // assignment is loaded once, and logging settings once per user.
                result = users.Where(u => settings.ContainsKey(u.Id))
                    .Select(u => settings[u.Id].ToLoggingSettingsDto(u, retroactive, ConfigurationProviderBl.LoadLoggingSettings(connection, u.Id))).ToList();
            });
            return result;
        }

        /// <summary>
        /// Returns the user's stored settings, or null when none exist; callers supply
        /// DefaultNorneRexSettings themselves where a value is needed.
        /// </summary>
        private INorneRexSettings LoadSettings(ITellaLinConnection connection, Guid userId)
        {
            return ConfigurationProviderBl.LoadNorneRexSettings(connection, new List<Guid> { userId }).FirstOrDefault();
        }

        /// <summary>
        /// Everything the stopwatch shows at start: active projects, common tasks, the running
        /// entry, settings, the proposed project and task, today's work times and the time account
        /// up to yesterday.
        /// </summary>
        public LoggingContextDto GetLoggingContext(out TpFault fault, TpAuthentication authentication)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "logging@access");
            if (fault != null)
                return null;

            var context = new LoggingContextDto();
            fault = ServiceHelper.ExecuteSafeCall(LogException, () =>
            {
                // A null result from the project search becomes an empty list, so the steps below
                // need no null checks.
                var activeProjects = ProjectServiceBl.SearchAuthorizedProjects(connection, new ProjectSearchStub { EnrichWithTasks = true, InTimeFrame = true }, IdentityId) ?? new List<IProject>();
                context.ActiveProjects = activeProjects.Select(p => p.ToProjectDto()).ToList();
                // Deleted tasks are removed from the DTO task lists only; activeProjects keeps
                // them, which is why the task id set below filters IsDeleted again.
                foreach (var project in context.ActiveProjects)
                    project.TaskList?.RemoveAll(task => task.IsDeleted);

                var commonTasks = ProjectServiceBl.GetCommonTasks(connection);
                context.CommonTasks = commonTasks.Select(task => task.ToTaskDto()).ToList();
                context.ActiveTimeEntry = TimeEntryLoggingServiceBl.LoadActiveTimeEntry(connection, IdentityId).ToActiveTimeEntryDto();

                // Defaults stand in when the caller has no stored settings.
                var settings = LoadSettings(connection, IdentityId) ?? ConfigurationProviderBl.DefaultNorneRexSettings();
                var user = UserServiceBl.LoadUser(connection, IdentityId);
                context.Settings = settings.ToLoggingSettingsDto(user, ConfigurationProviderBl.LoadRetroactiveProjectAssignment(connection), ConfigurationProviderBl.LoadLoggingSettings(connection, IdentityId));
                // user may be null, which leaves TimeZone null.
                context.TimeZone = user?.TimeZone;
                context.Customers = CustomerServiceBl.SearchCustomers(connection, new CustomerSearchStub { IsCustomerDeleted = false }).Select(c => c.ToCustomerDto()).ToList();
                // The default project is loaded only for a non-empty id. Its name and the
                // description of the configured task fall back to empty strings when the project
                // or task is not found.
                var defaultProject = context.Settings.DefaultProjectId is Guid defaultProjectId && defaultProjectId != Guid.Empty ? ProjectServiceBl.LoadProject(connection, defaultProjectId, TaskLifeCycle.None) : null;
                context.Settings.DefaultProjectName = defaultProject?.ProjectName ?? string.Empty;
                context.Settings.DefaultTaskName = defaultProject?.TaskList?.FirstOrDefault(t => t.Id == context.Settings.DefaultTaskId)?.Description ?? string.Empty;

                // Valid targets for a proposal are the ids of active projects, and the ids of
                // common tasks plus the non-deleted tasks of active projects.
                var projectIds = new HashSet<Guid>(activeProjects.Select(p => p.Id));
                var taskIds = new HashSet<Guid>(commonTasks.Select(t => t.Id).Concat(activeProjects.Where(p => p.TaskList != null).SelectMany(p => p.TaskList).Where(t => !t.IsDeleted).Select(t => t.Id)));
                // Uses the stored settings' mode, and any mode other than the two below leaves
                // both proposals null. Project and task are checked independently: for example, if
                // the last used project is no longer active but its task is a common task, the
                // default project is proposed with that task.
                switch (settings.DefaultProjectMode)
                {
                    case DefaultProjectMode.LastUsedProject:
                        var lastProject = ProjectServiceBl.GetLastProjectUsedByUser(connection, IdentityId);
                        context.ProposedProjectId = lastProject != null && projectIds.Contains(lastProject.ProjectId) ? lastProject.ProjectId : ProjectServiceBl.GetDefaultProjectId(connection);
                        context.ProposedTaskId = lastProject != null && taskIds.Contains(lastProject.TaskId) ? lastProject.TaskId : (Guid?)null;
                        break;
                    case DefaultProjectMode.Fixed:
                        context.ProposedProjectId = projectIds.Contains(settings.DefaultProjectId) ? settings.DefaultProjectId : ProjectServiceBl.GetDefaultProjectId(connection);
                        context.ProposedTaskId = taskIds.Contains(settings.DefaultTaskId) ? settings.DefaultTaskId : (Guid?)null;
                        break;
                }

                // Only work-time entries of today are sent.
                context.TodayEntries = TodayEntries(connection).Where(x => x.IsWorkTime).Select(x => x.ToTimeEntryDto()).ToList();
            });
            // The time account is fetched only when everything above succeeded. It comes from the
            // summary service resolved through the IoC kernel, with the same authentication, for
            // the selected user up to yesterday, and its fault becomes this method's fault.
            if (fault == null)
            {
                context.TimeAccount = IoC.Kernel.Get<SummaryService.ISummaryService>()
                    .LoadTimeAccounts(out fault, authentication, new UserSearchDto { UserFiltering = UserFiltering.SelectedUser }, TimeHelper.Today.AddDays(-1)).FirstOrDefault();
            }
            // The context is returned even when a fault is set, filled up to the failing step, so
            // callers must check the fault first.
            return context;
        }

        /// <summary>
        /// Needs no authentication; fault is always null, and the result is the current time from
        /// TimeHelper converted to UTC.
        /// </summary>
        public virtual DateTime Sanity(out TpFault fault)
        {
            fault = null;
            return TimeHelper.Now().ToUniversalTime();
        }
    }
}
