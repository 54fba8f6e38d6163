/*
 * Fills the page from a navigation message for either a running or a saved time entry, checks the
 * edited fields, and on OK sends them to one of two services. A running entry is passed to the
 * logging service's start call with its project, task, description and start time. A saved entry
 * is rebuilt as a full save DTO for the time entry service. Both asynchronous callbacks end in
 * Saved. IsLoading is set before either call and cleared in Saved, so the OK command stays
 * disabled while a request is pending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.TimeEntryLoggingService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.MVVM.EventAggregation;
using TellaLin.MVVM.Events;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Events;
using TellaLin.Wpf.Common.UI.NavigationEvents;
using CoreStrings = TellaLin.Wpf.Common.UI.Resources.CoreStrings;

namespace TellaLin.Wpf.Common.UI.ViewModels
{
    /// <summary>
    /// The page editing a saved time entry (<see cref="NavigateToEditTimeEntry"/>) or the running one
    /// (<see cref="NavigateToEditActiveTimeEntry"/>): project, task and description, for a saved
    /// entry also its times. Saving goes back to the previous page and reloads the entries.
    /// </summary>
    public class EditTimeEntryViewModel : ProjectTaskSelectionViewModel
    {
        private readonly bool descriptionRequired;
        private readonly Func<TimeEntryServiceDelegate> timeEntryService;

        /// <param name="descriptionRequired">true makes the description a mandatory field.</param>
        /// <param name="timeEntryService">null takes the service of the kernel.</param>
        public EditTimeEntryViewModel(IClientRegistry clientRegistry, ITechLogService techLogService, IEventAggregator eventAggregator,
            bool descriptionRequired, Func<TimeEntryServiceDelegate> timeEntryService)
            : base(clientRegistry, techLogService, eventAggregator, Mode.Task)
        {
            this.descriptionRequired = descriptionRequired;
            // The default is a lambda, so the kernel is asked for the delegate each time a save
            // runs, not once at construction.
            this.timeEntryService = timeEntryService ?? (() => IoC.Kernel.Get<TimeEntryServiceDelegate>());
        }

        public TimeEntryDto TimeEntry { get; private set; }

        public ActiveTimeEntryDto ActiveTimeEntry { get; private set; }

        /// <summary>
        /// Decides which service OK uses and whether LogoffTime is checked; after a recognised
        /// message exactly one of the two entries is set.
        /// </summary>
        public bool IsActiveTimeEntry => ActiveTimeEntry != null;

        public DateTime LogonTime
        {
            get => GetPropertyValue(() => LogonTime);
            set => SetPropertyValue(() => LogonTime, value);
        }

        public DateTime LogoffTime
        {
            get => GetPropertyValue(() => LogoffTime);
            set => SetPropertyValue(() => LogoffTime, value);
        }

        public string Description
        {
            get => GetPropertyValue(() => Description);
            set => SetPropertyValue(() => Description, value);
        }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            // Cleared before the message type is checked, so even a message this page ignores
            // removes an earlier error.
            Error = null;
            Guid projectId, taskId;
            if (extraData is NavigateToEditActiveTimeEntry active)
            {
                // The other entry is cleared so that IsActiveTimeEntry and the OK path match this
                // message and not one from an earlier visit.
                TimeEntry = null;
                ActiveTimeEntry = active.TimeEntry;
                Authentication = active.Authentication;
                Projects = active.Projects;
                CommonTasks = active.CommonTasks;
                projectId = ActiveTimeEntry.ProjectId;
                taskId = ActiveTimeEntry.TaskId;
                // LogoffTime is left as it was here; for a running entry it is neither validated
                // nor sent.
                LogonTime = ActiveTimeEntry.LogonTime;
                Description = ActiveTimeEntry.Description;
            }
            else if (extraData is NavigateToEditTimeEntry saved)
            {
                ActiveTimeEntry = null;
                TimeEntry = saved.TimeEntry;
                Authentication = saved.Authentication;
                Projects = saved.Projects;
                CommonTasks = saved.CommonTasks;
                projectId = TimeEntry.ProjectId;
                taskId = TimeEntry.TaskId;
                LogonTime = TimeEntry.LogonTime;
                LogoffTime = TimeEntry.LogoffTime;
                Description = TimeEntry.Description;
            }
            else
            {
                // Any other message leaves the earlier entry and all fields as they were, and
                // skips the project and task lookup below.
                return;
            }

            // A project id missing from the list leaves CurrentProject null, and validation then
            // reports it as mandatory.
            CurrentProject = Projects.FirstOrDefault(p => p.Id == projectId);
            // Runs after CurrentProject is set. When Tasks is null or has no match, CurrentTask
            // stays null.
            CurrentTask = Tasks?.FirstOrDefault(t => t.Id == taskId);
            // IsActiveTimeEntry is computed and has no setter to raise a change, so bindings are
            // notified here after the entries change.
            OnPropertyChanged(nameof(IsActiveTimeEntry));
        }

        public override Dictionary<string, string> ValidateViewModel()
        {
            var errors = base.ValidateViewModel();
            if (CurrentProject == null)
            {
                // Errors are keyed by property name, so an entry the base added under the same key
                // is replaced.
                errors[nameof(CurrentProject)] = string.Format(CoreStrings.MandatoryField, nameof(CurrentProject));
            }

            if (descriptionRequired && string.IsNullOrWhiteSpace(Description))
            {
                errors[nameof(Description)] = string.Format(CoreStrings.MandatoryField, nameof(Description));
            }

            // Only saved entries have an end time to check; equal times pass. For example, 09:00
            // to 08:30 is rejected.
            if (!IsActiveTimeEntry && LogoffTime < LogonTime)
            {
                errors[nameof(LogoffTime)] = string.Format(CoreStrings.MandatoryField, nameof(LogoffTime));
            }

            return errors;
        }

        public override void CanExecuteOkDialogCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // Requires a loaded entry and no pending request, so OK cannot be pressed twice while
            // one save is running.
            eventArgs.CanExecute = !IsLoading && (TimeEntry != null || ActiveTimeEntry != null) && IsValid;
        }

        public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            IsLoading = true;
            if (IsActiveTimeEntry)
            {
                // Logging again from the entry's own start time replaces the running entry.
                var projectId = CurrentProject.Id;
                // Read into locals so the request uses the selection made at the moment OK was
                // pressed; here no task is sent as null.
                Guid? taskId = CurrentTask?.Id;
                IoC.Kernel.Get<TimeEntryLoggingServiceDelegate>()(s => s.BeginStartWorkTimeLogging(Authentication, projectId, taskId, null, Description, LogonTime, null, async =>
                {
                    TpFault fault = null;
                    // The second out value of the end call is discarded; only the fault and the
                    // success flag reach Saved.
                    var success = SecuredWebCall(s, () => s.EndStartWorkTimeLogging(out fault, out _, async));
                    Saved(success, fault);
                }, null));
                return;
            }

            // Fields this page does not edit are copied unchanged from the loaded entry; only
            // times, project, task and description come from the page.
            var entry = new TimeEntrySaveDto
            {
                Id = TimeEntry.Id,
                IsNew = TimeEntry.Id == Guid.Empty,
                LogonName = TimeEntry.LogonName,
                LogonTime = LogonTime,
                LogoffTime = LogoffTime,
                ProjectId = CurrentProject.Id,
                TaskId = CurrentTask?.Id ?? Guid.Empty,
                CustomerId = TimeEntry.CustomerId,
                Description = Description,
                Usage = TimeEntry.Usage,
                BreakTime = TimeEntry.BreakTime,
                IsImportant = TimeEntry.IsImportant,
                IsOnSite = TimeEntry.IsOnSite,
                IsNotInvoiced = TimeEntry.IsNotInvoiced,
                HasBeenPaid = TimeEntry.HasBeenPaid
            };
            timeEntryService()(s => s.BeginValidateAndSaveTimeEntry(Authentication, entry, async =>
            {
                TpFault fault = null;
                var success = SecuredWebCall(s, () => s.EndValidateAndSaveTimeEntry(out fault, async));
                Saved(success, fault);
            }, null));
        }

        public override void ExecuteCancelDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // Cancel calls no service; the edited fields stay in the properties until the next
            // InitializePage overwrites them.
            EventAggregator.PublishMessage(new GoBackNavigationRequest());
        }

        private void Saved(bool success, TpFault fault)
        {
            // Reset before the fault is evaluated, so after a failed save the OK command becomes
            // available again.
            IsLoading = false;
            if (EvaluateFault(success, fault, null, Authentication))
            {
                // Back navigation is published before the reload event, and both go through
                // Dispatch.
                Dispatch(() =>
                {
                    EventAggregator.PublishMessage(new GoBackNavigationRequest());
                    EventAggregator.PublishMessage(new UpdateEntriesEvent());
                });
            }
        }
    }
}
