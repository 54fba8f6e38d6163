/*
 * Runs a two-tab page for projects (tab 0) and common tasks (tab 1). Each list is loaded from a
 * WCF service when the page is reached with a NavigateToEditProjects payload and the user holds
 * the matching access permission. Adding or editing an entry publishes a navigation event tagged
 * with a fresh context Guid, and replies from the editor (ApplyProjectEvent, ApplyTaskEvent) are
 * applied only when they carry that Guid. Project deletions go to the service at once, while task
 * deletions and edits are only flagged locally and saved in one batch on going back. Delete mode,
 * hints and edit rights are read-only properties refreshed through property-changed links set up
 * in Initialize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using PrilaVia.Utils.IoC;
using MoreLinq;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Enums.Projects;
using TellaLin.Metro.Wpf.Commands;
using TellaLin.Metro.Wpf.EventAggregation;
using TellaLin.Metro.Wpf.Events;
using TellaLin.MVVM.Events;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Entities;
using TellaLin.Wpf.Common.UI.Events;
using TellaLin.Wpf.Common.UI.NavigationEvents;
using TellaLin.Wpf.Extensions.CheckedList;
using TellaLin.Watcher.Core;
using TellaLin.Watcher.Events;
using TellaLin.Watcher.NavigationEvents;

namespace TellaLin.Watcher.ViewModels
{
    /// <summary>
    /// Receives the editors' results through the two IHandleMessage interfaces. Each Handle first
    /// compares the message context with the Guid stored when that editor was opened.
    /// </summary>
    public class EditProjectsViewModel: TpViewModelBase, IHandleMessage<ApplyTaskEvent>, IHandleMessage<ApplyProjectEvent>
    {
        #region Constructors

        public EditProjectsViewModel(IClientRegistry clientRegistry)
            : base(clientRegistry)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Guid issued with the latest project navigation. Handle(ApplyProjectEvent) drops any
        /// message whose Context differs, so a reply from an earlier editor session is ignored once
        /// a newer one has started.
        /// </summary>
        private Guid ProjectContext { get; set; }

        /// <summary>
        /// Guid issued with the latest task navigation. It plays the same role for
        /// Handle(ApplyTaskEvent) that ProjectContext plays for projects.
        /// </summary>
        private Guid TaskContext { get; set; }

        /// <summary>
        /// Set when a task is added, updated or flagged deleted locally. ExecuteGoBackCommand calls
        /// the save service only while this is true, and UpdateCommonTasks resets it after a fresh
        /// load.
        /// </summary>
        private bool TasksChanged { get; set; }

        #endregion

        #region Initialization

        public override void Initialize()
        {
            // The commands must exist before the links below are registered, because the CanModify
            // link at the end passes the EditEntryCommand instance itself.
            GoBackCommand = RegisterCommand(ExecuteGoBackCommand, CanExecuteGoBackCommand);
            CancelDeleteCommand = RegisterCommand(ExecuteCancelDeleteCommand, CanExecuteCancelDeleteCommand);
            DeleteProjectEntriesCommand = RegisterCommand(ExecuteDeleteProjectEntriesCommand, CanExecuteDeleteProjectEntriesCommand);
            DeleteTaskEntriesCommand = RegisterCommand(ExecuteDeleteTaskEntriesCommand, CanExecuteDeleteTaskEntriesCommand);
            AddNewEntryCommand = RegisterCommand(ExecuteAddNewEntryCommand, CanExecuteAddNewEntryCommand);
            EditEntryCommand = RegisterCommand(ExecuteEditEntryCommand, CanExecuteEditEntryCommand);

            // Each call ties a source property to a dependent one, so raising the source also
            // raises the dependent. IsDeleteMode, CanModify and the hint flags have no setters and
            // are refreshed only through these links.
            this.AddPropertyChangedNotification(() => IsProjectDeleteMode, () => IsDeleteMode);
            this.AddPropertyChangedNotification(() => IsTaskDeleteMode, () => IsDeleteMode);

            // Both delete-mode getters also test SelectedTab, so a tab switch must re-raise them;
            // they in turn refresh IsDeleteMode and the hints.
            this.AddPropertyChangedNotification(() => SelectedTab, () => IsProjectDeleteMode);
            this.AddPropertyChangedNotification(() => SelectedTab, () => IsTaskDeleteMode);

            this.AddPropertyChangedNotification(() => IsDeleteMode, () => CanModify);
            this.AddPropertyChangedNotification(() => SelectedTab, () => CanModify);

            // Ties EditEntryCommand to CanModify, so the availability of the edit command follows
            // CanModify.
            this.AddPropertyChangedNotification(() => CanModify, EditEntryCommand);

            // These links fire only when the whole list is replaced. The Handle methods raise the
            // hints themselves after adding items to an existing list.
            this.AddPropertyChangedNotification(() => Tasks, () => TaskHintVisible);
            this.AddPropertyChangedNotification(() => Projects, () => ProjectHintVisible);

            this.AddPropertyChangedNotification(() => IsProjectDeleteMode, () => ProjectHintVisible);
            this.AddPropertyChangedNotification(() => IsTaskDeleteMode, () => TaskHintVisible);
        }

        public override void InitializePage(object extraData)
        {
            // Loading starts only for a NavigateToEditProjects payload; any other extra data,
            // including null, leaves both lists as they are.
            var navigate = (extraData as NavigateToEditProjects);
            if (navigate == null) return;

            InitializeViewModel();
        }

        private void InitializeViewModel()
        {
            // Each list loads only with its access permission. Without it the property keeps its
            // current value, and a null list still counts as empty for the hint.
            if (CanAccessProjects) UpdateProjects();
            if (CanAccessTasks) UpdateCommonTasks();
        }

        /// <summary>
        /// Begins an asynchronous fetch of active common tasks. In the callback, the End call runs
        /// inside SecuredWebCall, and EvaluateFault decides whether to use the result. Its retry
        /// command reruns InitializeViewModel, which reloads both lists and not just this one.
        /// </summary>
        private void UpdateCommonTasks()
        {
            IsLoading = true;
            var proxy = IoC.Kernel.Get<CommonTaskServiceDelegate>();

            proxy.Invoke(service => service.BeginGetActiveCommonTasks(NorneRexServiceLocator.Authentication,async =>
            {
                List<TaskDto> tasks = null;
                TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = null;

                var success = SecuredWebCall(service, () => { tasks = service.EndGetActiveCommonTasks(out fault, async); });

                if (EvaluateFault(success, fault, new DynamicCommand(obj => InitializeViewModel()), NorneRexServiceLocator.Authentication))
                {
                    // A null result becomes an empty list rather than null, so TaskHintVisible
                    // becomes true through Count == 0.
                    Tasks = tasks != null
                        ? new CheckableList<CheckableTaskItem, TaskDto>(tasks.Select(t => new CheckableTaskItem(t,CanManageTasks)).ToList())
                        : new CheckableList<CheckableTaskItem, TaskDto>();

                    // A new list is built on every load, so the visibility handler is attached to
                    // each new instance. That handler drives IsTaskDeleteMode.
                    Tasks.CheckVisibilityChanged += OnCheckTaskVisibilityChanged; ;

                    //Keep track of changes initially
                    TasksChanged = false;
                }

                // Cleared whether or not EvaluateFault accepted the result.
                IsLoading = false;
            }));
        }

        /// <summary>
        /// Two service calls are possible: administrators (core@administrate) search all
        /// lifecycles, while everyone else gets active projects only. Both branches build the list
        /// the same way, leaving out any project named "NN" and using the same retry.
        /// </summary>
        private void UpdateProjects()
        {
            IsLoading = true;
            var proxy = IoC.Kernel.Get<ProjectServiceDelegate>();

            //Load projects if administrator
            // Every lifecycle is asked for (a search without one gives active projects only); the
            // items hide the deleted ones until ShowDeletedProjects is checked.
            if (NorneRexServiceLocator.Authentication.Permissions.Contains("core@administrate"))
            {
                proxy.Invoke(service => service.BeginSearchProjects(NorneRexServiceLocator.Authentication, new ProjectSearchDto { ProjectLifeCycle = ProjectLifeCycle.All }, async =>
                {
                    List<ProjectDto> projects = null;
                    TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = null;

                    var success = SecuredWebCall(service, () => { projects = service.EndSearchProjects(out fault, async); });

                    if (EvaluateFault(success, fault,  new DynamicCommand(obj => InitializeViewModel()), NorneRexServiceLocator.Authentication))
                    {
                        // Each item takes the current ShowDeletedProjects value when it is
                        // created, so a reloaded list matches the checkbox. Later changes go out
                        // as ShowDeletedProjectsEvent from that property's setter.
                        Projects = new CheckableList<CheckableProjectItem, ProjectDto>(projects.Where(p => p.ProjectName != "NN").Select(p => new CheckableProjectItem(p,CanManageProjects){ShowDeletedProjects = ShowDeletedProjects}).ToList());
                        Projects.CheckVisibilityChanged += OnCheckProjectVisibilityChanged; ;
                    }

                    IsLoading = false;
                }));
            }
            else
            {
                proxy.Invoke(service => service.BeginSearchActiveProjects( NorneRexServiceLocator.Authentication, new ProjectSearchDto(),async =>
                {
                    List<ProjectDto> projects = null;
                    TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = null;

                    var success = SecuredWebCall(service, () => { projects = service.EndSearchActiveProjects(out fault, async); });

                    if (EvaluateFault(success, fault, new DynamicCommand(obj => InitializeViewModel()), NorneRexServiceLocator.Authentication))
                    {
                        Projects = new CheckableList<CheckableProjectItem, ProjectDto>(projects.Where(p => p.ProjectName != "NN").Select(p => new CheckableProjectItem(p, CanManageProjects){ShowDeletedProjects = ShowDeletedProjects}).ToList());
                        Projects.CheckVisibilityChanged += OnCheckProjectVisibilityChanged; ;
                    }

                    IsLoading = false;
                }));
            }
        }

        #endregion

        #region Collections

        /// <summary>
        /// Read fresh on every access from the current authentication's permission set; nothing is
        /// cached.
        /// </summary>
        public bool CanAccessTasks
        {
            get
            {
                return NorneRexServiceLocator.Authentication.Permissions.Contains("commonTasks@access");
            }
        }

        public bool CanAccessProjects
        {
            get
            {
                return NorneRexServiceLocator.Authentication.Permissions.Contains("projects@access");
            }
        }

        /// <summary>
        /// Replaced as a whole on each load. Handle(ApplyTaskEvent) adds to or updates the existing
        /// instance instead.
        /// </summary>
        public CheckableList<CheckableTaskItem, TaskDto> Tasks
        {
            get { return GetPropertyValue(() => Tasks); }
            set { SetPropertyValue(() => Tasks, value); }
        }

        public CheckableList<CheckableProjectItem, ProjectDto> Projects
        {
            get { return GetPropertyValue(() => Projects); }
            set { SetPropertyValue(() => Projects, value); }
        }

        #endregion

        #region Commands

        #region GoBack

        public ICommand GoBackCommand
        {
            get { return GetPropertyValue(() => GoBackCommand); }
            set { SetPropertyValue(() => GoBackCommand, value); }
        }

        public void CanExecuteGoBackCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            eventArgs.CanExecute = true;
        }

        /// <summary>
        /// With no pending task changes, publishes the refresh and back-navigation events at once.
        /// Otherwise it sends every task not flagged IsDeleted to the save service and navigates
        /// only after EvaluateFault accepts. On a fault the retry runs GoBackCommand again, and
        /// since TasksChanged is still true it saves again.
        /// </summary>
        public void ExecuteGoBackCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            if(!TasksChanged)
            {
                EventAggregator.PublishMessage(new UpdateEntriesEvent());
                EventAggregator.PublishMessage(new GoBackNavigationRequest());
                return;
            }

            IsLoading = true;
            var proxy = IoC.Kernel.Get<CommonTaskServiceDelegate>();

            // Deleted tasks are left out of the list sent, so the flags set by
            // ExecuteDeleteTaskEntriesCommand take effect here.
            proxy.Invoke(service => service.BeginSaveCommonTasks(NorneRexServiceLocator.Authentication, Tasks.Where(t => !t.IsDeleted).Select(t => t.Entity).ToList(), async =>
            {
                TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = null;

                var success = SecuredWebCall(service, () => { fault = service.EndSaveCommonTasks(async); });

                IsLoading = false;

                if (EvaluateFault(success, fault, GoBackCommand, NorneRexServiceLocator.Authentication))
                {
                    EventAggregator.PublishMessage(new UpdateEntriesEvent());
                    EventAggregator.PublishMessage(new GoBackNavigationRequest());
                }
            }));
        }

        #endregion

        #region DeleteProjectEntries

        public ICommand DeleteProjectEntriesCommand
        {
            get { return GetPropertyValue(() => DeleteProjectEntriesCommand); }
            set { SetPropertyValue(() => DeleteProjectEntriesCommand, value); }
        }

        /// <summary>
        /// Enabled only with the projects@manage permission.
        /// </summary>
        public void CanExecuteDeleteProjectEntriesCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            eventArgs.CanExecute = CanManageProjects;
        }

        /// <summary>
        /// Sends the Ids of the checked projects to MarkProjectsAsDone; if none are checked,
        /// nothing happens. On success the checks are cleared and the list is reloaded from the
        /// service. On a fault the retry runs this command again.
        /// </summary>
        public void ExecuteDeleteProjectEntriesCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            var markAsDeleted = Projects.Where(de => de.IsChecked).Select(item => item.Entity.Id);

            if (!markAsDeleted.Any()) return;

            IsLoading = true;
            var proxy = IoC.Kernel.Get<ProjectServiceDelegate>();

            proxy.Invoke(service => service.BeginMarkProjectsAsDone(NorneRexServiceLocator.Authentication, markAsDeleted.ToList(), async =>
            {
                TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = null;

                var success = SecuredWebCall(service, () => { fault = service.EndMarkProjectsAsDone(async); });

                IsLoading = false;

                if (EvaluateFault(success, fault, DeleteProjectEntriesCommand, NorneRexServiceLocator.Authentication))
                {
                    // Clears the checks on the current items, which UpdateProjects then replaces
                    // with the reloaded list.
                    Projects.Where(de => de.IsChecked).ForEach(p => p.IsChecked = false);
                    UpdateProjects();
                }
            }));
        }

        #endregion

        #region DeleteTaskEntries

        public ICommand DeleteTaskEntriesCommand
        {
            get { return GetPropertyValue(() => DeleteTaskEntriesCommand); }
            set { SetPropertyValue(() => DeleteTaskEntriesCommand, value); }
        }

        public void CanExecuteDeleteTaskEntriesCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            eventArgs.CanExecute = CanManageTasks;
        }

        /// <summary>
        /// Deletion here is local only. Checked tasks are unchecked and flagged IsDeleted, and
        /// TasksChanged is set, so nothing reaches the server until ExecuteGoBackCommand saves the
        /// batch.
        /// </summary>
        public void ExecuteDeleteTaskEntriesCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            var markAsDeleted = Tasks.Where(de => de.IsChecked).Select(item => item.Entity.Id);

            if (!markAsDeleted.Any()) return;

            Tasks.Where(t => t.IsChecked).ForEach(t =>
            {
                t.IsChecked = false;
                t.IsDeleted = true;
                TasksChanged = true;
            });
        }

        #endregion

        #region CancelDelete

        public ICommand CancelDeleteCommand
        {
            get { return GetPropertyValue(() => CancelDeleteCommand); }
            set { SetPropertyValue(() => CancelDeleteCommand, value); }
        }

        public void CanExecuteCancelDeleteCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            eventArgs.CanExecute = true;
        }

        /// <summary>
        /// Only the list whose delete mode is active is unchecked. Because each mode getter also
        /// requires its own tab, only the visible tab's list is affected.
        /// </summary>
        public void ExecuteCancelDeleteCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            if (IsProjectDeleteMode)
            {
                foreach (var entry in Projects.Where(de => de.IsChecked))
                {
                    entry.IsChecked = false;
                }
            }

            if (IsTaskDeleteMode)
            {
                foreach (var entry in Tasks.Where(de => de.IsChecked))
                {
                    entry.IsChecked = false;
                }
            }
        }

        #endregion

        #region AddNewEntry

        public ICommand AddNewEntryCommand
        {
            get { return GetPropertyValue(() => AddNewEntryCommand); }
            set { SetPropertyValue(() => AddNewEntryCommand, value); }
        }

        public void CanExecuteAddNewEntryCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            eventArgs.CanExecute = true;
        }

        /// <summary>
        /// SelectedTab 0 opens a new-project editor and 1 a new-task editor; other values do
        /// nothing. Each call replaces the stored context. For example, after adding with context A
        /// and then with B, an ApplyProjectEvent carrying A is ignored.
        /// </summary>
        public void ExecuteAddNewEntryCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            //Project tabs ?
            if (SelectedTab == 0)
            {
                ProjectContext = Guid.NewGuid();
                EventAggregator.PublishMessage(new NavigateToEditProjectView(ProjectContext));
            }

            //Task tab ?
            if (SelectedTab == 1)
            {
                TaskContext = Guid.NewGuid();
                EventAggregator.PublishMessage(new NavigateToEditTaskView(TaskContext));
            }
        }

        #endregion

        #endregion

        #region Modes

        /// <summary>
        /// True when either list is in delete mode. It has no setter and is raised through the
        /// links set up in Initialize.
        /// </summary>
        public bool IsDeleteMode
        {
            get { return IsProjectDeleteMode || IsTaskDeleteMode; }
        }

        public bool IsProjectDeleteMode
        {
            // The stored flag is combined with the tab. If the flag is true while SelectedTab is
            // 1, this returns false; switching back to tab 0 makes it true again without the flag
            // being rewritten.
            get { return GetPropertyValue(() => IsProjectDeleteMode) && SelectedTab == 0; }
            set { SetPropertyValue(() => IsProjectDeleteMode, value); }
        }

        /// <summary>
        /// Called by the Projects list when its check-box visibility changes; visible check boxes
        /// mean project delete mode.
        /// </summary>
        private void OnCheckProjectVisibilityChanged(Visibility checkBoxVisibility)
        {
            IsProjectDeleteMode = checkBoxVisibility == Visibility.Visible;
        }

        public bool IsTaskDeleteMode
        {
            get { return GetPropertyValue(() => IsTaskDeleteMode) && SelectedTab == 1; }
            set { SetPropertyValue(() => IsTaskDeleteMode, value); }
        }

        /// <summary>
        /// Task counterpart of OnCheckProjectVisibilityChanged, subscribed in UpdateCommonTasks.
        /// </summary>
        private void OnCheckTaskVisibilityChanged(Visibility checkBoxVisibility)
        {
            IsTaskDeleteMode = checkBoxVisibility == Visibility.Visible;
        }

        #endregion

        #region Projects

        public int SelectedTab
        {
            get { return GetPropertyValue(() => SelectedTab); }
            set { SetPropertyValue(() => SelectedTab, value); }
        }

        public bool ShowDeletedProjects
        {
            get { return GetPropertyValue(() => ShowDeletedProjects); }
            set
            {
                // The event is published only when SetPropertyValue returns true.
                if (SetPropertyValue(() => ShowDeletedProjects, value))
                {
                    EventAggregator.PublishMessage(new ShowDeletedProjectsEvent(value));
                }
            }
        }

        #endregion

        #region Read/Write mode

        /// <summary>
        /// False in delete mode. Otherwise tab 0 needs projects@manage and tab 1 needs
        /// commonTasks@manage, and any other tab value gives false.
        /// </summary>
        public bool CanModify
        {
            get
            {
                return !IsDeleteMode && ((SelectedTab == 0 &&
                        NorneRexServiceLocator.Authentication.Permissions.Contains("projects@manage")) ||
                        (SelectedTab == 1 &&
                        NorneRexServiceLocator.Authentication.Permissions.Contains("commonTasks@manage")));
            }
        }

        #endregion
        #region Apply Task

        /// <summary>
        /// Messages with a stale context are dropped. On the dispatcher, a task whose Id matches is
        /// updated in place and its index is raised as changed; if none matches, the task is
        /// appended. TasksChanged is set either way, so the change is saved only on going back.
        /// </summary>
        public void Handle(ApplyTaskEvent message)
        {
            if (message.Context != TaskContext) return;

            Dispatch(() =>
            {
                var task = Tasks.FirstOrDefault(t => t.Entity.Id == message.Task.Id);
                if (task != null)
                {
                    task.Entity = message.Task;
                    task.Description = message.Task.TaskDescription;
                    task.IsDeleted = message.Task.IsDeleted;
                    Tasks.NotifyCollectionChanged(Tasks.IndexOf(task));
                }
                else
                {
                    task = new CheckableTaskItem(message.Task,CanManageTasks);
                    Tasks.Add(task);
                }
            
                TasksChanged = true;
            
                // Adding to the existing list does not replace the Tasks property, so the hint
                // link never fires and the hint is raised here instead.
                OnPropertyChanged(() => TaskHintVisible, true);
            });

        }

        public ICommand EditEntryCommand
        {
            get { return GetPropertyValue(() => EditEntryCommand); }
            set { SetPropertyValue(() => EditEntryCommand, value); }
        }

        public void CanExecuteEditEntryCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // Follows CanModify, so editing is blocked in delete mode and without the tab's manage
            // permission.
            eventArgs.CanExecute = CanModify;
        }

        /// <summary>
        /// The project editor receives the project Id, while the task editor receives the whole
        /// TaskDto rather than its Id. Each opening issues a new context Guid, as in
        /// ExecuteAddNewEntryCommand.
        /// </summary>
        public void ExecuteEditEntryCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            //Project tabs ?
            if (SelectedTab == 0)
            {
                // The command parameter is the row item (each row's button passes its own). Any other
                // parameter is ignored.
                var project = eventArgs.Parameter as CheckableProjectItem;
                if (project != null)
                {
                    ProjectContext = Guid.NewGuid();
                    EventAggregator.PublishMessage(new NavigateToEditProjectView(ProjectContext, project.Entity.Id));
                }
            }

            //Task tab ?
            if (SelectedTab == 1)
            {
                var task = eventArgs.Parameter as CheckableTaskItem;
                if (task != null)
                {
                    TaskContext = Guid.NewGuid();
                    EventAggregator.PublishMessage(new NavigateToEditTaskView(TaskContext, task.Entity));
                }
            }
        }

        /// <summary>
        /// Messages with a stale context are dropped. A null Project triggers a full reload from
        /// the service; otherwise the item is updated in place or appended, as for tasks. No
        /// pending-change flag is set for projects, since ExecuteGoBackCommand saves tasks only.
        /// </summary>
        public void Handle(ApplyProjectEvent message)
        {
            if (message.Context != ProjectContext) return;

            Dispatch(() =>
            {
                if (message.Project == null)
                {
                    UpdateProjects();
                    // Raised right after UpdateProjects starts its asynchronous call. When the
                    // reload finishes, the Projects link raises the hint again.
                    OnPropertyChanged(() => ProjectHintVisible, true);
                    return;
                }

                var project = Projects.FirstOrDefault(t => t.Entity.Id == message.Project.Id);
                if (project != null)
                {
                    project.Entity = message.Project;
                    project.ProjectName = message.Project.ProjectName;
                    project.IsDeleted = message.Project.IsProjectDeleted;
                    Projects.NotifyCollectionChanged(Projects.IndexOf(project));
                }
                else
                {
                    project = new CheckableProjectItem(message.Project,CanManageProjects);
                    Projects.Add(project);
                }
                
                OnPropertyChanged(() => ProjectHintVisible, true);
            });
        }

        #endregion

        #region Common

        /// <summary>
        /// Static, but it reads the current authentication on every access.
        /// </summary>
        private static bool CanManageTasks
        {
            get { return NorneRexServiceLocator.Authentication.Permissions.Contains("commonTasks@manage");  }
        }

        private static bool CanManageProjects
        {
            get { return NorneRexServiceLocator.Authentication.Permissions.Contains("projects@manage"); }
        }
        #endregion

        #region Hints

        public bool TaskHintVisible
        {
            // Shown when the list is null or empty, except while the task tab is in delete mode.
            get { return !IsTaskDeleteMode && (Tasks == null || Tasks.Count == 0);}
        }

        public bool ProjectHintVisible
        {
            // Project counterpart of TaskHintVisible.
            get { return !IsProjectDeleteMode && (Projects == null || Projects.Count == 0); }
        }
        #endregion
    }
}
