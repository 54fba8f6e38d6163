/*
 * Loads a project by id, lets the user edit its name and description, and saves it through the
 * project service. InitializePage keeps the navigation request, which later supplies the context
 * for ApplyProjectEvent, and shows an empty project first. When an id is given, the stored project
 * replaces the empty one once the asynchronous load returns. OK sends the edited DTO to the
 * service and, on success, publishes the saved project and navigates back on the UI thread.
 * IsLoading blocks the OK command while either call is running.
 */
using System.Collections.Generic;
using System.Windows.Input;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.MVVM.Events;
using TellaLin.Watcher.Core;
using TellaLin.Watcher.Events;
using TellaLin.Watcher.NavigationEvents;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Core;
using CoreStrings = TellaLin.Wpf.Common.UI.Resources.CoreStrings;

namespace TellaLin.Watcher.ViewModels
{
    /// <summary>
    /// Edits name and description of a project (<see cref="NavigateToEditProjectView"/>); saving sends
    /// the saved project back with an <see cref="ApplyProjectEvent"/> and goes back.
    /// </summary>
    public class EditProjectViewModel : TpViewModelBase
    {
        /// <summary>
        /// The DTO currently shown. OK writes the edited fields into it, so an existing project
        /// keeps the fields this page does not edit.
        /// </summary>
        private ProjectDto project;
        /// <summary>
        /// Null until a NavigateToEditProjectView arrives; the OK command stays disabled while it
        /// is null.
        /// </summary>
        private NavigateToEditProjectView request;

        public EditProjectViewModel(IClientRegistry clientRegistry) : base(clientRegistry, null, null)
        {
        }

        public string ProjectName
        {
            get => GetPropertyValue(() => ProjectName);
            set => SetPropertyValue(() => ProjectName, value);
        }

        public string Description
        {
            get => GetPropertyValue(() => Description);
            set => SetPropertyValue(() => Description, value);
        }

        /// <summary>Set by the view while the description box has the focus.</summary>
        public bool DescriptionOwnsFocus
        {
            get => GetPropertyValue(() => DescriptionOwnsFocus);
            set => SetPropertyValue(() => DescriptionOwnsFocus, value);
        }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            if (!(extraData is NavigateToEditProjectView message))
            {
                // Any other page data leaves the previous state untouched.
                return;
            }

            request = message;
            Authentication = NorneRexServiceLocator.Authentication;
            Error = null;
            // The fields are cleared first, so a slow or failed load never shows the previous
            // project.
            Show(new ProjectDto());
            if (message.ProjectId == null)
            {
                // No id means a new project, and the empty DTO is what OK will fill and save.
                return;
            }

            IsLoading = true;
            IoC.Kernel.Get<ProjectServiceDelegate>()(s => s.BeginLoadProject(Authentication, message.ProjectId.Value, async =>
            {
                TpFault fault = null;
                ProjectDto loaded = null;
                var success = SecuredWebCall(s, () => loaded = s.EndLoadProject(out fault, async));
                // Set on the service callback thread; only the Show call is dispatched to the UI
                // thread.
                IsLoading = false;
                // When EvaluateFault reports a failure, the empty project stays shown.
                if (EvaluateFault(success, fault, null, Authentication))
                {
                    Dispatch(() => Show(loaded));
                }
            }, null));
        }

        public override Dictionary<string, string> ValidateViewModel()
        {
            var errors = base.ValidateViewModel();
            if (string.IsNullOrWhiteSpace(ProjectName))
            {
                // A name made only of whitespace counts as empty; the message names the field by
                // its property name.
                errors[nameof(ProjectName)] = string.Format(CoreStrings.MandatoryField, nameof(ProjectName));
            }

            return errors;
        }

        public override void CanExecuteOkDialogCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // Example: while the load runs IsLoading is true, so OK stays disabled even when a
            // name is filled in.
            eventArgs.CanExecute = !IsLoading && request != null && IsValid;
        }

        public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            project.ProjectName = ProjectName;
            project.ProjectDescription = Description;
            // The context is read before the call because the callback runs later.
            var context = request.Context;
            IsLoading = true;
            IoC.Kernel.Get<ProjectServiceDelegate>()(s => s.BeginSaveProject(Authentication, project, async =>
            {
                TpFault fault = null;
                ProjectDto saved = null;
                var success = SecuredWebCall(s, () => saved = s.EndSaveProject(out fault, async));
                IsLoading = false;
                if (EvaluateFault(success, fault, null, Authentication))
                {
                    Dispatch(() =>
                    {
                        // The event carries the project as the service returned it, not the local
                        // DTO.
                        EventAggregator.PublishMessage(new ApplyProjectEvent(context, saved));
                        EventAggregator.PublishMessage(new GoBackNavigationRequest());
                    });
                }
            }, null));
        }

        public override void ExecuteCancelDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            EventAggregator.PublishMessage(new GoBackNavigationRequest());
        }

        private void Show(ProjectDto shown)
        {
            project = shown;
            ProjectName = shown.ProjectName;
            Description = shown.ProjectDescription;
        }
    }
}
