/*
 * Edits a single time entry. InitializePage copies the entry, the projects and the common tasks
 * from the navigation message into the editable properties, and the ProjectTaskSelectionViewModel
 * base, in Task mode, handles choosing the project and task. Validation requires a project and a
 * logoff time no earlier than the logon time. OK builds a TimeEntrySaveDto from the edited fields
 * plus the untouched fields of the original entry, then sends it to ValidateAndSave. Only when
 * EvaluateFault accepts the result does it set IsUpdateOnCloseRequired and close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Enums.TimeEntries;
using TellaLin.Wpf.Common.UI.NavigationEvents;
using TellaLin.Wpf.Common.UI.Resources;
using TellaLin.Wpf.Common.UI.ViewModels;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    /// <summary>Edits one time entry of the desktop client: times, project, task and description.</summary>
    public class ClientEditTimeEntryViewModel : ProjectTaskSelectionViewModel
    {
        public ClientEditTimeEntryViewModel() : base(null, null, null, Mode.Task)
        {
        }

        /// <summary>
        /// Null until a NavigateToEditTimeEntry message arrives; IsDefective reports that case.
        /// </summary>
        public TimeEntryDto TimeEntry { get; private set; }

        /// <summary>True once an entry was saved, so the entry list must be reloaded.</summary>
        public bool IsUpdateOnCloseRequired { get; private set; }

        /// <summary>True when the dialog was opened without an entry.</summary>
        public bool IsDefective => TimeEntry == null;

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
            if (extraData is NavigateToEditTimeEntry message)
            {
                Authentication = message.Authentication;
                TimeEntry = message.TimeEntry;
                Projects = message.Projects;
                CommonTasks = message.CommonTasks;
                // The project is set first and Tasks is read afterwards with a null check, so a
                // missing task list or an unknown TaskId leaves CurrentTask null.
                CurrentProject = Projects.FirstOrDefault(p => p.Id == TimeEntry.ProjectId);
                CurrentTask = Tasks?.FirstOrDefault(t => t.Id == TimeEntry.TaskId);
                LogonTime = TimeEntry.LogonTime;
                LogoffTime = TimeEntry.LogoffTime;
                Description = TimeEntry.Description;
            }
        }

        public override Dictionary<string, string> ValidateViewModel()
        {
            var errors = base.ValidateViewModel();
            if (CurrentProject == null)
            {
                errors.Add(nameof(CurrentProject), string.Format(CoreStrings.MandatoryField, nameof(CurrentProject)));
            }

            // Equal times pass the check. A logon at 09:00 with a logoff at 08:30 fails, and the
            // error reuses the MandatoryField text with the property name.
            if (LogoffTime < LogonTime)
            {
                errors.Add(nameof(LogoffTime), string.Format(CoreStrings.MandatoryField, nameof(LogoffTime)));
            }

            return errors;
        }

        public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // Only the times, the project, the task and the description come from the edited
            // fields; every other value is copied from the original entry. IsNew is true exactly
            // when the entry has an empty Id. TaskId falls back to Guid.Empty when no task is
            // chosen.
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
            IsLoading = true;
            IoC.Kernel.Get<TimeEntryServiceDelegate>()(s => s.BeginValidateAndSaveTimeEntry(Authentication, entry, async =>
            {
                TpFault fault = null;
                var result = TimeEntrySaveResult.Saved;
                var success = SecuredWebCall(s, () => result = s.EndValidateAndSaveTimeEntry(out fault, async));
                IsLoading = false;
                if (EvaluateFault(success, fault, null, Authentication))
                {
                    // Set before the close is dispatched, so code that reads it after the dialog
                    // closes sees the save.
                    IsUpdateOnCloseRequired = true;
                    Dispatch(() => base.ExecuteOkDialogCommand(sender, eventArgs));
                }
            }, null));
        }
    }
}
