/*
 * Exposes the signed-in user's live time logging as service calls: starting work or break logging,
 * ending, cancelling, locking and unlocking the session, editing the active entry, saving logging
 * settings and building the logging screen's context. Every method follows one pattern: Evaluate
 * checks the authentication against a permission string and yields a connection, an early return
 * happens when it reports a fault, and the real work runs inside ExecuteSafeCall, whose returned
 * fault replaces the first one. Results are written to locals inside the delegate and copied out
 * afterwards. Calls that change the active entry load it again before mapping, so callers get the
 * stored state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Factory = TellaLin.Business.Factory;
using TellaLin.Core.Services.AuthenticationService;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.ProjectService.Mappings;
using TellaLin.Core.Services.TimeEntryLoggingService.Dto;
using TellaLin.Core.Services.TimeEntryLoggingService.Mappings;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Services.TimeEntryService.Mappings;
using TellaLin.Dao;
using TellaLin.Dao.Projects;
using TellaLin.Dao.Settings;
using TellaLin.Dao.TimeEntries;

namespace TellaLin.Core.Services.TimeEntryLoggingService
{
    public class TimeEntryLoggingService : TpAuthenticationService, ITimeEntryLoggingService
    {
        public ActiveTimeEntryDto GetActiveTimeEntry(out TpFault fault, TpAuthentication authentication)
        {
            // Needs only the basic "logging@access" permission because it reads and never writes.
            ITellaLinConnection connection = Evaluate(authentication, out fault, "logging@access");
            if (fault != null)
            {
                return null;
            }
            // Stays null unless the delegate reaches the mapping line, so a failed call gives the
            // caller null alongside the fault from ExecuteSafeCall.
            ActiveTimeEntryDto result = null;
            fault = ExecuteSafeCall(
                delegate
                {
                    IActiveTimeEntry activeTimeEntry = Factory.TimeEntryLoggingService.LoadActiveTimeEntry(connection, IdentityId);
                    result = ActiveTimeEntryMapping.ToActiveTimeEntryDto(activeTimeEntry);
                });
            return result;
        }

        public ActiveTimeEntryDto StartWorkTimeLogging(out TpFault fault, TpAuthentication authentication, Guid projectId, Guid taskId, String description, out List<TimeEntryDto> todayEntries)
        {
            ITellaLinConnection connection = Evaluate(authentication, out fault, "logging@access");
            // An out parameter must be assigned on every path, including the early return below,
            // so it is cleared before the fault check.
            todayEntries = null;
            if (fault != null)
            {
                return null;
            }
            ActiveTimeEntryDto result = null;
            // Starts as an empty list, so the projection after ExecuteSafeCall still runs and
            // yields an empty todayEntries if the delegate stops before the search.
            List<ITimeEntry> entries = new List<ITimeEntry>();
            fault = ExecuteSafeCall(
                delegate
                {
                    Factory.TimeEntryLoggingService.StartWorkTimeLogging(connection, IdentityId, projectId, taskId, description);
                    // Loaded again after starting so the returned DTO shows the entry exactly as
                    // it was stored.
                    IActiveTimeEntry activeTimeEntry = Factory.TimeEntryLoggingService.LoadActiveTimeEntry(connection, IdentityId);
                    result = ActiveTimeEntryMapping.ToActiveTimeEntryDto(activeTimeEntry);
                    // Setting both LogonTime and LogoffTime to DateTime.Today with
                    // IntersectsWithDate asks for every entry touching the current local date;
                    // unlike GetLoggingContext, break entries are not filtered out here.
                    ITimeEntryFilter filter = new TimeEntryFilterStub();
                    filter.UserId = IdentityId;
                    filter.TimeFrame = TimeEntrySearchTimeFrame.IntersectsWithDate;
                    filter.LogonTime = DateTime.Today;
                    filter.LogoffTime = DateTime.Today;
                    entries = Factory.TimeEntryService.SearchTimeEntries(connection, filter);
                });
            // The out parameter is filled outside the delegate because C# forbids using out
            // parameters inside an anonymous method; the captured local carries the value across.
            todayEntries = entries.Select(x => TimeEntryMapping.ToTimeEntryDto(x)).ToList();
            return result;
        }

        public ActiveTimeEntryDto StartBreakTimeLogging(out TpFault fault, TpAuthentication authentication)
        {
            ITellaLinConnection connection = Evaluate(authentication, out fault, "logging@access");
            if (fault != null)
            {
                return null;
            }
            ActiveTimeEntryDto result = null;
            fault = ExecuteSafeCall(delegate
            {
                Factory.TimeEntryLoggingService.StartBreakTimeLogging(connection, IdentityId);
                IActiveTimeEntry activeTimeEntry = Factory.TimeEntryLoggingService.LoadActiveTimeEntry(connection, IdentityId);
                result = ActiveTimeEntryMapping.ToActiveTimeEntryDto(activeTimeEntry);
            });
            return result;
        }

        public ActiveTimeEntryDto EndLogging(out TpFault fault, TpAuthentication authentication, DateTime? endTime, out TimeSpan? committedWorkTime, out List<TimeEntryDto> todayEntries)
        {
            committedWorkTime = null;
            todayEntries = null;
            // Supplying an explicit end time overrides the recorded time, so that path needs
            // "logging@manage"; ending at the current moment needs only "logging@access".
            string permission = endTime.HasValue ? "logging@manage" : "logging@access";
            ITellaLinConnection connection = Evaluate(authentication, out fault, permission);
            if (fault != null)
            {
                return null;
            }
            ActiveTimeEntryDto result = null;
            TimeSpan? workTime = null;
            List<ITimeEntry> entries = new List<ITimeEntry>();
            fault = ExecuteSafeCall(delegate
            {
                // The requested logoff time is stored on the active entry before EndLogging is
                // called; in the reverse order the entry would be ended before the requested time
                // was saved.
                if (endTime.HasValue)
                {
                    IActiveTimeEntry timeEntry = Factory.TimeEntryLoggingService.LoadActiveTimeEntry(connection, IdentityId);
                    timeEntry.LogoffTime = endTime.Value;
                    Factory.TimeEntryLoggingService.SaveActiveTimeEntry(connection, timeEntry);
                }
                // workTime stays null if the delegate stops before this call, so committedWorkTime
                // is null on failure.
                Factory.TimeEntryLoggingService.EndLogging(connection, IdentityId, out workTime);
                // Reloaded after ending, so the result reflects whatever the user's active entry
                // is once logging has stopped.
                IActiveTimeEntry activeTimeEntry = Factory.TimeEntryLoggingService.LoadActiveTimeEntry(connection, IdentityId);
                result = ActiveTimeEntryMapping.ToActiveTimeEntryDto(activeTimeEntry);

                ITimeEntryFilter filter = new TimeEntryFilterStub();
                filter.UserId = IdentityId;
                filter.TimeFrame = TimeEntrySearchTimeFrame.IntersectsWithDate;
                filter.LogonTime = DateTime.Today;
                filter.LogoffTime = DateTime.Today;
                entries = Factory.TimeEntryService.SearchTimeEntries(connection, filter);
            });
            todayEntries = entries.Select(x => TimeEntryMapping.ToTimeEntryDto(x)).ToList();
            // Copied here rather than inside the delegate because an out parameter cannot be
            // captured by an anonymous method.
            committedWorkTime = workTime;
            return result;
        }

        public void CancelLogging(out TpFault fault, TpAuthentication authentication)
        {
            ITellaLinConnection connection = Evaluate(authentication, out fault, "logging@access");
            if (fault != null)
            {
                return;
            }
            fault = ExecuteSafeCall(() => Factory.TimeEntryLoggingService.CancelLogging(connection, IdentityId));
        }

        public ActiveTimeEntryDto ValidateAndSaveActiveTimeEntry(out TpFault fault, TpAuthentication authentication, ActiveTimeEntryDto activeTimeEntry)
        {
            // Needs "logging@manage" because the caller can rewrite fields of the running entry,
            // not only start or stop it.
            ITellaLinConnection connection = Evaluate(authentication, out fault, "logging@manage");
            if (fault != null)
            {
                return null;
            }
            ActiveTimeEntryDto result = null;
            fault = ExecuteSafeCall(
                delegate
                {
                    // Load, overlay the DTO, validate, save, reload: validation runs on the merged
                    // entry, so a DTO that breaks the rules fails before SaveActiveTimeEntry and
                    // nothing is stored.
                    var entry = Factory.TimeEntryLoggingService.LoadActiveTimeEntry(connection, IdentityId);
                    ActiveTimeEntryMapping.Update(entry, activeTimeEntry);
                    Factory.TimeEntryService.ValidateTimeEntry(connection, entry, false);
                    Factory.TimeEntryLoggingService.SaveActiveTimeEntry(connection, entry);
                    // Reloading after the save makes the returned DTO show the persisted values,
                    // not the merged in-memory object.
                    entry =Factory.TimeEntryLoggingService.LoadActiveTimeEntry(connection, IdentityId);
                    result = ActiveTimeEntryMapping.ToActiveTimeEntryDto(entry);
                });
            return result;
        }

        /// <summary>
        /// Same load, update, validate, save and reload sequence as ValidateAndSaveActiveTimeEntry,
        /// but it takes the restricted DTO and is gated by "timeEntries@restrictedEdit" instead of
        /// "logging@manage".
        /// </summary>
        public ActiveTimeEntryDto ValidateAndSaveRestrictedActiveTimeEntry(out TpFault fault, TpAuthentication authentication, TimeEntryRestrictedSaveDto activeTimeEntry)
        {
            ITellaLinConnection connection = Evaluate(authentication, out fault, "timeEntries@restrictedEdit");
            if (fault != null)
            {
                return null;
            }
            ActiveTimeEntryDto result = null;
            fault = ExecuteSafeCall(
                delegate
                {
                    var entry = Factory.TimeEntryLoggingService.LoadActiveTimeEntry(connection, IdentityId);
                    ActiveTimeEntryMapping.Update(entry, activeTimeEntry);
                    Factory.TimeEntryService.ValidateTimeEntry(connection, entry, false);
                    Factory.TimeEntryLoggingService.SaveActiveTimeEntry(connection, entry);
                    entry = Factory.TimeEntryLoggingService.LoadActiveTimeEntry(connection, IdentityId);
                    result = ActiveTimeEntryMapping.ToActiveTimeEntryDto(entry);
                });
            return result;
        }

        public void LockSession(out TpFault fault, TpAuthentication authentication, DateTime? lockTime)
        {
            ITellaLinConnection connection = Evaluate(authentication, out fault, "logging@access");
            if (fault != null)
            {
                return;
            }
            // lockTime is passed through unchanged, including null; how null is treated is left to
            // the business layer.
            fault = ExecuteSafeCall(() => Factory.TimeEntryLoggingService.LockSesssion(connection, IdentityId, lockTime));
        }

        public ActiveTimeEntryDto UnlockSession(out TpFault fault, TpAuthentication authentication)
        {
            ITellaLinConnection connection = Evaluate(authentication, out fault, "logging@access");
            if (fault != null)
            {
                return null;
            }
            ActiveTimeEntryDto result = null;
            fault = ExecuteSafeCall(delegate
                                        {
                                            IActiveTimeEntry timeEntry = Factory.TimeEntryLoggingService.UnlockSession(connection, IdentityId);
                                            // When UnlockSession returns no entry, result stays
                                            // null and no fault is raised by this method, so
                                            // callers must accept a null result on success.
                                            if (timeEntry != null)
                                            {
                                                result = ActiveTimeEntryMapping.ToActiveTimeEntryDto(timeEntry);
                                            }
                                        });
            return result;
        }

        public void SaveLoggingSettings(out TpFault fault, TpAuthentication authentication, LoggingSettingsDto settingsDto)
        {
            ITellaLinConnection connection = Evaluate(authentication, out fault, "logging@settings");
            if (fault != null)
            {
                return;
            }
            fault = ExecuteSafeCall(delegate
            {
                // The current settings are loaded first and handed to the mapping together with
                // the DTO; the object it returns is what gets saved.
                var settings = Factory.ConfigurationProvider.LoadNorneRexSettings(connection, IdentityId);
                settings = LoggingSettingsMapping.ToNorneRexSettings(settingsDto, settings);
                Factory.ConfigurationProvider.SaveNorneRexSettings(connection, IdentityId, settings);
            });
        }

        public TimeEntryDto CreateNewTimeEntry(out TpFault fault, TpAuthentication authentication, DateTime date)
        {
            ITellaLinConnection connection = Evaluate(authentication, out fault, "timeEntries@manage");
            if (fault != null)
            {
                return null;
            }
            TimeEntryDto result = null;
            fault = ExecuteSafeCall(delegate
            {
                ITimeEntry entry = Factory.TimeEntryLoggingService.CreateNewTimeEntry(connection, IdentityId, date);
                result = TimeEntryMapping.ToTimeEntryDto(entry);
            });
            return result;
        }

        public LoggingContextDto GetLoggingContext(out TpFault fault, TpAuthentication authentication)
        {
            ITellaLinConnection connection = Evaluate(authentication, out fault, "logging@access");
            if (fault != null)
            {
                return null;
            }
            // Created before ExecuteSafeCall and returned on every path after authentication, so a
            // failing delegate still yields a non-null context holding whatever was filled in
            // before the failure, together with the fault.
            LoggingContextDto context = new LoggingContextDto();
            fault = ExecuteSafeCall(delegate
            {
                List<IProject> activeProjects = Factory.ProjectService.SearchAuthorizedProjects(
                    connection, new ProjectSearchStub() { EnrichWithTasks = true, InTimeFrame = true }, IdentityId);
                // A null project list becomes an empty list, so the loop below and later callers
                // never see null.
                context.ActiveProjects = activeProjects != null ?
                    activeProjects.Select(project => ProjectDtoMapping.ToProjectDto(project)).ToList() :
                    new List<ProjectDto>();
                foreach (ProjectDto project in context.ActiveProjects)
                {
                    // Deleted tasks are dropped from each project's DTO task list so they cannot
                    // be offered for logging.
                    project.TaskList.RemoveAll(task => task.IsDeleted);
                }
                List<ITask> commonTasks = Factory.ProjectService.GetCommonTasks(connection);
                context.CommonTasks = commonTasks.Select(task => TaskDtoMapping.ToTaskDto(task)).ToList();
                IActiveTimeEntry activeTimeEntry = Factory.TimeEntryLoggingService.LoadActiveTimeEntry(connection, IdentityId);
                context.ActiveTimeEntry = activeTimeEntry != null ? ActiveTimeEntryMapping.ToActiveTimeEntryDto(activeTimeEntry) : null;
                INorneRexSettings settings = Factory.ConfigurationProvider.LoadNorneRexSettings(connection, IdentityId);
                context.Settings = LoggingSettingsMapping.ToLoggingSettingsDto(settings);
                // create sets with Ids of projects and tasks, that user has access to
                HashSet<Guid> projectIds = activeProjects != null ? new HashSet<Guid>(activeProjects.Select(p => p.Id)) : new HashSet<Guid>();
                HashSet<Guid> taskIds = commonTasks != null ? new HashSet<Guid>(commonTasks.Select(t => t.Id)) : new HashSet<Guid>();
                if (activeProjects != null)
                {
                    // Task ids are the common tasks plus every non-deleted task of the authorized
                    // projects; building a new HashSet drops ids that appear in both.
                    taskIds = new HashSet<Guid>(taskIds
                        .Concat(activeProjects.SelectMany(p => p.TaskList)
                        .Where(t => !t.IsDeleted)
                        .Select(t => t.Id)));
                }
                ILastUsedProject lastUsedProject = Factory.ProjectService.GetLastProjectUsedByUser(connection, IdentityId);
                // check if the project exists and if the user has access to it
                context.ProposedProjectId = lastUsedProject != null && projectIds.Contains(lastUsedProject.ProjectId)
                    ? lastUsedProject.ProjectId
                    : Factory.ProjectService.GetDefaultProjectId(connection);
                // With no last used project, or a last task the user can no longer reach, no task
                // is proposed.
                context.ProposedTaskId = lastUsedProject != null && taskIds.Contains(lastUsedProject.TaskId)
                    ? (Guid?)lastUsedProject.TaskId
                    : null;
                // load today's time entries
                ITimeEntryFilter filter = new TimeEntryFilterStub();
                filter.UserId = IdentityId;
                filter.TimeFrame = TimeEntrySearchTimeFrame.IntersectsWithDate;
                filter.LogonTime = DateTime.Today;
                filter.LogoffTime = DateTime.Today;
                List<ITimeEntry> entries = Factory.TimeEntryService.SearchTimeEntries(connection, filter);
                // Only work-time entries go into today's list here, while StartWorkTimeLogging and
                // EndLogging return every entry for the day.
                context.TodayEntries = entries.Where(x => x.IsWorkTime).Select(x => TimeEntryMapping.ToTimeEntryDto(x)).ToList();
            });
            return context;
        }
    }
}
