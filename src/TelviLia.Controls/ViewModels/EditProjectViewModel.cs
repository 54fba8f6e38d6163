/*
 * Loads one project by id from the project service, lets the bound view edit it and saves it back.
 * InitializePage starts the load, and validation requires a project name. OK sends the project,
 * replaces Project with the object the save returns, and closes the dialog through the base
 * handler only when no fault was reported.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.NavigationEvents;
using TellaLin.Wpf.Common.UI.Resources;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    /// <summary>Loads a project, lets its data be changed and saves it.</summary>
    public class EditProjectViewModel : TpViewModelBase
    {
        public ProjectDto Project { get => GetPropertyValue(() => Project); set => SetPropertyValue(() => Project, value); }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            if (extraData is NavigateToEditProject message)
            {
                Authentication = message.Authentication;
                IsLoading = true;
                IoC.Kernel.Get<ProjectServiceDelegate>()(s => s.BeginLoadProject(Authentication, message.ProjectId, async =>
                {
                    TpFault fault = null;
                    ProjectDto project = null;
                    var success = SecuredWebCall(s, () => project = s.EndLoadProject(out fault, async));
                    IsLoading = false;
                    if (EvaluateFault(success, fault, null, Authentication))
                    {
                        // Project stays null until this point, and validation treats that as a
                        // missing name.
                        Project = project;
                    }
                }, null));
            }
        }

        public override Dictionary<string, string> ValidateViewModel()
        {
            var errors = base.ValidateViewModel();
            // A null Project, an empty name and a whitespace-only name all fail.
            if (string.IsNullOrWhiteSpace(Project?.ProjectName))
            {
                // The key follows the binding path Project.ProjectName, so the message appears at
                // that field; its label text comes from the ProjectId resource.
                errors.Add("Project.ProjectName", string.Format(CoreStrings.MandatoryField, Resources.ProjectTasksView.ProjectId));
            }

            return errors;
        }

        public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            IsLoading = true;
            IoC.Kernel.Get<ProjectServiceDelegate>()(s => s.BeginSaveProject(Authentication, Project, async =>
            {
                TpFault fault = null;
                // The object the save returns replaces Project inside the secured call, so the
                // view then shows the saved state.
                var success = SecuredWebCall(s, () => Project = s.EndSaveProject(out fault, async));
                IsLoading = false;
                if (EvaluateFault(success, fault, null, Authentication))
                {
                    Dispatch(() => base.ExecuteOkDialogCommand(sender, eventArgs));
                }
            }, null));
        }
    }
}
