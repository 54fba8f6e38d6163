/*
 * Edits one TaskDto that arrives through a NavigateToEditTask navigation event. Initialize must
 * run first, because it builds the fixed lists of time entry types and work time restrictions and
 * registers which derived properties are raised again when their sources change. InitializePage
 * then copies the task's fields into bindable properties and maps the stored enum values onto
 * entries in those lists. The dialog edits only these copies. ExecuteOkDialogCommand writes them
 * back into the same TaskDto and clears the restriction and daily maximum where the booking type
 * rules them out, while ValidateViewModel reports missing mandatory fields.
 */
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using Ninject;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TellaLin.Core.Services.CustomFieldService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Enums.Projects;
using TellaLin.Enums.TimeEntries;
using TellaLin.MVVM.EventAggregation;
using TellaLin.TelviLia.Controls.NavigationEvents;
using TellaLin.TelviLia.Controls.Resources;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Entities;
using TellaLin.Wpf.Common.UI.Events;
using TellaLin.Wpf.Common.UI.Resources;

namespace TellaLin.TelviLia.Controls.ViewModels
{
	public class EditTaskViewModel : TpViewModelBase
	{
        /// <summary>
        /// Invoked on every read of CustomFieldService, so the service is obtained afresh each time
        /// instead of being cached.
        /// </summary>
        private readonly Func<CustomFieldServiceDelegate> customFieldService;

        public EditTaskViewModel() : this(null)
		{
		}

		public EditTaskViewModel(Func<CustomFieldServiceDelegate> customFieldServiceFunc)
        {
            // When no factory is passed, each call resolves the service from the IoC kernel.
            this.customFieldService = customFieldServiceFunc ?? (() =>
            {
                return IoC.Kernel.Get<CustomFieldServiceDelegate>();
            });
        }

        public CustomFieldServiceDelegate CustomFieldService
        {
            get
            {
                return customFieldService.Invoke();
            }
        }

        public override void Initialize()
		{
			base.Initialize();
			// InitializePage searches these lists and falls back to their first entries, work time
			// and no restriction, so it relies on Initialize having filled them.
			TimeEntryTypes = new ObservableCollection<Resource<TimeEntryType>>
			{
                new Resource<TimeEntryType>(ProjectTasksView.WorkTime, TimeEntryType.IsWorkTime),
				new Resource<TimeEntryType>(ProjectTasksView.OnCallService, TimeEntryType.OnCallService),
				new Resource<TimeEntryType>(ProjectTasksView.DrivingTime, TimeEntryType.IsDrivingTime),
				new Resource<TimeEntryType>(ProjectTasksView.OvertimeCompensation, TimeEntryType.IsOvertimeCompensation),
				new Resource<TimeEntryType>(ProjectTasksView.Leave, TimeEntryType.IsLeave),
				new Resource<TimeEntryType>(ProjectTasksView.Sickness, TimeEntryType.IsSick),
                new Resource<TimeEntryType>(ProjectTasksView.SicknessNotPaid, TimeEntryType.IsSickNotPaid),
				new Resource<TimeEntryType>(ProjectTasksView.SpecialLeave, TimeEntryType.IsSpecialLeave),
                new Resource<TimeEntryType>(ProjectTasksView.Absence, TimeEntryType.IsAbsence)
			};
			WorkTimeRestrictions = new ObservableCollection<Resource<TimeRestriction>>
			{
				new Resource<TimeRestriction>(ProjectTasksView.NoRestriction, TimeRestriction.None),
				new Resource<TimeRestriction>(ProjectTasksView.TargetTimeRestriction, TimeRestriction.Target),
				new Resource<TimeRestriction>(ProjectTasksView.SelfDefinedRestriction, TimeRestriction.SelfDefined)
			};

            // Each registration raises the listed dependent properties whenever the first property
            // changes, so the label and visibility getters are re-read without setters of their
            // own.
            this.AddPropertyChangedNotification(() => SelectedTimeEntryType, () => OtherTypeNoLabel);
            this.AddPropertyChangedNotification(() => IsTellaLinMultiUser, () => IsOtherTypeNoVisible, () => IsWorkTypeNoVisible);
            this.AddPropertyChangedNotification(() => SelectedTimeEntryType, () => IsOtherTypeNoVisible, () => IsWorkTypeNoVisible);
            this.AddPropertyChangedNotification(() => CustomFields, () => HasCustomFields);
        }

