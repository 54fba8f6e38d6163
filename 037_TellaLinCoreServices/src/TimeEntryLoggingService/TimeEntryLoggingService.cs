/*
 * Exposes time-tracking operations (start work or break, end, cancel, lock and unlock a session,
 * edit the running entry, save logging settings, build the tracker context) as a facade over
 * injected services. Every operation first calls Authentication.Evaluate with a privilege string,
 * which yields a connection and a fault, and returns before touching data when a fault is
 * reported. The work then runs inside ServiceHelper.ExecuteSafeCall, whose first lambda receives
 * an exception and logs it through IoC.TechLogService; the returned TpFault becomes the caller's
 * out fault. Inside, data objects come from LoggingService, TimeEntryService, ProjectService and
 * ConfigurationProvider for the caller's IdentityId, and are mapped to DTOs on the way out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Ninject;
using TellaLin.Module.Infrastructure.Core;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.ProjectService.Mappings;
using TellaLin.Core.Services.SummaryService;
using TellaLin.Core.Services.SummaryService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Services.TimeEntryService.Mappings;
using TellaLin.Core.Services.TimeEntryLoggingService.Dto;
using TellaLin.Core.Services.TimeEntryLoggingService.Mappings;
using TellaLin.Dao;
using TellaLin.Dao.Core;
using TellaLin.Dao.Projects;
using TellaLin.Dao.Settings;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.Settings;
using TellaLin.Enums.TimeEntries;
using TellaLin.Interfaces.ConfigurationProvider;
using TellaLin.Interfaces.ProjectService;
using TellaLin.Interfaces.TimeEntryLoggingService;
using TellaLin.Interfaces.TimeEntryService;

namespace TellaLin.Core.Services.TimeEntryLoggingService
{
    public class TimeEntryLoggingService : ITimeEntryLoggingService
    {
        /// <summary>
        /// Unlike the four dependencies declared below the constructor, these two keep a protected
        /// setter, so subclasses can replace them after construction.
        /// </summary>
        protected IConfigurationProvider ConfigurationProvider { get; set; }
        protected IProjectService ProjectService { get; set; }

        /// <summary>
        /// Chains with all nulls, so every dependency is resolved from IoC.Kernel.
        /// </summary>
        public TimeEntryLoggingService()
            : this(null, null, null, null, null, null)
        {
        }

        /// <summary>
        /// Each optional argument overrides one dependency; any argument left null is fetched from
        /// IoC.Kernel, so tests can inject only the services they need.
        /// </summary>
        public TimeEntryLoggingService(
            IInternalAuthentication authenticationService=null,
            ITimeEntryLoggingService loggingService=null,
            ITimeEntryService timeEntryService=null,
            IProjectService projectService=null,
            IConfigurationProvider configurationProvider=null,
            ISummaryService summaryServiceFacade=null)
        {
            this.Authentication = authenticationService ?? IoC.Kernel.Get<IInternalAuthentication>();
            this.SummaryServiceFacade = summaryServiceFacade ?? IoC.Kernel.Get<ISummaryService>();
            // Resolved by interface, so calls go to whatever the kernel binds for
            // ITimeEntryLoggingService; those calls take a connection and identity rather than the
            // out-fault signatures of this class.
            this.LoggingService = loggingService ?? IoC.Kernel.Get<ITimeEntryLoggingService>();
            this.ConfigurationProvider = configurationProvider ?? IoC.Kernel.Get<IConfigurationProvider>();
            this.ProjectService = projectService ?? IoC.Kernel.Get<IProjectService>();
            this.TimeEntryService = timeEntryService ?? IoC.Kernel.Get<ITimeEntryService>();
        }

        protected IInternalAuthentication Authentication { get; private set; }
        protected ISummaryService SummaryServiceFacade { get; private set; }
        protected ITimeEntryLoggingService LoggingService { get; private set; }
        protected ITimeEntryService TimeEntryService { get; private set; }

        // ------------------------------------------------------------------------------------------- ACTIVE ENTRY
        #region GetActiveTimeEntry
        public ActiveTimeEntryDto GetActiveTimeEntry(out TpFault fault, TpAuthentication authentication)
        {
            // Reading the running entry needs only the basic logging@access privilege.
            var connection = this.Authentication.Evaluate(authentication, out fault, "logging@access");
            if (fault != null)
                return null;

            ActiveTimeEntryDto dto = null;
            // dto stays null if the safe call fails, so a caller sees both a fault and a null
            // result.
            fault = ServiceHelper.ExecuteSafeCall(exc => IoC.TechLogService.LogException(typeof(TimeEntryLoggingService), exc), () =>
                {
                    IActiveTimeEntry activeTimeEntry = this.LoggingService.LoadActiveTimeEntry(connection, this.Authentication.IdentityId);
                    dto = ActiveTimeEntryMapping.ToActiveTimeEntryDto(activeTimeEntry);
                });
            return dto;
        }
        #endregion

        #region SearchActiveTimeEntries
        public List<ActiveTimeEntryDto> SearchActiveTimeEntries(out TpFault fault, TpAuthentication authentication, ActiveTimeEntrySearchDto searchDto)
        {
            // Searching other users' running entries uses the timeEntries@access privilege rather
            // than a logging one.
            var connection = this.Authentication.Evaluate(authentication, out fault, "timeEntries@access");
            if (fault != null)
                return null;

            // switching users is only allowed, if explicitly selecting a single user, and if someone 
            // has admin level access, all other cases must do NULL or their own userId
            var filter = ActiveTimeEntryFilterMapping.ToActiveTimeEntryFilter(searchDto, this.Authentication.IdentityId);

            // Filtering across users, or naming a UserId other than the caller's, needs the extra
            // role. Example: caller A, search for user B gives filter.UserId B, which differs from
            // A, so core@switchIdentity is checked.
            if (filter.FilterUsers || filter.UserId != this.Authentication.IdentityId)
            {
                if (!Thread.CurrentPrincipal.IsInRole("core@switchIdentity"))
                {
                    // The role check reads Thread.CurrentPrincipal rather than the evaluated
                    // authentication.
                    fault = new TpAuthenticationFault(AuthenticationFailure.RoleBasedAccessControl);
                    return null;
                }
            }

            List<ActiveTimeEntryDto> dtos = null;
            fault = ServiceHelper.ExecuteSafeCall(exc => IoC.TechLogService.LogException(typeof(TimeEntryLoggingService), exc), () =>
            {
                List<IActiveTimeEntry> activeTimeEntries = this.LoggingService.SearchActiveTimeEntries(connection, filter);
                // Each loaded entry is mapped individually to keep list order.
                dtos = activeTimeEntries.Select(t => ActiveTimeEntryMapping.ToActiveTimeEntryDto(t)).ToList();
            });
            return dtos;
        }
        #endregion

        #region StartWorkTimeLogging
        public ActiveTimeEntryDto StartWorkTimeLogging(out TpFault fault, TpAuthentication authentication, Guid projectId, Guid? taskId, string description, DateTime? startTime, out List<TimeEntryDto> todayEntries)
        {
            // If the logon time was submitted, the extended logging@manage right is required, otherwise logging@access suffices
            var privilege = startTime != null ? "logging@manage" : "logging@access";

            // todayEntries is cleared only after Evaluate, yet before the fault check, so every
            // early return leaves it null.
            var connection = this.Authentication.Evaluate(authentication, out fault, privilege);
            todayEntries = null;
            if (fault != null)
                return null;

            ActiveTimeEntryDto dto = null;
            // Starts as an empty list so that if the safe call fails before the search, the
            // mapping after it yields an empty todayEntries instead of failing on null.
            var entries = new List<ITimeEntry>();
            fault = ServiceHelper.ExecuteSafeCall(exc => IoC.TechLogService.LogException(typeof(TimeEntryLoggingService), exc), () =>
            {
                // In case no project is submitted, consider usage of default settings
                if (projectId == Guid.Empty)
                {
                    // A null settings object falls through to the last-used branch.
                    var settings = this.ConfigurationProvider.LoadNorneRexSettings(connection, this.Authentication.IdentityId);
                    if (settings != null && settings.DefaultProjectMode == DefaultProjectMode.Fixed)
                    {
                        projectId = settings.DefaultProjectId;
                        taskId = settings.DefaultTaskId;
                    }
                    else
                    {
                        var activeProject = this.ProjectService.GetLastProjectUsedByUser(connection, this.Authentication.IdentityId);
                        if (activeProject == null)
                            projectId = this.ProjectService.GetDefaultProjectId(connection);
                        else
                        {
                            projectId = activeProject.ProjectId;
                            taskId = activeProject.TaskId;
                        }
                    }
                }

                // A missing task is passed as Guid.Empty.
                this.LoggingService.StartWorkTimeLogging(connection, this.Authentication.IdentityId, projectId, taskId ?? Guid.Empty, description);
                // The entry is reloaded after starting so the returned DTO reflects what was
                // stored.
                var activeTimeEntry = this.LoggingService.LoadActiveTimeEntry(connection, this.Authentication.IdentityId);

                // A supplied start time replaces the logon time of the just-started entry; that is
                // why this path demands logging@manage.
                if (startTime != null)
                {
                    activeTimeEntry.LogonTime = TimeHelper.Round(startTime.Value, accuracy: 1);
                    // The value returned by SaveActiveTimeEntry replaces the local entry, so the
                    // DTO is built from the saved state.
                    activeTimeEntry = this.LoggingService.SaveActiveTimeEntry(connection, activeTimeEntry);
                }
                dto = ActiveTimeEntryMapping.ToActiveTimeEntryDto(activeTimeEntry);

                // Return the already logged entries for today for the visual tracker
                var filter = new TimeEntryFilterStub { UserId = this.Authentication.IdentityId, TimeFrame = TimeEntrySearchTimeFrame.From, LogonTime = TimeHelper.Today, LogoffTime = TimeHelper.Today };
                entries = this.TimeEntryService.SearchTimeEntries(connection, filter);
            });
            // Mapping runs outside the safe call, after fault has been set.
            todayEntries = entries.Select(x => TimeEntryMapping.ToTimeEntryDto(x)).ToList();
            return dto;
        }
        #endregion

        #region StartBreakTimeLogging
        public ActiveTimeEntryDto StartBreakTimeLogging(out TpFault fault, TpAuthentication authentication)
        {
            // A break needs only logging@access; no custom start time is accepted.
            var connection = this.Authentication.Evaluate(authentication, out fault, "logging@access");
            if (fault != null)
                return null;

            ActiveTimeEntryDto dto = null;
            fault = ServiceHelper.ExecuteSafeCall(exc => IoC.TechLogService.LogException(typeof(TimeEntryLoggingService), exc), () =>
                {
                    // Starting the break goes through LoggingService; the entry reloaded
                    // afterwards is the one returned.
                    this.LoggingService.StartBreakTimeLogging(connection, this.Authentication.IdentityId);
                    IActiveTimeEntry activeTimeEntry = this.LoggingService.LoadActiveTimeEntry(connection, this.Authentication.IdentityId);
                    dto = ActiveTimeEntryMapping.ToActiveTimeEntryDto(activeTimeEntry);
                });
            return dto;
        }
        #endregion

        #region EndLogging
        public ActiveTimeEntryDto EndLogging(out TpFault fault, TpAuthentication authentication, DateTime? endTime, out TimeSpan? committedWorkTime, out List<TimeEntryDto> todayEntries)
        {
            // Both out values are set to null before any check so every return path leaves them
            // defined.
            committedWorkTime = null;
            todayEntries = null;

            // If the end time was submitted, the extended logging@manage right is required, otherwise logging@access is sufficient
            var privilege = endTime!=null ? "logging@manage" : "logging@access";
            
            var connection = this.Authentication.Evaluate(authentication, out fault, privilege);
            if (fault != null)
                return null;

            ActiveTimeEntryDto dto = null;
            TimeSpan? workTime = null;
            var entries = new List<ITimeEntry>();
            fault = ServiceHelper.ExecuteSafeCall(exc => IoC.TechLogService.LogException(typeof(TimeEntryLoggingService), exc), () =>
            {
                // In case end time is submitted, store it on the active entry first
                if (endTime != null)
                {
                    // The rounded logoff time is stored before EndLogging runs; when there is no
                    // active entry the supplied end time is dropped and EndLogging is still
                    // called.
                    var activeTimeEntry = this.LoggingService.LoadActiveTimeEntry(connection, this.Authentication.IdentityId);
                    if (activeTimeEntry != null)
                    {
                        activeTimeEntry.LogoffTime = TimeHelper.Round(endTime.Value, accuracy: 1);
                        this.LoggingService.SaveActiveTimeEntry(connection, activeTimeEntry);
                    }
                }

                // workTime is captured by the lambda and filled through EndLogging's out argument;
                // it stays null if anything before it throws.
                this.LoggingService.EndLogging(connection, this.Authentication.IdentityId, out workTime);
                // The active entry is reloaded after ending, so the result is whatever
                // LoadActiveTimeEntry yields at that point.
                dto = ActiveTimeEntryMapping.ToActiveTimeEntryDto(this.LoggingService.LoadActiveTimeEntry(connection, this.Authentication.IdentityId));

                // Return the already logged entries for today for the visual tracker
                var filter = new TimeEntryFilterStub { UserId = this.Authentication.IdentityId, TimeFrame = TimeEntrySearchTimeFrame.From, LogonTime = TimeHelper.Today, LogoffTime = TimeHelper.Today };
                entries = this.TimeEntryService.SearchTimeEntries(connection, filter);
            });
            todayEntries = entries.Select(x => TimeEntryMapping.ToTimeEntryDto(x)).ToList();
            // Copied out only after the safe call, since out parameters cannot be assigned inside
            // the lambda.
            committedWorkTime = workTime;

            return dto;
        }
        #endregion

        #region CancelLogging
        public void CancelLogging(out TpFault fault, TpAuthentication authentication)
        {
            var connection = this.Authentication.Evaluate(authentication, out fault, "logging@access");
            if (fault != null)
                return;

            // Cancelling returns nothing; only the fault reports the outcome.
            fault = ServiceHelper.ExecuteSafeCall(exc => IoC.TechLogService.LogException(typeof(TimeEntryLoggingService), exc), () =>
                this.LoggingService.CancelLogging(connection, this.Authentication.IdentityId));
        }
        #endregion

        #region SaveActiveTimeEntry
        /// <summary>
        /// Load, merge, validate, save, reload: the stored entry is loaded, the DTO changes are
        /// applied onto it, then it is validated before saving. If validation throws, the save is
        /// skipped and the fault comes from ExecuteSafeCall.
        /// </summary>
        public ActiveTimeEntryDto ValidateAndSaveActiveTimeEntry(out TpFault fault, TpAuthentication authentication, ActiveTimeEntryDto activeTimeEntry)
        {
            var connection = this.Authentication.Evaluate(authentication, out fault, "logging@manage");
            if (fault != null)
                return null;

            ActiveTimeEntryDto dto = null;
            fault = ServiceHelper.ExecuteSafeCall(exc => IoC.TechLogService.LogException(typeof(TimeEntryLoggingService), exc), () =>
                {
                    var dao = this.LoggingService.LoadActiveTimeEntry(connection, this.Authentication.IdentityId);
                    ActiveTimeEntryMapping.Update(dao, activeTimeEntry);
                    this.TimeEntryService.ValidateTimeEntry(connection, dao, false);
                    this.LoggingService.SaveActiveTimeEntry(connection, dao);
                    // Reloaded after saving so the returned DTO shows the persisted entry, not the
                    // merged object.
                    IActiveTimeEntry activeTimeEntryResult = this.LoggingService.LoadActiveTimeEntry(connection, this.Authentication.IdentityId);
                    dto = ActiveTimeEntryMapping.ToActiveTimeEntryDto(activeTimeEntryResult);
                });
            return dto;
        }

        /// <summary>
        /// Same sequence as ValidateAndSaveActiveTimeEntry, but accepts the narrower
        /// TimeEntryRestrictedSaveDto and so needs only logging@access instead of logging@manage.
        /// </summary>
        public ActiveTimeEntryDto ValidateAndSaveRestrictedActiveTimeEntry(out TpFault fault, TpAuthentication authentication, TimeEntryRestrictedSaveDto activeTimeEntry)
        {
            var connection = this.Authentication.Evaluate(authentication, out fault, "logging@access");
            if (fault != null)
                return null;

            ActiveTimeEntryDto dto = null;
            fault = ServiceHelper.ExecuteSafeCall(exc => IoC.TechLogService.LogException(typeof(TimeEntryLoggingService), exc), () =>
            {
                var dao = this.LoggingService.LoadActiveTimeEntry(connection, this.Authentication.IdentityId);
                ActiveTimeEntryMapping.Update(dao, activeTimeEntry);
                this.TimeEntryService.ValidateTimeEntry(connection, dao, false);
                this.LoggingService.SaveActiveTimeEntry(connection, dao);
                IActiveTimeEntry activeTimeEntryResult = this.LoggingService.LoadActiveTimeEntry(connection, this.Authentication.IdentityId);
                dto = ActiveTimeEntryMapping.ToActiveTimeEntryDto(activeTimeEntryResult);
            });
            return dto;
        }
        #endregion

        #region LockSession
        /// <summary>
        /// lockTime is passed through unchanged and may be null.
        /// </summary>
        public void LockSession(out TpFault fault, TpAuthentication authentication, DateTime? lockTime)
        {
            var connection = this.Authentication.Evaluate(authentication, out fault, "logging@access");
            if (fault != null)
                return;

            fault = ServiceHelper.ExecuteSafeCall(exc => IoC.TechLogService.LogException(typeof(TimeEntryLoggingService), exc),
                () => this.LoggingService.LockSesssion(connection, this.Authentication.IdentityId, lockTime));
        }
        #endregion

        #region UnlockSession
        /// <summary>
        /// dto stays null when UnlockSession returns no active entry; the fault alone does not
        /// distinguish that case.
        /// </summary>
        public ActiveTimeEntryDto UnlockSession(out TpFault fault, TpAuthentication authentication, DateTime? unlockTime)
        {
            var connection = this.Authentication.Evaluate(authentication, out fault, "logging@access");
            if (fault != null)
                return null;

            ActiveTimeEntryDto dto = null;
            fault = ServiceHelper.ExecuteSafeCall(exc => IoC.TechLogService.LogException(typeof(TimeEntryLoggingService), exc), () =>
            {
                IActiveTimeEntry activeTimeEntry = this.LoggingService.UnlockSession(connection, this.Authentication.IdentityId, unlockTime);
                if (activeTimeEntry != null)
                    dto = ActiveTimeEntryMapping.ToActiveTimeEntryDto(activeTimeEntry);
            });
            return dto;
        }
        #endregion

        #region SaveLoggingSettings
        public void SaveLoggingSettings(out TpFault fault, TpAuthentication authentication, LoggingSettingsDto settingsDto)
        {
            // Settings changes use their own logging@settings privilege.
            var connection = this.Authentication.Evaluate(authentication, out fault, "logging@settings");
            if (fault != null)
                return;

            fault = ServiceHelper.ExecuteSafeCall(exc => IoC.TechLogService.LogException(typeof(TimeEntryLoggingService), exc), () =>
                {
                    // Current settings are loaded first and handed to the mapping, so the DTO is
                    // merged into the stored settings rather than building a fresh object.
                    var settings = this.ConfigurationProvider.LoadNorneRexSettings(connection, this.Authentication.IdentityId);
                    settings = LoggingSettingsMapping.ToNorneRexSettings(settingsDto, settings);
                    this.ConfigurationProvider.SaveNorneRexSettings(connection, this.Authentication.IdentityId, settings);
                });
        }
        #endregion

        // ------------------------------------------------------------------------------------------- TOTAL TIME
        #region GetLoggingContext
        public LoggingContextDto GetLoggingContext(out TpFault fault, TpAuthentication authentication)
        {
            // Builds everything the tracker needs in one safe call; the time account is loaded
            // afterwards by a separate service call.
            var connection = this.Authentication.Evaluate(authentication, out fault, "logging@access");
            if (fault != null)
                return null;

            var context = new LoggingContextDto();
            fault = ServiceHelper.ExecuteSafeCall(exc => IoC.TechLogService.LogException(typeof(TimeEntryLoggingService), exc), () =>
                {
                    // Load active projects
                    var activeProjects = this.ProjectService.SearchAuthorizedProjects(connection, new ProjectSearchStub { EnrichWithTasks = true, InTimeFrame = true }, this.Authentication.IdentityId);
                    // A null project list becomes an empty list, so the loop below and callers can
                    // iterate safely.
                    context.ActiveProjects = activeProjects != null
                        ? activeProjects.Select(project => ProjectDtoMapping.ToProjectDto(project)).ToList()
                        : new List<ProjectDto>();
                    // Deleted tasks are removed only from the DTO task lists; activeProjects still
                    // contains them, which is why the task-id set below filters IsDeleted again.
                    foreach (var project in context.ActiveProjects)    // remove deleted tasks
                        project.TaskList.RemoveAll(task=>task.IsDeleted);

                    // Load common tasks
                    var commonTasks = this.ProjectService.GetCommonTasks(connection);
                    // Unlike activeProjects, commonTasks is mapped here without a null check,
                    // while the id set below does check it.
                    context.CommonTasks = commonTasks.Select(task => TaskDtoMapping.ToTaskDto(task)).ToList();

                    // Load an active task if available
                    var activeTimeEntry = this.LoggingService.LoadActiveTimeEntry(connection, this.Authentication.IdentityId);
                    // Null when no entry is running.
                    context.ActiveTimeEntry = activeTimeEntry != null ? ActiveTimeEntryMapping.ToActiveTimeEntryDto(activeTimeEntry) : null;

                    // Load settings
                    var settings = this.ConfigurationProvider.LoadNorneRexSettings(connection, this.Authentication.IdentityId);
                    context.Settings = LoggingSettingsMapping.ToLoggingSettingsDto(settings);

                    // Enrich settings info for a good display
                    IProject defaultProject = context.Settings.DefaultProjectId != null ? this.ProjectService.LoadProject(connection, context.Settings.DefaultProjectId.Value, true) : null;
                    ITask defaultTask = defaultProject != null && context.Settings.DefaultTaskId != null ? defaultProject.TaskList.FirstOrDefault(t => t.Id == context.Settings.DefaultTaskId.Value) : null;
                    context.Settings.DefaultProjectName = defaultProject != null ? defaultProject.ProjectName : string.Empty;
                    context.Settings.DefaultTaskName = defaultTask != null ? defaultTask.Description : string.Empty;

                    // Load the project+task you are supposed to use
                    var projectIds = activeProjects != null ? new HashSet<Guid>(activeProjects.Select(p => p.Id)) : new HashSet<Guid>();
                    var taskIds = commonTasks != null ? new HashSet<Guid>(commonTasks.Select(t => t.Id)) : new HashSet<Guid>();
                    if (activeProjects != null)
                        taskIds = new HashSet<Guid>(taskIds.Concat(activeProjects.SelectMany(p => p.TaskList).Where(t => !t.IsDeleted).Select(t => t.Id)));

                    // settings is dereferenced here without a null check, whereas
                    // StartWorkTimeLogging checks it, so this part depends on
                    // LoadNorneRexSettings returning an object.
                    switch (settings.DefaultProjectMode)
                    {
                        // Example: last used project P with task T. If P is not among the active
                        // projects, the system default project is proposed; T is proposed only if
                        // its id is in taskIds. That set spans all projects, so this check does
                        // not tie T to P.
                        case DefaultProjectMode.LastUsedProject:
                            var lastProject = this.ProjectService.GetLastProjectUsedByUser(connection, this.Authentication.IdentityId);
                            context.ProposedProjectId = lastProject != null && projectIds.Contains(lastProject.ProjectId)
                                ? lastProject.ProjectId : this.ProjectService.GetDefaultProjectId(connection);
                            context.ProposedTaskId = lastProject != null && taskIds.Contains(lastProject.TaskId)
                                ? (Guid?)lastProject.TaskId : null;
                            break;
                        // The fixed default from settings is validated the same way; an
                        // unavailable project falls back to the system default and an unavailable
                        // task to null.
                        case DefaultProjectMode.Fixed:
                            context.ProposedProjectId = projectIds.Contains(settings.DefaultProjectId) ? settings.DefaultProjectId : this.ProjectService.GetDefaultProjectId(connection);
                            context.ProposedTaskId = taskIds.Contains(settings.DefaultTaskId) ? settings.DefaultTaskId : (Guid?)null;
                            // Any other mode sets no proposal, leaving ProposedProjectId and
                            // ProposedTaskId at their defaults.
                            break;
                    }

                    // Load the today's work times
                    var filter = new TimeEntryFilterStub { UserId = this.Authentication.IdentityId, TimeFrame = TimeEntrySearchTimeFrame.From, LogonTime = TimeHelper.Today, LogoffTime = TimeHelper.Today };
                    List<ITimeEntry> todayEntries = this.TimeEntryService.SearchTimeEntries(connection, filter);
                    // Only work-time entries are kept here, so break entries are excluded from the
                    // context.
                    context.TodayEntries = todayEntries.Where(x => x.IsWorkTime).Select(x => TimeEntryMapping.ToTimeEntryDto(x)).ToList();
                });
            // The time account is fetched only when the safe call succeeded; LoadTimeAccounts then
            // overwrites fault with its own result.
            if (fault == null)
            {
                // Uses the same authentication and a SelectedUser filter for yesterday's date;
                // FirstOrDefault leaves TimeAccount null when no account is returned.
                context.TimeAccount = this.SummaryServiceFacade.LoadTimeAccounts(out fault, authentication, new UserSearchDto { UserFiltering = Enums.Users.UserFiltering.SelectedUser },
                                               TimeHelper.Today.AddDays(-1)).FirstOrDefault();
            }
            // The context is returned even when fault is set, possibly filled only up to the
            // failing step.
            return context;
        }
        #endregion

        #region Sanity
        /// <summary>
        /// Takes no authentication and always reports no fault; returns the current TimeHelper time
        /// converted to UTC. Virtual so subclasses can override it.
        /// </summary>
        public virtual DateTime Sanity(out TpFault fault)
        {
            fault = null;
            return TimeHelper.Now().ToUniversalTime();
        }
        #endregion
    }
}
