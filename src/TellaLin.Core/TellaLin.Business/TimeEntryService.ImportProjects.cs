/*
 * Matches imported time-entry rows to existing projects and tasks, then fills the gaps according
 * to the import mode. Rows are first joined by case-insensitive project name to projects loaded
 * with their task lists, and a matching task from that project's list is attached. Rows still
 * without a task are then matched against the common task list, first by description and then by
 * task name id. Any row still lacking a project, or carrying a task description with no matched
 * task, is resolved or rejected per mode. Rows, and the shared project and task objects, are
 * changed in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils;
using MoreLinq;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.Projects;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Enums.Core;
using TellaLin.Enums.Projects;
using TellaLin.Enums.TimeEntries;
using TellaLin.Interfaces.Core;
using TellaLin.Interfaces.ProjectService;
using TellaLin.Interfaces.TimeEntryService;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business {
	public partial class TimeEntryService : BusinessServiceBase, ITimeEntryService, ITellaLinService {

		public void EnhanceImportWithProjectsAndTasks(ITellaLinConnection connection, Guid userId, ImportMode importMode, List<ImportRow> rows) {
			// find projects
			List<IProject> projects = ProjectService.SearchProjects(connection, new ProjectSearchStub {
				EnrichWithTasks = true
			});
			List<ITask> tasks = ProjectService.GetAllCommonTasks(connection);

			// store enhanced project information
			foreach (var import in rows.Where(r => r.ProjectName != null).Join(projects, row => row.ProjectName.ToLower(), p => p.ProjectName.ToLower(), (row, p) => new {row, project = p})) {
				import.row.ProjectDetails = import.project;

				if (!string.IsNullOrEmpty(import.row.TaskNameId) || !string.IsNullOrEmpty(import.row.TaskDescription)) {
					IProject project = import.project;
					// && binds tighter than ||, so a task matches by name id when both ids are
					// non-null, or by description whenever the row has one.
					var task = project.TaskList.FirstOrDefault(t => t.TaskNameId != null && import.row.TaskNameId != null && t.TaskNameId.ToLower() == import.row.TaskNameId.ToLower() || import.row.TaskDescription != null && t.Description.ToLower() == import.row.TaskDescription.ToLower());
					if (task != null) {
						import.row.TaskDetails = task;
						import.row.TaskDetails.TaskLifeCycle = TaskLifeCycle.BulkImport;
					}
				}
			}

		    // Only rows still without a task take part; if several common tasks share a
		    // description, the join yields each pair and the last one assigned wins.
		    foreach (var import in rows.Where(r => !string.IsNullOrEmpty(r.TaskDescription) && r.TaskDetails == null)
				.Join(tasks, row => row.TaskDescription.ToLower(), t => t.Description.ToLower(), (row, t) => new { row, task = t }))
			{
				import.row.TaskDetails = import.task;
				import.row.TaskDetails.TaskLifeCycle = TaskLifeCycle.BulkImport;
			}

			// Tasks with a null name id are filtered out first, because the key selector calls
			// ToLower on it.
			foreach (var import in rows.Where(r => !string.IsNullOrEmpty(r.TaskNameId) && r.TaskDetails == null).Join(tasks.Where(t => t.TaskNameId != null), row => row.TaskNameId.ToLower(),
				t => t.TaskNameId.ToLower(), (row, t) => new { row, task = t })) {
				import.row.TaskDetails = import.task;
				import.row.TaskDetails.TaskLifeCycle = TaskLifeCycle.BulkImport;
			}

			// Loaded once and shared by every row that has no project name.
			IProject defaultProject = ProjectService.LoadProject(connection, ProjectService.GetDefaultProjectId(connection), TaskLifeCycle.None);

			// fill with default projects, if not project information available
			foreach (ImportRow row in rows.Where(row => row.ProjectDetails == null || (row.ProjectDetails != null && !string.IsNullOrEmpty(row.TaskDescription) && row.TaskDetails == null))) {
				// Reached by rows with no project, or with a project and a task description but no
				// matched task.
				switch (importMode) {
					case ImportMode.All:
						if (string.IsNullOrEmpty(row.ProjectName) && row.ProjectDetails == null) {
							// Such rows get the name "NN" and the default project.
							row.ProjectName = "NN";
							row.ProjectDetails = defaultProject;
						} else {
							if (row.ProjectDetails == null) {
								// A new project is created per row, so two rows with the same
								// unknown name each get their own project.
								row.ProjectDetails = ProjectService.CreateProject(connection);
								row.ProjectDetails.ProjectName = row.ProjectName;
								row.ProjectDetails.ProjectLifeCycle = ProjectLifeCycle.BulkImport;
							}
						}

						// create new task details, for the new created project
						if (!string.IsNullOrEmpty(row.TaskDescription) && row.TaskDetails == null) {
							// The task is new, with a fresh id, and is linked to its project both
							// by ProjectId and by adding it to the project's TaskList.
							row.TaskDetails = new TaskStub { ProjectId = row.ProjectDetails.Id, Description = row.TaskDescription, TaskNameId = row.TaskNameId, Id = Guid.NewGuid() };
							row.ProjectDetails.TaskList.Add(row.TaskDetails);
						}
						break;

					case ImportMode.ProjectOnly:
						if (row.ProjectDetails == null) {
							// An unknown project name aborts the whole import; a known project
							// with an unknown task still gets a new task below.
							throw new MissingProjectException(row.ProjectName);
						}

						if (!string.IsNullOrEmpty(row.TaskDescription) && row.TaskDetails == null) {
							row.TaskDetails = new TaskStub { ProjectId = row.ProjectDetails.Id, Description = row.TaskDescription, TaskNameId = row.TaskNameId, Id = Guid.NewGuid() };
							row.ProjectDetails.TaskList.Add(row.TaskDetails);
						}
						break;

					case ImportMode.TaskProjectOnly:
						// Any row reaching this loop aborts, so in this mode both project and task
						// must already exist.
						throw new MissingProjectTaskException(row.ProjectName, row.TaskDescription);

					default:
						throw new ArgumentOutOfRangeException();
				}
			}
		}

		/// <summary>
		/// One day: 1 day, 0 hours, 0 minutes, 0 seconds.
		/// </summary>
		internal static readonly TimeSpan SingleDayTimeSpan = new TimeSpan(1, 0, 0, 0);
	}
}
