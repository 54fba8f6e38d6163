/*
 * Drives a WPF screen that lists the projects the signed-in user may see, filtered by one
 * lifecycle stage and a free-text search, and moves selected projects between stages. Navigation
 * passes the authentication to InitializePage, which builds the stage list and runs the first
 * load. Later reloads go through UpdateProjectList and Handle to LoadProjects. They are requested
 * by publishing that message directly or by assigning a new stage filter. Each service operation
 * follows one pattern: set IsLoading, call a Begin method through the ProjectService delegate,
 * then in the callback run the End method inside SecuredWebCall, clear IsLoading and act only when
 * EvaluateFault returns true. Exports run an unpaged search with the current filters and write
 * CSV, HTML or text. Imports read a CSV file, convert it through an export/import service and send
 * the rows to the server.
 */
namespace TellaLin.TelviLia.Controls.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;
    using PrilaVia.Utils;
    using PrilaVia.Utils.IoC;
    using PrilaVia.Utils.Logging;
    using MoreLinq;
    using Ninject;
    using TellaLin.ClientInterfaces.ExportService;
    using TellaLin.ClientInterfaces.ImportService;
    using TellaLin.Core.Services.AuthenticationService.Dto;
    using TellaLin.Core.Services.ProjectService.Dto;
    using TellaLin.Core.Wcf.Client;
    using TellaLin.Enums.Core;
    using TellaLin.Enums.Projects;
    using TellaLin.Enums.Settings;
    using TellaLin.Module.Infrastructure.Core;
    using TellaLin.MVVM.Commands;
    using TellaLin.MVVM.EventAggregation;
    using TellaLin.TelviLia.Controls.NavigationEvents;
    using TellaLin.TelviLia.Controls.Resources;
    using TellaLin.UIDataModel.Grids;
    using TellaLin.Wpf.Common.UI.Configuration;
    using TellaLin.Wpf.Common.UI.Core;
    using TellaLin.Wpf.Common.UI.Entities;
    using TellaLin.Wpf.Common.UI.Events;
    using TellaLin.Wpf.Common.UI.Mappings;
    using TellaLin.Wpf.Common.UI.NavigationEvents;
    using TellaLin.Wpf.Common.UI.Resources;
    using TellaLin.TelviLia.Controls.Events;

    /// <summary>
    /// This screen lists authorized projects for one stage and search text, changes their stage,
    /// and exports or imports projects, tasks and user assignments. All reloads go through
    /// UpdateProjectList.
    /// </summary>
    public class ProjectsViewModel : TpViewModelBase, IHandleMessage<UpdateProjectList>
    {
        /// <summary>
        /// Holds a factory, not a delegate instance, so the default path resolves nothing from the
        /// container until the first service call, and callers can pass their own factory.
        /// </summary>
        private readonly Func<ProjectServiceDelegate> projectService;

        /// <summary>
        /// Constructor is still used by XAML framework
        /// </summary>
        public ProjectsViewModel() : this(null, null, null, null)
        {
        }

        /// <summary>
        /// Each null argument is replaced by a resolution from IoC.Kernel. The parameterless
        /// constructor therefore takes all four from the container, while callers can inject any
        /// subset and leave the rest to the container.
        /// </summary>
        public ProjectsViewModel(
            Func<ProjectServiceDelegate> projectServiceFunc,
            IProjectExportImportService projectExportImportService,
            IProjectTaskExportImportService projectTaskExportImportService,
            IProjectUserRelationExportImportService projectUserRelationExportImportService)
        {
            // The service is resolved through a factory on each access to ProjectService, not
            // once. Each call may therefore get a fresh delegate.
            this.projectService = projectServiceFunc ??
                                  (() => IoC.Kernel.Get<ProjectServiceDelegate>());
            // Unlike the project service, the three export/import services are resolved once here
            // and kept for the life of the view model.
            this.ProjectExportImportService = projectExportImportService ??
                                              IoC.Kernel.Get<IProjectExportImportService>();
            this.ProjectTaskExportImportService = projectTaskExportImportService ??
                                                  IoC.Kernel.Get<IProjectTaskExportImportService>();
            this.ProjectUserRelationExportImportService = projectUserRelationExportImportService ??
                                                          IoC.Kernel.Get<IProjectUserRelationExportImportService>();
        }

        public IProjectExportImportService ProjectExportImportService { get; }

        public IProjectTaskExportImportService ProjectTaskExportImportService { get; }

        public IProjectUserRelationExportImportService ProjectUserRelationExportImportService { get; }

        /// <summary>
        /// Each read invokes the factory. Every operation below therefore reads it once and works
        /// with the service parameter handed into its lambda, including inside the completion
        /// callback, so the Begin and End calls go to the same instance.
        /// </summary>
        public ProjectServiceDelegate ProjectService => this.projectService();

        /// <summary>
        /// Creates the empty collections and registers the commands before any navigation data
        /// arrives. The CanExecute handlers read SelectedProjects directly, so that collection must
        /// exist before the first enablement check. InitializePage later fills the stage list and
        /// loads the projects.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            this.ProjectLifeCycles = new ObservableCollection<Resource<ProjectLifeCycle>>();
            this.Projects = new ObservableCollection<ProjectItem>();
            this.SelectedProjects = new ObservableCollection<ProjectItem>();

            // RegisterCommand pairs each Execute handler with its CanExecute handler. Most
            // handlers read Authentication, SelectedProjects or SelectedProjectLifeCycle, which
            // are all set after this point, so their enablement depends on the notifications
            // registered below.
            this.ViewProjectCommand = this.RegisterCommand(ExecuteViewProjectCommand, CanExecuteViewProjectCommand);
            this.AddProjectCommand = this.RegisterCommand(ExecuteAddProjectCommand, CanExecuteAddProjectCommand);
            this.EditProjectCommand = this.RegisterCommand(ExecuteEditProjectCommand, CanExecuteEditProjectCommand);
            this.DeactivateProjectsCommand = this.RegisterCommand(ExecuteDeactivateProjectsCommand, CanExecuteDeactivateProjectsCommand);
            this.ActivateProjectsCommand = this.RegisterCommand(ExecuteActivateProjectsCommand, CanExecuteActivateProjectsCommand);
            this.DeleteProjectsCommand = this.RegisterCommand(ExecuteDeleteProjectsCommand, CanExecuteDeleteProjectsCommand);
            this.PlanningProjectsCommand = this.RegisterCommand(ExecutePlanningProjectsCommand, CanExecutePlanningProjectsCommand);
            this.ExportProjectsCommand = this.RegisterCommand(ExecuteExportProjectsCommand, CanExecuteExportProjectsCommand);
            this.ImportProjectsCommand = this.RegisterCommand(ExecuteImportProjectsCommand, CanExecuteImportProjectsCommand);
            this.ExportProjectsTasksCommand = this.RegisterCommand(ExecuteExportProjectsTasksCommand, CanExecuteExportProjectsTasksCommand);
            this.ImportProjectsTasksCommand = this.RegisterCommand(ExecuteImportProjectsTasksCommand, CanExecuteImportProjectsTasksCommand);
            this.ExportProjectsUsersCommand = this.RegisterCommand(ExecuteExportProjectsUsersCommand, CanExecuteExportProjectsUsersCommand);
            this.ImportProjectsUsersCommand = this.RegisterCommand(ExecuteImportProjectsUsersCommand, CanExecuteImportProjectsUsersCommand);


            // Re-evaluates these commands' CanExecute whenever the selection collection is
            // replaced.
            this.AddPropertyChangedNotification(
                () => this.SelectedProjects,
                this.EditProjectCommand,
                this.PlanningProjectsCommand,
                this.DeactivateProjectsCommand,
                this.AddProjectCommand,
                this.DeleteProjectsCommand,
                this.ActivateProjectsCommand);
            // Planning, Activate, Deactivate and Delete depend on the current stage, so their
            // enablement is refreshed whenever the filter changes.
            this.AddPropertyChangedNotification(
                () => this.SelectedProjectLifeCycle,
                this.PlanningProjectsCommand,
                this.ActivateProjectsCommand,
                this.DeactivateProjectsCommand,
                this.DeleteProjectsCommand);
        }

        /// <summary>
        /// Entry point from navigation. It stores the authentication from the NavigateToProjects
        /// event, builds the stage list and starts the first load. After this call, Authentication
        /// and SelectedProjectLifeCycle are both set, which LoadProjects and the export helpers
        /// need before they read SelectedProjectLifeCycle.Value.
        /// </summary>
        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            // Any extraData other than NavigateToProjects leaves Authentication and the lifecycle
            // list unset, so nothing loads.
            if (extraData is NavigateToProjects navigationEvent == false)
            {
                return;
            }

            // Every later search, stage change, import and permission check reads this
            // authentication. Until it is set, all permission properties return false.
            this.Authentication = navigationEvent.Authentication;

            // The list is replaced rather than cleared, so the change goes through the
            // ProjectLifeCycles setter. Each entry pairs a display string with its stage value.
            // Commands look entries up by Value, so each stage appears once. The order here,
            // InPlanning, Active, Done, is the order shown.
            this.ProjectLifeCycles = new ObservableCollection<Resource<ProjectLifeCycle>>
            {
                new(ProjectTasksView.LifeCycle_InPlanning, ProjectLifeCycle.InPlanning),
                new(ProjectTasksView.LifeCylce_ActiveChildProjects, ProjectLifeCycle.Active),
                new(ProjectTasksView.LifeCylce_Done, ProjectLifeCycle.Done)
            };
            // The Deleted stage is offered only to holders of core@administrate. Other users
            // cannot filter to deleted projects.
            if (this.Authentication.Permissions.Contains("core@administrate"))
            {
                // Added last, so Deleted appears after Done. Activate is the only command enabled
                // for rows listed under Deleted.
                this.ProjectLifeCycles.Add(new Resource<ProjectLifeCycle>(ProjectTasksView.LifeCycle_Deleted, ProjectLifeCycle.Deleted));
            }
            // The first filter is Active. It is set through SetPropertyValue directly, so the
            // setter does not publish UpdateProjectList here, and LoadProjects below performs the
            // single initial load.
            this.SetPropertyValue(() => this.SelectedProjectLifeCycle, this.ProjectLifeCycles.FirstOrDefault(p => p.Value == ProjectLifeCycle.Active));

            // Called directly instead of through UpdateProjectList, so the DialogResult check in
            // Handle does not apply to this first load.
            this.LoadProjects();
        }

        /// <summary>
        /// Disposes the ProjectItem objects currently in Projects before the base class runs its
        /// own disposal. Items from earlier loads were already disposed in LoadProjects when their
        /// collection was replaced.
        /// </summary>
        public override void Dispose(bool disposing)
        {
            // When disposing is false, the items are left alone. Projects is null only if
            // Initialize never ran.
            if (disposing && Projects != null)
            {
                foreach (var vm in this.Projects)
                {
                    vm.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region command AddProject

        /// <summary>
        /// Command properties use the same GetPropertyValue and SetPropertyValue pair as the data
        /// properties. Initialize assigns each one once.
        /// </summary>
        public ICommand AddProjectCommand
        {
            get => this.GetPropertyValue(() => this.AddProjectCommand);
            set => this.SetPropertyValue(() => this.AddProjectCommand, value);
        }

        public void CanExecuteAddProjectCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // Adding needs only projects@manage. It requires no selection and no particular stage.
            eventArgs.CanExecute = this.CanManageProjects;
        }

        /// <summary>
        /// Opens the create dialog by publishing NavigateToCreateProject and reading DialogResult
        /// from the returned message. Only true reloads the list. False or null means the dialog
        /// was cancelled and nothing changes.
        /// </summary>
        public void ExecuteAddProjectCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            var createResult = this.EventAggregator.PublishMessage(new NavigateToCreateProject(this.Authentication)).DialogResult;
            if (createResult == true)
            {
                // Resets the filter to Active so a newly created project can show up. If the
                // filter was already Active the setter does not reload, so UpdateProjectList is
                // published below as well. When the filter did change, two reloads can run.
                this.SetPropertyValue(() => this.SelectedProjectLifeCycle, this.ProjectLifeCycles.FirstOrDefault(plc => plc.Value == ProjectLifeCycle.Active));
                this.EventAggregator.PublishMessage(new UpdateProjectList());
            }
        }

        #endregion command AddProject

        #region command ViewProject

        /// <summary>
        /// Opens the first selected project, the same way EditProjectCommand does, but with
        /// different enablement.
        /// </summary>
        public ICommand ViewProjectCommand
        {
            get => this.GetPropertyValue(() => this.ViewProjectCommand);
            set => this.SetPropertyValue(() => this.ViewProjectCommand, value);
        }

        public void CanExecuteViewProjectCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // Viewing needs only projects@access. An empty selection still enables the command,
            // and Execute then returns without navigating.
            eventArgs.CanExecute = this.CanAccessProject;
        }

        /// <summary>
        /// With several projects selected, only the first one in SelectedProjects is opened and the
        /// others are ignored.
        /// </summary>
        public void ExecuteViewProjectCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            var selectedProject = this.SelectedProjects.FirstOrDefault();
            if (selectedProject is null)
            {
                return;
            }

            // View and Edit publish the same NavigateToEditProject message, so they differ only in
            // their CanExecute rules.
            this.EventAggregator.PublishMessage(new NavigateToEditProject(this.Authentication, selectedProject.Id));
        }

        #endregion command ViewProject

        #region command EditProject

        public ICommand EditProjectCommand
        {
            get => this.GetPropertyValue(() => this.EditProjectCommand);
            set => this.SetPropertyValue(() => this.EditProjectCommand, value);
        }

        public void CanExecuteEditProjectCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // Enablement here checks only that something is selected. It reads no permission,
            // whereas View reads only projects@access.
            eventArgs.CanExecute = this.SelectedProjects.Any();
        }

        public void ExecuteEditProjectCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // The same first-item rule as View: the first selected project is opened, and an empty
            // selection does nothing.
            var selectedProject = this.SelectedProjects.FirstOrDefault();
            if (selectedProject is null)
            {
                return;
            }

            this.EventAggregator.PublishMessage(new NavigateToEditProject(this.Authentication, selectedProject.Id));
        }

        #endregion command EditProject

        #region command PlanningProject

        public ICommand PlanningProjectsCommand
        {
            get => this.GetPropertyValue(() => this.PlanningProjectsCommand);
            set => this.SetPropertyValue(() => this.PlanningProjectsCommand, value);
        }

        public void CanExecutePlanningProjectsCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // Planning is allowed only from the Active stage and needs manage permission and a
            // selection.
            eventArgs.CanExecute = this.CanManageProjects
                                   && this.SelectedProjects.Any()
                                   && this.SelectedProjectLifeCycle?.Value is ProjectLifeCycle.Active;
        }

        /// <summary>
        /// Moves every selected project to InPlanning with one service call, then switches the
        /// stage filter so the moved projects are shown. The command is enabled only while Active
        /// is shown, so the later assignment normally changes the filter and reloads the list.
        /// </summary>
        public void ExecutePlanningProjectsCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // Nothing selected?
            if (SelectedProjects.Select(p => p.Id).Any() is false)
            {
                return;
            }
            // IsLoading is set before the request. The callback clears it right after
            // SecuredWebCall returns and before success is checked, so a failed call also ends the
            // busy state.
            this.IsLoading = true;
            // The IDs are read when the request is sent. The callback does not re-read the
            // selection, so later selection changes do not affect this call.
            this.ProjectService(service => service.BeginSetProjectLifeCycle(Authentication, SelectedProjects.Select(p => p.Id).ToList(), ProjectLifeCycle.InPlanning, async =>
            {
                // fault is assigned inside the lambda passed to SecuredWebCall. EvaluateFault
                // therefore sees what EndSetProjectLifeCycle returned, or null when that
                // assignment did not happen.
                TpFault fault = null;
                var success = this.SecuredWebCall(service, () => fault = service.EndSetProjectLifeCycle(async));
                // The busy flag is cleared before the fault is evaluated, so a fault prompt is not
                // shown under a loading overlay.
                this.IsLoading = false;
                
                // The command passed here plays the same role as the DynamicCommand in
                // LoadProjects, tied to this fault. A true result is the only path that changes
                // the filter.
                if (this.EvaluateFault(success, fault,
                    this.PlanningProjectsCommand, 
                    this.Authentication))
                {
                    // Switching the filter to InPlanning reloads the list through the setter,
                    // which shows the projects that just moved. No UpdateProjectList is published
                    // here because the setter already does it. If the filter is already
                    // InPlanning, the setter reports no change and no reload happens.
                    SelectedProjectLifeCycle = ProjectLifeCycles.First(plc => plc.Value is ProjectLifeCycle.InPlanning);
                }
            }));
        }

        #endregion command PlanningProject

        #region command DeactivateProjects

        public ICommand DeactivateProjectsCommand
        {
            get => this.GetPropertyValue(() => this.DeactivateProjectsCommand);
            set => this.SetPropertyValue(() => this.DeactivateProjectsCommand, value);
        }

        /// <summary>
        /// Example: with Active shown and two projects selected, a user holding projects@manage
        /// gets the command enabled. Switching to Done disables it, because only Active qualifies.
        /// </summary>
        public void CanExecuteDeactivateProjectsCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // Closing moves projects to Done and is offered only while the Active stage is shown.
            eventArgs.CanExecute = this.CanManageProjects
                                   && this.SelectedProjects.Any()
                                   && this.SelectedProjectLifeCycle?.Value is ProjectLifeCycle.Active;
        }

        /// <summary>
        /// Sends all selected IDs with ProjectLifeCycle.Done. It uses the same lifecycle call as
        /// Planning, Activate and Delete, with a different target stage.
        /// </summary>
        public void ExecuteDeactivateProjectsCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            if (SelectedProjects.Select(p => p.Id).Any() is false)
            {
                return;
            }

            // Like the other lifecycle commands, this sets the busy flag before the request and
            // clears it in the callback before EvaluateFault runs.
            this.IsLoading = true;
            this.ProjectService(service => service.BeginSetProjectLifeCycle(Authentication, SelectedProjects.Select(p => p.Id).ToList(), ProjectLifeCycle.Done, async =>
            {
                TpFault fault = null;
                var success = this.SecuredWebCall(service, () => fault = service.EndSetProjectLifeCycle(async));
                // Cleared before the fault check, so a fault prompt is not shown under the loading
                // overlay, as in Planning.
                this.IsLoading = false;

                if (this.EvaluateFault(success, fault,
                    this.DeactivateProjectsCommand,
                    this.Authentication))
                {
                    // Deactivated projects leave the Active list, which stays selected, so an
                    // explicit reload is needed.
                    this.EventAggregator.PublishMessage(new UpdateProjectList());
                }

            }));
        }

        #endregion command DeactivateProjects

        #region command ActivateProjects

        /// <summary>
        /// Moves selected projects back to Active from any other shown stage.
        /// </summary>
        public ICommand ActivateProjectsCommand
        {
            get => this.GetPropertyValue(() => this.ActivateProjectsCommand);
            set => this.SetPropertyValue(() => this.ActivateProjectsCommand, value);
        }

        /// <summary>
        /// Example: with InPlanning, Done or Deleted shown, a selection and projects@manage enable
        /// the command. With Active shown, or with no stage selected, it depends on the comparison
        /// below: a null stage is not equal to Active, so it also enables the command.
        /// </summary>
        public void CanExecuteActivateProjectsCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // Activation is offered for any stage other than Active, including Deleted when an
            // administrator lists it.
            eventArgs.CanExecute = this.CanManageProjects
                                   && this.SelectedProjects.Any()
                                   && this.SelectedProjectLifeCycle?.Value != ProjectLifeCycle.Active;
        }

        /// <summary>
        /// Sends every selected ID with target stage Active. From the Deleted list, this moves
        /// projects out of Deleted.
        /// </summary>
        public void ExecuteActivateProjectsCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // Nothing selected?
            if (SelectedProjects.Select(p => p.Id).Any() is false)
            {
                return;
            }

            // The busy flag covers only the service call. The callback clears it before deciding
            // whether to switch the filter.
            this.IsLoading = true;
            this.ProjectService(service => service.BeginSetProjectLifeCycle(Authentication, SelectedProjects.Select(p => p.Id).ToList(), ProjectLifeCycle.Active, async =>
            {
                TpFault fault = null;
                var success = this.SecuredWebCall(service, () => fault = service.EndSetProjectLifeCycle(async));
                this.IsLoading = false;

                // Because the command is enabled only while some stage other than Active is shown,
                // the assignment below normally changes the filter and reloads.
                if (this.EvaluateFault(success, fault,
                    this.ActivateProjectsCommand,
                    this.Authentication))
                {
                    // This works the same as the Planning command: assigning the Active filter
                    // reloads through the setter. It does nothing when Active was already
                    // selected.
                    SelectedProjectLifeCycle = ProjectLifeCycles.First(plc => plc.Value is ProjectLifeCycle.Active);
                }
            }));
        }
        #endregion command ActivateProjects

        #region command DeleteProjects

        /// <summary>
        /// Deletion is a stage change to Deleted, sent through the same lifecycle call as the other
        /// commands, after the user confirms.
        /// </summary>
        public ICommand DeleteProjectsCommand
        {
            get => this.GetPropertyValue(() => this.DeleteProjectsCommand);
            set => this.SetPropertyValue(() => this.DeleteProjectsCommand, value);
        }

        /// <summary>
        /// Example: with InPlanning or Done shown, a selection and projects@manage enable the
        /// command. With Active or Deleted shown, it stays disabled.
        /// </summary>
        public void CanExecuteDeleteProjectsCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // Only projects in planning or done can be deleted. Active projects must first be
            // moved out of Active.
            eventArgs.CanExecute = this.CanManageProjects
                                   && this.SelectedProjects.Any()
                                   && this.SelectedProjectLifeCycle?.Value is ProjectLifeCycle.InPlanning
                                                                            or ProjectLifeCycle.Done;
        }

        /// <summary>
        /// Asks for confirmation first, then moves all selected projects to Deleted and reloads the
        /// unchanged stage, so the rows disappear from the grid.
        /// </summary>
        public void ExecuteDeleteProjectsCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // Nothing selected?
            if (SelectedProjects.Select(p => p.Id).Any() is false)
            {
                return;
            }

            // The question uses the singular text for exactly one selected project and the plural
            // text otherwise. For example, three selected projects give ReallyDeleteProjects.
            var messageArgs = new MessageBoxEvent(
                SelectedProjects.Count == 1 ? ProjectTasksView.ReallyDeleteProject : ProjectTasksView.ReallyDeleteProjects,
                CoreStrings.SecurityQuestion,
                System.Windows.MessageBoxButton.YesNoCancel,
                System.Windows.MessageBoxImage.Question);
            // Publishing the event shows the box and waits for the answer. The returned instance
            // carries MessageBoxResult, which is read below.
            messageArgs = this.EventAggregator.PublishMessage(messageArgs);
            // Both No and Cancel, as well as closing the box, abort the delete. Only Yes
            // continues.
            if (messageArgs.MessageBoxResult is not System.Windows.MessageBoxResult.Yes)
            {
                return;
            }

            // IsLoading is set only after the user answers Yes, so the busy state covers just the
            // service call and not the confirmation.
            this.IsLoading = true;
            this.ProjectService(service => service.BeginSetProjectLifeCycle(Authentication, SelectedProjects.Select(p => p.Id).ToList(), ProjectLifeCycle.Deleted, async =>
            {
                TpFault fault = null;
                var success = this.SecuredWebCall(service, () => fault = service.EndSetProjectLifeCycle(async));
                this.IsLoading = false;

                if (this.EvaluateFault(success, fault,
                    this.DeleteProjectsCommand,
                    this.Authentication))
                {
                    // The filter stays on the same stage after deletion, so the list is reloaded
                    // explicitly to drop the deleted rows.
                    this.EventAggregator.PublishMessage(new UpdateProjectList());
                }
            }));
        }
        #endregion command DeleteProjects

        #region commands Export/Import Projects

        #region command ExportProjects

        /// <summary>
        /// Writes all projects that match the current stage and search text to a file chosen by the
        /// user.
        /// </summary>
        public ICommand ExportProjectsCommand
        {
            get => this.GetPropertyValue(() => this.ExportProjectsCommand);
            set => this.SetPropertyValue(() => this.ExportProjectsCommand, value);
        }

        public void CanExecuteExportProjectsCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // All three export commands are gated by projects@export. None of them looks at the
            // selection, so exports cover the whole filtered result, not the selected rows.
            eventArgs.CanExecute = this.CanExportProjects;
        }

        /// <summary>
        /// Asks for the target file first. It then runs an unpaged search through ExportProjects
        /// and writes the result in the format picked by FilterIndex inside the success callback.
        /// If the dialog is cancelled, no search is sent.
        /// </summary>
        public void ExecuteExportProjectsCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            try
            {
                // The filter string holds three description|pattern pairs, and their order defines
                // FilterIndex 1 to 3. The default extension is .csv.
                var saveFileDialog = new SaveFileDialogEvent(
                    ProjectTasksView.ProjectFileName,
                    ".csv",
                    "Comma separated file (.csv)|*.csv" +
                    "|Hyper Text Markup Language file (*.html, *.htm)|*.html;*.htm" +
                    "|Text documents (.txt)|*.txt");
                // The dialog event is published synchronously, and the returned instance carries
                // the user's choice.
                saveFileDialog = this.EventAggregator.PublishMessage(saveFileDialog);
                if (saveFileDialog.Result == true)
                {
                    // saveFileDialog is captured by this lambda, so FileName and FilterIndex are
                    // read as they were when the dialog closed. The lambda runs only after the
                    // search succeeds.
                    this.ExportProjects(
                        prj =>
                        {
                            // build projectColumns array from enum
                            var projectColumns = Enum.GetValues(typeof(ProjectColumn)).Cast<ProjectColumn>().ToList();

                            // copy to clipboard in app wanted format
                            var clipboardData = this.ProjectExportImportService.CreateClipboardData(
                                projectColumns, prj, ViewingSystem.Client, ClipboardCommand.Copy);
                            // Stays null when FilterIndex is outside 1 to 3, or when the data
                            // object has no MemoryStream in the chosen format. In that case no
                            // file is written.
                            System.IO.MemoryStream serializedObject = null;
                            // FilterIndex is 1-based and follows the order of the filter string: 1
                            // is CSV, 2 is HTML, 3 is text. If the filter order changes, these
                            // checks must change with it.
                            if (saveFileDialog.FilterIndex == 1)
                            {
                                // GetData returns object. The as-cast yields null for any other
                                // type, and that null is handled by the check below.
                                serializedObject = clipboardData.GetData(System.Windows.DataFormats.CommaSeparatedValue) as System.IO.MemoryStream;
                            }

                            if (saveFileDialog.FilterIndex == 2)
                            {
                                serializedObject = clipboardData.GetData(System.Windows.DataFormats.Html) as System.IO.MemoryStream;
                            }

                            if (saveFileDialog.FilterIndex == 3)
                            {
                                serializedObject = clipboardData.GetData(System.Windows.DataFormats.Text) as System.IO.MemoryStream;
                            }
                            // fill memorystream in selected format into string and save to file
                            if (serializedObject != null)
                            {
                                // The stream may be positioned at its end after it was written, so
                                // it is rewound before reading.
                                serializedObject.Seek(0, System.IO.SeekOrigin.Begin);
                                // StreamReader without an encoding argument reads the bytes as
                                // UTF-8 unless a byte order mark says otherwise.
                                var serializedText = new System.IO.StreamReader(serializedObject).ReadToEnd();
                                if (saveFileDialog.FilterIndex == 2)
                                {
                                    // The clipboard HTML format puts a header before the markup.
                                    // Everything before "<html>" is cut so the file contains only
                                    // the document. If "<html>" is missing, IndexOf returns -1 and
                                    // Substring throws, which the catch below reports.
                                    serializedText = serializedText.Substring(serializedText.IndexOf("<html>", StringComparison.InvariantCultureIgnoreCase));
                                }

                                // Encoding.Default is the system ANSI code page. Import reads with
                                // the same encoding, so exported CSV files can be imported again.
                                System.IO.File.WriteAllText(saveFileDialog.FileName, serializedText, System.Text.Encoding.Default);
                            }
                        });
                }
            }
            catch (Exception ex)
            {
                // Failures on this method's own path, such as the dialog or the service call
                // setup, are logged with this type as source, and their message is shown through
                // Error.
                this.TechLogService.LogException(this.GetType(), ex);
                this.Error = ex.Message;
            }
        }

        #endregion

        #region command ImportProjects

        /// <summary>
        /// Reads projects from a CSV file and creates or updates them on the server, depending on
        /// what the import service call does.
        /// </summary>
        public ICommand ImportProjectsCommand
        {
            get => this.GetPropertyValue(() => this.ImportProjectsCommand);
            set => this.SetPropertyValue(() => this.ImportProjectsCommand, value);
        }

        public void CanExecuteImportProjectsCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // All three import commands are gated by projects@import, independent of selection and
            // stage.
            eventArgs.CanExecute = this.CanImportProjects;
        }

        /// <summary>
        /// Reads the chosen CSV file, lets ProjectExportImportService turn its lines into project
        /// DTOs, sends them in one call and reloads the list after success.
        /// </summary>
        public void ExecuteImportProjectsCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            try
            {
                // show  file "OpenFileDialogEvent" box
                var openFileDialog = new OpenFileDialogEvent(
                    ProjectTasksView.ProjectFileName,
                    ".csv",
                    "Comma separated file (.csv)|*.csv");
                // Only CSV is offered for import, unlike the three formats offered for export.
                openFileDialog = this.EventAggregator.PublishMessage(openFileDialog);
                if (openFileDialog.Result == true)
                {
                    // read content from file
                    var csvFile = FileHelper.ReadAllLinesUninterrupted(openFileDialog.FileName, System.Text.Encoding.Default);

                    // import to service
                    var projects = this.ProjectExportImportService.ImportData(csvFile);
                    // An empty result sends nothing to the service and leaves the list unchanged.
                    if (projects.Any())
                    {
                        // import projects to service
                        this.IsLoading = true;

                        this.ProjectService(service =>
                        {
                            // Authentication is copied so the callback evaluates faults with the
                            // credentials that made the request.
                            var authentication = this.Authentication;
                            // projects.ToList() materializes the parsed sequence once, when the
                            // request is built.
                            service.BeginImportProjects(authentication, projects.ToList(), async =>
                            {
                                TpFault fault = null;

                                // The End call's fault return value is captured through the
                                // lambda, as in the lifecycle commands.
                                var success = this.SecuredWebCall(service, () => fault = service.EndImportProjects(async));
                                this.IsLoading = false;
                                if (this.EvaluateFault(success, fault, this.ImportProjectsCommand, authentication))
                                {
                                    // The reload is dispatched to the UI thread because this
                                    // callback may run on a WCF worker thread.
                                    this.Dispatch(() =>
                                    {
                                        this.EventAggregator.PublishMessage(new UpdateProjectList());
                                    });
                                }
                            });
                        });
                    }
                }
            }
            catch (HeaderNotValidException ex)
            {
                // These three catch blocks do the same work: the specific exception types get the
                // same logging and Error message as any other exception.
                this.TechLogService.LogException(this.GetType(), ex);
                this.Error = ex.Message;
            }
            catch (NoImportDataFoundException ex)
            {
                this.TechLogService.LogException(this.GetType(), ex);
                this.Error = ex.Message;
            }
            catch (Exception ex)
            {
                this.TechLogService.LogException(this.GetType(), ex);
                this.Error = ex.Message;
            }
        }

        #endregion

        #endregion

        #region commands Export/Import ProjectTasks

        #region command ExportProjectsTasks

        /// <summary>
        /// Exports one row per non-deleted task of every project that matches the current stage and
        /// search text.
        /// </summary>
        public ICommand ExportProjectsTasksCommand
        {
            get => this.GetPropertyValue(() => this.ExportProjectsTasksCommand);
            set => this.SetPropertyValue(() => this.ExportProjectsTasksCommand, value);
        }

        public void CanExecuteExportProjectsTasksCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // Gated by projects@export, the same as the project export.
            eventArgs.CanExecute = this.CanExportProjects;
        }

        /// <summary>
        /// Follows the same flow as the project export, but uses task columns,
        /// ProjectTaskExportImportService and ExportProjectTasks as the data source. The
        /// FilterIndex mapping and the cut before the html tag apply here too.
        /// </summary>
        public void ExecuteExportProjectsTasksCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            try
            {
                var saveFileDialog = new SaveFileDialogEvent(
                    ProjectTasksView.ProjectTaskFileName,
                    ".csv",
                    "Comma separated file (.csv)|*.csv" +
                    "|Hyper Text Markup Language file (*.html, *.htm)|*.html;*.htm" +
                    "|Text documents (.txt)|*.txt");
                saveFileDialog = this.EventAggregator.PublishMessage(saveFileDialog);
                if (saveFileDialog.Result == true)
                {
                    this.ExportProjectTasks(
                        projectTasks =>
                        {
                            // build projectColumns array from enum
                            var projectColumns = Enum.GetValues(typeof(ProjectTaskColumn)).Cast<ProjectTaskColumn>().ToList();

                            // copy to clipboard in app wanted format
                            var clipboardData = this.ProjectTaskExportImportService.CreateClipboardData(
                                projectColumns, projectTasks, ViewingSystem.Client, ClipboardCommand.Copy);
                            // Stays null for an unexpected FilterIndex or a missing format, and
                            // then no file is written.
                            System.IO.MemoryStream serializedObject = null;
                            if (saveFileDialog.FilterIndex == 1)
                            {
                                serializedObject = clipboardData.GetData(System.Windows.DataFormats.CommaSeparatedValue) as System.IO.MemoryStream;
                            }

                            if (saveFileDialog.FilterIndex == 2)
                            {
                                serializedObject = clipboardData.GetData(System.Windows.DataFormats.Html) as System.IO.MemoryStream;
                            }

                            if (saveFileDialog.FilterIndex == 3)
                            {
                                serializedObject = clipboardData.GetData(System.Windows.DataFormats.Text) as System.IO.MemoryStream;
                            }
                            // fill memorystream in selected format into string and save to file
                            if (serializedObject != null)
                            {
                                // Rewound before reading, for the same reason as in the project
                                // export.
                                serializedObject.Seek(0, System.IO.SeekOrigin.Begin);
                                var serializedText = new System.IO.StreamReader(serializedObject).ReadToEnd();
                                if (saveFileDialog.FilterIndex == 2)
                                {
                                    // Keeps only the text from the first html tag onward. A
                                    // missing tag makes Substring throw, and the catch below
                                    // reports it through Error.
                                    serializedText = serializedText.Substring(serializedText.IndexOf("<html>", StringComparison.InvariantCultureIgnoreCase));
                                }

                                // Written with the ANSI code page, so the task import can read the
                                // CSV back with the same encoding.
                                System.IO.File.WriteAllText(saveFileDialog.FileName, serializedText, System.Text.Encoding.Default);
                            }
                        });
                }
            }
            catch (Exception ex)
            {
                // Logged and shown through Error, the same as in the project export.
                this.TechLogService.LogException(this.GetType(), ex);
                this.Error = ex.Message;
            }
        }

        #endregion

        #region command ImportProjectsTasks

        /// <summary>
        /// Reads task rows from a CSV file and sends them to the server, then reloads the project
        /// list.
        /// </summary>
        public ICommand ImportProjectsTasksCommand
        {
            get => this.GetPropertyValue(() => this.ImportProjectsTasksCommand);
            set => this.SetPropertyValue(() => this.ImportProjectsTasksCommand, value);
        }

        public void CanExecuteImportProjectsTasksCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            eventArgs.CanExecute = this.CanImportProjects;
        }

        /// <summary>
        /// Follows the same flow as the project import, sending task rows through
        /// BeginImportProjectTasks. After success, the project list is reloaded even though its
        /// search does not request tasks.
        /// </summary>
        public void ExecuteImportProjectsTasksCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            try
            {
                // show  file "OpenFileDialogEvent" box
                var openFileDialog = new OpenFileDialogEvent(
                    ProjectTasksView.ProjectTaskFileName,
                    ".csv",
                    "Comma separated file (.csv)|*.csv");
                openFileDialog = this.EventAggregator.PublishMessage(openFileDialog);
                if (openFileDialog.Result == true)
                {
                    // read content from file
                    var csvFile = FileHelper.ReadAllLinesUninterrupted(openFileDialog.FileName, System.Text.Encoding.Default);

                    // import to service
                    var tasks = this.ProjectTaskExportImportService.ImportData(csvFile);
                    // If no task rows were parsed, no request is sent and IsLoading stays false.
                    if (tasks.Any())
                    {
                        // import project tasks to service
                        this.IsLoading = true;

                        this.ProjectService(service =>
                        {
                            // Captured so the callback checks faults with the authentication that
                            // sent the request, as in the project import.
                            var authentication = this.Authentication;
                            service.BeginImportProjectTasks(authentication, tasks.ToList(), async =>
                            {
                                TpFault fault = null;

                                // The fault from EndImportProjectTasks is captured through the
                                // lambda for EvaluateFault.
                                var success = this.SecuredWebCall(service, () => fault = service.EndImportProjectTasks(async));
                                this.IsLoading = false;
                                if (this.EvaluateFault(success, fault, this.ImportProjectsTasksCommand, authentication))
                                {
                                    // Dispatched to the UI thread, like the reload after the
                                    // project import.
                                    this.Dispatch(() =>
                                    {
                                        this.EventAggregator.PublishMessage(new UpdateProjectList());
                                    });
                                }
                            });
                        });
                    }
                }
            }
            catch (HeaderNotValidException ex)
            {
                // Header and no-data errors are logged and reported the same way as any other
                // exception.
                this.TechLogService.LogException(this.GetType(), ex);
                this.Error = ex.Message;
            }
            catch (NoImportDataFoundException ex)
            {
                this.TechLogService.LogException(this.GetType(), ex);
                this.Error = ex.Message;
            }
            catch (Exception ex)
            {
                this.TechLogService.LogException(this.GetType(), ex);
                this.Error = ex.Message;
            }
        }

        #endregion

        #endregion

        #region commands Export/Import ProjectUsers

        #region command ImportProjectsUsers

        /// <summary>
        /// Reads project-user assignments from a CSV file and sends them to the server.
        /// </summary>
        public ICommand ImportProjectsUsersCommand
        {
            get => this.GetPropertyValue(() => this.ImportProjectsUsersCommand);
            set => this.SetPropertyValue(() => this.ImportProjectsUsersCommand, value);
        }

        public void CanExecuteImportProjectsUsersCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            eventArgs.CanExecute = this.CanImportProjects;
        }

        /// <summary>
        /// Follows the same flow as the other imports, sending the parsed assignment DTOs through
        /// BeginImportProjectUserRelations and reloading the project list after success.
        /// </summary>
        public void ExecuteImportProjectsUsersCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            try
            {
                // show  file "OpenFileDialogEvent" box
                var openFileDialog = new OpenFileDialogEvent(
                    ProjectTasksView.ProjectUserFileName,
                    ".csv",
                    "Comma separated file (.csv)|*.csv");
                // Shows only the CSV filter and uses ProjectUserFileName as the suggested name,
                // which the user export also uses.
                openFileDialog = this.EventAggregator.PublishMessage(openFileDialog);
                if (openFileDialog.Result == true)
                {
                    // read content from file
                    var csvFile = FileHelper.ReadAllLinesUninterrupted(openFileDialog.FileName, System.Text.Encoding.Default);

                    // import to service
                    var userRelationDtos = this.ProjectUserRelationExportImportService.ImportData(csvFile);
                    // An empty parse result sends nothing and leaves the list unchanged.
                    if (userRelationDtos.Any())
                    {
                        // import project users to service
                        this.IsLoading = true;

                        this.ProjectService(service =>
                        {
                            // Captured so the callback checks faults with the authentication that
                            // sent the request.
                            var authentication = this.Authentication;
                            service.BeginImportProjectUserRelations(authentication, userRelationDtos.ToList(), async =>
                            {
                                TpFault fault = null;

                                // The fault from EndImportProjectUserRelations is captured through
                                // the lambda for EvaluateFault.
                                var success = this.SecuredWebCall(service, () => fault = service.EndImportProjectUserRelations(async));
                                this.IsLoading = false;
                                if (this.EvaluateFault(success, fault, this.ImportProjectsUsersCommand, authentication))
                                {
                                    // The reload is dispatched to the UI thread, as in the other
                                    // imports.
                                    this.Dispatch(() =>
                                    {
                                        this.EventAggregator.PublishMessage(new UpdateProjectList());
                                    });
                                }
                            });
                        });
                    }
                }
            }
            catch (HeaderNotValidException ex)
            {
                // Errors are logged and shown through Error, with no difference between the three
                // catch blocks.
                this.TechLogService.LogException(this.GetType(), ex);
                this.Error = ex.Message;
            }
            catch (NoImportDataFoundException ex)
            {
                this.TechLogService.LogException(this.GetType(), ex);
                this.Error = ex.Message;
            }
            catch (Exception ex)
            {
                this.TechLogService.LogException(this.GetType(), ex);
                this.Error = ex.Message;
            }
        }

        #endregion

        #region command ExportProjectsUsers

        /// <summary>
        /// Exports the user assignments of all projects that match the current stage and search
        /// text.
        /// </summary>
        public ICommand ExportProjectsUsersCommand
        {
            get => this.GetPropertyValue(() => this.ExportProjectsUsersCommand);
            set => this.SetPropertyValue(() => this.ExportProjectsUsersCommand, value);
        }

        public void CanExecuteExportProjectsUsersCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // Gated by projects@export, the same as the other exports.
            eventArgs.CanExecute = this.CanExportProjects;
        }

        /// <summary>
        /// Unlike the other exports, the rows come from a dedicated server call,
        /// BeginExportProjectUserRelations, that receives the same stage and search filters,
        /// instead of from a project search.
        /// </summary>
        public void ExecuteExportProjectsUsersCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            try
            {
                var saveFileDialog = new SaveFileDialogEvent(
                    ProjectTasksView.ProjectUserFileName,
                    ".csv",
                    "Comma separated file (.csv)|*.csv" +
                    "|Hyper Text Markup Language file (*.html, *.htm)|*.html;*.htm" +
                    "|Text documents (.txt)|*.txt");
                // Cancelling the dialog skips the export, so no server call is made.
                saveFileDialog = this.EventAggregator.PublishMessage(saveFileDialog);
                if (saveFileDialog.Result == true)
                {
                    // This lambda runs only after ExportProjectUsers succeeds and receives the
                    // rows exactly as the server returned them.
                    this.ExportProjectUsers(
                        prj =>
                        {
                            // build projectUserColumns array from enum
                            var projectUserColumns = Enum.GetValues(typeof(ProjectUserRelationColumn)).Cast<ProjectUserRelationColumn>().ToList();

                            // copy to clipboard in app wanted format
                            var clipboardData = this.ProjectUserRelationExportImportService.CreateClipboardData(
                                projectUserColumns, prj, ViewingSystem.Client, ClipboardCommand.Copy);
                            // Stays null for an unexpected FilterIndex or a missing format, and
                            // then no file is written.
                            System.IO.MemoryStream serializedObject = null;
                            if (saveFileDialog.FilterIndex == 1)
                            {
                                serializedObject = clipboardData.GetData(System.Windows.DataFormats.CommaSeparatedValue) as System.IO.MemoryStream;
                            }

                            if (saveFileDialog.FilterIndex == 2)
                            {
                                serializedObject = clipboardData.GetData(System.Windows.DataFormats.Html) as System.IO.MemoryStream;
                            }

                            if (saveFileDialog.FilterIndex == 3)
                            {
                                serializedObject = clipboardData.GetData(System.Windows.DataFormats.Text) as System.IO.MemoryStream;
                            }
                            // fill memorystream in selected format into string and save to file
                            if (serializedObject != null)
                            {
                                // Rewound before reading, as in the other exports.
                                serializedObject.Seek(0, System.IO.SeekOrigin.Begin);
                                var serializedText = new System.IO.StreamReader(serializedObject).ReadToEnd();
                                if (saveFileDialog.FilterIndex == 2)
                                {
                                    // Cuts the clipboard header before the html tag. If the tag is
                                    // missing, the resulting exception is reported below.
                                    serializedText = serializedText.Substring(serializedText.IndexOf("<html>", StringComparison.InvariantCultureIgnoreCase));
                                }

                                // Written with the ANSI code page, matching what the user import
                                // reads.
                                System.IO.File.WriteAllText(saveFileDialog.FileName, serializedText, System.Text.Encoding.Default);
                            }
                        });
                }
            }
            catch (Exception ex)
            {
                // Logged with this type as source and shown through Error.
                this.TechLogService.LogException(this.GetType(), ex);
                this.Error = ex.Message;
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Holds the stages offered as filter values. It is rebuilt in InitializePage, and Deleted
        /// is present only for core@administrate.
        /// </summary>
        public ObservableCollection<Resource<ProjectLifeCycle>> ProjectLifeCycles
        {
            get => this.GetPropertyValue(() => this.ProjectLifeCycles);
            set => this.SetPropertyValue(() => this.ProjectLifeCycles, value);
        }

        /// <summary>
        /// Holds the current stage filter. LoadProjects and every export read its Value, so it must
        /// be set before any load, which InitializePage ensures before calling LoadProjects.
        /// </summary>
        public Resource<ProjectLifeCycle> SelectedProjectLifeCycle
        {
            get => this.GetPropertyValue(() => this.SelectedProjectLifeCycle);
            set
            {
                // Only a real change publishes UpdateProjectList. Handle then reloads the grid, so
                // the commands that assign this property after a service call also refresh the
                // list this way.
                if (this.SetPropertyValue(() => this.SelectedProjectLifeCycle, value))
                {
                    this.EventAggregator.PublishMessage(new UpdateProjectList());
                }
            }
        }

        /// <summary>
        /// Holds the free-text search passed to every search and export request. Changes reach the
        /// server only after the delay below.
        /// </summary>
        public string GenericSearch
        {
            get => GetPropertyValue(() => GenericSearch);
            set
            {
                // SetPropertyValue returns false when the value is unchanged, so setting the same
                // text again neither schedules a delay nor reloads.
                if (SetPropertyValue(() => GenericSearch, value))
                {
                    this.ExecuteAsync(() =>
                    {
                        // The setter captured this value and the callback runs 300 ms later, so
                        // this check lets only the last keystroke of a burst trigger a reload. Any
                        // earlier value that has since been replaced is dropped.
                        if (value == this.GenericSearch)
                        {
                            this.EventAggregator.PublishMessage(new UpdateProjectList());
                        }
                    }, 300);
                }
            }
        }

        /// <summary>
        /// Replaced as a whole on each successful load, not edited item by item. The old items are
        /// disposed before the new collection is assigned.
        /// </summary>
        public ObservableCollection<ProjectItem> Projects
        {
            get => this.GetPropertyValue(() => this.Projects);
            set => this.SetPropertyValue(() => this.Projects, value);
        }

        /// <summary>
        /// The commands read the first item or all IDs from this collection. Execute handlers read
        /// it again when they build their requests.
        /// </summary>
        public ObservableCollection<ProjectItem> SelectedProjects
        {
            get => this.GetPropertyValue(() => this.SelectedProjects);
            set => this.SetPropertyValue(() => this.SelectedProjects, value);
        }

        /// <summary>
        /// True when the last load returned a full page, which means the grid may not show every
        /// match. Exports are not paged and are not limited by it.
        /// </summary>
        public bool MoreResults
        {
            get => GetPropertyValue(() => MoreResults);
            set => SetPropertyValue(() => MoreResults, value);
        }

        /// <summary>
        /// Adds a mandatory-field message keyed by the property name when no stage is selected, on
        /// top of the results from the base class.
        /// </summary>
        public override Dictionary<string, string> ValidateViewModel()
        {
            var validationResults = base.ValidateViewModel();

            if (this.SelectedProjectLifeCycle == null)
            {
                validationResults.Add(nameof(SelectedProjectLifeCycle), string.Format(CoreStrings.MandatoryField, ProjectTasksView.ProjectLifeCycle));
            }

            return validationResults;
        }

        /// <summary>
        /// Every reload request arrives here: from the stage and search setters, from the commands
        /// after a successful service call, and from any other publisher of UpdateProjectList.
        /// </summary>
        public void Handle(UpdateProjectList message)
        {
            // Once the view has a dialog result it is closing, so list refresh requests are
            // ignored.
            if (DialogResult.HasValue)
            {
                return;
            }

            // Only Authentication is checked inside LoadProjects. This path assumes that
            // SelectedProjectLifeCycle was set together with it in InitializePage.
            this.LoadProjects();
        }

        /// <summary>
        /// Runs a paged search, limited to MaxPageSize rows, for the current stage and search text.
        /// On success it replaces Projects and updates MoreResults. On failure the old list stays
        /// in place.
        /// </summary>
        private void LoadProjects()
        {
            // InitializePage sets Authentication only for a NavigateToProjects event. Until then
            // there is nothing to search with, so both loading and export do nothing.
            if (this.Authentication is null)
            {
                return;
            }

            this.IsLoading = true;
            this.ProjectService(service =>
            {
                // EnrichWithTasks is false because the grid shows only project rows.
                // ExportProjectTasks is the only search that asks for tasks.
                var projectSearchDto = new ProjectSearchDto
                {
                    GenericSearch = GenericSearch,
                    UsePaging = true,
                    PageSize = MaxPageSize,
                    EnrichWithTasks = false,
                    ProjectLifeCycle = SelectedProjectLifeCycle.Value
                };
                
                // Authentication and the search DTO are read when the request is built. Changes
                // made while the request runs do not affect it.
                service.BeginSearchAuthorizedProjects(Authentication, projectSearchDto, async =>
                {
                    List<ProjectDto> foundProjects = null;
                    TpFault fault = null;
                    // EndSearchAuthorizedProjects returns the list and reports a fault through its
                    // out parameter. Both are captured for the checks below.
                    var success = this.SecuredWebCall(service, () => foundProjects = service.EndSearchAuthorizedProjects(out fault, async));
                    this.IsLoading = false;

                    // On a fault, the DynamicCommand passed here re-runs LoadProjects as the retry
                    // action. The export paths pass their own commands instead.
                    if (this.EvaluateFault(success, fault,
                        new DynamicCommand(x =>
                        {
                            this.LoadProjects();
                        }),
                        this.Authentication))
                    {
                        // The old items are disposed before the collection is replaced, because
                        // each ProjectItem is disposable and the old list would otherwise stay
                        // undisposed.
                        if (Projects != null)
                        {
                            foreach (var vm in Projects)
                            {
                                vm.Dispose();
                            }
                        }
                        // A null result is treated as an empty search, so the grid is cleared and
                        // MoreResults is false when MaxPageSize is positive.
                        if (foundProjects is null)
                        {
                            foundProjects = new List<ProjectDto>();
                        }
                        // Projects named exactly "NN" are removed before display. The export paths
                        // remove the same name, so the grid and the exported files list the same
                        // projects.
                        foundProjects.RemoveAll(p => p.ProjectName == "NN");
                        // Each DTO is mapped to a disposable grid item. The new collection is
                        // assigned through the setter.
                        this.Projects = foundProjects.Select(p => p.ToProjectItem()).ToObservableCollection();
                        // The search is paged with PageSize = MaxPageSize, so a full page means
                        // there may be more. For example, if MaxPageSize is 100 and 100 rows come
                        // back, MoreResults is true.
                        MoreResults = Projects.Count >= MaxPageSize;
                    }
                });
            });
        }

        /// <summary>
        /// Runs the same search as LoadProjects, but with paging off, so all matching projects come
        /// back. The result goes to okAction instead of the grid.
        /// </summary>
        private void ExportProjects(Action<List<ProjectDto>> okAction)
        {
            if (this.Authentication is null)
            {
                return;
            }

            // The busy flag is set here and cleared in the callback, so it covers the whole
            // unpaged search.
            this.IsLoading = true;
            this.ProjectService(service =>
            {
                var projectSearchDto = new ProjectSearchDto
                {
                    GenericSearch = GenericSearch,
                    UsePaging = false,
                    EnrichWithTasks = false,
                    ProjectLifeCycle = SelectedProjectLifeCycle.Value
                };
                
                service.BeginSearchAuthorizedProjects(Authentication, projectSearchDto, async =>
                {
                    List<ProjectDto> foundProjects = null;
                    TpFault fault = null;
                    // The list and the fault are captured from EndSearchAuthorizedProjects, as in
                    // LoadProjects.
                    var success = this.SecuredWebCall(service, () => foundProjects = service.EndSearchAuthorizedProjects(out fault, async));
                    this.IsLoading = false;

                    // Faults are evaluated against ExportProjectsCommand. okAction runs only after
                    // success, so no file is written when the search fails.
                    if (this.EvaluateFault(success, fault,
                        this.ExportProjectsCommand,
                        this.Authentication))
                    {
                        // The list is filtered in place before okAction sees it. The grid applies
                        // the same filter.
                        foundProjects.RemoveAll(p => p.ProjectName == "NN");
                        okAction.Invoke(foundProjects);
                    }
                });
            });
        }

        /// <summary>
        /// Uses the same unpaged stage and search filter as the other exports, but the server
        /// builds the user-assignment rows itself, and no project-name filter is applied here.
        /// </summary>
        private void ExportProjectUsers(Action<List<ProjectUserRelationDto>> okAction)
        {
            if (this.Authentication is null)
            {
                return;
            }

            this.IsLoading = true;
            this.ProjectService(service =>
            {
                var projectSearchDto = new ProjectSearchDto
                {
                    GenericSearch = GenericSearch,
                    UsePaging = false,
                    EnrichWithTasks = false,
                    ProjectLifeCycle = SelectedProjectLifeCycle.Value
                };
                
                service.BeginExportProjectUserRelations(Authentication, projectSearchDto, async =>
                {
                    List<ProjectUserRelationDto> projectUsers = null;
                    TpFault fault = null;
                    // The assignment rows and the fault are captured from
                    // EndExportProjectUserRelations.
                    var success = this.SecuredWebCall(service, () => projectUsers = service.EndExportProjectUserRelations(out fault, async));
                    this.IsLoading = false;

                    if (this.EvaluateFault(success, fault,
                        this.ExportProjectsTasksCommand,
                        this.Authentication))
                    {
                        // The rows go to okAction as returned, without filtering or reordering.
                        okAction.Invoke(projectUsers);
                    }
                });
            });
        }

        /// <summary>
        /// Requests projects together with their tasks and flattens them into one ProjectTaskDto
        /// per non-deleted task. Each row carries the project name instead of the project object.
        /// </summary>
        private void ExportProjectTasks(Action<List<ProjectTaskDto>> okAction)
        {
            if (this.Authentication is null)
            {
                return;
            }

            this.IsLoading = true;
            this.ProjectService(service =>
            {
                var projectSearchDto = new ProjectSearchDto
                {
                    GenericSearch = GenericSearch,
                    UsePaging = false,
                    EnrichWithTasks = true,
                    ProjectLifeCycle = SelectedProjectLifeCycle.Value
                };
                
                service.BeginSearchAuthorizedProjects(Authentication, projectSearchDto, async =>
                {
                    List<ProjectDto> foundProjects = null;
                    TpFault fault = null;
                    var success = this.SecuredWebCall(service, () => foundProjects = service.EndSearchAuthorizedProjects(out fault, async));
                    this.IsLoading = false;

                    // On success the project list is filtered and flattened, and okAction receives
                    // the flattened rows.
                    if (this.EvaluateFault(success, fault,
                        this.ExportProjectsTasksCommand,
                        this.Authentication))
                    {
                        foundProjects.RemoveAll(p => p.ProjectName == "NN");
                        // Each remaining task becomes one row named by its project. For example,
                        // project A with tasks t1 and t2, where t2 is deleted, yields a single row
                        // (A, t1).
                        var result = foundProjects
                                     .SelectMany(p => p.TaskList
                                                       .Where(t => t.IsDeleted is false)
                                                       .Select(t => new Tuple<string, TaskDto>(p.ProjectName, t)))
                                     .Select(t => new ProjectTaskDto
                                     {
                                         Project = t.Item1,
                                         CostFactor = t.Item2.CostFactor,
                                         Id = t.Item2.Id,
                                         IsDeleted = t.Item2.IsDeleted,
                                         TaskNameId = t.Item2.TaskNameId,
                                         TaskDescription = t.Item2.TaskDescription,
                                         Usage = t.Item2.Usage
                                     })
                                     .ToList();
                        // IsDeleted is copied into each row, but every row here has it false,
                        // because deleted tasks were dropped above.
                        okAction.Invoke(result);
                    }
                });
            });
        }
        /// <summary>
        /// Every permission check is false while no one is signed in, which keeps all gated
        /// commands disabled before InitializePage runs.
        /// </summary>
        public bool CanManageProjects => Authentication?.Permissions.Contains("projects@manage") ?? false;

        /// <summary>
        /// Gates only the View command.
        /// </summary>
        public bool CanAccessProject => Authentication?.Permissions.Contains("projects@access") ?? false;

        /// <summary>
        /// Gates all three export commands.
        /// </summary>
        public bool CanExportProjects => Authentication?.Permissions.Contains("projects@export") ?? false;

        /// <summary>
        /// Gates all three import commands.
        /// </summary>
        public bool CanImportProjects => Authentication?.Permissions.Contains("projects@import") ?? false;
    }
}
