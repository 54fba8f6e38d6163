/*
 * Serves a synchronisation client in four ways. It lists the user profiles the caller may sync as,
 * and gathers the time entries changed since a given time together with the projects and common
 * tasks those entries refer to. It also lists active projects with only their non-deleted tasks,
 * and stamps the user's last sync time. Each method follows the Evaluate-then-ExecuteSafeCall
 * pattern, requiring sync@access, timeEntries@upload or projects@upload.
 * SearchTimeEntriesForSynchronisation takes its start time as a parameter and does not read the
 * LastSyncTime that UpdateLastSyncDate stores, so the caller carries that value between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using MoreLinq;
using TellaLin.Business;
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

namespace TellaLin.Core.Services.SyncService {
    /// <summary>
    /// Has no fields of its own; the inherited IdentityId serves both as the user filter for time
    /// entries and as the user whose sync time is stamped.
    /// </summary>
    public class TpSyncInfoService :
    TpAuthenticationService,
    ITpSyncInfoService
    {
        #region ITpSyncInfoService Members

        public List<SyncUserProfileDto> GetUseableSyncUserProfiles(out TpFault fault, TpAuthentication authentication)
        {
            ITellaLinConnection connection = Evaluate(authentication, out fault, "sync@access");
            if (fault != null)
                return null;

            List<SyncUserProfileDto> result = null;

            fault = ExecuteSafeCall(delegate
                                        {
                                            // The role check runs against the thread's current
                                            // principal, not the connection. Holders of
                                            // core@switchIdentity get every authorized user as a
                                            // possible profile; everyone else gets only their own.
                                            if (System.Threading.Thread.CurrentPrincipal.IsInRole("core@switchIdentity"))
                                            {
                                                // The search stub is passed with no properties set,
                                                // so the result depends only on the backend's
                                                // defaults for SearchAuthorizedUsers.
                                                List<IUser> tempUsers = Factory.UserService.SearchAuthorizedUsers(connection, new UserSearchStub());
                                                result = tempUsers.Select(u => SyncUserProfileDtoMapping.ToSyncUserProfileDto(u)).ToList();
                                            }
                                            else
                                            {                                               
                                                // Loaded through connection.CurrentUserId, whereas
                                                // UpdateLastSyncDate and the time entry filter use
                                                // the inherited IdentityId.
                                                IUser ourCurrentUser = Factory.UserService.LoadUser(connection, connection.CurrentUserId);
                                                SyncUserProfileDto sw = SyncUserProfileDtoMapping.ToSyncUserProfileDto(ourCurrentUser);
                                                // Wrapped in a one-element list so both branches
                                                // hand back the same shape.
                                                result = new List<SyncUserProfileDto> { sw };
                                            }                                            
                                        });
            

            return result;
        }
        /// <summary>
        /// Searches for a list of time entries, projects and common tasks that are either new or have changed
        /// since the last synchronisation.
        /// </summary>
        /// <param name="lastSyncTime">The time of the last synchronisation [job] execution.</param>
        public void SearchTimeEntriesForSynchronisation(
            out TpFault fault,
            TpAuthentication authentication,
            DateTime lastSyncTime,
            out IEnumerable<TimeEntryDto> timeEntries,
            out IEnumerable<ProjectDto> projects,
            out IEnumerable<TaskDto> commonTasks)
        {
            // Needs timeEntries@upload; the language requires every out parameter to be assigned
            // even on the early return, hence the three nulls.
            ITellaLinConnection connection = Evaluate(authentication, out fault, "timeEntries@upload");
            if (fault != null)
            {
                timeEntries = null;
                projects = null;
                commonTasks = null;
                return;
            }

            //On first sync lastSyncTime is DateTime.MinValue   
            //Then just search for all timeentries
            List<ITimeEntry> foundEntries = new List<ITimeEntry>();
            // These start empty so the projections at the end always have a source, even when the
            // delegate stops early.
            var foundProjects = new List<IProject>();
            var foundTasks = new List<ITask>();

            fault = ExecuteSafeCall(delegate
                                        {
                                            TimeEntryFilterStub filter;
                                            // Both filters target IdentityId, switch off breaks,
                                            // public holidays and weekends, and ask for rows 1 to
                                            // Int32.MaxValue, meaning every matching row in a
                                            // single page.
                                            if (lastSyncTime <= DateTime.MinValue)
                                            {
                                                filter = new TimeEntryFilterStub
                                                             {
                                                                 UserId = this.IdentityId,
                                                                 TimeFrame = TimeEntrySearchTimeFrame.Undefined,
                                                                 ShowBreaks = false,
                                                                 ShowPublicHolidays = false,
                                                                 ShowWeekends = false,
                                                                 FirstRow = 1,
                                                                 LastRow = Int32.MaxValue
                                                             };
                                            }
                                            else
                                            {
                                                // The window runs from lastSyncTime to midnight
                                                // after today, since DateTime.Today is local
                                                // midnight and one day is added. For example, a last
                                                // sync three days ago at 14:00 asks for entries from
                                                // that moment up to the end of today.
                                                filter = new TimeEntryFilterStub
                                                             {
                                                                 UserId = this.IdentityId,
                                                                 TimeFrame = TimeEntrySearchTimeFrame.SpecifiedTime,
                                                                 LogonTime = lastSyncTime,
                                                                 LogoffTime = DateTime.Today.AddDays(1),
                                                                 ShowBreaks = false,
                                                                 ShowPublicHolidays = false,
                                                                 ShowWeekends = false,
                                                                 FirstRow = 1,
                                                                 LastRow = Int32.MaxValue
                                                             };
                                            }

                                            // Materialized with ToList because the list is
                                            // enumerated twice below. Next, the distinct non-empty
                                            // project ids are each loaded once with the flag true,
                                            // so two entries on one project cause a single load.
                                            foundEntries =
                                                Factory.TimeEntryService.SearchTimeEntries(connection, filter).
                                                    ToList();

                                            //Grab all of the projects and tasks
                                            foundEntries.Where(fe => fe.ProjectId != Guid.Empty).Select(fe => fe.ProjectId).
                                                Distinct().ForEach(id => foundProjects.Add(Factory.ProjectService.LoadProject(connection, id, true)));

                                            // Keeps only common tasks referenced by an entry by
                                            // joining all common tasks on Id with the distinct
                                            // non-empty task ids. For example, entry task ids A, A
                                            // and B against common tasks A and C yield just A: B
                                            // is not a common task, C is not referenced, and
                                            // Distinct keeps A from repeating.
                                            foundTasks = Factory.ProjectService.GetAllCommonTasks(connection).ToList().
                                                Join(foundEntries.Where(fe => fe.TaskId != Guid.Empty).Select(fe => fe.TaskId).Distinct(), ct => ct.Id
                                                , taskId => taskId
                                                , (ct, taskId) => ct).ToList();
                                            
                                        });

            // Select is deferred, so DTO mapping runs when the caller enumerates these sequences.
            // The assignments also happen after ExecuteSafeCall reports a fault, projecting
            // whatever the lists held at that point.
            timeEntries = foundEntries.Select(te => TimeEntryMapping.ToTimeEntryDto(te));
            projects = foundProjects.Select(p => ProjectDtoMapping.ToProjectDto(p));
            commonTasks = foundTasks.Select(t => TaskDtoMapping.ToTaskDto(t));
        }
        

        /// <summary>
        /// Performs an advanced search for projects.
        /// </summary>
        /// <param name="authentication">The authentication.</param>
        /// <returns>
        ///  Returns a list of <see cref="ProjectDto"/>.
        /// </returns>
        public IEnumerable<ProjectDto> SearchProjectsForSynchronisation(out TpFault fault, TpAuthentication authentication)
        {
            ITellaLinConnection connection = Evaluate(authentication, out fault, "projects@upload");
            if (fault != null)
            {
                return null;
            }
            List<ProjectDto> result = null;
            fault = ExecuteSafeCall(delegate
                                        {
                                            // EnrichWithTasks is set because the step below works
                                            // on each project's TaskList.
                                            ProjectSearchStub searchCriteria = new ProjectSearchStub {EnrichWithTasks = true};
                                            var t = Factory.ProjectService.SearchActiveProjects(connection, searchCriteria);
                                            // A null list leaves result null. Otherwise deleted
                                            // tasks are removed from the business objects in place
                                            // before mapping, so the DTOs carry only tasks whose
                                            // IsDeleted is false.
                                            if (t != null)
                                            {
                                                // Remove deleted tasks
                                                t.ForEach(
                                                    p =>
                                                    p.TaskList.RemoveAll(
                                                        task => task.IsDeleted));

                                                result = t.Select(project => ProjectDtoMapping.ToProjectDto(project)).
                                                    ToList();
                                            }
                                        });
            return result;
        }


        public void UpdateLastSyncDate(out TpFault fault, TpAuthentication authentication)
        {
            // Requires timeEntries@upload, the same right as the time entry search, rather than a
            // sync or user right.
            ITellaLinConnection connection = Evaluate(authentication, out fault, "timeEntries@upload");
            if (fault != null)
                return;

            fault = ExecuteSafeCall(delegate
                                        {
                                            // Loads the user by the inherited IdentityId, stamps
                                            // DateTime.Now in the server's local time and saves
                                            // the whole user object back.
                                            var user = Factory.UserService.LoadUser(connection, IdentityId);
                                            user.LastSyncTime = DateTime.Now;
                                            Factory.UserService.SaveUser(connection, user);
                                        });
        }

        #endregion
    }
}
