using System.Collections.Generic;
using System.Windows.Input;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Enums.TimeEntries;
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
    /// Edits a common task (<see cref="NavigateToEditTaskView"/>); saving stores it with the common
    /// tasks, sends it back with an <see cref="ApplyTaskEvent"/> and goes back.
    /// </summary>
    public class EditTaskViewModel : TpViewModelBase
    {
        private TaskDto task;
        private NavigateToEditTaskView request;

        public EditTaskViewModel(IClientRegistry clientRegistry) : base(clientRegistry, null, null)
        {
        }

        public string TaskName
        {
            get => GetPropertyValue(() => TaskName);
            set => SetPropertyValue(() => TaskName, value);
        }

        public TimeEntryType Usage
        {
            get => GetPropertyValue(() => Usage);
            set => SetPropertyValue(() => Usage, value);
        }

        public double CostFactor
        {
            get => GetPropertyValue(() => CostFactor);
            set => SetPropertyValue(() => CostFactor, value);
        }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            if (!(extraData is NavigateToEditTaskView message))
            {
                return;
            }

            request = message;
            Authentication = NorneRexServiceLocator.Authentication;
            Error = null;
            task = message.Task ?? new TaskDto { Usage = TimeEntryType.WorkTime, CostFactor = 1 };
            TaskName = task.TaskDescription;
            Usage = task.Usage;
            CostFactor = task.CostFactor;
        }

        public override Dictionary<string, string> ValidateViewModel()
        {
            var errors = base.ValidateViewModel();
            if (string.IsNullOrWhiteSpace(TaskName))
            {
                errors[nameof(TaskName)] = string.Format(CoreStrings.MandatoryField, nameof(TaskName));
            }

            return errors;
        }

        public override void CanExecuteOkDialogCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            eventArgs.CanExecute = !IsLoading && request != null && IsValid;
        }

        public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            task.TaskDescription = TaskName;
            task.Usage = Usage;
            task.CostFactor = CostFactor;
            var context = request.Context;
            IsLoading = true;
            IoC.Kernel.Get<CommonTaskServiceDelegate>()(s => s.BeginSaveCommonTasks(Authentication, new[] { task }, async =>
            {
                TpFault fault = null;
                var success = SecuredWebCall(s, () => fault = s.EndSaveCommonTasks(async));
                IsLoading = false;
                if (EvaluateFault(success, fault, null, Authentication))
                {
                    Dispatch(() =>
                    {
                        EventAggregator.PublishMessage(new ApplyTaskEvent(context, task));
                        EventAggregator.PublishMessage(new GoBackNavigationRequest());
                    });
                }
            }, null));
        }

        public override void ExecuteCancelDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            EventAggregator.PublishMessage(new GoBackNavigationRequest());
        }
    }
}
