/*
 * Serves the blocking sync operations: reading user profiles, time entries and projects for a
 * client, recording the last sync time, and applying the client's projects, tasks and time
 * entries. Every method follows the same two steps. First, Evaluate checks the authentication
 * against a permission string and returns a connection, and any fault it reports ends the call at
 * once. Second, the work runs in a delegate passed to ExecuteSafeCall, whose returned fault
 * becomes the caller's out fault. Results are captured in locals that the delegate assigns, so on
 * a fault the caller gets whatever those locals held by then. The two apply methods hand off to
 * ProjectSyncService and TimeEntrySyncService with empty progress callbacks.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PrilaVia.Utils;
using MoreLinq;
using TellaLin.Business.Factory;
using TellaLin.Core.Services.AuthenticationService;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.ProjectService.Mappings;
using TellaLin.Core.Services.SyncService.Dto;
using TellaLin.Core.Services.SyncService.Mappings;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Services.TimeEntryService.Mappings;
using TellaLin.Dao;
using TellaLin.Dao.Core;
using TellaLin.Dao.Projects;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Enums.TimeEntries;

#endregion

namespace TellaLin.Core.Services.SyncService
{
    /// <summary>
    /// A class that implements the sync service.
    /// </summary>
    /// <seealso cref="TellaLin.Core.Services.SyncService.ITpSyncService"/>
    public class TpSyncService : TpAuthenticationService, ITpSyncService
    {
        /// <summary>
        /// Gets useable sync user profiles.
        /// </summary>
        /// <param name="fault">The fault.</param>
        /// <param name="authentication">The authentication.</param>
        /// <seealso cref="TellaLin.Core.Services.SyncService.ITpSyncService.GetUseableSyncUserProfiles"/>
        public List<SyncUserProfileDto> GetUseableSyncUserProfiles(out TpFault fault, TpAuthentication authentication)
        {
            // Requires the "sync@access" permission; the connection returned here is the one every
            // service call below uses.
            TpFault error; var connection = Evaluate(authentication, out error, "sync@access");
            if (error != null)
            {
                // On a failed check the caller gets the fault and a null list, and no data is
                // read.
                fault = error;
                return null;
            }

            // Stays null unless the delegate reaches one of its assignments, so a fault raised
            // before then returns null.
            List<SyncUserProfileDto> result = null;

            fault = ExecuteSafeCall(delegate
                                    {
                                        // Uses the role set on the current thread's principal.
                                        // With "core@switchIdentity", every user that
                                        // UserService.SearchAuthorizedUsers returns for an empty
                                        // search stub is offered. Without it, the list holds only
                                        // the connection's own user.
                                        if (Thread.CurrentPrincipal.IsInRole("core@switchIdentity"))
                                        {
                                            var users = UserService.SearchAuthorizedUsers(connection, new UserSearchStub());
                                            result = users.Select(u => SyncUserProfileDtoMapping.ToSyncUserProfileDto(u)).ToList();
                                        }
                                        else
                                        {
                                            // Uses connection.CurrentUserId, not IdentityId, so
                                            // this is the user behind the connection.
                                            var user = UserService.LoadUser(connection, connection.CurrentUserId);
                                            var syncUser = SyncUserProfileDtoMapping.ToSyncUserProfileDto(user);
                                            result = new List<SyncUserProfileDto> { syncUser };
                                        }
                                    });

            // Returns the list even when fault is set, because the delegate may have assigned it
            // before failing.
            return result;
        }

        /// <summary>
        /// Searches time entries and projects and the common tasks for synchronisation.
        /// </summary>
        /// <param name="fault">The fault.</param>
        /// <param name="authentication">The authentication.</param>
        /// <param name="lastSyncTime">Last sync time.</param>
        /// <param name="timeEntries">The time entries.</param>
        /// <param name="projects">The projects.</param>
        /// <param name="commonTasks">The common tasks.</param>
        /// <seealso cref="TellaLin.Core.Services.SyncService.ITpSyncService.SearchTimeEntriesForSynchronisation"/>
        public void SearchTimeEntriesForSynchronisation(out TpFault fault, TpAuthentication authentication, DateTime? lastSyncTime, out IEnumerable<TimeEntryDto> timeEntries, out IEnumerable<ProjectDto> projects, out IEnumerable<TaskDto> commonTasks)
        {
            // The search runs under the "timeEntries@upload" permission. All three outputs must be
            // assigned on every path, so the early return sets them to null.
            TpFault error; var connection = Evaluate(authentication, out error, "timeEntries@upload");
            if (error != null)
            {
                fault = error; timeEntries = null; projects = null; commonTasks = null;
                return;
            }

            // These start as empty lists, so the outputs below are never null once the permission
            // check has passed.
            var foundEntries = new List<ITimeEntry>();
            var foundProjects = new List<IProject>();
            var foundTasks = new List<ITask>();

            fault = ExecuteSafeCall(() =>
                                    {
                                        ITimeEntryFilter useFilter;
                                        // A null or DateTime.MinValue lastSyncTime means a first
                                        // sync and fetches all of the user's entries. Any later
                                        // value fetches a partial window from that time to one
                                        // year after today. For example, a lastSyncTime of
                                        // yesterday covers yesterday through today plus a year.
                                        if (!lastSyncTime.HasValue || lastSyncTime <= DateTime.MinValue)
                                        {
                                            // Breaks, public holidays and weekends are left out.
                                            // Rows 1 to Int32.MaxValue take every match in one
                                            // page.
                                            useFilter = new TimeEntryFilterStub
                                                            {
                                                                UserId = IdentityId,
                                                                TimeFrame = TimeEntrySearchTimeFrame.All,
                                                                ShowBreaks = false,
                                                                ShowPublicHolidays = false,
                                                                ShowWeekends = false,
                                                                FirstRow = 1,
                                                                LastRow = Int32.MaxValue
                                                            };
                                        }
                                        else
                                        {
                                            useFilter = new TimeEntryFilterStub
                                                            {
                                                                UserId = IdentityId,
                                                                TimeFrame = TimeEntrySearchTimeFrame.Partial,
                                                                LogonTime = lastSyncTime.Value,
                                                                LogoffTime = TimeHelper.Today.AddYears(1),
                                                                ShowBreaks = false,
                                                                ShowPublicHolidays = false,
                                                                ShowWeekends = false,
                                                                FirstRow = 1,
                                                                LastRow = int.MaxValue
                                                            };
                                        }
                                        // Entries are searched for IdentityId, the identity the
                                        // client syncs as.
                                        foundEntries = TimeEntryService.SearchTimeEntries(connection, useFilter).ToList();

                                        // Loads each referenced project once. Entries with
                                        // projects A, A, B and an empty Guid cause two LoadProject
                                        // calls, for A and for B, in first-seen order. Projects
                                        // added before a failing load stay in foundProjects.
                                        foundEntries
                                            .Where(fe => fe.ProjectId != Guid.Empty)
                                            .Select(fe => fe.ProjectId).Distinct()
                                            .ForEach(id => foundProjects.Add(ProjectService.LoadProject(connection, id, true)));

                                        // Keeps only common tasks that some entry references, by
                                        // joining all common tasks with the distinct non-empty
                                        // task ids. Task ids with no matching common task produce
                                        // nothing. The order follows GetAllCommonTasks.
                                        foundTasks = ProjectService.GetAllCommonTasks(connection)
                                            .Join(foundEntries
                                                .Where(fe => fe.TaskId != Guid.Empty)
                                                .Select(fe => fe.TaskId).Distinct(),
                                                  ct => ct.Id, taskId => taskId, (ct, taskId) => ct)
                                            .ToList();
                                    });

            // These Select projections are lazy, so the mapping to DTOs runs only when the caller
            // enumerates them.
            timeEntries = foundEntries.Select(te => TimeEntryMapping.ToTimeEntryDto(te));
            projects = foundProjects.Select(p => ProjectDtoMapping.ToProjectDto(p));
            commonTasks = foundTasks.Select(t => TaskDtoMapping.ToTaskDto(t));
        }

        /// <summary>
        /// Searches projects for synchronisation.
        /// </summary>
        /// <param name="fault">The fault.</param>
        /// <param name="authentication">The authentication.</param>
        /// <seealso cref="TellaLin.Core.Services.SyncService.ITpSyncService.SearchProjectsForSynchronisation"/>
        public IEnumerable<ProjectDto> SearchProjectsForSynchronisation(out TpFault fault, TpAuthentication authentication)
        {
            // Requires "projects@upload". Evaluate writes straight into the out fault here, so a
            // failed check returns null with that fault.
            var connection = Evaluate(authentication, out fault, "projects@upload");
            if (fault != null) return null;

            List<ProjectDto> result = null;

            fault = ExecuteSafeCall(() =>
                                    {
                                        // EnrichWithTasks asks for the projects' tasks as well,
                                        // because the next steps read TaskList.
                                        var filter = new ProjectSearchStub { EnrichWithTasks = true };
                                        var foundProjects = ProjectService.SearchActiveProjects(connection, filter);
                                        // A null search result leaves result null, so the caller
                                        // can get null together with a null fault.
                                        if (foundProjects != null)
                                        {
                                            // Strips deleted tasks from each project's TaskList
                                            // before mapping, so the DTOs carry only tasks that
                                            // are not deleted. This changes the loaded project
                                            // objects in place.
                                            foundProjects.ForEach(p => p.TaskList.RemoveAll(task => task.IsDeleted));
                                            result = foundProjects.Select(project => ProjectDtoMapping.ToProjectDto(project)).ToList();
                                        }
                                    });
            return result;
        }

        /// <summary>
        /// Updates the last sync date.
        /// </summary>
        /// <param name="fault">The fault.</param>
        /// <param name="authentication">The authentication.</param>
        /// <param name="syncDate">The sync date.</param>
        /// <seealso cref="TellaLin.Core.Services.SyncService.ITpSyncService.UpdateLastSyncDate"/>
        public void UpdateLastSyncDate(out TpFault fault, DateTime? syncDate, TpAuthentication authentication)
        {
            // Uses the same "timeEntries@upload" permission as the time-entry search.
            TpFault error; var connection = Evaluate(authentication, out error, "timeEntries@upload");
            if (error != null)
            {
                fault = error;
                return;
            }

            fault = ExecuteSafeCall(delegate
                                    {
                                        // Loads, changes and saves the user named by IdentityId,
                                        // the same identity the time-entry search filters on.
                                        var user = UserService.LoadUser(connection, IdentityId);
                                        // A null syncDate stamps the current time from
                                        // TimeHelper.Now().
                                        user.LastSyncTime = syncDate ?? TimeHelper.Now();
                                        UserService.SaveUser(connection, user);
                                    });
        }

        /// <summary>
        /// Applies the projects and common tasks. This method does NOT do a callback.
        /// </summary>
        /// <param name="fault">The fault.</param>
        /// <param name="authentication">The authentication.</param>
        /// <param name="projects">The projects.</param>
        /// <param name="commonTasks">The common tasks.</param>
        /// <seealso cref="TellaLin.Core.Services.SyncService.ITpSyncService.ApplyProjects"/>
        public void ApplyProjects(out TpFault fault, TpAuthentication authentication, IEnumerable<ProjectDto> projects, IEnumerable<TaskDto> commonTasks)
        {
            // Requires "projects@download", the same permission the asynchronous ApplyProjects
            // checks.
            TpFault error; var connection = Evaluate(authentication, out error, "projects@download");
            if (error != null)
            {
                fault = error;
                return;
            }

            // Both input sequences are turned into lists before ProjectSyncService runs, so each
            // is enumerated once. Mapping errors happen inside ExecuteSafeCall and come back as
            // its fault.
            fault = ExecuteSafeCall(() =>
                                        {
                                            var commonTasksStubs = commonTasks.Select(TaskStubMapping.ToTaskStub).ToList();
                                            var projectStubs = projects.Select(ProjectStubMapping.ToProjectStub).ToList();
                                            // ProjectSyncService fills these maps of changed ids,
                                            // but this method does not use or return them.
                                            Dictionary<Guid, Guid> changedProjectIds, changedTaskIds;

                                            // process projects and tasks in outer service
                                            ProjectSyncService.ApplyProjects(connection, connection.CurrentUserId, projectStubs, commonTasksStubs,
                                                out changedProjectIds,
                                                out changedTaskIds,
                                                (step, max) => { });
                                        });
        }

        /// <summary>
        /// Applies the time entries with projects and tasks. This method does NOT do a callback.
        /// </summary>
        /// <param name="fault">The fault.</param>
        /// <param name="authentication">The authentication.</param>
        /// <param name="timeEntries">The time entries.</param>
        /// <param name="projects">The projects.</param>
        /// <param name="commonTasks">The common tasks.</param>
        /// <seealso cref="TellaLin.Core.Services.SyncService.ITpSyncService.ApplyTimeEntries"/>
        public void ApplyTimeEntries(out TpFault fault, TpAuthentication authentication, IEnumerable<TimeEntrySaveDto> timeEntries, IEnumerable<ProjectDto> projects, IEnumerable<TaskDto> commonTasks)
        {
            // Requires "timeEntries@download". The user who owns the entries is IdentityId, not
            // the connection's user.
            TpFault error; var connection = Evaluate(authentication, out error, "timeEntries@download");
            if (error != null)
            {
                fault = error;
                return;
            }

            fault = ExecuteSafeCall(() =>
                                    {
                                        // Each input is mapped and turned into a list up front, so
                                        // every sequence is enumerated exactly once inside
                                        // ExecuteSafeCall.
                                        var commonTasksStubs = commonTasks.Select(TaskStubMapping.ToTaskStub).ToList();
                                        var projectStubs = projects.Select(ProjectStubMapping.ToProjectStub).ToList();
                                        // Each saved entry is mapped with IdentityId, so the
                                        // entries are created for the identity being synced.
                                        var timeEntryStubs = timeEntries.Select(te => TimeEntryMapping.ToTimeEntry(te, IdentityId)).ToList();

                                        // process time entries in outer service

                                        TimeEntrySyncService.ApplyTimeEntries(connection, IdentityId, timeEntryStubs,
                                                projectStubs,
                                                commonTasksStubs,
                                                (step, max) => { }
                                            );
                                    });
        }
    }
}
