using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using PrilaVia.Data;
using PrilaVia.Data.Queries;
using PrilaVia.Data.Util;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using PrilaVia.Utils.Mapping;
using TellaLin.Business.DatabaseHelper;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.Core;
using TellaLin.Dao.Projects;
using TellaLin.Dao.SearchCriterias;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using User = TellaLin.Dao.Users.User;
using TellaLin.Enums.TimeEntries;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Business.Mappings;

namespace TellaLin.Business.DataAccess
{
    /// <summary>
    /// Manages persistent data of the project management.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ProjectStorage : TellaLinDataAccessBase, IProjectStorage
    {
        #region Fields

        private const string GET_PROJECT_FREQUENCY = @"select e.PROJECT as PROJECT_ID, count(e.project) as FREQUENCY 
	        from TP_ENTRIES e 
	        where e.CREATED >= GETDATE() - @p01 and LASTUPDATE_BY=@p02
	        group by e.project";

        private readonly InternalCodeFactory internalCodeFactory;

        #endregion

        #region Ctors, IoC

        /// <summary>
        /// Initializes the bindings of this class for dependency injection.
        /// </summary>
        public static void InitBinding()
        {
            // TryRegister returns false when the type is already registered, so the binding is
            // created only once.
            if (!Mapper.TryRegister(typeof(ProjectStorage).FullName))
            {
                return;
            }
            // The class is bound as a singleton, so the code factory field is shared by all
            // callers.
            IoC.Kernel.Bind<IProjectStorage>().To<ProjectStorage>().InSingletonScope();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectStorage"/> class.
        /// </summary>
        /// <param name="logService">Reference to the log service.</param>
        public ProjectStorage(ITechLogService logService)
            : base(logService)
        {
            internalCodeFactory = new InternalCodeFactory(ModuleKey, logService);
        }

        #endregion

        #region IProjectStorage Members

        public List<ITask> LoadTasksById(ITellaLinConnection connection, IEnumerable<Guid> taskIds)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            using (var linqProvider = new LinqProvider(connection))
            {
                // The ids are materialized once so that the sequence is not enumerated again. A
                // null taskIds throws here before the emptiness check runs.
                IList<Guid> taskList = taskIds as IList<Guid> ?? taskIds.ToList();

                if (taskList.IsNullOrEmpty())
                {
                    return new List<ITask>();
                }

                // A single id uses an equality filter rather than Contains. The result is the same
                // either way.
                if (taskList.Count == 1)
                {
                    Guid firstId = taskList[0];
                    return linqProvider.Tasks.Where(te => te.Id == firstId).ToList().Cast<ITask>().ToList();
                }

                return linqProvider.Tasks.Where(te => taskList.Contains(te.Id)).ToList().Cast<ITask>().ToList();
            }
        }

        public List<IProject> LoadProjectsById(ITellaLinConnection connection, IEnumerable<Guid> projectIds)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            using (var linqProvider = new LinqProvider(connection))
            {
                // A null projectIds throws here before the emptiness check runs.
                IList<Guid> projectList = projectIds as IList<Guid> ?? projectIds.ToList();

                if (projectList.IsNullOrEmpty())
                {
                    return new List<IProject>();
                }

                if (projectList.Count == 1)
                {
                    Guid firstId = projectList[0];
                    return linqProvider.Projects.Where(te => te.Id == firstId).ToList().Cast<IProject>().ToList();
                }

                return linqProvider.Projects.Where(te => projectList.Contains(te.Id)).ToList().Cast<IProject>().ToList();
            }
        }

        /// <summary>
        /// Return all stored projects.
        /// </summary>
        /// <param name="connection">Database connection</param>
        public List<IProject> GetAllProjects(ITellaLinConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            using (var linqProvider = new LinqProvider(connection))
            {
                return linqProvider.Projects.ToList().Cast<IProject>().ToList();
            }
        }