		public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
			// For any other argument the properties keep whatever values they already had.
			if (extraData is NavigateToEditTask)
			{
				var eventData = (NavigateToEditTask)extraData;

				this.Authentication = eventData.Authentication;
				this.Task = eventData.Task;
				this.IsNew = eventData.IsNew;
				this.TaskDescription = Task.TaskDescription;
				this.TaskNameId = Task.TaskNameId;
				this.TaskCode = Task.TaskCode;
				// A stored usage with no matching entry falls back to work time. Setting the type
				// can reset the restriction, so the restriction is assigned afterwards and the
				// task's stored value wins.
				this.SelectedTimeEntryType = TimeEntryTypes.FirstOrDefault(t => t.Value == Task.Usage) ?? TimeEntryTypes.First();
                this.CostFactor = Task.CostFactor;
                this.WorktimeFactor = Task.WorktimeFactor;
                this.WorkTypeNo = Task.WorkTypeNo;
                this.OtherTypeNo = Task.OtherTypeNo;
				this.SelectedWorktimeRestriction = WorkTimeRestrictions.FirstOrDefault(t => t.Value == Task.WorkTimeRestriction) ?? WorkTimeRestrictions.First();
				// A task without a daily maximum shows 0.
				this.MaxTaskWorkingTimePerDay = Task.MaxTaskWorkingTimePerDay ?? 0;
                this.CustomFields = eventData.CustomFields;
                this.CustomFieldContent = eventData.CustomFieldContent;
            }
		}

		public bool IsNew { get => GetPropertyValue(() => IsNew); set => SetPropertyValue(() => IsNew, value); }

        public ObservableCollection<CustomFieldContentDto> CustomFieldContent { get => GetPropertyValue(() => CustomFieldContent); set => SetPropertyValue(() => CustomFieldContent, value); }

        public ObservableCollection<CustomFieldDto> CustomFields { get => GetPropertyValue(() => CustomFields); set => SetPropertyValue(() => CustomFields, value); }

        public bool HasCustomFields
        {
            get
            {
                // A null collection and an empty one both give false.
                var customFields = CustomFields;
                if (customFields == null)
                {
                    return false;
                }

                return customFields.Any();
            }
        }

        public Guid TaskId { get => GetPropertyValue(() => TaskId); set => SetPropertyValue(() => TaskId, value); }

		public TaskDto Task
		{
			get => GetPropertyValue(() => Task);
			set
			{
				SetPropertyValue(() => Task, value);
				// Keeps TaskId in step with the task, and a null task gives Guid.Empty.
				TaskId = value?.Id ?? Guid.Empty;
			}
		}

        public string TaskDescription
		{
			get => GetPropertyValue(() => TaskDescription);
			set => SetPropertyValue(() => TaskDescription, value);
		}

		public string TaskNameId { get => GetPropertyValue(() => TaskNameId); set => SetPropertyValue(() => TaskNameId, value); }

        public string TaskCode
        {
            get => GetPropertyValue(() => TaskCode);
            set => SetPropertyValue(() => TaskCode, value);
        }

        public ObservableCollection<Resource<TimeEntryType>> TimeEntryTypes
		{
			get => GetPropertyValue(() => TimeEntryTypes);
			set => SetPropertyValue(() => TimeEntryTypes, value);
		}
		
		public Resource<TimeEntryType> SelectedTimeEntryType 
		{ 
			get => GetPropertyValue(() => SelectedTimeEntryType);
			// When the value changes to a non-null type other than work time, the restriction
			// drops back to the first entry, no restriction.
			set
			{
                // Falls der Wert ein anderer als vorher ist 
				if (SetPropertyValue(() => SelectedTimeEntryType, value) && value != null)
				{
                    // So soll der Wert jedes Mal abgefragt werden, wenn die Buchungsart geändert wird
					if (value.Value != TimeEntryType.IsWorkTime)
					{
						SelectedWorktimeRestriction = WorkTimeRestrictions.First();
					}
				}
			}
		}

		public ObservableCollection<Resource<TimeRestriction>> WorkTimeRestrictions
		{
			get => GetPropertyValue(() => WorkTimeRestrictions);
			set => SetPropertyValue(() => WorkTimeRestrictions, value);
		}

