/*
 * Contract for project and task management: creating, searching, saving, copying, importing and
 * deleting projects, handling common and per-project tasks, and reporting project users and times.
 * Its Check methods validate bookings against a project for authorization, date range,
 * description, mandatory task, working-time budget, booking type and system-control rules, most in
 * two forms, one for a single project and one for a list of time entries. Every operation takes an
 * ITellaLinConnection as its first argument.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;

using TellaLin.Dao;
using TellaLin.Dao.Core;
using TellaLin.Dao.CustomFields;
using TellaLin.Dao.Customers;
using TellaLin.Dao.OrderConditions;
using TellaLin.Dao.Projects;
using TellaLin.Dao.Scopes;
using TellaLin.Dao.Scopes.ProjectSearch;
using TellaLin.Dao.Security;
using TellaLin.Dao.Settings;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.CustomFields;
using TellaLin.Enums.Projects;
using TellaLin.Enums.TimeEntries;
using TellaLin.Interfaces.ConfigurationProvider;
using TellaLin.Interfaces.Core;
using TellaLin.Interfaces.CustomFieldService;
using TellaLin.Interfaces.DocumentService;
using TellaLin.Interfaces.TimeEntryService;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Interfaces.ProjectService
{
    public interface IProjectService : ITellaLinService
    {
        IProject CreateProject(ITellaLinConnection connection);
        /// <summary>
        /// SearchAuthorizedProjects and SearchReportingProjects each come in a form with and
        /// without a userId; for the reporting pair the two declarations appear in the reverse
        /// order.
        /// </summary>
        List<IProject> SearchAuthorizedProjects(ITellaLinConnection connection, IProjectSearch searchCriteria);
        List<IProject> SearchAuthorizedProjects(ITellaLinConnection connection, IProjectSearch searchCriteria, Guid userId);
        List<IProject> SearchAuthorizedProjectsByIdentity(ITellaLinConnection connection, IProjectSearch searchCriteria);
        List<IProject> SearchReportingProjects(ITellaLinConnection connection, IProjectSearch searchCriteria, Guid userId);
        List<IProject> SearchReportingProjects(ITellaLinConnection connection, IProjectSearch searchCriteria);
        List<IProject> SearchProjects(ITellaLinConnection connection, IProjectSearch projectSearch);
        /// <summary>
        /// backDateDays is a plain int day count; the result is ILastUsedProject, not the IProject
        /// of the other searches.
        /// </summary>
        List<ILastUsedProject> SearchProjectsLastUsedByUser(ITellaLinConnection connection, Guid userId, int backDateDays);
        /// <summary>
        /// tasks and projectUserRelations default to null, so a project can be saved without
        /// passing either list; the saved project comes back as an IProject.
        /// </summary>
        IProject SaveProject(ITellaLinConnection connection, IProject project, List<ITask> tasks = null, List<IProjectUserRelation> projectUserRelations = null);
        ITask LoadTaskByName(ITellaLinConnection connection, Guid projectId, string taskDescription);
        /// <summary>
        /// Loading a project needs a TaskLifeCycle value, unlike LoadTask and LoadTasks, which take
        /// only ids.
        /// </summary>
        IProject LoadProject(ITellaLinConnection connection, Guid projectId, TaskLifeCycle taskLifeCycle);
        ILastUsedProject GetLastProjectUsedByUser(ITellaLinConnection connection, Guid userId);
        void DeleteProject(ITellaLinConnection connection, Guid projectId);
        string GetProjectName(ITellaLinConnection connection, Guid projectId);
        List<IProjectUser> GetProjectUsers(ITellaLinConnection connection, IEnumerable<Guid> projectIds);
        /// <summary>
        /// forceResult defaults to false; results are narrowed by project ids and user ids
        /// together.
        /// </summary>
        List<IProjectTime> GetProjectTimes(ITellaLinConnection connection, IEnumerable<Guid> projectIds, IEnumerable<Guid> userIds, bool forceResult = false);
        List<IProjectTimeOverview> GetProjectTimeOverview(ITellaLinConnection connection, IEnumerable<Guid> projectIds);
        /// <summary>
        /// The new project id is a string while the source projectId is a Guid; newParentProjectId
        /// is nullable, so no parent may be given.
        /// </summary>
        IProject CopyProject(ITellaLinConnection connection, Guid projectId, string newProjectId, string newProjectDescription, string projectCode, Guid? newParentProjectId);
        Guid GetDefaultProjectId(ITellaLinConnection connection);
        /// <summary>
        /// GetCommonTasks and GetAllCommonTasks share the same signature and return type.
        /// </summary>
        List<ITask> GetCommonTasks(ITellaLinConnection connection);
        void SaveCommonTasks(ITellaLinConnection connection, IEnumerable<ITask> taskList);
        List<ITask> GetAllCommonTasks(ITellaLinConnection connection);
        List<ITask> GetAllProjectTasks(ITellaLinConnection connection, Guid projectId);
        bool ActiveProjectsAvailable(ITellaLinConnection connection);
        ITask LoadTask(ITellaLinConnection connection, Guid taskId);
        /// <summary>
        /// Project life cycles are set for any sequence of ids, whereas SetTaskLifeCycle takes a
        /// Guid array.
        /// </summary>
        void SetProjectLifeCycle(ITellaLinConnection connection, IEnumerable<Guid> projectIds, ProjectLifeCycle projectLifeCycle);
        IProjectUserRelation GetCombinedUserRelation(ITellaLinConnection connection, Guid projectId, Guid userId);
        List<ITask> ImportCommonTasks(ITellaLinConnection connection, IEnumerable<ITask> tasks);
        List<IProject> ImportProjects(ITellaLinConnection connection, ImportProjectPart importProjectPart, IEnumerable<IProject> projects);
        /// <summary>
        /// The Check methods return void and have no out parameters, so they give no verdict
        /// through a return value.
        /// </summary>
        void CheckProjectAuthorization(ITellaLinConnection connection, List<Guid> projectIds);
        /// <summary>
        /// Checks one project against an explicit start and end; the overload below checks a list
        /// of time entries instead.
        /// </summary>
        void CheckProjectRange(ITellaLinConnection connection, Guid projectId, DateTime start, DateTime end);
        void CheckProjectRange(ITellaLinConnection connection, List<ITimeEntry> timeEntries);
        void CheckProjectDescription(ITellaLinConnection connection, Guid projectId, string description);
        void CheckProjectMandatoryTask(ITellaLinConnection connection, Guid projectId, Guid taskId);
        void CheckProjectDescription(ITellaLinConnection connection, List<ITimeEntry> timeEntries);
        /// <summary>
        /// Takes excludedTimeEntryIds and a double budgetTimeToBook explicitly, while the overload
        /// below works from a list of time entries.
        /// </summary>
        void CheckProjectMaxWorkingTime(ITellaLinConnection connection, Guid projectId, Guid userId, List<Guid> excludedTimeEntryIds, double budgetTimeToBook);
        void CheckProjectMaxWorkingTime(ITellaLinConnection connection, List<ITimeEntry> timeEntries);
        void CheckProjectBookingType(ITellaLinConnection connection, List<ITimeEntry> timeEntries);
        /// <summary>
        /// Takes the single time entry about to be saved, unlike the list-based checks above.
        /// </summary>
        void CheckForSystemControlProject(ITellaLinConnection connection, ITimeEntry timeEntryToSave);
        List<ITask> LoadTasks(ITellaLinConnection connection, IEnumerable<Guid> taskIds);
        void SetTaskLifeCycle(ITellaLinConnection connection, Guid[] taskIds, TaskLifeCycle taskLifeCycle);
        /// <summary>
        /// Selects tasks by a TimeEntryType usage value.
        /// </summary>
        List<ITask> SearchTasksByUsage(ITellaLinConnection connection, TimeEntryType usage);
    }
}
