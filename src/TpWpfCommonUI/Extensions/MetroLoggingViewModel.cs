using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Timers;
using System.Windows.Input;
using PrilaVia.Utils;
using TellaLin.Core.Services.SummaryService.Dto;
using TellaLin.Core.Services.TimeEntryLoggingService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.MVVM.EventAggregation;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Entities;
using TellaLin.Wpf.Common.UI.Events;
using TellaLin.Wpf.Common.UI.ViewModels;

namespace TellaLin.Wpf.Extensions.ViewModels
{
    /// <summary>
    /// The recording page of the Metro clients: the logging context of the signed-in user (running
    /// entry, today's entries, time account, projects and tasks), reloaded by
    /// <see cref="UpdateContext"/>. While connected, a timer refreshes <see cref="LastWorktime"/>.
    /// </summary>
    public abstract class MetroLoggingViewModel : ProjectTaskSelectionViewModel, IHandleMessage<UpdateEntriesEvent>
    {
        private readonly Timer worktimeTimer;

        /// <param name="worktimeTimerMs">Milliseconds between two refreshes of the running work time.</param>
        protected MetroLoggingViewModel(IClientRegistry clientRegistry, double worktimeTimerMs)
            : base(clientRegistry, null, null, Mode.Task)
        {
            worktimeTimer = new Timer(worktimeTimerMs);
            worktimeTimer.Elapsed += (sender, args) => UpdateWorktime();
            worktimeTimer.Start();
        }

        public bool Connected
        {
            get => GetPropertyValue(() => Connected);
            set => SetPropertyValue(() => Connected, value);
        }

        public ActiveTimeEntryDto ActiveTimeEntry
        {
            get => GetPropertyValue(() => ActiveTimeEntry);
            set => SetPropertyValue(() => ActiveTimeEntry, value);
        }

        public bool IsDeleteMode
        {
            get => GetPropertyValue(() => IsDeleteMode);
            set => SetPropertyValue(() => IsDeleteMode, value);
        }

        /// <summary>How long the running entry has lasted; null when none runs.</summary>
        public TimeSpan? LastWorktime
        {
            get => GetPropertyValue(() => LastWorktime);
            set => SetPropertyValue(() => LastWorktime, value);
        }

        /// <summary>The time zone of the user; null is the local one.</summary>
        public TimeZoneInfo TimeZoneInfo
        {
            get => GetPropertyValue(() => TimeZoneInfo);
            set => SetPropertyValue(() => TimeZoneInfo, value);
        }

        public ObservableCollection<CustomerItem> Customers
        {
            get => GetPropertyValue(() => Customers);
            set => SetPropertyValue(() => Customers, value);
        }

        public LoggingSettingsDto Settings
        {
            get => GetPropertyValue(() => Settings);
            set => SetPropertyValue(() => Settings, value);
        }

        /// <summary>Today's entries, the latest first.</summary>
        public ObservableCollection<TimeEntryDto> DailyEntries
        {
            get => GetPropertyValue(() => DailyEntries);
            set => SetPropertyValue(() => DailyEntries, value);
        }

        public TimeAccountDto TimeAccount
        {
            get => GetPropertyValue(() => TimeAccount);
            set => SetPropertyValue(() => TimeAccount, value);
        }

        public ICommand UpdateContextCommand
        {
            get => GetPropertyValue(() => UpdateContextCommand);
            set => SetPropertyValue(() => UpdateContextCommand, value);
        }

        public override void Initialize()
        {
            base.Initialize();
            UpdateContextCommand = RegisterCommand(ExecuteUpdateContextCommand, (sender, args) => args.CanExecute = !IsLoading);
        }

        public virtual void ExecuteUpdateContextCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            UpdateContext();
        }

        /// <summary>Loads the logging context of the signed-in user.</summary>
        protected abstract void UpdateContext();

        public virtual void Handle(UpdateEntriesEvent message)
        {
            UpdateContext();
        }

        public void UpdateDailyEntries(List<TimeEntryDto> entries)
        {
            DailyEntries = (entries ?? new List<TimeEntryDto>()).OrderByDescending(e => e.LogonTime).ToObservableCollection();
        }

        public void UpdateTimeAccount(TimeAccountDto timeAccount)
        {
            TimeAccount = timeAccount;
        }

        /// <summary>Selects the project of the running entry, else the entry with the id of the current project.</summary>
        public override void UpdateCurrentProject()
        {
            var id = ActiveTimeEntry?.ProjectId ?? CurrentProject?.Id;
            CurrentProject = Projects?.FirstOrDefault(p => p.Id == id);
        }

        /// <summary>Selects the task of the running entry, else the entry with the id of the current task.</summary>
        public override void UpdateCurrentTask()
        {
            var id = ActiveTimeEntry?.TaskId ?? CurrentTask?.Id;
            CurrentTask = Tasks?.FirstOrDefault(t => t.Id == id);
        }

        public override void Dispose(bool disposing)
        {
            if (disposing)
            {
                worktimeTimer.Dispose();
            }

            base.Dispose(disposing);
        }

        private void UpdateWorktime()
        {
            var entry = ActiveTimeEntry;
            if (Connected && entry != null)
            {
                LastWorktime = DateTime.Now - entry.LogonTime;
            }
        }
    }
}