        /// <summary>
        /// Gets the project times.
        /// </summary>
        /// <param name="connection">Database connection</param>
        /// <param name="projectIds">The ids of the project to return.</param>
        /// <param name="userIds">The ids of the users to show the project times for. If null, show all.</param>
        /// <param name="forceResult">Forces a result even if all work times are zero (0).</param>
        public List<IProjectTime> GetProjectTimes(ITellaLinConnection connection, IEnumerable<Guid> projectIds, IEnumerable<Guid> userIds, bool forceResult = false)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            // A null or empty filter means no restriction on that dimension.
            IList<Guid> projects = projectIds == null ? new List<Guid>() : projectIds as IList<Guid> ?? projectIds.ToList();
            IList<Guid> users = userIds == null ? new List<Guid>() : userIds as IList<Guid> ?? userIds.ToList();

            using (var linqProvider = new LinqProvider(connection))
            {
                IQueryable<ProjectHoursSplitByUsersView> list = linqProvider.ProjectHoursSplitByUsersViews;

                if (projects.Any())
                {
                    list = list.Where(t => projects.Contains(t.ProjectId));
                }

                if (users.Any())
                {
                    list = list.Where(t => users.Contains(t.UserId));
                }

                if (!forceResult)
                {
                    // Without forceResult, rows with zero hours are dropped, except for pool type
                    // "P", which is always returned.
                    list = list.Where(t => (t.HoursWorked > 0.0) || (t.PoolType == "P"));
                }
                return list.ToList<ProjectHoursSplitByUsersView>().Cast<IProjectTime>().ToList();
            }
        }

        /// <summary>
        /// Gets the project time(s) for the passed project(s). If no ids are passed, an empty list is returned.
        /// </summary>
        /// <param name="connection">Database connection</param>
        /// <param name="projectIds">Ids of the project to return.</param>
        public List<IProjectTimeOverview> GetProjectTimeOverview(ITellaLinConnection connection, List<Guid> projectIds)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            // Empty ids return nothing here, unlike GetProjectUsers, where empty ids return all
            // rows. A null list throws.
            if (!projectIds.Any())
            {
                return new List<IProjectTimeOverview>();
            }

            using (var linqProvider = new LinqProvider(connection))
            {
                IQueryable<ProjectHoursView> list = linqProvider.ProjectHoursViews;

                if (projectIds.Any())
                {
                    list = list.Where(t => projectIds.Contains(t.Id));
                }

                return list.ToList<ProjectHoursView>().Cast<IProjectTimeOverview>().ToList();
            }
        }

        public List<IProjectUser> GetProjectUsers(ITellaLinConnection connection, List<Guid> projectIds)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            using (var linqProvider = new LinqProvider(connection))
            {
                IQueryable<ProjectUsersView> list = linqProvider.ProjectUsersViews;
                // Null or empty ids return relations for all projects.
                if (projectIds != null && projectIds.Any())
                {
                    list = list.Where(t => projectIds.Contains(t.ProjectId));
                }

                return list.ToList<ProjectUsersView>().Cast<IProjectUser>().ToList();
            }
        }

        /// <summary>
        /// Update the Tasks that are passed - creating them if they don't exist, update them if they do exist in the table. Assumes that the tasks passed
        /// are connected to the projectId that is passed in.
        /// </summary>
        /// <param name="connection">Database connection</param>
        /// <param name="tasks">The tasks to update.</param>
        /// <param name="projectId">The projectId of all tasks in this call.</param>
        /// <param name="deleteUnreferenced">If true, delete tasks that are tied to this project but not passed in.</param>
        public List<ITask> UpdateTasks(ITellaLinConnection connection, Guid projectId, List<ITask> tasks, bool deleteUnreferenced)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            //fix ri#14538:  sometimes enumeration contains duplicates - remove it first
            IEnumerable<Task> toInsert = tasks.CloneCollection<Task, ITask>();
            var uniqueTasks = new Dictionary<string, Task>();
            foreach (Task taskToStore in toInsert)
            {
                if(taskToStore is null)
                {
                    continue;
                }
                // Tasks are de-duplicated by description, ignoring case, and the first occurrence
                // wins. For example, "Design" and "design" keep only the first; later matching
                // against stored tasks uses the same lower-cased key.
                if (!uniqueTasks.ContainsKey(taskToStore.Description.ToLower()))
                {
                   uniqueTasks.Add(taskToStore.Description.ToLower(), taskToStore);
                }
            }
            toInsert = uniqueTasks.Values;

            using (var transaction = new Transaction(this, connection))
            {
                // retrieve existing tasks of project
                var existingTasks = new List<Task>(new ListAdapter<Task>(transaction.Mapper.FlatSelect(typeof (Task),
                    new AndCondition(typeof (Task), "ProjectId", projectId))));

                var outGoingTasks = new List<Task>();

                foreach (Task toSearchFor in toInsert)
                {
                    // create a task code for new tasks that have none
                    if(String.IsNullOrEmpty(toSearchFor.TaskCode) && toSearchFor.IsNew)
                    {
                        // Codes are created only for new tasks without a code. The task name id is
                        // passed as the source for the code.
                        toSearchFor.TaskCode = internalCodeFactory.CreateUniqueCode(connection, toSearchFor.TaskNameId, InternalCodeFactory.CodeTable.Task);
                    }

                    // The loop variable is copied into a local before being captured by the
                    // lambda.
                    ITask toSearch = toSearchFor;
                    // find task of existing tasks with the same Id
                    Task foundTask = existingTasks.Find(item => item.Id == toSearch.Id);

                    // if a task with the same id is found
                    if (foundTask != null)
                    {
                        // The stored instance, not the incoming one, goes into the result. It
                        // takes on the incoming values when they differ.
                        outGoingTasks.Add(foundTask);
                        // check if task has a new name
                        if (foundTask.Description.ToLower() != toSearchFor.Description.ToLower())
                        {
                            // check if new named tasks already exist
                            Task newDescTask = existingTasks.Find(item => item.Description.ToLower() == toSearchFor.Description.ToLower());
                            if (newDescTask != null)
                            {
                                outGoingTasks.Add(newDescTask);
                                // get the task with the same name
                                foundTask.TaskLifeCycle = TellaLin.Enums.Projects.TaskLifeCycle.Deleted;
                                // UpdateTask copies the incoming lifecycle too, so the task that
                                // owns the name takes whatever lifecycle the caller sent.
                                UpdateTask(newDescTask, toSearchFor);
                                transaction.Mapper.FlatSave(foundTask);
                                transaction.Mapper.FlatSave(newDescTask);
                                // The change check further down is skipped, because both affected
                                // tasks are already saved.
                                continue;
                            }
                        }
                        // no task with same name - update task if required
                        if (TaskChanged(foundTask, toSearchFor))
                        {
                            UpdateTask(foundTask, toSearchFor);
                            transaction.Mapper.FlatSave(foundTask);
                        }
                    }
                    // if no task with the same id
                    else
                    {
                        // check if task with same name exists
                        foundTask = existingTasks.Find(item => item.Description.ToLower() == toSearchFor.Description.ToLower());
                        if (foundTask != null)
                        {
                            outGoingTasks.Add(foundTask);
                            // update if required
                            if (TaskChanged(foundTask, toSearchFor))
                            {
                                UpdateTask(foundTask, toSearchFor);
                                transaction.Mapper.FlatSave(foundTask);
                            }
                        }
                        // no task with the same name - add new task to project
                        else
                        {
                            // Only tasks with no id match and no name match are inserted, and they
                            // are bound to the passed project whatever ProjectId they carried.
                            toSearchFor.ProjectId = projectId;
                            outGoingTasks.Add(toSearchFor);
                            transaction.Mapper.FlatSave(toSearchFor);
                        }
                    }
                }

                // This includes tasks the caller sent with a deleted lifecycle, and tasks merged
                // away by a rename above.
                var deletedTasks = outGoingTasks.Where(t => t.TaskLifeCycle == TellaLin.Enums.Projects.TaskLifeCycle.Deleted).ToList();

                if (deleteUnreferenced)
                {
                    foreach (Task removeTask in existingTasks)
                    {
                        // Reference equality is used here. Result entries are the stored instances
                        // from existingTasks, except for new tasks, which never occur in
                        // existingTasks.
                        if (!outGoingTasks.Contains(removeTask) && removeTask.TaskLifeCycle != TellaLin.Enums.Projects.TaskLifeCycle.Deleted)
                        {
                            removeTask.TaskLifeCycle = TellaLin.Enums.Projects.TaskLifeCycle.Deleted;// mark as deleted; only tasks without time entries are removed below
                            transaction.Mapper.FlatSave(removeTask);
                            deletedTasks.Add(removeTask);
                        }
                    }
                }

                if (deletedTasks.Any())
                {
                    // The deleted flags are written out before the counts are taken. A task that
                    // still has time entries or active entries stays in the table with a deleted
                    // lifecycle.
                    transaction.Flush();
                    foreach (Task removeTask in deletedTasks)
                    {
                        if(transaction.Mapper.Count(typeof(TimeEntry),
                                                                        new AndCondition(typeof(TimeEntry),
                                                                                        "TaskId",
                                                                                        removeTask.Id)) == 0 &&
                            transaction.Mapper.Count(typeof(ActiveTimeEntry),
                                                                        new AndCondition(typeof(ActiveTimeEntry),
                                                                                        "TaskId",
                                                                                        removeTask.Id)) == 0)
                        {
                            transaction.Mapper.Delete(removeTask); // tasks without any time entries are removed completely
                        }
                    }
                }



                transaction.Commit();
                // Tasks deleted physically above are still part of the returned list.
                return outGoingTasks.Cast<ITask>().ToList();
            }
        }

        /// <summary>
        /// Update the User Relationships that are passed - if the user doesn't exist in the table, create them, update them if they do exist in the table. Assumes that the userRelations passed
        /// are connected to the projectId that is passed in.
        /// </summary>
        /// <param name="connection">Database connection</param>
        /// <param name="userRelations">The user relationships to update.</param>
        /// <param name="projectId">The projectId of all user relationships in this call.</param>
        /// <param name="deleteUnreferenced">If true, remove user relationships that are tied to this project but not passed in.</param>
        public List<IProjectUserRelation> UpdateUserRelations(ITellaLinConnection connection, Guid projectId, List<IProjectUserRelation> userRelations, bool deleteUnreferenced)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            //fix ri#14538:  sometimes enumeration contains duplicates - remove it first
            IEnumerable<ProjectUserRelation> toInsert = userRelations.CloneCollection<ProjectUserRelation, IProjectUserRelation>();
            // User relations are de-duplicated by user id, and the first occurrence wins.
            var uniqueUserRelations = new Dictionary<Guid, ProjectUserRelation>();
            foreach (ProjectUserRelation userRelationToStore in toInsert)
            {
                if (userRelationToStore is null)
                {
                    continue;
                }
                if (!uniqueUserRelations.ContainsKey(userRelationToStore.UserId))
                {
                   uniqueUserRelations.Add(userRelationToStore.UserId, userRelationToStore);
                }
            }
            toInsert = uniqueUserRelations.Values;

            using (var transaction = new Transaction(this, connection))
            {
                //retrieve project
                var project = (Project) transaction.Mapper.Load(typeof (Project), projectId);

                //assign current user-relations
                List<ProjectUserRelation> existingUserRelations = project.UserRelations;

                var resultList = new List<ProjectUserRelation>();

                foreach (ProjectUserRelation userRelation in toInsert)
                {
                    //find user-relation to matching user
                    ProjectUserRelation foundUserRelation = existingUserRelations.Find(item => item.UserId == userRelation.UserId);

                    if (foundUserRelation != null)
                    {
                        resultList.Add(foundUserRelation);
                        // PricePerHour is ignored for this check when the current principal lacks
                        // the "projectsMonetary@manage" role. A price change from such a caller
                        // still reaches the mapping call if another field differs.
                        if (foundUserRelation.IsAllowedToUseProject == userRelation.IsAllowedToUseProject
                            && (foundUserRelation.PricePerHour == userRelation.PricePerHour || !Thread.CurrentPrincipal.IsInRole("projectsMonetary@manage")) // the price per hour is only compared if the user may manage it, as it is not always transmitted
                            && foundUserRelation.MaxWorkingTime == userRelation.MaxWorkingTime
                            && foundUserRelation.CustomerId == userRelation.CustomerId
                            && foundUserRelation.MemberType == userRelation.MemberType
                            && foundUserRelation.ChargingJourneyTime == userRelation.ChargingJourneyTime
                            && foundUserRelation.StartDate == userRelation.StartDate
                            && foundUserRelation.EndDate == userRelation.EndDate)

                            continue;

                        ProjectUserRelationMapping.UpdateProjectUserRelation(foundUserRelation, userRelation);
                    }
                    else
                    {
                        // A relation with no stored relation for its user always gets a fresh id,
                        // whatever id it carried, and is bound to the passed project.
                        userRelation.Id = Guid.NewGuid();
                        userRelation.IsNew = true;
                        userRelation.ProjectId = projectId;
                        resultList.Add(userRelation);
                    }
                }

                // If deleteUnreferenced is false, stored relations that were not passed are kept,
                // unless they are explicitly not allowed to use the project. If it is true, only
                // the passed relations remain.
                if (!deleteUnreferenced)
                {
                    foreach (ProjectUserRelation removeUserRelation in existingUserRelations)
                    {
                        // IsAllowedToUseProject may be nullable, so a null value is kept here as
                        // well as true.
                        if (!resultList.Contains(removeUserRelation) && removeUserRelation.IsAllowedToUseProject != false) // explicitly denied entries are not kept
                        {
                            resultList.Add(removeUserRelation);
                        }
                    }
                }

                //update project with updated user-relations
                project.UserRelations = resultList;
                // A complete-depth save of the project persists the replaced UserRelations list.
                // The stored relations left out of resultList are dropped by this save.
                transaction.Mapper.Save(project, PrilaVia.Data.Core.SaveDepth.Complete);

                transaction.Commit();

                return resultList.Cast<IProjectUserRelation>().ToList();
            }
        }

        /// <summary>
        /// Write all updated attributes of the task to the found task object.
        /// </summary>
        private void UpdateTask(ITask found, ITask toSearchFor)
        {
            found.Description = toSearchFor.Description;
            found.TaskLifeCycle = toSearchFor.TaskLifeCycle;
            found.Usage = toSearchFor.Usage;
            found.CostFactor = toSearchFor.CostFactor;
            found.WorktimeFactor = toSearchFor.WorktimeFactor;
            found.BudgetFactor = toSearchFor.BudgetFactor;
            found.TaskNameId = toSearchFor.TaskNameId;
            found.TaskCode = toSearchFor.TaskCode;
            found.WorkTypeNo = toSearchFor.WorkTypeNo;
            found.OtherTypeNo = toSearchFor.OtherTypeNo;
            found.WorkTimeRestriction = toSearchFor.WorkTimeRestriction;
            found.MaxTaskWorkingTimePerDay = toSearchFor.MaxTaskWorkingTimePerDay;
            found.TaskBackgroundColor = toSearchFor.TaskBackgroundColor;
        }

        /// <summary>
        /// Check if an existing task is different from the new task.
        /// </summary>
        /// <param name="existing">Existing task.</param>
        /// <param name="newTask">New task.</param>
        /// <returns>True if the task is changed, false otherwise.</returns>
        private static bool TaskChanged(ITask existing, ITask newTask)
        {
            // The factor fields count as changed only when they differ by at least 0.01, so tiny
            // floating-point noise does not trigger a save. A null MaxTaskWorkingTimePerDay counts
            // as 0, so null and 0.005 count as equal.
            return existing.Description != newTask.Description
                || existing.TaskLifeCycle != newTask.TaskLifeCycle
                || existing.Usage != newTask.Usage
                || existing.TaskCode != newTask.TaskCode
                || existing.TaskNameId != newTask.TaskNameId
                || existing.WorkTypeNo != newTask.WorkTypeNo
                || existing.OtherTypeNo != newTask.OtherTypeNo
                || Math.Abs(existing.CostFactor - newTask.CostFactor) >= 0.01d
                || Math.Abs(existing.WorktimeFactor - newTask.WorktimeFactor) >= 0.01d
                || Math.Abs(existing.BudgetFactor - newTask.BudgetFactor) >= 0.01d
                || existing.WorkTimeRestriction != newTask.WorkTimeRestriction
                || Math.Abs((existing.MaxTaskWorkingTimePerDay ?? 0.0D) - (newTask.MaxTaskWorkingTimePerDay ?? 0.0D)) >= 0.01d
                || existing.TaskBackgroundColor != newTask.TaskBackgroundColor;
        }

        public IProjectUserRelation GetProjectUserRelation(ITellaLinConnection connection, Guid projectId, Guid userId)
        {
            if (connection == null) { throw new ArgumentNullException("connection"); }

            using (var linqProvider = new LinqProvider(connection))
            {
                return linqProvider.ProjectUserRelations.FirstOrDefault(pur => pur.ProjectId == projectId && pur.UserId == userId);
            }
        }

        /// <summary>
        /// Persists the passed project(s) flat, only reading/writing the data from the project table.
        /// </summary>
        /// <param name="connection">Database connection</param>
        /// <param name="projects">Projects to save</param>
        public void SaveFlatProjects(ITellaLinConnection connection, List<IProject> projects)
        {
            if (connection == null) { throw new ArgumentNullException("connection"); }
            List<Project> projectsToSave = projects.CloneCollection<Project, IProject>();
            using (var transaction = new Transaction(this, connection))
            {
                foreach (var proj in projectsToSave)
                {
                    // create a project code for new projects that have none
                    if(String.IsNullOrEmpty(proj.ProjectCode) && proj.IsNew)
                    {
                        // The project name is passed as the source for the code. The code is
                        // created before the save, inside the same transaction scope.
                        proj.ProjectCode = internalCodeFactory.CreateUniqueCode(connection, proj.ProjectName, InternalCodeFactory.CodeTable.Project);
                    }


                    transaction.Mapper.FlatSave(proj);
                }
                // All projects commit together. An exception before this line leaves the
                // transaction uncommitted.
                transaction.Commit();
            }
        }

        /// <summary>
        /// Persists the passed tasks flat, only reading/writing the data from the task table.
        /// </summary>
        /// <param name="connection">Database connection</param>
        /// <param name="tasks">Tasks to save</param>
        public void SaveFlatTasks(ITellaLinConnection connection, List<ITask> tasks)
        {
            if (connection == null) { throw new ArgumentNullException("connection"); }
            List<Task> tasksToSave = tasks.CloneCollection<Task, ITask>();
            using (var transaction = new Transaction(this, connection))
            {
                foreach (var task in tasksToSave)
                {
                    // create a task code for new tasks that have none
                    if(String.IsNullOrEmpty(task.TaskCode) && task.IsNew)
                    {
                        task.TaskCode = internalCodeFactory.CreateUniqueCode(connection, task.TaskNameId, InternalCodeFactory.CodeTable.Task);
                    }

                    transaction.Mapper.FlatSave(task);
                }
                // All tasks commit together.
                transaction.Commit();
            }
        }

        /// <summary>
        /// Searches projects based on the criteria submitted and formats the result accordingless
        /// </summary>
        public List<IProject> SearchProjects(ITellaLinConnection connection, ProjectSearch projectSearch)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            if (projectSearch == null)
            {
                throw new ArgumentNullException("projectSearch");
            }

            using (var mapper = CreateMapper(connection))
            {
                var joinGroupId = Guid.Empty;
                // For large id lists a join-group table holds the ids instead of an IN list. When
                // no join group is used, joinGroupId stays Guid.Empty, and later steps check for
                // that value.
                if (projectSearch.ProjectIds != null && UseJoinTable(connection, projectSearch.ProjectIds))
                {
                    projectSearch.FilterProjectsCondition = CreateJoinCondition(connection, typeof(Project), Project.PropId, projectSearch.ProjectIds.ToList(), out joinGroupId);
                }
                IList list = projectSearch.Distinct
                                 ? mapper.FlatDistinctPaging(
                                        typeof (Project),
                                        projectSearch.Condition,
                                        projectSearch.OrderBy,
                                        projectSearch.FirstRow,
                                        projectSearch.LastRow)
                                 : mapper.FlatPaging(
                                        typeof (Project),
                                        projectSearch.Condition,
                                        projectSearch.OrderBy,
                                        projectSearch.FirstRow,
                                        projectSearch.LastRow);

                var projects = new List<IProject>(new ListAdapter<IProject>(list));

                List<Guid> projectTaskIds = projectSearch.TaskIds ?? new List<Guid>();

                if (projectSearch.IncludeParentProjects)
                {
                    // Parent projects are added only when they are not already among the results,
                    // and only one level up. A grandparent is not loaded.
                    var parentProjectIds = projects.Where(rp => rp.ParentProjectId != Guid.Empty && projects.All(p => p.ProjectId != rp.ParentProjectId)).Select(rp => rp.ParentProjectId).Distinct().ToList();
                    if (parentProjectIds.Any())
                    {
                        List<IProject> inflatedParentProjects = mapper.FlatSelect(typeof(Project), new InCondition(typeof(Project), Project.PropId, parentProjectIds)).OfType<IProject>().ToList();
                        projects.AddRange(inflatedParentProjects);
                    }
                }

                // The join group may also be created after the page is loaded, so that the task
                // and relation lookups below can use it. It is built from the project ids
                // including the added parents.
                if (joinGroupId == Guid.Empty && UseJoinTable(connection, projects))
                {
                    projectSearch.FilterProjectsCondition = CreateJoinCondition(connection, typeof(Project), Project.PropId, projects.Select(p => p.ProjectId).ToList(), out joinGroupId);
                }

                // ToDictionary throws if a project id appears twice. This can happen if FlatPaging
                // without Distinct returns the same project more than once.
                var projectsById = projects.ToDictionary(p => p.ProjectId, p => p);

                if (projectSearch.EnrichWithTasks && projects.Any())
                {
                    ICondition condition;
                    if (joinGroupId != Guid.Empty)
                    {
                        condition = CreateJoinCondition(connection, typeof(Task), Task.PropProjectId, joinGroupId);

                        if (projectTaskIds.Any())
                        {
                            // The task id filter narrows tasks within the selected projects and
                            // does not add to them. An empty TaskIds list means all tasks.
                            condition.Add(new InCondition(typeof(Task), Task.PropId, projectTaskIds));
                        }
                    }
                    else
                    {
                        condition = new InCondition(typeof(Task), Task.PropProjectId, projects.Select(p => p.ProjectId).ToList());

                        if (projectTaskIds.Any())
                        {
                            condition.Add(new InCondition(typeof(Task), Task.PropId, projectTaskIds));
                        }
                    }

                    
                    ILookup<Guid, ITask> taskGroups = mapper.FlatSelect(typeof (Task), condition).Cast<ITask>().ToLookup(t => t.ProjectId, t => t);
                    foreach (IGrouping<Guid, ITask> taskGroup in taskGroups)
                    {
                        // Each task is looked up by ProjectId in the dictionary. Tasks of projects
                        // that are not among the loaded projects are skipped.
                        if (projectsById.TryGetValue(taskGroup.Key, out IProject taskProject))
                        {
                            taskProject.TaskList = taskGroup.OrderBy(t => t.Description).ToList();
                        }
                    }
                }

                if (projectSearch.EnrichWithUserRelations && projects.Any())
                {
                    var relations = new List<IProjectUserRelation>();
                    if (joinGroupId != Guid.Empty)
                    {
                        relations.AddRange(mapper.FlatSelect(typeof(ProjectUserRelation), CreateJoinCondition(connection, typeof(ProjectUserRelation), ProjectUserRelation.PropProjectId, joinGroupId)).Cast<IProjectUserRelation>());
                    }
                    else
                    {
                        relations.AddRange(mapper.FlatSelect(typeof(ProjectUserRelation), new InCondition(typeof(ProjectUserRelation), ProjectUserRelation.PropProjectId, projects.Select(p => p.ProjectId).ToList())).Cast<IProjectUserRelation>());
                    }

                    foreach (IGrouping<Guid, IProjectUserRelation> relationGroup in relations.ToLookup(ur => ur.ProjectId))
                    {
                        if (projectsById.TryGetValue(relationGroup.Key, out IProject relationProject))
                        {
                            relationProject.UserRelations = relationGroup.ToList();
                        }
                    }

                    // make sure all projects have a list of user relations
                    foreach (IProject p in projects.Where(p => p.UserRelations == null))
                    {
                        p.UserRelations = new List<IProjectUserRelation>();
                    }
                    //and fetch the owners in one bulk fetch too
                    Guid[] projectOwnerIds = projects.Where(p => p.ProjectOwnerId != Guid.Empty).Select(p => p.ProjectOwnerId).Distinct().ToArray();

                    if (projectOwnerIds.Any())
                    {
                        List<IUser> projectOwners = mapper.FlatSelect(typeof(User), new InCondition(typeof(User), User.PropId, projectOwnerIds)).Cast<IUser>().ToList();
                        foreach (IProject project in projects)
                        {
                            if (project.ProjectOwnerId != Guid.Empty)
                            {
                                project.ProjectOwner = projectOwners.FirstOrDefault(p => p.Id == project.ProjectOwnerId);
                            }
                        }

                    }
                }

                // cleanup join group table
                if (joinGroupId != Guid.Empty)
                {
                    DeleteJoinGroup(connection, joinGroupId);
                }

                return projects;
            }
        }

        /// <summary>
        /// Receives the frequency of use of projects in a timeperiod
        /// </summary>
        /// <param name="connection">Provides the physical infrastructure layer.</param>
        /// <param name="days">Number of days to look back.</param>
        public List<IProjectUsingFrequency> GetProjectUsingFrequency(ITellaLinConnection connection, int days)
        {
            using (var mapper = CreateMapper(connection))
            {
                // @p01 is subtracted from GETDATE() as a number of days. Only entries whose
                // LASTUPDATE_BY is the current user are counted.
                var paramDict = new SortedList {{"@p01", days}, {"@p02", connection.CurrentUserId}};
                return mapper.SelectNative(typeof(ProjectUsingFrequency), GET_PROJECT_FREQUENCY, paramDict).OfType<IProjectUsingFrequency>().ToList();
            }
        }

        /// <summary>
        /// Return all stored tasks of the project organisation by usage while only considering active (not marked as deleted) tasks.
        /// </summary>
        /// <param name="connection">Database connection.</param>
        /// <param name="usage">Task usage of the tasks to return.</param>
        public List<ITask> SearchTasksByUsage(ITellaLinConnection connection, TimeEntryType usage)
        {
            using (var linqProvider = new LinqProvider(connection))
            {
                // Only tasks with an Active lifecycle are returned. Deleted tasks and any other
                // lifecycle state are excluded.
                return linqProvider.Tasks.Where(t => t.Usage == usage && t.TaskLifeCycle == TellaLin.Enums.Projects.TaskLifeCycle.Active).ToList<ITask>();
            }
        }

        #endregion
    }
}
