/*
 * Edits one common task. InitializePage takes a NavigateToEditTaskView, copies its task, or a new
 * default one, into the bound properties, and keeps the request for its Context. OK writes the
 * properties back into that same TaskDto, publishes it with the request's Context and navigates
 * back. Cancel only navigates back.
 */
using System.Collections.Generic;
using System.Windows.Input;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Enums.TimeEntries;
using TellaLin.MVVM.Events;
using TellaLin.Watcher.Events;
using TellaLin.Watcher.NavigationEvents;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Core;
using CoreStrings = TellaLin.Wpf.Common.UI.Resources.CoreStrings;

namespace TellaLin.Watcher.ViewModels
{
    /// <summary>
    /// Edits a common task (<see cref="NavigateToEditTaskView"/>); OK sends it back to the list with an
    /// <see cref="ApplyTaskEvent"/> and goes back, and the list saves the common tasks on its own OK.
    /// </summary>
    public class EditTaskViewModel : TpViewModelBase
    {
        /// <summary>
        /// The task given by the request, or the new one built for it; OK changes this object in
        /// place.
        /// </summary>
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
            // Any other extra data leaves request and task as they were, so OK stays disabled
            // until a real request arrives.
            if (!(extraData is NavigateToEditTaskView message))
            {
                return;
            }

            request = message;
            Error = null;
            // A new task starts as work time with a cost factor of 1.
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
                // Keyed by the property name so the error belongs to the TaskName field; the same
                // name fills the message.
                errors[nameof(TaskName)] = string.Format(CoreStrings.MandatoryField, nameof(TaskName));
            }

            return errors;
        }

        public override void CanExecuteOkDialogCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // The request check also keeps OK from running while task is still null.
            eventArgs.CanExecute = !IsLoading && request != null && IsValid;
        }

        public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            task.TaskDescription = TaskName;
            task.Usage = Usage;
            task.CostFactor = CostFactor;

            // Saving one task would replace all common tasks; the list saves them together on its OK.
            EventAggregator.PublishMessage(new ApplyTaskEvent(request.Context, task));
            EventAggregator.PublishMessage(new GoBackNavigationRequest());
        }

        public override void ExecuteCancelDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // Nothing is written back on cancel, because only OK copies the properties into the
            // task.
            EventAggregator.PublishMessage(new GoBackNavigationRequest());
        }
    }
}
