/*
 * Handles projects and tasks on top of the storage interfaces and an object mapper: searching with
 * authorization scopes, loading, saving, copying, importing, deleting, and checking time entries
 * before they are booked. Searches clone the caller's criteria, set a scope, run through
 * InternalSearch, and are then enriched and optionally sorted by recent usage. Authorization
 * depends on the thread's current principal: the "projects@seeall" and "projects@manage" roles
 * widen what is returned or saved, and the logon user and the identity user can differ. Writes go
 * through mapper transactions, and the Check* methods throw typed exceptions that stop a time
 * entry from being booked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using PrilaVia.Data;
using PrilaVia.Data.Queries;
using PrilaVia.Data.Util;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using Ninject;
using MoreLinq.Extensions;
using TellaLin.Business.DataAccess;
using TellaLin.Business.Mappings;
using TellaLin.Common.DataAccess;
using TellaLin.Dao;
using TellaLin.Dao.Core;
using TellaLin.Dao.Customers;
using TellaLin.Dao.CustomFields;
using TellaLin.Dao.OrderConditions;
using TellaLin.Dao.Projects;
using TellaLin.Dao.Scopes;
using TellaLin.Dao.Scopes.ProjectSearch;
using TellaLin.Dao.Security;
using TellaLin.Dao.Settings;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.CustomFields;
using TellaLin.Enums.Documents;
using TellaLin.Enums.Projects;
using TellaLin.Enums.TimeEntries;
using TellaLin.Interfaces.ConfigurationProvider;
using TellaLin.Interfaces.CustomFieldService;
using TellaLin.Interfaces.DocumentService;
using TellaLin.Interfaces.ProjectService;
using TellaLin.Interfaces.TimeEntryService;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using ISettingsStorage = TellaLin.Business.DataAccess.ISettingsStorage;

namespace TellaLin.Business
{
	/// <summary>
	/// Collaborators come from the constructor or, when those are null, from the IoC kernel; the
	/// mapper and transaction support come from BusinessServiceBase.
	/// </summary>
	public class ProjectService : BusinessServiceBase, IProjectService
	{
		/// <summary>
		/// Passes null for every dependency, so each one is resolved from IoC.Kernel by the main
		/// constructor.
		/// </summary>
		public ProjectService()
			: this(null, null, null, null, null, null, null)
		{
		}

		/// <summary>
		/// Any argument left null is replaced by the kernel's binding, which lets tests inject only
		/// the dependencies they need. The transactionFunc is passed on to the base class as is.
		/// </summary>
		public ProjectService(IProjectStorage projetStorage,
							  ITimeEntryStorage timeEntryStorage,
							  ICustomFieldService customFieldService,
							  IDocumentService documentService,
							  IConfigurationProvider configurationProvider,
							  IUserStorage userStorage,
							  Func<ITellaLinConnection, ITransaction> transactionFunc)
			: base(null, transactionFunc)
		{
			ProjectStorage = projetStorage ?? IoC.Kernel.Get<IProjectStorage>();
			TimeEntryStorage = timeEntryStorage ?? IoC.Kernel.Get<ITimeEntryStorage>();
			CustomFieldService = customFieldService ?? IoC.Kernel.Get<ICustomFieldService>();
			DocumentService = documentService ?? IoC.Kernel.Get<IDocumentService>();
			UserStorage = userStorage ?? IoC.Kernel.Get<IUserStorage>();
			ConfigurationProvider = configurationProvider ?? IoC.Kernel.Get<IConfigurationProvider>();
			// Uses LogService from the base class, so it depends on the base constructor having
			// run first. SaveProject uses this factory to generate codes for new projects that
			// have no code.
			internalCodeFactory = new InternalCodeFactory("Tp", LogService);
		}

		public static Guid OtherProject = new Guid("EB881CA3-826C-4253-A3FE-A9888E04C20B");

		public static Guid WorkingTimeProject = new Guid("4C32C060-2FA6-4192-8E69-BD4EB35389BE");

		public static Guid IdlePeriodTask = new Guid("C5C379FC-E71B-4630-A68E-2BC30F2786EA");

		public static Guid DrivingTask = new Guid("3829EFC0-243C-4CD4-93C4-CF9D93F54009");

		/// <summary>
		/// CheckForSystemControlProject compares entries against this id and applies its extra
		/// rules only to this project.
		/// </summary>
		public static Guid SystemControlProjectId = new Guid("7C8EF608-7739-48AF-ABE7-BFE061F36D63");

		/// <summary>
		/// Number of days of usage history that InternalSearch passes on when sorting by frequency.
		/// </summary>
		const int DAYS_LOOK_BACK = 14;

		readonly InternalCodeFactory internalCodeFactory;

		protected internal virtual IProjectStorage ProjectStorage { get; }

		protected internal virtual IUserStorage UserStorage { get; }

		protected internal virtual IConfigurationProvider ConfigurationProvider { get; }

		protected internal virtual ITimeEntryStorage TimeEntryStorage { get; }

		protected internal virtual ICustomFieldService CustomFieldService { get; }

		protected internal virtual IDocumentService DocumentService { get; }

		/// <summary>
		/// Builds an unsaved project with preset values: the currency symbol of the current UI
		/// culture, VAT 19, traffic light thresholds 1 and 2, time rounding at 1 minute, active,
		/// globally available and with an empty user relation list. Nothing is written to storage
		/// here.
		/// </summary>
		public IProject CreateProject(ITellaLinConnection connection)
		{
			var project = new Project
			{
				Currency = Thread.CurrentThread.CurrentUICulture.NumberFormat.CurrencySymbol,
				Vat = 19,
				YellowTrafficLight = 1,
				RedTrafficLight = 2,
				RoundPrecisionInMinutes = 1,
				Rounding = Rounding.Time,
				IsOrderBased = false,
				ProjectLifeCycle = ProjectLifeCycle.Active,
				UserRelations = new List<ProjectUserRelation>(),
				ProjectAvailability = ProjectAvailability.Global
			};

			return project;
		}

		public List<IProject> SearchAuthorizedProjects(ITellaLinConnection connection, IProjectSearch search)
		{
			List<IProject> projects;

			// Holders of this role get the unscoped search, so no AuthorizedProjects scope is
			// applied and the project named "NN" is not removed.
			if (Thread.CurrentPrincipal.IsInRole("projects@seeall"))
			{
				projects = SearchProjects(connection, search);
			}
			else
			{
				// Guid.Empty is used when the principal is not a TellaLinPrincipal.
				var logonUserId = (Thread.CurrentPrincipal as TellaLinPrincipal)?.LogonUserId ?? Guid.Empty;
				// The identity can carry a different user than the logon principal. If it is not a
				// TellaLinIdentity, userId falls back to logonUserId and only one search runs.
				var userId = (Thread.CurrentPrincipal.Identity as TellaLinIdentity)?.UserId ?? logonUserId;

				var projectsForLogonUser = SearchAuthorizedProjects(connection, search, logonUserId);

				var projectsForUserId = new List<IProject>();
				// The second scoped search runs only when the two ids differ, which avoids
				// querying the same user twice.
				if(logonUserId != userId)
					projectsForUserId = SearchAuthorizedProjects(connection, search, userId);

				// DistinctBy keeps the first occurrence, so when both lists contain a project, the
				// instance from the logon user's search wins, including any dates it took from
				// that user's relation.
				projects = projectsForLogonUser
					.Concat(projectsForUserId)
					.DistinctBy(p => p.Id) //Switch: Projects and projectsForUserId can contain the same projectIds
					.ToList();
			}
			return projects;
		}

		/// <summary>
		/// Unlike SearchAuthorizedProjects, this ignores the "projects@seeall" role and searches
		/// only for the identity user, or for the logon user when there is no TellaLinIdentity.
		/// </summary>
		public List<IProject> SearchAuthorizedProjectsByIdentity(ITellaLinConnection connection, IProjectSearch search)
		{
			var logonUserId = (Thread.CurrentPrincipal as TellaLinPrincipal)?.LogonUserId ?? Guid.Empty;
			var userId = (Thread.CurrentPrincipal.Identity as TellaLinIdentity)?.UserId ?? logonUserId;

			var projectsForUserId = SearchAuthorizedProjects(connection, search, userId);

			return projectsForUserId;
		}

		public List<IProject> SearchReportingProjects(ITellaLinConnection connection, IProjectSearch search)
		{
			List<IProject> projects;

			if (Thread.CurrentPrincipal.IsInRole("projects@seeall"))
			{
				projects = SearchProjects(connection, search);
			}
			else
			{
				// Without the role, only the logon user is scoped; the identity user is not
				// considered here.
				var logonUserId = (Thread.CurrentPrincipal as TellaLinPrincipal)?.LogonUserId ?? Guid.Empty;

				projects = SearchReportingProjects(connection, search, logonUserId);
			}

			return projects;
		}

		public List<IProject> SearchReportingProjects(ITellaLinConnection connection, IProjectSearch searchCriteria, Guid authorizedUserId)
		{
			IsNotNull(connection, nameof(connection));
			IsNotNull(searchCriteria, "projectSearch");

			LogService.LogMethodInvocation(GetType(), nameof(SearchReportingProjects), new object[] { authorizedUserId });

			// Works on a clone so that setting Scope does not change the caller's search object.
			var projectSearch = ObjectHelper.Clone<ProjectSearch, IProjectSearch>(searchCriteria);
			projectSearch.Scope = new ReportingProjects(authorizedUserId);

			// RemoveDefaultProject modifies the list returned by InternalSearch in place.
			return RemoveDefaultProject(InternalSearch(connection, projectSearch));
		}

		public List<IProject> SearchAuthorizedProjects(ITellaLinConnection connection, IProjectSearch searchCriteria, Guid authorizedUserId)
		{
			IsNotNull(connection, nameof(connection));
			IsNotNull(searchCriteria, "projectSearch");

			LogService.LogMethodInvocation(GetType(), nameof(SearchAuthorizedProjects), new object[] { authorizedUserId });

			var projectSearch = ObjectHelper.Clone<ProjectSearch, IProjectSearch>(searchCriteria);
			projectSearch.Scope = new AuthorizedProjects(authorizedUserId);

			var result = InternalSearch(connection, projectSearch);

			// Only when relations were requested can the user's own dates be applied, because the
			// filter below reads p.UserRelations.
			if (projectSearch.EnrichWithUserRelations)
			{
				// Limited to partially available, time-limited projects that have a relation for
				// this user. For those, the relation's StartDate and EndDate replace the project's
				// dates; a null relation date keeps the project value.
				result
					.Where(p => p.ProjectAvailability == ProjectAvailability.Partial)
					.Where(p => p.IsProjectTimeLimited)
					.Where(P => P.UserRelations.Any(ur => ur.UserId == authorizedUserId))
					.ForEach(p =>
					{
						var relation = p.UserRelations.First(ur => ur.UserId == authorizedUserId);

						p.StartDate = relation.StartDate ?? p.StartDate;
						p.EndDate = relation.EndDate ?? p.EndDate;
					});
			}

			return RemoveDefaultProject(result);
		}

		/// <summary>
		/// The project named "NN" is removed only when it is not the sole result. A search whose
		/// only hit is "NN" returns it, while ["NN", "A"] becomes ["A"].
		/// </summary>
		static List<IProject> RemoveDefaultProject(List<IProject> result)
		{
			if (result.Count > 1)
			{
				result.RemoveAll(project => project.ProjectName== "NN"  );
			}

			return result;
		}


		public List<IProject> SearchProjects(ITellaLinConnection connection, IProjectSearch projectSearch)
		{
			IsNotNull(connection, "connection");
			IsNotNull(projectSearch, "projectSearch");

			LogService.LogMethodInvocation(GetType(), nameof(SearchProjects));

			// Cloning keeps the caller's object unchanged; the clone is also what InternalSearch
			// needs, since it takes the concrete ProjectSearch type.
			var search = ObjectHelper.Clone<ProjectSearch, IProjectSearch>(projectSearch);
			return InternalSearch(connection, search);
		}

		/// <summary>
		/// Shared by all public searches: loads from storage, enriches each project with its tasks
		/// and user relations through EnrichEntity, then optionally reorders.
		/// </summary>
		List<IProject> InternalSearch(ITellaLinConnection connection, ProjectSearch projectSearch)
		{
			var projects = ProjectStorage.SearchProjects(connection, projectSearch);

			projects.ForEach(p => EnrichEntity(connection, p));

			if (projectSearch.SortByUsingFrequency)
			{
				EnrichWithSortUsingFrequency(connection, DAYS_LOOK_BACK, projects);

				// The arguments are swapped (y before x), so the sort is descending. SortContent
				// starts with a five-digit, zero-padded frequency, so string order follows usage
				// count: "00012_Alpha" comes before "00003_Beta". Ties at the same frequency are
				// ordered by name, descending.
				projects.Sort((x, y) => string.Compare(y.SortContent, x.SortContent, StringComparison.InvariantCulture));
			}

			return projects;
		}

		/// <summary>
		/// Returns distinct project/task pairs the user booked within the last backDateDays days,
		/// newest first. The currently running booking, if any, is placed ahead of them.
		/// </summary>
		public List<ILastUsedProject> SearchProjectsLastUsedByUser(ITellaLinConnection connection, Guid userId, int backDateDays)
		{
			IsNotNull(connection, nameof(connection));
			IsNotEmptyGuid(userId, nameof(userId));

			LogService.LogMethodInvocation(GetType(), nameof(SearchProjectsLastUsedByUser), new object[] { backDateDays });

			var filter = new TimeEntryFilter(new OrderByNewestTimeEntry());
			filter.Scope = new ProjectsUsedByUser(userId);
			// The window runs from backDateDays before TimeHelper.Today up to TimeHelper.Today;
			// for example, 7 gives the last seven days.
			filter.LogonTime = TimeHelper.Today.AddDays(-backDateDays);
			filter.LogoffTime = TimeHelper.Today;

			using (var mapper = CreateMapper(connection))
			{
				var projectsLastUsedByUser = new List<ILastUsedProject>(new ListAdapter<ILastUsedProject>(mapper.FlatSelect(typeof(LastUsedProject), filter.Condition, filter.OrderBy)));

				var result = new List<ILastUsedProject>();

				//Currently active booking is always first
				var currentlyActiveBooking = Factory.TimeEntryLoggingService.LoadActiveTimeEntry(connection, userId);
				// The active entry is added before the history, so the duplicate check below drops
				// the same project/task pair from the history and the active one keeps first
				// place.
				if (currentlyActiveBooking != null)
				{
					result.Add(new LastUsedProject(currentlyActiveBooking.ProjectId, currentlyActiveBooking.ProjectName, currentlyActiveBooking.TaskId, currentlyActiveBooking.TaskName, currentlyActiveBooking.TaskDescription, currentlyActiveBooking.Description));
				}

				foreach (var projectLastUsedByUser in projectsLastUsedByUser)
				{
					var lastUsedProject = projectLastUsedByUser;
					// A pair counts as a duplicate only if both ProjectId and TaskId match. The
					// same project with two different tasks gives two entries, and the first
					// (newest) occurrence of each pair is kept.
					if (result.Find(match => (match.ProjectId == lastUsedProject.ProjectId && match.TaskId == lastUsedProject.TaskId)) == null)
						result.Add(projectLastUsedByUser);
				}

				//set TaskNameId and Description
				var tasksIds = new List<Guid>();
				foreach (var lastUsedProject in result)
				{
					tasksIds.Add(lastUsedProject.TaskId);
				}

				if (tasksIds.Count > 0)
				{
					// One IN query fetches all referenced tasks at once instead of one query per
					// entry.
					var tasks = new List<ITask>(new ListAdapter<ITask>(mapper.FlatSelect(typeof(Task), new InCondition(typeof(Task), nameof(ITask.Id), tasksIds))));
					foreach (var lastUsedProject in result)
					{
						var taskId = lastUsedProject.TaskId;
						var task = tasks.Find(match => match.Id == taskId);
						// Entries whose task is not found, for example when TaskId is Guid.Empty,
						// get empty strings instead of null.
						lastUsedProject.TaskDescription = task != null ? task.Description : string.Empty;
						lastUsedProject.TaskNameId = task != null ? task.TaskNameId : string.Empty;
					}
				}

				return result;
			}
		}

		/// <summary>
		/// Validates name, code and parent rules, fills in a code for new projects, then saves a
		/// clone of the project together with the optional tasks and relations in one transaction.
		/// A null tasks or projectUserRelations argument leaves that part untouched, which is how
		/// the import methods update only one part.
		/// </summary>
		public IProject SaveProject(ITellaLinConnection connection, IProject project, List<ITask> tasks, List<IProjectUserRelation> projectUserRelations)
		{
			IsNotNull(connection, "connection");
			IsNotNull(project, "project");

			if (string.IsNullOrEmpty(project.ProjectName))
				throw new ProjectNameIsRequiredException();

			// Without the "projects@manage" role, relations attached to the project object are
			// dropped. The separate projectUserRelations argument is still used further down.
			if (!Thread.CurrentPrincipal.IsInRole("projects@manage"))
				project.UserRelations = null;

			// Codes must be unique: another project with the same code throws, while finding the
			// project itself (same ProjectId) is allowed.
			if (project.ProjectCode.IsNotNullOrEmpty())
			{
				var anyProjectWithCurrentCode = ProjectStorage.SearchProjects(connection, new ProjectSearch
				{
					ProjectCode = project.ProjectCode
				}).FirstOrDefault();

				if (anyProjectWithCurrentCode != null &&
					anyProjectWithCurrentCode.ProjectId != project.ProjectId)
					throw new ProjectCodeAlreadyExistsException(project.ProjectCode);
			}

			LogService.LogMethodInvocation(GetType(), nameof(SaveProject), new object[] { project.ProjectName });

			using (var mapper = CreateMapper(connection))
			{
				// The name must be unique among all other projects. Excluding the project's own Id
				// lets an existing project be saved again under its unchanged name.
				var projectWithNameExists = mapper.Count(typeof(Project), new ConditionList(
														new AndCondition(typeof(Project), nameof(Project.ProjectName), project.ProjectName),
														new AndCondition(typeof(Project), "Id", QueryOperator.NotEqual, project.Id))) > 0;

				if (projectWithNameExists)
					throw new ProjectAlreadyExistsException(project.ProjectName);

				// Parent links allow only one level: a project cannot be its own parent, the
				// chosen parent must not have a parent itself, and a project that already is a
				// parent cannot get one.
				if (project.ParentProjectId != Guid.Empty)
				{
					if (project.ParentProjectId == project.Id)
						throw new ProjectSelfReferencingException(project.ProjectName);

					var loadedParentProject = mapper.FlatLoad(typeof(Project), new ConditionList(
																new AndCondition(typeof(Project), "Id", QueryOperator.Equal, project.ParentProjectId),
																new AndCondition(typeof(Project), nameof(Project.ParentProjectId), QueryOperator.IsNotNull, null))) as Project;

					if (loadedParentProject != null)
						throw new ParentProjectOwnsParentException(loadedParentProject.ProjectName);

					var projectIsAlreadyParentProject = mapper.Count(typeof(Project), new AndCondition(typeof(Project), nameof(Project.ParentProjectId), project.Id)) > 0;

					if (projectIsAlreadyParentProject)
						throw new ProjectIsSetAsParentProjectException(project.ProjectName);
				}

				// Only new projects without a code get one generated from the name; an existing
				// project saved with an empty code keeps it empty.
				if (string.IsNullOrEmpty(project.ProjectCode) && project.IsNew)
				{
					project.ProjectCode = internalCodeFactory.CreateUniqueCode(connection, project.ProjectName, InternalCodeFactory.CodeTable.Project);
				}

				// From here on the clone is saved, extended and returned, not the caller's
				// instance.
				var cloned = ObjectHelper.Clone<Project, IProject>(project);
				List<ITask> clonedTasks = null;

				using (var transaction = new Transaction(mapper))
				{
					mapper.FlatSave(cloned);
					// The project row is flushed before the task update runs against the same
					// connection under its ProjectId.
					transaction.Flush();

					//save tasks
					if (tasks != null)
					{
						clonedTasks = ProjectStorage.UpdateTasks(connection, cloned.ProjectId, tasks, true);

						transaction.Flush();
					}

					//save projectUserRelations
					if (projectUserRelations != null)
					{
						((IProject)cloned).UserRelations = ProjectStorage.UpdateUserRelations(connection, cloned.ProjectId, projectUserRelations, true);
					}

					// If anything above throws, Commit is never reached.
					transaction.Commit();
				}

				// TaskList is set after the commit and only when tasks were passed; otherwise the
				// clone keeps whatever TaskList it had.
				if (clonedTasks != null)
					cloned.TaskList = clonedTasks;

				return cloned;
			}
		}

		/// <summary>
		/// Merges incoming projects into the stored ones. Incoming names are made distinct first
		/// (the first occurrence wins). Each one is matched by Id, or else by name ignoring case;
		/// unmatched ones become new projects with fresh ids. All results are saved together.
		/// </summary>
		List<IProject> UpdateProjectsCore(ITellaLinConnection connection, IEnumerable<IProject> projectList, bool deleteUnreferenced)
		{
			var newProjectList = projectList.DistinctBy(p => p.ProjectName).ToList();

			var existingProjectList = ProjectStorage.GetAllProjects(connection);

			var updatedProjectList = new List<IProject>();

			foreach (var project in newProjectList)
			{
				// Matching by Id comes first so that a renamed project still updates its stored
				// record; the name fallback lets imports without ids attach to existing projects.
				var existingProject = existingProjectList.FirstOrDefault(p => p.Id == project.Id) ??
									  existingProjectList.FirstOrDefault(p => p.ProjectName.Equals(project.ProjectName, StringComparison.CurrentCultureIgnoreCase));

				if (existingProject == null)
				{
					// create new
					existingProject = project;
					// The incoming object itself becomes the new entity, so its Id is replaced
					// with a fresh one.
					existingProject.Id = Guid.NewGuid();
					existingProject.IsNew = true;
				}
				else
				{
					// update existing
					ProjectMapping.UpdateProjectCore(existingProject, project);
				}

				updatedProjectList.Add(existingProject);
			}

			// Stored projects not present in the update list are only marked Deleted, not removed,
			// and projects already Deleted are skipped. Except works on object identity here,
			// which holds because matched entries are the stored instances themselves.
			if (deleteUnreferenced)
			{
				// missing in transfer list, is deleted
				var projectsToDelete = existingProjectList
					.Except(updatedProjectList)
					.Where(p => p.ProjectLifeCycle != ProjectLifeCycle.Deleted)
					.ToList();

				foreach (var project in projectsToDelete)
				{
					project.ProjectLifeCycle = ProjectLifeCycle.Deleted;
				}

				updatedProjectList.AddRange(projectsToDelete);
			}

			// save projects
			if (updatedProjectList.Any())
			{
				// Skipped for an empty result, so an empty import with deleteUnreferenced false
				// saves nothing.
				ProjectStorage.SaveFlatProjects(connection, updatedProjectList);
			}

			return updatedProjectList;
		}

		public ITask LoadTaskByName(ITellaLinConnection connection, Guid projectId, string taskDescription)
		{
			IsNotNull(connection, "connection");

			LogService.LogMethodInvocation(GetType(), nameof(LoadTaskByName), new object[] { projectId, taskDescription });

			using (var mapper = CreateMapper(connection))
			{
				// Looks a task up by project and exact Description; EnrichEntity then receives
				// whatever FlatLoad returned.
				var task = (ITask)mapper.FlatLoad(typeof(Task), new ConditionList(
							new AndCondition(typeof(Task), nameof(Task.ProjectId), projectId),
							new AndCondition(typeof(Task), nameof(Task.Description), taskDescription)));

				EnrichEntity(connection, task);

				return task;
			}
		}

		/// <summary>
		/// taskLifeCycle is treated as a set of flags that filters the tasks; the default value
		/// loads tasks in every state. The user relations that come back depend on the
		/// "projects@manage" role.
		/// </summary>
		public IProject LoadProject(ITellaLinConnection connection, Guid projectId, TaskLifeCycle taskLifeCycle)
		{
			IsNotNull(connection, "connection");
			IsNotEmptyGuid(projectId, "ProjectId");

			LogService.LogMethodInvocation(GetType(), nameof(LoadProject), new object[] { projectId });

			using (var mapper = CreateMapper(connection))
			{
				var project = mapper.FlatLoad(typeof(Project), projectId) as Project;
				if (project == null)
					return null;

				//Load tasks
				var taskCondition = new AndCondition(typeof(Task), nameof(Task.ProjectId), project.Id);
				// Each flag set on taskLifeCycle adds its state to the IN list. For example,
				// Active | Inactive produces an IN condition with those two values.
				if (taskLifeCycle != default(TaskLifeCycle))
				{
					var taskLifecycles = new List<TaskLifeCycle>();
					if (taskLifeCycle.HasFlag(TaskLifeCycle.Active))
						taskLifecycles.Add(TaskLifeCycle.Active);
					if (taskLifeCycle.HasFlag(TaskLifeCycle.Inactive))
						taskLifecycles.Add(TaskLifeCycle.Inactive);
					if (taskLifeCycle.HasFlag(TaskLifeCycle.Template))
						taskLifecycles.Add(TaskLifeCycle.Template);
					if (taskLifeCycle.HasFlag(TaskLifeCycle.Deleted))
						taskLifecycles.Add(TaskLifeCycle.Deleted);
					taskCondition.Add(new InCondition(typeof(Task), nameof(Task.TaskLifeCycle), taskLifecycles));
				}
				project.TaskList = new List<ITask>(new ListAdapter<ITask>(mapper.FlatSelect(typeof(Task), taskCondition)));
				// Tasks are sorted by Description with culture-invariant, case-insensitive
				// comparison, so "alpha" comes before "Beta".
				project.TaskList.Sort((t1, t2) => string.Compare(t1.Description, t2.Description, StringComparison.InvariantCultureIgnoreCase));

				// Managers get every relation of the project. Other users get none; instead, their
				// own relation's values are written over the project fields.
				if (Thread.CurrentPrincipal.IsInRole("projects@manage"))
				{
					// get all projectUserRelations
					project.UserRelations = new List<ProjectUserRelation>(mapper
																				.FlatSelect(typeof(ProjectUserRelation), 
																							new AndCondition(typeof(ProjectUserRelation), nameof(ProjectUserRelation.ProjectId), projectId))
																				.Cast<ProjectUserRelation>());
				}
				else
				{
					// get special user relation
					var projectUserRelation = mapper.FlatLoad(typeof(ProjectUserRelation), new ConditionList(
																	new AndCondition(typeof(ProjectUserRelation), nameof(ProjectUserRelation.ProjectId), projectId),
																	new AndCondition(typeof(ProjectUserRelation), nameof(ProjectUserRelation.UserId), connection.CurrentUserId)))
																	as IProjectUserRelation;
					// Only non-null relation values replace project values, and dates are
					// overridden only for time-limited projects. For example, a relation
					// PricePerHour of 80 replaces the project's rate, while a null value leaves it
					// as it is.
					if (projectUserRelation != null)
					{
						project.PricePerHour = projectUserRelation.PricePerHour ?? project.PricePerHour;
						project.MaxWorkingTime = projectUserRelation.MaxWorkingTime ?? project.MaxWorkingTime;
						project.CustomerId = projectUserRelation.CustomerId ?? project.CustomerId;
						if (project.IsProjectTimeLimited)
						{
							project.StartDate = projectUserRelation.StartDate ?? project.StartDate;
							project.EndDate = projectUserRelation.EndDate ?? project.EndDate;
						}
					}
				}

				EnrichEntity(connection, project);

				return project;
			}
		}

		/// <summary>
		/// Finds the single newest project the user booked in the last 30 days, counting only
		/// Regular and Driving entries, only active projects, and leaving out the project named
		/// "NN".
		/// </summary>
		public ILastUsedProject GetLastProjectUsedByUser(ITellaLinConnection connection, Guid userId)
		{
			IsNotNull(connection, nameof(connection));
			IsNotEmptyGuid(userId, nameof(userId));

			LogService.LogMethodInvocation(GetType(), nameof(GetLastProjectUsedByUser), new object[] { userId });

			using (var mapper = CreateMapper(connection))
			{
				// The default project id is resolved through the kernel's IProjectService rather
				// than this instance, so any binding registered there is used.
				var defaultProjectId = IoC.Kernel.Get<IProjectService>().GetDefaultProjectId(connection);

				var dtNow = Factory.UserService.GetCurrentUserTime(connection, userId);

				var filter = new TimeEntryFilter(new OrderByNewestTimeEntry());
				filter.Scope = new ProjectsUsedByUser(userId);
				// The 30-day window is measured from the user's own current time, not from
				// TimeHelper.Today.
				filter.LogonTime = dtNow.AddDays(-30);
				filter.LogoffTime = dtNow;
				filter.TimeEntryTypes = new[] { TimeEntryType.Regular, TimeEntryType.Driving };

				var condition = filter.Condition;
				condition.Add(new AndCondition(typeof(TimeEntry), nameof(TimeEntry.ProjectId), QueryOperator.NotEqual, defaultProjectId));
				condition.Add(new AndCondition(typeof(Project), nameof(Project.ProjectLifeCycle), QueryOperator.Equal, ProjectLifeCycle.Active));

				// Fetches page 1 with one row from the newest-first ordering, which is the most
				// recent matching project.
				var lastUsedProject = mapper.FlatPaging(typeof(LastUsedProject), condition, filter.OrderBy, 1, 1);

				if (lastUsedProject.Count > 0)
					return lastUsedProject[0] as LastUsedProject;

				return null;
			}
		}

		/// <summary>
		/// Deletion is only possible while the project has no time entries; otherwise
		/// CantDeleteProjectException is thrown. An unknown id returns without doing anything.
		/// </summary>
		public void DeleteProject(ITellaLinConnection connection, Guid projectId)
		{
			IsNotNull(connection, "connection");
			IsNotEmptyGuid(projectId, "projectId");

			LogService.LogMethodInvocation(GetType(), nameof(DeleteProject), new object[] { projectId });

			using (var o = CreateMapper(connection))
			{
				var numberOfTimeEntries = o.Count(typeof(TimeEntry), new AndCondition(typeof(TimeEntry), nameof(TimeEntry.ProjectId), projectId));

				// Loaded with depth 2 so that TaskList is filled for the document and custom field
				// cleanup below.
				var project = o.Load(typeof(Project), projectId, 2) as Project;

				if (project == null)
					return;

				if (numberOfTimeEntries == 0)
				{
					using var transaction = new Transaction(o);

					// Documents and custom fields of the tasks and of the project are deleted
					// first, then the tasks, then the project itself.
					DocumentService.DeleteDocuments(connection, SourceData.Task, project.TaskList.Select(t => t.Id));
					CustomFieldService.DeleteCustomFields(connection, SourceData.Task, project.TaskList.Select(t => t.Id));

					DocumentService.DeleteDocuments(connection, SourceData.Project, new[] { project.Id });
					CustomFieldService.DeleteCustomFields(connection, SourceData.Project, new[] { project.Id });

					o.Delete(typeof(Task), new AndCondition(typeof(Task), nameof(Task.ProjectId), project.Id));
					// The task deletion is flushed before DeleteRecursive runs on the project.
					transaction.Flush();

					o.DeleteRecursive(project, 2);

					transaction.Commit();
				}
				else
				{
					throw new CantDeleteProjectException(project.ProjectName);
				}
			}
		}

		public string GetProjectName(ITellaLinConnection connection, Guid projectId)
		{
			IsNotNull(connection, "connection");
			IsNotEmptyGuid(projectId, "projectId");

			LogService.LogMethodInvocation(GetType(), nameof(GetProjectName), new object[] { projectId });

			using (var mapper = CreateMapper(connection))
			{
				return ((ProjectNameProjection)mapper.FlatLoad(typeof(ProjectNameProjection), new AndCondition(typeof(Project), "Id", projectId))).ProjectName;
			}
		}

		/// <summary>
		/// A null projectIds becomes an empty list before storage is queried.
		/// </summary>
		public List<IProjectUser> GetProjectUsers(ITellaLinConnection connection, IEnumerable<Guid> projectIds)
		{
			projectIds = projectIds ?? new List<Guid>();

			LogService.LogMethodInvocation(GetType(), nameof(GetProjectUsers), new object[] { projectIds });

			return ProjectStorage.GetProjectUsers(connection, projectIds.ToList());
		}

		/// <summary>
		/// Returns an empty list without querying when no project ids are given. An empty or null
		/// userIds is passed on as an empty list; how storage reads it is decided there.
		/// forceResult is passed through unchanged.
		/// </summary>
		public List<IProjectTime> GetProjectTimes(ITellaLinConnection connection, IEnumerable<Guid> projectIds, IEnumerable<Guid> userIds, bool forceResult = false)
		{
			userIds = userIds ?? new List<Guid>();
			projectIds = projectIds ?? new List<Guid>();

			if (!projectIds.Any())
				return new List<IProjectTime>();

			LogService.LogMethodInvocation(GetType(), nameof(GetProjectTimes), new object[] { projectIds, userIds });

			return ProjectStorage.GetProjectTimes(connection, projectIds, userIds.ToList(), forceResult);
		}

		/// <summary>
		/// Unlike GetProjectTimes, projectIds is not checked for null here.
		/// </summary>
		public List<IProjectTimeOverview> GetProjectTimeOverview(ITellaLinConnection connection, IEnumerable<Guid> projectIds)
		{
			var projectIdList = projectIds.ToList();

			LogService.LogMethodInvocation(GetType(), nameof(GetProjectTimeOverview), new object[] { projectIdList });

			return ProjectStorage.GetProjectTimeOverview(connection, projectIdList);
		}

		/// <summary>
		/// Loads the project with tasks in every lifecycle state, copies it under fresh ids with
		/// the given name (newProjectId), description and code, and saves it through SaveProject,
		/// so all name, code and parent checks apply to the copy. An empty projectCode lets
		/// SaveProject generate one, because the copy is new.
		/// </summary>
		public IProject CopyProject(ITellaLinConnection connection, Guid projectId, string newProjectId, string newProjectDescription, string projectCode, Guid? newParentProjectId)
		{
			IsNotNull(connection, nameof(connection));
			IsNotEmptyGuid(projectId, nameof(projectId));

			LogService.LogMethodInvocation(GetType(), nameof(CopyProject), new object[] { projectId, newProjectId });

			var projectService = Factory.ProjectService;
			// Goes through Factory.ProjectService, so overrides registered there for LoadProject
			// and SaveProject take effect.
			var copiedProject = Copy(projectService.LoadProject(connection, projectId, TaskLifeCycle.All), newProjectId, newProjectDescription, projectCode);

			// A null newParentProjectId keeps the parent id copied from the source project.
			if (newParentProjectId != null)
			{
				copiedProject.ParentProjectId = newParentProjectId.Value;
			}

			return projectService.SaveProject(connection, copiedProject, copiedProject.TaskList, copiedProject.UserRelations);
		}

		/// <summary>
		/// Returns the Id of the first project found under the name "NN", or Guid.Empty when there
		/// is none. Several methods in this class use it to leave that project out.
		/// </summary>
		public Guid GetDefaultProjectId(ITellaLinConnection connection)
		{
			IsNotNull(connection, nameof(connection));
			LogService.LogMethodInvocation(GetType(), nameof(GetDefaultProjectId), new object[] { connection });

			var search = new ProjectSearch
			{
				ProjectName = "NN",
				RowCount = 1
			};
			var projects = SearchProjects(connection, search);

			return projects.Count > 0 ? projects[0].Id : Guid.Empty;
		}

		/// <summary>
		/// Common tasks are those with ProjectId Guid.Empty. This variant leaves out Deleted tasks
		/// and orders the rest by Description.
		/// </summary>
		public List<ITask> GetCommonTasks(ITellaLinConnection connection)
		{
			IsNotNull(connection, "connection");

			LogService.LogMethodInvocation(GetType(), nameof(GetCommonTasks), new object[] { connection });

			using (var o = CreateMapper(connection))
			{
				var result = new List<ITask>(new ListAdapter<ITask>(o.FlatSelect(typeof(Task), 
															  new ConditionList(
																new AndCondition(typeof(Task), nameof(Task.ProjectId), Guid.Empty),
																new AndCondition(typeof(Task), nameof(Task.TaskLifeCycle), QueryOperator.NotEqual, TaskLifeCycle.Deleted)),
															  new OrderBy(typeof(Task), nameof(Task.Description)))));

				result.ForEach(t => EnrichEntity(connection, t));
				return result;
			}
		}

		/// <summary>
		/// Same as GetCommonTasks but without the lifecycle filter, so Deleted common tasks are
		/// included.
		/// </summary>
		public List<ITask> GetAllCommonTasks(ITellaLinConnection connection)
		{
			IsNotNull(connection, "connection");

			LogService.LogMethodInvocation(GetType(), nameof(GetAllCommonTasks), new object[] { connection });

			using (var o = CreateMapper(connection))
			{
				var result = new List<ITask>(new ListAdapter<ITask>(o.FlatSelect(typeof(Task),
															  new AndCondition(typeof(Task), nameof(Task.ProjectId), Guid.Empty),
															  new OrderBy(typeof(Task), nameof(Task.Description)))));

				result.ForEach(t => EnrichEntity(connection, t));
				return result;
			}
		}

		/// <summary>
		/// Returns all tasks of one project in every lifecycle state, ordered by Description.
		/// </summary>
		public List<ITask> GetAllProjectTasks(ITellaLinConnection connection, Guid projectId)
		{
			IsNotNull(connection,"connection");

			LogService.LogMethodInvocation(GetType(), nameof(GetAllProjectTasks), new object[] { connection });

			using (var o = CreateMapper(connection))
			{
				var result = new List<ITask>(new ListAdapter<ITask>(o.FlatSelect(typeof(Task),
															  new AndCondition(typeof(Task), nameof(Task.ProjectId), projectId),
															  new OrderBy(typeof(Task), nameof(Task.Description)))));

				result.ForEach(t => EnrichEntity(connection, t));
				return result;
			}
		}

		public bool ActiveProjectsAvailable(ITellaLinConnection connection)
		{
			IsNotNull(connection, "connection");

			LogService.LogMethodInvocation(GetType(), nameof(ActiveProjectsAvailable));

			using (var o = CreateMapper(connection))
			{
				// Counts projects whose IsProjectDeleted is false; ProjectLifeCycle is not checked
				// here.
				return o.Count(typeof(Project), new AndCondition(typeof(Project), nameof(Project.IsProjectDeleted), false)) > 0;
			}
		}

		public ITask LoadTask(ITellaLinConnection connection, Guid taskId)
		{
			// An empty id returns null before the connection is validated.
			if (taskId == Guid.Empty)
				return null;

			IsNotNull(connection, nameof(connection));

			LogService.LogMethodInvocation(GetType(), nameof(LoadTask), new object[] { taskId });

			using (var o = CreateMapper(connection))
			{
				var task = (Task)o.FlatLoad(typeof(Task), taskId);
				EnrichEntity(connection, task);

				return task;
			}
		}

		/// <summary>
		/// Loads the projects, sets the same lifecycle on each and saves them flat, so tasks and
		/// relations are not rewritten. A null or empty id list does nothing.
		/// </summary>
		public void SetProjectLifeCycle(ITellaLinConnection connection, IEnumerable<Guid> projectIds, ProjectLifeCycle projectLifeCycle)
		{
			IsNotNull(connection, "connection");

			LogService.LogMethodInvocation(GetType(), nameof(SetProjectLifeCycle), new object[] { projectIds });

			if (projectIds == null || !projectIds.Any())
				return;

			var projects = ProjectStorage.LoadProjectsById(connection, projectIds);
			projects.ForEach(p => p.ProjectLifeCycle = projectLifeCycle);

			ProjectStorage.SaveFlatProjects(connection, projects);
		}

		/// <summary>
		/// Builds an unsaved relation stub that merges the user's relation with the project: each
		/// relation value that is not null wins, otherwise the project value is used. MemberType
		/// falls back to None. Start and end dates are filled only for time-limited projects and
		/// are null otherwise. Returns null when the project does not exist.
		/// </summary>
		public IProjectUserRelation GetCombinedUserRelation(ITellaLinConnection connection, Guid projectId, Guid userId)
		{
			LogService.LogMethodInvocation(GetType(), nameof(GetCombinedUserRelation), new object[] { projectId, userId });

			var userRelation = ProjectStorage.GetProjectUserRelation(connection, projectId, userId);
			var project = ProjectStorage.LoadProjectsById(connection, new[] { projectId }).FirstOrDefault();

			if (project == null)
				return null;

			//ProjectUser is just a stub and cannot be saved
			var combinedUserRelation = new ProjectUserRelationStub
			{
				Id = Guid.Empty,
				IsNew = true,
				ProjectId = projectId,
				UserId = userId,
				ChargingJourneyTime = userRelation?.ChargingJourneyTime ?? project.ChargingJourneyTime,
				CustomerId = userRelation?.CustomerId ?? project.CustomerId,
				MaxWorkingTime = userRelation?.MaxWorkingTime ?? project.MaxWorkingTime,
				PricePerHour = userRelation?.PricePerHour ?? project.PricePerHour,
				MemberType = userRelation?.MemberType ?? ProjectMemberType.None,
				StartDate = project.IsProjectTimeLimited ? (userRelation?.StartDate ?? project.StartDate) : null,
				EndDate = project.IsProjectTimeLimited ? (userRelation?.EndDate ?? project.EndDate) : null,
			};

			return combinedUserRelation;
		}

		/// <summary>
		/// Passes false as the last UpdateTasks argument, while SaveCommonTasks passes true; the
		/// import then returns the common task list as it is after the update.
		/// </summary>
		public List<ITask> ImportCommonTasks(ITellaLinConnection connection, IEnumerable<ITask> tasks)
		{
			ProjectStorage.UpdateTasks(connection, Guid.Empty, tasks.ToList(), false);

			return GetCommonTasks(connection);
		}

		/// <summary>
		/// Each import part updates only its own area: project fields, project tasks or project
		/// user relations. An unknown part throws ArgumentOutOfRangeException.
		/// </summary>
		public List<IProject> ImportProjects(ITellaLinConnection connection, ImportProjectPart importProjectPart, IEnumerable<IProject> projects)
		{
			switch (importProjectPart)
			{
				case ImportProjectPart.Project:
					return UpdateProjectsCore(connection, projects, false);

				case ImportProjectPart.Task:
					return UpdateProjectTasks(connection, projects);

				case ImportProjectPart.ProjectUser:
					return UpdateProjectUserRelations(connection, projects);

				default:
					throw new ArgumentOutOfRangeException(nameof(importProjectPart), importProjectPart, null);
			}
		}

		/// <summary>
		/// Throws NotAuthorizedException listing the names of any projects the current user may not
		/// access. The project named "NN" is always allowed.
		/// </summary>
		public void CheckProjectAuthorization(ITellaLinConnection connection, List<Guid> projectIds)
		{
			var projectService = IoC.Kernel.Get<IProjectService>();
			var defaultProjectId = projectService.GetDefaultProjectId(connection);
			// This removes entries from the list the caller passed in, so the caller's list
			// changes as well.
			projectIds.RemoveAll(id => id == defaultProjectId);

			if (!projectIds.Any())
				return;

			// Duplicates are removed so that the count comparison below matches the distinct
			// authorized search result.
			projectIds = projectIds.Distinct().ToList();

			// Enrichment is turned off because only ids and names are needed. The default
			// ProjectLifeCycle value is set on the search.
			var search = new ProjectSearchStub
			{
				EnrichWithUserDefinedCustomer = false,
				EnrichWithTasks = false,
				EnrichWithUserRelations = false,
				ProjectIds = projectIds,
				ProjectLifeCycle = default(ProjectLifeCycle)
			};

			var authorizedProjects = SearchAuthorizedProjects(connection, search);

			// Equal counts mean every requested id came back authorized. For example, 3 requested
			// and 3 found returns, while 3 requested and 2 found goes on to report the missing
			// one.
			if (authorizedProjects.Count == projectIds.Count)
				return;

			var notAuthorizedProjectIds = projectIds.Except(authorizedProjects.Select(p => p.Id)).ToList();

			search.ProjectIds = notAuthorizedProjectIds;

			// The unauthorized ids are loaded through the unscoped search, only to get their names
			// for the message.
			var notAuthorizedProjects = SearchProjects(connection, search);

			throw new NotAuthorizedException(string.Join(", ", notAuthorizedProjects.Select(p => p.ProjectName)));
		}

		/// <summary>
		/// Checks a booking range against the project's dates and then against the current user's
		/// relation dates. Unknown projects and projects that are not time-limited pass.
		/// </summary>
		public void CheckProjectRange(ITellaLinConnection connection, Guid projectId, DateTime start, DateTime end)
		{
			//Check global project limit
			var project = ProjectStorage.LoadProjectsById(connection, new[] { projectId }).FirstOrDefault();
			if (project == null)
				return;

			if (!project.IsProjectTimeLimited)
				return;

			// Only the date parts of start and end are compared, so any time on the project's
			// EndDate still counts as inside.
			if (start.Date < project.StartDate || end.Date > project.EndDate)
				throw new ProjectOutsideRangeException(project.Id, project.ProjectName, project.StartDate, project.EndDate);

			//Check user project limit
			var userRelation = ProjectStorage.GetProjectUserRelation(connection, projectId, connection.CurrentUserId);
			if (userRelation == null)
				return;

			// Relation dates that are null fall back to the project's dates. A relation can narrow
			// the range but is checked only after the project range has passed.
			var startDate = userRelation.StartDate ?? project.StartDate;
			var endDate = userRelation.EndDate ?? project.EndDate;
			if (start.Date < startDate || end.Date > endDate)
				throw new ProjectOutsideRangeException(project.Id, project.ProjectName, startDate, endDate);
		}

		/// <summary>
		/// Checks each project once, over the span from its earliest LogonDate to its latest
		/// LogoffDate. For example, entries on two days of the same project are checked as one span
		/// from the first day to the second.
		/// </summary>
		public void CheckProjectRange(ITellaLinConnection connection, List<ITimeEntry> timeEntries)
		{
			if (timeEntries == null || !timeEntries.Any())
				return;

			var groupedTimeEntries = timeEntries.GroupBy(t => t.ProjectId);

			foreach (var grp in groupedTimeEntries)
			{
				CheckProjectRange(connection, grp.Key, grp.Min(t => t.LogonDate), grp.Max(t => t.LogoffDate));
			}
		}

		/// <summary>
		/// A blank description is rejected only when it is mandatory: a project flag of true means
		/// required, false means never required, and null follows the DefaultIsDescriptionMandatory
		/// setting. Technical accounts and principals that are not TellaLinPrincipal are not
		/// checked.
		/// </summary>
		public void CheckProjectDescription(ITellaLinConnection connection, Guid projectId, string description)
		{
			var projectPrincipal = Thread.CurrentPrincipal as TellaLinPrincipal;

			if (projectPrincipal == null)
			{
				LogService.LogWarning(GetType(), new object[] { nameof(CheckProjectDescription), "Principal is NULL or not a TellaLinPrincipal. Can't validate" });
				return;
			}

			if (projectPrincipal.IsTechnicalAccount)
				return;

			if (!string.IsNullOrWhiteSpace(description))
				return;

			var settings = ConfigurationProvider.LoadVisualSettings(connection);

			// The filter drops projects whose flag is false, so project is null both for an
			// unknown id and for an explicit opt-out.
			var project = ProjectStorage.LoadProjectsById(connection, new[] { projectId }).FirstOrDefault(p => p.IsDescriptionMandatory != false);

			if (project == null ||  (project.IsDescriptionMandatory == null && !settings.DefaultIsDescriptionMandatory))
				return;

			var retroactiveProjectAssignmentSettings = ConfigurationProvider.LoadRetroactiveProjectAssignment(connection);

			// The default accounting project configured for retroactive project assignment is
			// exempt even when a description would otherwise be required.
			if (project.Id == retroactiveProjectAssignmentSettings.DefaultAccountingProjectId)
				return;

			throw new DescriptionIsMandatoryException();
		}

		public void CheckProjectMandatoryTask(ITellaLinConnection connection, Guid projectId, Guid taskId)
		{
			var projectPrincipal = Thread.CurrentPrincipal as TellaLinPrincipal;

			if (projectPrincipal == null)
			{
				LogService.LogWarning(GetType(), new object[] { nameof(CheckProjectMandatoryTask), "Principal is NULL or not a TellaLinPrincipal. Can't validate" });
				return;
			}

			if (projectPrincipal.IsTechnicalAccount)
				return;

			var projects = ProjectStorage.LoadProjectsById(connection, new[] { projectId });

			// Throws only when the project exists, has IsTaskMandatory set and no task was chosen
			// (Guid.Empty).
			if (projects != null && projects.Count > 0 && projects.FirstOrDefault().IsTaskMandatory && taskId.Equals(Guid.Empty))
				throw new TaskIsMandatoryException();
		}

		/// <summary>
		/// Batch version of the description check: only entries with a blank description matter,
		/// and their projects are checked together. This variant has no exemption for the
		/// retroactive default accounting project.
		/// </summary>
		public void CheckProjectDescription(ITellaLinConnection connection, List<ITimeEntry> timeEntries)
		{
			var projectPrincipal = Thread.CurrentPrincipal as TellaLinPrincipal;

			if (projectPrincipal == null)
			{
				LogService.LogWarning(GetType(), new object[] { nameof(CheckProjectDescription), "Principal is NULL or not a TellaLinPrincipal. Can't validate" });
				return;
			}

			if (projectPrincipal.IsTechnicalAccount)
				return;

			var noDescriptions = timeEntries.Where(t => string.IsNullOrWhiteSpace(t.Description)).ToList();
			if (!noDescriptions.Any())
				return;

			var settings = ConfigurationProvider.LoadVisualSettings(connection);

			var projectIds = noDescriptions.Select(t => t.ProjectId).Distinct();

			// All() is true for an empty sequence, so the call returns when every such project has
			// the flag false or unknown ids. It throws as soon as one project has true, or has
			// null while the setting is on.
			var allAreNotMandatoryInForProject = ProjectStorage.LoadProjectsById(connection, projectIds)
												.Where(p => p.IsDescriptionMandatory != false) //if projectLimit is set, check it
												.All(p => p.IsDescriptionMandatory == null && !settings.DefaultIsDescriptionMandatory);

			if (allAreNotMandatoryInForProject)
				return;

			throw new DescriptionIsMandatoryException();
		}

		/// <summary>
		/// Throws when booking budgetTimeToBook would go beyond the project's remaining budget for
		/// the user. Projects without MaxWorkingTime, and projects that allow exceeding it, are not
		/// checked.
		/// </summary>
		public void CheckProjectMaxWorkingTime(ITellaLinConnection connection, Guid projectId, Guid userId, List<Guid> excludedTimeEntryIds, double budgetTimeToBook)
		{
			var project = ProjectStorage.LoadProjectsById(connection, new[] { projectId }).FirstOrDefault();

			if (project == null || project.MaxWorkingTime == null || project.IsMaxWorkingTimeExceedable == true)
				return;

			var excludedTimeEntrySum = 0.0;
			if (excludedTimeEntryIds != null && excludedTimeEntryIds.Any())
			{
				// Entries already stored that are being saved again are added back to the
				// available time, so their old WorkTime100 values are not counted twice.
				excludedTimeEntrySum = TimeEntryStorage.LoadTimeEntriesById(connection, excludedTimeEntryIds).Sum(te => te.WorkTime100);
			}

			var projectTimes = ProjectStorage.GetProjectTimes(connection, new[] { projectId }, new[] { userId }, true)
											.FirstOrDefault();

			if (projectTimes == null)
				throw new InvalidProgramException($"Tech: Project times for {project.ProjectName} could not be loaded.");

			// For example, with AvailableWork 10 and an excluded sum of 2, a budget of 11 passes
			// and 13 throws; all values are in the units returned by storage.
			if (budgetTimeToBook > ((projectTimes?.AvailableWork + excludedTimeEntrySum) ?? 0))
				throw new ProjectMaxTimeExceededException(project.Id, project.ProjectName, projectTimes.ScheduledWork, projectTimes.AvailableWork);
		}

		public void CheckProjectMaxWorkingTime(ITellaLinConnection connection, List<ITimeEntry> timeEntries)
		{
			if (timeEntries == null || !timeEntries.Any())
				return;

			// Each project and user pair is checked separately. Entries that are not new supply
			// the ids to exclude, and the sum of RecalcExactWorktimes of all entries in the group
			// is the amount to book.
			var groupedTimeEntries = timeEntries.GroupBy(t => new { t.ProjectId, t.UserId });

			foreach (var grp in groupedTimeEntries)
			{
				CheckProjectMaxWorkingTime(connection,
											grp.Key.ProjectId,
											grp.Key.UserId,
											grp.Where(te => !te.IsNew).Select(te => te.Id).ToList(),
											grp.Sum(te => te.RecalcExactWorktimes()));
			}
		}

		/// <summary>
		/// Checks that entries match the booking type of their project. The project's BookingType
		/// decides which entry test applies, and a match throws BookingTypeException carrying the
		/// other booking type. NotDefined accepts everything, and unknown enum values throw
		/// ArgumentOutOfRangeException.
		/// </summary>
		public void CheckProjectBookingType(ITellaLinConnection connection, List<ITimeEntry> timeEntries)
		{
			if (timeEntries == null || !timeEntries.Any())
				return;

			var timeEntryGroupedByProject = timeEntries.GroupBy(t => t.ProjectId).ToList();

			var projects = ProjectStorage.LoadProjectsById(connection, timeEntryGroupedByProject.Select(p => p.Key).ToList());

			// The inner join drops groups whose project was not loaded, so entries for unknown
			// projects are not checked.
			var correlatedProjectToTimeEntry = (from IGrouping<Guid, ITimeEntry> gp
												in timeEntryGroupedByProject
												join p in projects
												on gp.Key equals p.Id
												select new { project = p, entries = gp.ToList() }).ToList();

			foreach (var item in correlatedProjectToTimeEntry)
			{
				switch (item.project.BookingType)
				{
					case BookingType.Duration:
						if (item.entries.Any(te => te.IsDurationEntry()))
							throw new BookingTypeException(BookingType.TimeFrame, item.project.ProjectName);

						break;

					case BookingType.TimeFrame:
						if (item.entries.Any(te => te.IsTimeFrameEntry()))
							throw new BookingTypeException(BookingType.Duration, item.project.ProjectName);

						break;

					case BookingType.NotDefined:
						break;

					default:
						throw new ArgumentOutOfRangeException();
				}
			}
		}

		/// <summary>
		/// Enforces the rules for the system control project only. The task must belong to that
		/// project, and start, end, break and customer must stay empty. All forbidden fields found
		/// are reported together in one SystemControlOvertimeLimitException.
		/// </summary>
		public void CheckForSystemControlProject(ITellaLinConnection connection, ITimeEntry timeEntryToSave)
		{
			if (timeEntryToSave == null || timeEntryToSave.ProjectId != SystemControlProjectId)
				return;

			var loadedTask = ProjectStorage.LoadTasksById(connection, new List<Guid> {timeEntryToSave.TaskId}).FirstOrDefault();

			var forbiddenPropertyValues = new List<string>();

			if (timeEntryToSave.LogonTime100 != 0L)
			{
				forbiddenPropertyValues.Add(Resources.SystemControl.Start);
			}

			if (timeEntryToSave.LogoffTime != DateTime.MinValue)
			{
				forbiddenPropertyValues.Add(Resources.SystemControl.End);
			}

			if (timeEntryToSave.BreakTime100 != 0L)
			{
				forbiddenPropertyValues.Add(Resources.SystemControl.Break);
			}

			// A missing or foreign task throws TaskIsMandatoryException right away, before any
			// forbidden fields collected so far are reported, and before the customer check.
			if (timeEntryToSave.TaskId == Guid.Empty || loadedTask?.ProjectId != SystemControlProjectId)
			{
				throw new TaskIsMandatoryException();
			}

			if (timeEntryToSave.CustomerId != Guid.Empty)
			{
				forbiddenPropertyValues.Add(Resources.SystemControl.Customer);
			}

			if (forbiddenPropertyValues.Any())
			{
				throw new SystemControlOvertimeLimitException(string.Join(", ", forbiddenPropertyValues));
			}
		}

		public List<ITask> LoadTasks(ITellaLinConnection connection, IEnumerable<Guid> taskIds)
		{
			IsNotNull(connection, nameof(connection));
			LogService.LogMethodInvocation(GetType(), nameof(LoadTasks), new object[] { taskIds });

			// Returns an empty list for null or empty input without calling storage; the
			// invocation is still logged.
			if (taskIds == null || !taskIds.Any())
				return new List<ITask>();

			var tasks = ProjectStorage.LoadTasksById(connection, taskIds);
			tasks.ForEach(t => EnrichEntity(connection, t));

			return tasks;
		}

		/// <summary>
		/// Same pattern as SetProjectLifeCycle, applied to tasks: load, set the lifecycle, save
		/// flat.
		/// </summary>
		public void SetTaskLifeCycle(ITellaLinConnection connection, Guid[] taskIds, TaskLifeCycle taskLifeCycle)
		{
			IsNotNull(connection, nameof(connection));
			LogService.LogMethodInvocation(GetType(), nameof(SetTaskLifeCycle), new object[] { taskIds });

			if (taskIds == null || !taskIds.Any())
				return;

			var tasks = ProjectStorage.LoadTasksById(connection, taskIds);
			tasks.ForEach(t => t.TaskLifeCycle = taskLifeCycle);

			ProjectStorage.SaveFlatTasks(connection, tasks);
		}

		public List<ITask> SearchTasksByUsage(ITellaLinConnection connection, TimeEntryType usage)
		{
			IsNotNull(connection, nameof(connection));

			LogService.LogMethodInvocation(GetType(), nameof(SearchTasksByUsage), new object[] { usage });

			return ProjectStorage.SearchTasksByUsage(connection, usage);
		}

		/// <summary>
		/// Sets SortContent to the five-digit, zero-padded usage frequency plus the project name,
		/// for example "00042_Sales". Projects with no usage in the window get "00000_" and
		/// therefore sort after all used ones.
		/// </summary>
		void EnrichWithSortUsingFrequency(ITellaLinConnection connection, int days, List<IProject> projects)
		{
			var usedProjects = ProjectStorage.GetProjectUsingFrequency(connection, days);

			projects.Join(usedProjects, p => p.Id, up => up.ProjectId, (p, up) => new { Project = p, Used = up })
					 .ForEach(item =>
					 {
						 item.Project.SortContent = $"{item.Used.Frequency:00000}_{item.Project.ProjectName}";
					 });
			// Only projects with an empty SortContent get the zero prefix, so values set by the
			// join above are kept.
			projects.Where(p => string.IsNullOrEmpty(p.SortContent)).ForEach(item =>
			{
				item.SortContent = $"{0:00000}_{item.ProjectName}";
			});
		}

		/// <summary>
		/// Applies imported task lists to projects that already exist by Id; imported projects with
		/// no stored match are silently skipped. Each project is saved on its own through
		/// SaveProject with null relations, so relations stay untouched. Null or empty input
		/// returns null, not an empty list.
		/// </summary>
		List<IProject> UpdateProjectTasks(ITellaLinConnection connection, IEnumerable<IProject> projects)
		{
			if (projects == null || !projects.Any())
				return null;

			var updatedProjects = new List<IProject>();

			//Get existing projects
			var existingProjects = ProjectStorage.LoadProjectsById(connection,projects.Select(p => p.Id));

			//Join new project information with existing ones
			foreach (var joined in projects.Join(existingProjects,
													p => p.Id,
													ep => ep.Id,
													(project, existing) => new { project, existing }))
			{
				//Save existing project bundled with new task information
				var updatedProject = SaveProject(connection, joined.existing, joined.project.TaskList, null);

				//Add result to result list
				updatedProjects.Add(updatedProject);
			}

			return updatedProjects;
		}

		/// <summary>
		/// Counterpart of UpdateProjectTasks for relations: the existing project is saved with the
		/// imported UserRelations and null tasks, so tasks are unchanged. SaveProject still drops
		/// relations carried on the project object itself when the caller lacks "projects@manage".
		/// </summary>
		List<IProject> UpdateProjectUserRelations(ITellaLinConnection connection, IEnumerable<IProject> projects)
		{
			if (projects == null || !projects.Any())
				return null;

			var updatedProjects = new List<IProject>();
			var existingProjects = ProjectStorage.LoadProjectsById(connection, projects.Select(p=>p.Id));

			foreach (var joined in projects.Join(existingProjects,
													p => p.Id,
													ep => ep.Id,
													(project, existing) => new { project, existing }))
			{
				var updatedProject = SaveProject(connection, joined.existing, null, joined.project.UserRelations);

				updatedProjects.Add(updatedProject);
			}

			return updatedProjects;
		}

		public void SaveCommonTasks(ITellaLinConnection connection, IEnumerable<ITask> taskList)
		{
			ProjectStorage.UpdateTasks(connection, Guid.Empty, taskList.ToList(), true);
		}

		/// <summary>
		/// Builds an unsaved copy under a fresh Id, Active state, and the given name, description
		/// and code. Every task and user relation is copied as well and pointed at the new project
		/// id. Both TaskList and UserRelations of the source must be non-null.
		/// </summary>
		static IProject Copy(IProject copyProject, string newProjectId, string newProjectDescription, string projectCode)
		{
			var result = ObjectHelper.ForceClone<Project, IProject>(copyProject);

			// IsNew is what lets SaveProject generate a code for the copy when projectCode is
			// empty.
			result.Id = Guid.NewGuid();
			result.IsNew = true;
			result.ProjectLifeCycle = ProjectLifeCycle.Active;
			result.ProjectName = newProjectId;
			result.ProjectDescription = newProjectDescription;
			result.ProjectCode = projectCode;

			// tasks
			var tasks = new List<ITask>(copyProject.TaskList.Count);
			foreach (var oldTask in copyProject.TaskList)
			{
				tasks.Add(Copy(oldTask, result.Id));
			}

			result.TaskList = tasks;

			// usage
			var usages = new List<ProjectUserRelation>(copyProject.UserRelations.Count);
			foreach (var oldUsage in copyProject.UserRelations)
			{
				usages.Add(Copy(oldUsage, result.Id));
			}

			result.UserRelations = usages;

			return result;
		}

		/// <summary>
		/// Gives the copied relation its own new Id and moves it to the new project; all other
		/// values stay as in the source.
		/// </summary>
		static ProjectUserRelation Copy(IProjectUserRelation projectUserRelation, Guid newProjectId)
		{
			var result = ObjectHelper.ForceClone<ProjectUserRelation, IProjectUserRelation>(projectUserRelation);

			result.Id = Guid.NewGuid();
			result.IsNew = true;

			result.ProjectId = newProjectId;

			return result;
		}

		static ITask Copy(ITask copyTask, Guid newProjectId)
		{
			var result = ObjectHelper.ForceClone<Task, ITask>(copyTask);

			result.Id = Guid.NewGuid();
			result.IsNew = true;
			// TaskCode is cleared so the copy does not carry the source task's code.
			result.TaskCode = string.Empty;

			result.ProjectId = newProjectId;

			return result;
		}

		/// <summary>
		/// Runs the base enrichment and, for projects, also enriches each task and user relation,
		/// so one call on a loaded project covers its child entities. Null child lists are skipped.
		/// </summary>
		protected override void EnrichEntity(ITellaLinConnection connection, IEntity entity)
		{
			base.EnrichEntity(connection, entity);

			if (entity is IProject project)
			{
				project.TaskList?.ForEach(t => EnrichEntity(connection, t));

				project.UserRelations?.ForEach(u => EnrichEntity(connection, u));
			}
		}
	}
}
