/*
 * Lets the user pick a project from a combo box and publishes the tasks of the chosen project
 * through TaskBinding for a host control to bind. Initialize must be called first, because OnLoad
 * uses the stored connection, user and preselection to fill the project list and choose a
 * selection: the preselected project, optionally appended if the search did not return it,
 * otherwise the default project. Every project change reloads the project, rebuilds the task list,
 * sets the edit button's state and raises ProjectChanged. The add and edit buttons open
 * ProjectEntryDialog and, on OK, update the list and select the saved project. Exceptions in the
 * handlers are shown through ApplicationHelper.ShowException instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using static TellaLin.Business.Factory;
using TellaLin.Dao.Core;
using TellaLin.Dao.Projects;
using TellaLin.Dao.Users;
using TellaLin.Dao;
using TellaLin.Utils;
using TellaLin.UIDataModel.Databinding;
using TellaLin.Enums.Users;
using TellaLin.Enums.Projects;
using System.Collections;

namespace TellaLin.CommonDialogs
{
    public partial class ProjectSelectionControl : UserControl
    {
        private ITellaLinConnection connection;

        private IUser user;

        /// <summary>
        /// Selected during OnLoad; OnProjectChanged also compares it with the loaded project to
        /// decide whether PreSelectedTask must be added to that project's tasks.
        /// </summary>
        private Guid preSelectedProject;

        /// <summary>
        /// When true, a preselected project missing from the search result is loaded and appended
        /// to the list.
        /// </summary>
        private bool addNotFoundItems;

        /// <summary>
        /// Filled in OnLoad and merged into every task list that SetTaskBinding builds.
        /// </summary>
        private List<ITask> commonTasks;


        /// <summary>
        /// Raised only after a project was loaded and its tasks bound; not raised when the
        /// selection is empty or the load returns null.
        /// </summary>
        public event Action ProjectChanged;

        public ProjectSelectionControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Its DataSource is replaced on every project change, so a bound control always shows the
        /// current project's tasks.
        /// </summary>
        public BindingSource TaskBinding
        {
            get
            {
                return taskBinding;
            }
        }

        /// <summary>
        /// Only stores the values; nothing is loaded until the Load event.
        /// </summary>
        public void Initialize(ITellaLinConnection connectionParameter, IUser userParameter, Guid selectedProject, bool addNotFoundItemsParameter, Guid selectedTaskId)
        {
            connection = connectionParameter;
            user = userParameter;
            preSelectedProject = selectedProject;
            addNotFoundItems = addNotFoundItemsParameter;
            PreSelectedTask = selectedTaskId;
        }

        protected Guid PreSelectedTask { get; set; }

        private void OnEditProject(object sender, EventArgs e)
        {
            try
            {
                if (cboProjects.SelectedItem == null)
                    return;

                IProject selectedProject = cboProjects.SelectedItem as IProject;

                if (selectedProject == null)
                    return;

                Guid selectedProjectId = selectedProject.Id;

                ProjectEntryDialog projectEntryDialog = new ProjectEntryDialog(connection, selectedProjectId);

                if (projectEntryDialog.ShowDialog(this) == DialogResult.OK)
                {
                    IProjectSearch selection = new ProjectSearchStub();
                    selection.InTimeFrame = true;

                    // The project list is searched again, so the combo shows the edited data; the
                    // edited project is then selected again by its id.
                    projectBinding.DataSource = ProjectService.SearchAuthorizedProjects(connection, selection, ApplicationHelper.Identity.Value);

                    SetTaskBinding(projectEntryDialog.EditProject);

                    cboProjects.SelectedItem = TypeHelper.MatchSourceInList(projectBinding.DataSource as IList, projectEntryDialog.EditProject.Id);
                }
            }
            catch (Exception exc)
            {
                ApplicationHelper.ShowException(this, null, exc);
            }
        }

        /// <summary>
        /// The result is the common tasks merged with the project's tasks, with an empty entry
        /// whose id is Guid.Empty at index 0 so that no task can be chosen.
        /// </summary>
        private void SetTaskBinding(IProject editProject)
        {
            List<ITask> taskList = new List<ITask>();        
            
            ITask emptyTask = new TaskStub();
            emptyTask.Id = Guid.Empty;
            emptyTask.Description = String.Empty;
            
            taskList = TaskHelper.Connect(commonTasks, editProject.TaskList);
            taskList.Insert(0, emptyTask);

            taskBinding.DataSource = taskList;
                        
        }

        private void OnAddProject(object sender, EventArgs e)
        {
            try
            {
                ProjectEntryDialog projectEntryDialog = new ProjectEntryDialog(connection, Guid.Empty);
            
                if (projectEntryDialog.ShowDialog(this) == DialogResult.OK)
                {
                    // A new project is appended to the current list without a new search.
                    projectBinding.Add(projectEntryDialog.EditProject);

                    SetTaskBinding(projectEntryDialog.EditProject);

                    cboProjects.SelectedItem = projectEntryDialog.EditProject;
                }
            }
            catch(Exception exc)
            {
                ApplicationHelper.ShowException(this, null, exc);
            }

        }

        private void OnProjectChanged(object sender, EventArgs e)
        {
            try
            {
                if (cboProjects.SelectedItem == null || SelectedProject == null)
                {
                    cmdEditProject.Enabled = false;
                    return;
                }

                // The project is loaded again by id, and the task list comes from this loaded
                // instance, not from the combo item.
                IProject selectedProject = ProjectService.LoadProject(connection, SelectedProject.Id, TaskLifeCycle.None);

                if (selectedProject == null)
                {
                    cmdEditProject.Enabled = false;
                    return;
                }

                // Applies only to the preselected project. Example: if PreSelectedTask is T and
                // the loaded project has no task with id T, T is loaded separately and appended so
                // it can still be shown.
                if (!TypeHelper.IsEmpty(PreSelectedTask) 
                    && selectedProject.Id == this.preSelectedProject
                    && !selectedProject.TaskList.Any(t => t.Id == this.PreSelectedTask))
                {
                    // if the preselected task is not in the project task list, we try to load the task and add it to 
                    // the combo box as long as it can be loaded

                    ITask preSelectedTaskEntity = ProjectService.LoadTask(connection, PreSelectedTask);

                    if (preSelectedTaskEntity != null)
                        selectedProject.TaskList.Add(preSelectedTaskEntity);                    
                }
                    
                bool hasManageRight = System.Threading.Thread.CurrentPrincipal.IsInRole("projects@manage");

                SetTaskBinding(selectedProject);
                // Editing requires the manage role, and it stays disabled for the project named
                // "NN".
                cmdEditProject.Enabled = hasManageRight && selectedProject.ProjectName != "NN";
                if (ProjectChanged != null)
                    ProjectChanged();
            }
            catch (Exception exc)
            {
                ApplicationHelper.ShowException(this, null, exc);
            }

        }

        /// <summary>
        /// Direct cast; the combo is bound to a list of IProject.
        /// </summary>
        public IProject SelectedProject
        {
            get 
            {
                return (IProject) cboProjects.SelectedItem;
            }
        }

        /// <summary>
        /// Write-only; the item is matched by id in the list currently bound to projectBinding.
        /// </summary>
        public Guid SelectedProjectId
        {
            set
            {
                cboProjects.SelectedItem = TypeHelper.MatchSourceInList(projectBinding.DataSource as IList, value);
            }
        }

        private void OnLoad(object sender, EventArgs e)
        {
            // The designer raises Load as well, so the database calls are skipped there.
            if (this.DesignMode) // if we are in desing mode we do not want to connect to the database
                return;

            try
            {
                commonTasks = ProjectService.GetCommonTasks(connection);

                IProjectSearch selection = new ProjectSearchStub();
                selection.InTimeFrame = true;

                List<IProject> projectList = ProjectService.SearchAuthorizedProjects(connection, selection, ApplicationHelper.Identity.Value);
                projectBinding.DataSource = projectList;

                if (!TypeHelper.IsEmpty(preSelectedProject))
                {
                    SelectedProjectId = preSelectedProject;

                    if (cboProjects.SelectedItem == null && addNotFoundItems)
                    {
                        // The loaded project is appended to the bound list, and ResetBindings
                        // makes the combo see it before the id is matched again.
                        projectList.Add(ProjectService.LoadProject(connection, preSelectedProject, TaskLifeCycle.None));
                        projectBinding.DataSource = projectList;
                        projectBinding.ResetBindings(false);
                        SelectedProjectId = preSelectedProject;
                    }
                }

                // if no project could be found yet, the selection is reseted to default
                if (cboProjects.SelectedItem == null)
                {
                    // Fallback when neither the preselection nor the added item produced a
                    // selection.
                    SelectedProjectId = ProjectService.GetDefaultProjectId(connection);
                }

                // Called explicitly so the task binding, the edit button and ProjectChanged are
                // brought up to date for the final selection.
                OnProjectChanged(sender, e);
                
                // Both buttons follow the same full-access right, because
                // AllowedToCreateInstantProjects returns HasTheRightToFullAccess.
                var projectSelectionContext = new ProjectSelectionContext(user.Rights);
                cmdAddProject.Visible = projectSelectionContext.AllowedToCreateInstantProjects;
                cmdEditProject.Visible = projectSelectionContext.HasTheRightToFullAccess;
                                
                cboProjects.Focus();
            }
            catch (Exception exc)
            {
                ApplicationHelper.ShowException(this, null, exc);
            }
        }

        /// <summary>
        /// Reads flags for this control from the user's rights through the UserRightsWrapper base.
        /// </summary>
        public class ProjectSelectionContext : UserRightsWrapper
        {
            public ProjectSelectionContext(UserRights userRightsParameter) : base(userRightsParameter) { }

            public bool AllowedToCreateInstantProjects
            {
                get
                {
                    return HasTheRightToFullAccess;
                }
            }
        }
    }
}
