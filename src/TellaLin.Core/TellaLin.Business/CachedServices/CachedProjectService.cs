using Ninject;
using System;
using System.Collections.Generic;
using PrilaVia.Utils;
using TellaLin.Dao.Projects;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.Projects;
using TellaLin.Enums.TimeEntries;
using TellaLin.Interfaces.ProjectService;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.CachedServices
{
    /// <summary>
    /// Decorator over IProjectService that adds caching in front of the underlying service. Only
    /// GetDefaultProjectId reads or fills the cache; SaveProject, DeleteProject and
    /// SetProjectLifeCycle remove its entry. Every other member passes its arguments
    /// through unchanged and returns what the wrapped service returns, so those results always
    /// reflect the current state.
    /// </summary>
    public class CachedProjectService : CachedBusinessServiceBase<IProjectService>, IProjectService
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CachedProjectService" /> class.
        /// </summary>
        /// <param name="nonCachedService">The non cached service.</param>
        [Inject]
        public CachedProjectService(IProjectService nonCachedService)
            : base(nonCachedService)
        {
        }

        #endregion

        ///<summary>
        ///	Create new project
        ///	</summary>
        ///<param name="connection">
        ///	Database connection
        ///	</param>
        public IProject CreateProject(ITellaLinConnection connection)
        {
            // Passed straight through and never cached, so each call returns the new project
            // instance built by the service.
            return this.Service.CreateProject(connection);
        }

        ///<summary>
        ///	Searches for projects for which the user is authorized to book to
        ///	</summary>
        ///<param name="connection">
        ///	Database connection
        ///	</param>
        ///<param name="searchCriteria">
        ///	Search criteria
        ///	</param>
        ///<returns>
        ///	Projects
        ///	</returns>
        public List<IProject> SearchAuthorizedProjects(ITellaLinConnection connection, IProjectSearch searchCriteria)
        {
            // This overload omits userId; the wrapped service decides which user it checks.
            // Results are not cached.
            return this.Service.SearchAuthorizedProjects(connection, searchCriteria);
        }

        ///<summary>
        ///	Searches for projects for which the user is authorized to book to
        ///	</summary>
        ///<param name="connection">
        ///	Database connection
        ///	</param>
        ///<param name="searchCriteria">
        ///	Search criteria
        ///	</param>
        /// <param name="userId">
        ///	User Id
        ///	</param>
        ///<returns>
        ///	Projects
        ///	</returns>
        public List<IProject> SearchAuthorizedProjects(ITellaLinConnection connection, IProjectSearch searchCriteria, Guid userId)
        {
            // Same search as the overload above, but for an explicit user id.
            return this.Service.SearchAuthorizedProjects(connection, searchCriteria, userId);
        }

        ///<summary>
        ///	Searches for projects for which the user is authorized to book to
        ///	</summary>
        ///<param name="connection">
        ///	Database connection
        ///	</param>
        ///<param name="searchCriteria">
        ///	Search criteria
        ///	</param>
        ///<returns>
        ///	Projects
        ///	</returns>
        public List<IProject> SearchAuthorizedProjectsByIdentity(ITellaLinConnection connection, IProjectSearch searchCriteria)
        {
            // Kept separate from SearchAuthorizedProjects, and the choice of user is made by the
            // wrapped service. Not cached.
            return this.Service.SearchAuthorizedProjectsByIdentity(connection, searchCriteria);
        }

        ///<summary>
        ///	Searches for projects for which the user is authorized for reports
        ///	</summary>
        ///<param name="connection">
        ///	Database connection
        ///	</param>
        ///<param name="searchCriteria">
        ///	Search criteria
        ///	</param>
        ///<returns>
        ///	Projects
        ///	</returns>
        public List<IProject> SearchReportingProjects(ITellaLinConnection connection, IProjectSearch searchCriteria, Guid userId)
        {
            // Reporting search for an explicit user. It forwards to the matching overload, so the
            // two reporting overloads stay distinct.
            return this.Service.SearchReportingProjects(connection, searchCriteria, userId);
        }

        ///<summary>
        ///	Searches for projects for which the user is authorized for reports
        ///	</summary>
        ///<param name="connection">
        ///	Database connection
        ///	</param>
        ///<param name="searchCriteria">
        ///	Search criteria
        ///	</param>
        ///<returns>
        ///	Projects
        ///	</returns>
        public List<IProject> SearchReportingProjects(ITellaLinConnection connection, IProjectSearch searchCriteria)
        {
            // Reporting search without a user id; the wrapped service picks the user.
            return this.Service.SearchReportingProjects(connection, searchCriteria);
        }

        ///<summary>
        ///	Searches for projects
        ///	</summary>
        ///<param name="connection">
        ///	Database connection
        ///	</param>
        ///<param name="projectSearch">
        ///	Search criteria
        ///	</param>
        ///<returns></returns>
        public List<IProject> SearchProjects(ITellaLinConnection connection, IProjectSearch projectSearch)
        {
            return this.Service.SearchProjects(connection, projectSearch);
        }

        /// <summary>
        /// Returns a list of projects which where last used by a certain user in a certain period
        /// </summary>
        /// <param name="connection">Database connection</param>
        /// <param name="userId">Selected user</param>
        /// <param name="backDateDays">Period to check for</param>
        /// <returns></returns>
        public List<ILastUsedProject> SearchProjectsLastUsedByUser(ITellaLinConnection connection, Guid userId, int backDateDays)
        {
            // backDateDays is forwarded unchecked, so zero or negative values are handled by the
            // wrapped service.
            return this.Service.SearchProjectsLastUsedByUser(connection, userId, backDateDays);
        }

        ///<summary>
        ///	Inserts or updates a project.
        ///	</summary>
        ///<param name="connection">
        ///	Database connection
        ///	</param>
        ///<param name="project">
        ///	Project to save
        ///	</param>
        ///<param name="tasks">
        ///	Tasks which should be added to the project
        ///	</param>
        ///<param name="projectUserRelations">
        ///	Relations between project and users
        ///	</param>
        ///<returns>
        ///	The saved project
        /// </returns>
        public IProject SaveProject(ITellaLinConnection connection, IProject project, List<ITask> tasks, List<IProjectUserRelation> projectUserRelations)
        {
            // The write goes straight to the service. The cached default project id is then
            // removed.
            var saved = this.Service.SaveProject(connection, project, tasks, projectUserRelations);
            Cache.Remove(DefaultProjectIdKey(connection));
            return saved;
        }

        ///<summary>
        ///	Load task from project by the tasks description
        ///	</summary>
        ///<param name="connection">
        ///	Database connection
        ///	</param>
        ///<param name="projectId">
        ///	Task belongs to whis project.
        ///	</param>
        ///<param name="taskDescription">
        ///	Task description
        ///	</param>
        public ITask LoadTaskByName(ITellaLinConnection connection, Guid projectId, string taskDescription)
        {
            return this.Service.LoadTaskByName(connection, projectId, taskDescription);
        }

        ///<summary>
        ///	Load project from database with tasks and relations between project and user (depending on the active modules)
        ///	</summary>
        ///<param name="connection">
        ///	Database connection
        ///	</param>
        ///<param name="projectId">
        ///	Project Id
        ///	</param>
        ///<param name="taskLifeCycle">
        ///	Life cycle of tasks 
        ///	</param>
        ///<returns>
        ///	Project
        ///	</returns>
        public IProject LoadProject(ITellaLinConnection connection, Guid projectId, TaskLifeCycle taskLifeCycle)
        {
            // taskLifeCycle is passed through unchanged to select which tasks come with the
            // project.
            return this.Service.LoadProject(connection, projectId, taskLifeCycle);
        }

        ///<summary>
        ///	Determines, which project was last used by a special user
        ///	</summary>
        ///<param name="connection">
        ///	Database connection
        ///	</param>
        ///<param name="userId">
        ///	Selected user
        ///	</param>
        public ILastUsedProject GetLastProjectUsedByUser(ITellaLinConnection connection, Guid userId)
        {
            return this.Service.GetLastProjectUsedByUser(connection, userId);
        }

        ///<summary>
        ///	Deletes a project
        ///	</summary>
        ///<param name="connection">
        ///	Database connection.
        ///	</param>
        ///<param name="projectId">
        ///	Id of project to delete
        ///	</param>
        public void DeleteProject(ITellaLinConnection connection, Guid projectId)
        {
            // The delete is forwarded, then the cached default project id is removed so it is
            // read again by GetDefaultProjectId.
            this.Service.DeleteProject(connection, projectId);
            Cache.Remove(DefaultProjectIdKey(connection));
        }

        ///<summary>
        ///	Returns the name of the project
        ///	</summary>
        ///<param name="connection">
        ///	Database connection
        ///	</param>
        ///<param name="projectId">
        ///	Project id
        ///	</param>
        public string GetProjectName(ITellaLinConnection connection, Guid projectId)
        {
            return this.Service.GetProjectName(connection, projectId);
        }

        /// <summary>
        /// Returns all projectUsers to project ids.
        /// </summary>
        /// <param name="connection">
        /// Connection.
        /// </param>
        /// <param name="projectIds">
        /// Project ids.
        /// </param>
        /// <returns>
        /// Project users
        /// </returns>
        public List<IProjectUser> GetProjectUsers(ITellaLinConnection connection, IEnumerable<Guid> projectIds)
        {
            return this.Service.GetProjectUsers(connection, projectIds);
        }

        /// <summary>
        /// Returns all projectUsers to project ids.
        /// </summary>
        /// <param name="connection">
        /// Connection.
        /// </param>
        /// <param name="projectIds">
        /// Project ids.
        /// </param>
        /// <param name="userIds">
        /// User ids to search for.
        /// </param>
        /// <param name="forceResult">
        /// Forces fetching of time for deleted accounts.
        /// </param>
        /// <returns>
        /// Project user times.
        /// </returns>
        public List<IProjectTime> GetProjectTimes(ITellaLinConnection connection, IEnumerable<Guid> projectIds, IEnumerable<Guid> userIds, bool forceResult = false)
        {
            // forceResult defaults to false. Callers that omit it get the service's behaviour for
            // that value, and the default is set here, not in the wrapped service.
            return this.Service.GetProjectTimes(connection, projectIds, userIds, forceResult);
        }

        /// <summary>
        /// Gets a list of IProjectTimeOverview objects. Only columns needed for ProjectManager overview will be retrieved.
        /// </summary>
        /// <param name="connection">Database connection</param>
        /// <param name="projectIds">Project ids which should be in the result set.</param>
        /// <returns>A list of projects with their project times</returns>
        public List<IProjectTimeOverview> GetProjectTimeOverview(ITellaLinConnection connection, IEnumerable<Guid> projectIds)
        {
            return this.Service.GetProjectTimeOverview(connection, projectIds);
        }

        ///<summary>
        ///	Copies a project
        ///	</summary>
        ///<param name="connection">
        ///	The connection.
        /// </param>
        /// <param name="projectId">
        ///	Id of the project to copy
        ///	</param>
        ///<param name="newProjectId">
        ///	The new project id.
        /// </param>
        ///<param name="newProjectDescription">
        ///	The new project description.
        ///	</param>
        ///<param name="newParentProjectId">
        ///	The new parent project id.
        ///	</param>
        ///<returns>
        ///	The copied project
        ///	</returns>
        public IProject CopyProject(ITellaLinConnection connection, Guid projectId, string newProjectId, string newProjectDescription, string projectCode,
            Guid? newParentProjectId)
        {
            // All identifiers and the optional parent id are passed in the same order as this
            // method's parameters. A null newParentProjectId is forwarded as null.
            return this.Service.CopyProject(connection, projectId, newProjectId, newProjectDescription, projectCode, newParentProjectId);
        }

        ///<summary>
        ///	Returns the default project
        ///	</summary>
        ///<param name="connection">
        ///	Database connection
        ///	</param>
        public Guid GetDefaultProjectId(ITellaLinConnection connection)
        {
            // The key holds one entry per value of HardenedDisplayName, so connections that share
            // that name also share the cached id. For example, a display name "X" gives the key
            // "DefProjectId:X".
            var cacheKey = DefaultProjectIdKey(connection);
            // The entry is never stored as null, because Guid is a value type and is boxed on
            // insert. A null here therefore means the key has not been filled yet.
            var value = Cache.Get(cacheKey);
            if (value != null)
            {
                // Unboxing only works because this method is the only writer of keys with this
                // prefix in this class, and it stores a Guid. If another type is put under the
                // same key, this cast throws InvalidCastException.
                return (Guid)value;
            }
            // The service is only called on a cache miss. Whatever it returns, including
            // Guid.Empty, is cached and handed back on later calls for the same key. Exceptions
            // from the service propagate, and nothing is inserted.
            var result = this.Service.GetDefaultProjectId(connection);
            // The entry has neither an absolute nor a sliding expiry. SaveProject, DeleteProject
            // and SetProjectLifeCycle remove it, so the next call reads the current default
            // project. Two threads that miss together may both call the service, and the
            // later insert replaces the earlier one.
            Cache.Insert(cacheKey, result, Cache.NoAbsoluteExpiration, Cache.NoSlidingExpiration);
            return result;
        }

        /// <summary>
        /// The cache key of the default project id of the connection's display name.
        /// </summary>
        private static string DefaultProjectIdKey(ITellaLinConnection connection) => "DefProjectId:" + connection.HardenedDisplayName;

        /// <summary>
        /// Gets a list of all available common tasks.
        /// </summary>
        /// <param name="connection">Database connection</param>
        public List<ITask> GetCommonTasks(ITellaLinConnection connection)
        {
            return this.Service.GetCommonTasks(connection);
        }

        /// <summary>
        /// Saves a list of given common task definitions
        /// </summary>
        /// <param name="connection">The database connection to be used.</param>
        /// <param name="taskList">List of tasks to be saved.</param>
        public void SaveCommonTasks(ITellaLinConnection connection, IEnumerable<ITask> taskList)
        {
            // Common task writes are forwarded. Task lists read through this class are never
            // cached, so later reads see the saved state.
            this.Service.SaveCommonTasks(connection, taskList);
        }

        ///<summary>
        ///	Returns all tasks
        ///	</summary>
        ///<param name="connection">
        ///	DatabaseConnection
        ///	</param>
        public List<ITask> GetAllCommonTasks(ITellaLinConnection connection)
        {
            return this.Service.GetAllCommonTasks(connection);
        }

        /// <summary>
        /// Gets all tasks for a specific project
        /// </summary>
        /// <param name="connection">DatabaseConnection</param>
        /// <param name="projectId">The project id for which the tasks are to be retrieved.</param>
        public List<ITask> GetAllProjectTasks(ITellaLinConnection connection, Guid projectId)
        {
            return this.Service.GetAllProjectTasks(connection, projectId);
        }

        ///<summary>
        ///	Returns true if active projects exists
        ///	</summary>
        ///<param name="connection">
        ///	Database connection
        ///	</param>
        public bool ActiveProjectsAvailable(ITellaLinConnection connection)
        {
            return this.Service.ActiveProjectsAvailable(connection);
        }

        /// <summary>
        /// Load task.
        /// </summary>
        /// <param name="connection">
        ///	Database connection
        ///	</param>
        /// <param name="taskId">
        /// Task id
        /// </param>
        /// <returns>
        /// Load task.
        /// </returns>
        public ITask LoadTask(ITellaLinConnection connection, Guid taskId)
        {
            return this.Service.LoadTask(connection, taskId);
        }

        /// <summary>
        /// Sets the project life cylce.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="projectIds">The project ids.</param>
        /// <param name="projectLifeCycle">The project life cycle.</param>
        public void SetProjectLifeCycle(ITellaLinConnection connection, IEnumerable<Guid> projectIds,
            ProjectLifeCycle projectLifeCycle)
        {
            // The life cycle change is forwarded as a whole set of ids. The cached default project
            // id is then removed.
            this.Service.SetProjectLifeCycle(connection, projectIds, projectLifeCycle);
            Cache.Remove(DefaultProjectIdKey(connection));
        }

        /// <summary>
        /// Gets the combined settings for a user and a project.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="projectId">The project ID.</param>
        /// <param name="userId">The user id.</param>
        /// <returns>Returns the combined settings for a user and a project.</returns>
        public IProjectUserRelation GetCombinedUserRelation(ITellaLinConnection connection, Guid projectId, Guid userId)
        {
            return this.Service.GetCombinedUserRelation(connection, projectId, userId);
        }

        /// <summary>
        /// Import common tasks.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="tasks">The tasks.</param>
        /// <returns>Returns a list of tasks that could not be imported.</returns>
        public List<ITask> ImportCommonTasks(ITellaLinConnection connection, IEnumerable<ITask> tasks)
        {
            // The return value lists tasks the service could not import. An empty list is
            // forwarded as returned.
            return this.Service.ImportCommonTasks(connection, tasks);
        }

        /// <summary>
        /// Imports the projects.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="importProjectPart">The import project part.</param>
        /// <param name="projects">The projects.</param>
        /// <returns>Returns a list of projects that could not be imported.</returns>
        public List<IProject> ImportProjects(ITellaLinConnection connection, ImportProjectPart importProjectPart,
            IEnumerable<IProject> projects)
        {
            // importProjectPart is forwarded as is to choose what part of each project is
            // imported. Rejected projects come back in the returned list.
            return this.Service.ImportProjects(connection, importProjectPart, projects);
        }

        /// <summary>
        /// Checks the project authorization.
        /// </summary>
        /// <param name="connection">Database connection</param>
        /// <param name="projectIds">Project Ids which are checked.</param>
        public void CheckProjectAuthorization(ITellaLinConnection connection, List<Guid> projectIds)
        {
            // This check and the Check methods below return nothing. They report a failed check
            // only by throwing, and those exceptions pass through this class unchanged.
            this.Service.CheckProjectAuthorization(connection, projectIds);
        }

        /// <summary>
        /// Check if all assigned projects are still active and allowed out of a range.
        /// </summary>
        /// <param name="connection">Database connection</param>
        /// <param name="projectId">The project id to check the range.</param>
        /// <param name="start">Start to check.</param>
        /// <param name="end">End to check.</param>
        public void CheckProjectRange(ITellaLinConnection connection, Guid projectId, DateTime start, DateTime end)
        {
            // Range check for a single project id and an explicit period. The overload taking time
            // entries is separate.
            this.Service.CheckProjectRange(connection, projectId, start, end);
        }

        /// <summary>
        /// Checks if the given projectId is part of the provided timeEntries and if all booking allowed out of the given range.
        /// </summary>
        /// <param name="connection">Database connection.</param>
        /// <param name="timeEntries">Time entries to check</param>
        public void CheckProjectRange(ITellaLinConnection connection, List<ITimeEntry> timeEntries)
        {
            // Range check based on a list of time entries rather than a single project and period.
            this.Service.CheckProjectRange(connection, timeEntries);
        }

        /// <summary>
        /// Check project description for a given project id.
        /// </summary>
        /// <param name="connection">Database connection.</param>
        /// <param name="projectId">Project to check.</param>
        /// <param name="description">Description to check.</param>
        public void CheckProjectDescription(ITellaLinConnection connection, Guid projectId, string description)
        {
            // Description check for one project id and text. The time entry list overload follows
            // below.
            this.Service.CheckProjectDescription(connection, projectId, description);
        }

        /// <summary>
        /// Check project tast to task mandantory flag
        /// </summary>
        /// <param name="connection">Database connection.</param>
        /// <param name="projectId">Project to check.</param>
        /// <param name="taskId">task id to check.</param>
        public void CheckProjectMandatoryTask(ITellaLinConnection connection, Guid projectId, Guid taskId)
        {
            this.Service.CheckProjectMandatoryTask(connection, projectId, taskId);
        }

        /// <summary>
        /// Checks if the given projectId is part of the provided timeEntries and if the description is correct out of a range..
        /// </summary>
        /// <param name="connection">Database connection.</param>
        /// <param name="timeEntries">Time entries to check</param>
        public void CheckProjectDescription(ITellaLinConnection connection, List<ITimeEntry> timeEntries)
        {
            this.Service.CheckProjectDescription(connection, timeEntries);
        }

        ///<summary>
        /// Check if the user exceeds the project maximum working time
        ///	</summary>
        ///<param name="connection">
        ///	Database connection
        ///	</param>
        ///<param name="projectId">
        ///	Project id
        ///	</param>
        ///<param name="userId">
        ///	User id
        ///	</param>
        ///<param name="excludedTimeEntryIds">
        ///	TimeEntryIds, which should be excluded from search
        ///	</param>
        ///<param name="budgetTimeToBook">
        /// Budget time this time entry would consume
        ///	</param>
        public void CheckProjectMaxWorkingTime(ITellaLinConnection connection, Guid projectId, Guid userId, List<Guid> excludedTimeEntryIds, double budgetTimeToBook)
        {
            // excludedTimeEntryIds and budgetTimeToBook are forwarded unchanged. Excluding the
            // entry being edited is up to the caller, so its own time is not counted twice.
            this.Service.CheckProjectMaxWorkingTime(connection, projectId, userId, excludedTimeEntryIds, budgetTimeToBook);
        }

        /// <summary>
        /// Check if maximum working time is exceeded for a time entry.
        /// </summary>
        /// <param name="connection">Database connection.</param>
        /// <param name="timeEntries">Time entries to check.</param>
        public void CheckProjectMaxWorkingTime(ITellaLinConnection connection, List<ITimeEntry> timeEntries)
        {
            this.Service.CheckProjectMaxWorkingTime(connection, timeEntries);
        }

        /// <summary>
        /// Checks if a booking to a project is allowed with the connected booking type
        /// </summary>
        /// <param name="connection">Database connection</param>
        /// <param name="timeEntries">Time entries to check</param>
        public void CheckProjectBookingType(ITellaLinConnection connection, List<ITimeEntry> timeEntries)
        {
            this.Service.CheckProjectBookingType(connection, timeEntries);
        }

        /// <summary>
        /// Checks if the Project for the given Time Entry is system control project. Throws ISystemProjectBookingException exception, if so.
        /// </summary>
        /// <param name="connection">Database connection.</param>
        /// <param name="timeEntryToSave">Time entry to check</param>
        public void CheckForSystemControlProject(ITellaLinConnection connection, ITimeEntry timeEntryToSave)
        {
            // Per the documented contract, this throws when the entry's project is a system
            // control project. The exception propagates from here.
            this.Service.CheckForSystemControlProject(connection, timeEntryToSave);
        }

        /// <summary>
        /// Loads tasks from the given id list
        /// </summary>
        /// <param name="connection">Database connection.</param>
        /// <param name="taskIds">Array of task ids to be loaded.</param>
        /// <returns>List of task objects</returns>
        public List<ITask> LoadTasks(ITellaLinConnection connection, IEnumerable<Guid> taskIds)
        {
            return this.Service.LoadTasks(connection, taskIds);
        }

        /// <summary>
        /// Sets the life cycle of a task
        /// </summary>
        /// <param name="connection">Database connection.</param>
        /// <param name="taskIds">Array of task ids to be updated.</param>
        /// <param name="taskLifeCycle">Lifecycle to be set for given tasks.</param>
        public void SetTaskLifeCycle(ITellaLinConnection connection, Guid[] taskIds, TaskLifeCycle taskLifeCycle)
        {
            // taskIds is an array here but an IEnumerable in LoadTasks. Both are passed through
            // unchanged.
            this.Service.SetTaskLifeCycle(connection, taskIds, taskLifeCycle);
        }

        /// <summary>
        /// Searches for a list of tasks by usage
        /// </summary>
        /// <param name="connection">Database connection</param>
        /// <param name="usage">Usage flags for the search</param>
        /// <returns>List of tasks matching the required usages.</returns>
        public List<ITask> SearchTasksByUsage(ITellaLinConnection connection, TimeEntryType usage)
        {
            // usage is a TimeEntryType forwarded without change to filter tasks.
            return this.Service.SearchTasksByUsage(connection, usage);
        }
    }
}