		public Resource<TimeRestriction> SelectedWorktimeRestriction
		{
			get => GetPropertyValue(() => SelectedWorktimeRestriction);
			set => SetPropertyValue(() => SelectedWorktimeRestriction, value);
		}

		public double MaxTaskWorkingTimePerDay
		{
			get => GetPropertyValue(() => MaxTaskWorkingTimePerDay);
			set => SetPropertyValue(() => MaxTaskWorkingTimePerDay, value);
		}

        public double CostFactor { get => GetPropertyValue(() => CostFactor); set => SetPropertyValue(() => CostFactor, value); }

        public double WorktimeFactor { get => GetPropertyValue(() => WorktimeFactor); set => SetPropertyValue(() => WorktimeFactor, value); }

        public string WorkTypeNo { get => GetPropertyValue(() => WorkTypeNo); set => SetPropertyValue(() => WorkTypeNo, value); }

        public bool IsWorkTypeNoVisible
        {
            get
            {
                // Shown only in multi-user mode, and only for work time, driving time and on-call
                // service.
                return IsTellaLinMultiUser
                    && SelectedTimeEntryType != null
                    && (SelectedTimeEntryType.Value == TimeEntryType.IsWorkTime
                        || SelectedTimeEntryType.Value == TimeEntryType.IsDrivingTime
                        || SelectedTimeEntryType.Value == TimeEntryType.OnCallService);
            }
        }

        public string OtherTypeNo { get => GetPropertyValue(() => OtherTypeNo); set => SetPropertyValue(() => OtherTypeNo, value); }

        public bool IsOtherTypeNoVisible
        {
            get
            {
                // On-call service shows both numbers, while special leave and unpaid sickness show
                // only this one.
                return IsTellaLinMultiUser
                    && SelectedTimeEntryType != null
                    && (SelectedTimeEntryType.Value == TimeEntryType.OnCallService
                        || SelectedTimeEntryType.Value == TimeEntryType.IsSpecialLeave
                        || SelectedTimeEntryType.Value == TimeEntryType.IsSickNotPaid);
            }
        }

        public string OtherTypeNoLabel
        {
            get
            {
                // Guards the format below, which reads the selected entry's display text.
                if (SelectedTimeEntryType == null)
                {
                    return string.Empty;
                }

                return string.Format(ProjectTasksView.OtherTypeNo, SelectedTimeEntryType.Text);
            }
        }

        public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // Flushes pending bindings into the properties before they are copied onto the task.
            EventAggregator.PublishMessage(new TpForceBindingUpdateEvent());
            // The TaskDto passed in is edited in place. Work and other type numbers are copied
            // even when their fields are hidden.
            Task.TaskNameId = TaskNameId;
			Task.TaskDescription = TaskDescription;
            Task.TaskCode = TaskCode;
			Task.CostFactor = CostFactor;
			Task.WorktimeFactor = WorktimeFactor;
			Task.Usage = SelectedTimeEntryType.Value;
            Task.WorkTypeNo = WorkTypeNo;
            Task.OtherTypeNo = OtherTypeNo;
            // For example, a task saved as leave gets restriction None, so the next line sets its
            // daily maximum to null. Only a work time task with a self-defined restriction keeps
            // MaxTaskWorkingTimePerDay.
            Task.WorkTimeRestriction = Task.Usage == TimeEntryType.IsWorkTime ? SelectedWorktimeRestriction.Value : TimeRestriction.None;
			Task.MaxTaskWorkingTimePerDay = Task.WorkTimeRestriction == TimeRestriction.SelfDefined ? MaxTaskWorkingTimePerDay : (double?)null;
            base.ExecuteOkDialogCommand(sender, eventArgs);
        }

        public override Dictionary<string, string> ValidateViewModel()
        {
           var dictionary = base.ValidateViewModel();

            // A description made only of whitespace also counts as missing.
            if(string.IsNullOrWhiteSpace(TaskDescription))
            {
                dictionary.Add(nameof(TaskDescription), string.Format(CoreStrings.MandatoryField, ProjectTasksView.TaskName));
            }

            // InitializePage always picks an entry, so this catches a selection cleared after
            // loading or a dialog shown without a task.
            if (SelectedTimeEntryType == null)
            {
                dictionary.Add(nameof(SelectedTimeEntryType), string.Format(CoreStrings.MandatoryField, ProjectTasksView.TaskBooking));
            }

            return dictionary;
        }
    }
}
