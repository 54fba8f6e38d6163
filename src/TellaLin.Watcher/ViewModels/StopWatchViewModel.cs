/*
 * Drives the watcher's main page: it loads the logging context, starts and stops time logging, and
 * opens the other pages through navigation messages. InitializePage starts the heartbeat and calls
 * UpdateContext, whose asynchronous answer fills projects, tasks, today's entries and the running
 * entry on the UI thread. Start and stop both go through Logging, which raises IsLoading and
 * resets entryStored, and both end in Logged, which releases the two and, on success, refreshes
 * the entries and asks the client to update its context. WaitUntilEntryHasBeenStored lets other
 * code wait up to ten seconds for a pending start or stop.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.TimeEntryLoggingService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Watcher.Core;
using TellaLin.Watcher.Events;
using TellaLin.Watcher.NavigationEvents;
using TellaLin.Watcher.Services;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Entities;
using TellaLin.Wpf.Common.UI.Mappings;
using TellaLin.Wpf.Common.UI.NavigationEvents;
using TellaLin.Wpf.Extensions.ViewModels;

namespace TellaLin.Watcher.ViewModels
{
    /// <summary>
    /// The stopwatch: starts logging the chosen project and task, stops the running entry and shows
    /// today's entries; its menu opens the other pages of the watcher.
    /// </summary>
    public class StopWatchViewModel : MetroLoggingViewModel
    {
        /// <summary>
        /// Signalled whenever no start or stop is pending; because it starts signalled, a wait with
        /// nothing pending returns at once.
        /// </summary>
        private readonly ManualResetEvent entryStored = new ManualResetEvent(true);

        public StopWatchViewModel(IClientRegistry clientRegistry)
            : base(clientRegistry, NorneRexKernel.WorkTimerConfig)
        {
        }

        public string Description
        {
            get => GetPropertyValue(() => Description);
            set => SetPropertyValue(() => Description, value);
        }

        public ICommand StartCommand { get => GetPropertyValue(() => StartCommand); set => SetPropertyValue(() => StartCommand, value); }
        public ICommand StopCommand { get => GetPropertyValue(() => StopCommand); set => SetPropertyValue(() => StopCommand, value); }
        public ICommand EditActiveTimeEntryCommand { get => GetPropertyValue(() => EditActiveTimeEntryCommand); set => SetPropertyValue(() => EditActiveTimeEntryCommand, value); }
        public ICommand EditTimeEntryCommand { get => GetPropertyValue(() => EditTimeEntryCommand); set => SetPropertyValue(() => EditTimeEntryCommand, value); }
        public ICommand EditProjectsCommand { get => GetPropertyValue(() => EditProjectsCommand); set => SetPropertyValue(() => EditProjectsCommand, value); }
        public ICommand ConfigurationCommand { get => GetPropertyValue(() => ConfigurationCommand); set => SetPropertyValue(() => ConfigurationCommand, value); }
        public ICommand DisplaySettingsCommand { get => GetPropertyValue(() => DisplaySettingsCommand); set => SetPropertyValue(() => DisplaySettingsCommand, value); }
        public ICommand StartTellaLinCommand { get => GetPropertyValue(() => StartTellaLinCommand); set => SetPropertyValue(() => StartTellaLinCommand, value); }
        public ICommand ChangePasswordCommand { get => GetPropertyValue(() => ChangePasswordCommand); set => SetPropertyValue(() => ChangePasswordCommand, value); }

        public override void Initialize()
        {
            base.Initialize();
            // Needs a project, while the task may be empty; IsLoading blocks a second start while
            // one is running.
            StartCommand = RegisterCommand((s, e) => StartLogging(), (s, e) => e.CanExecute = Connected && !IsLoading && CurrentProject != null);
            // Available only while an entry is running.
            StopCommand = RegisterCommand((s, e) => StopLogging(), (s, e) => e.CanExecute = Connected && !IsLoading && ActiveTimeEntry != null);
            EditActiveTimeEntryCommand = RegisterCommand(
                (s, e) => EventAggregator.PublishMessage(new NavigateToEditActiveTimeEntry(ActiveTimeEntry, Projects, CommonTasks, Authentication)),
                (s, e) => e.CanExecute = Connected && ActiveTimeEntry != null);
            // The command parameter must be a TimeEntryDto; any other parameter disables the
            // command.
            EditTimeEntryCommand = RegisterCommand(
                (s, e) => EventAggregator.PublishMessage(new NavigateToEditTimeEntry((TimeEntryDto)e.Parameter, Projects, CommonTasks, Authentication)),
                (s, e) => e.CanExecute = Connected && e.Parameter is TimeEntryDto);
            EditProjectsCommand = RegisterCommand((s, e) => EventAggregator.PublishMessage(new NavigateToEditProjects()), (s, e) => e.CanExecute = Connected);
            ConfigurationCommand = RegisterCommand(
                (s, e) => EventAggregator.PublishMessage(new NavigateToLoggingConfiguration(Settings, Authentication, Projects, CommonTasks)),
                (s, e) => e.CanExecute = Connected && Settings != null);
            // Display settings stay reachable while disconnected, and so does starting the client.
            DisplaySettingsCommand = RegisterCommand((s, e) => EventAggregator.PublishMessage(new NavigateToDisplaySettingsView()), (s, e) => e.CanExecute = true);
            StartTellaLinCommand = RegisterCommand((s, e) =>
            {
                var start = new StartTellaLinClientEvent();
                EventAggregator.PublishMessage(start);
                // Reads the Error that the handlers left on the event object once PublishMessage
                // has returned.
                Error = start.Error;
            }, (s, e) => e.CanExecute = true);
            // The callback passed along for after the password change does nothing.
            ChangePasswordCommand = RegisterCommand(
                (s, e) => EventAggregator.PublishMessage(new NavigateToChangePassword(Authentication, () => { })),
                (s, e) => e.CanExecute = Connected);
        }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            Authentication = NorneRexServiceLocator.Authentication;
            // HeartbeatService is bound as a singleton, so reopening the page starts the same
            // timer again.
            IoC.Kernel.Get<HeartbeatService>().Start();
            UpdateContext();
        }

        /// <summary>Blocks until a pending start or stop has been answered by the service.</summary>
        public void WaitUntilEntryHasBeenStored()
        {
            // Returns after ten seconds even when the answer is still missing; the result of
            // WaitOne is ignored.
            entryStored.WaitOne(TimeSpan.FromSeconds(10));
        }

        protected override void UpdateContext()
        {
            IsLoading = true;
            IoC.Kernel.Get<TimeEntryLoggingServiceDelegate>()(service => service.BeginGetLoggingContext(Authentication, async =>
            {
                TpFault fault = null;
                LoggingContextDto context = null;
                var success = SecuredWebCall(service, () => context = service.EndGetLoggingContext(out fault, async));
                IsLoading = false;
                if (!EvaluateFault(success, fault, UpdateContextCommand, Authentication))
                {
                    // This failure branch runs on the callback thread without Dispatch;
                    // CommonTasks is kept if already filled and otherwise set to an empty
                    // collection.
                    Connected = false;
                    CommonTasks = CommonTasks ?? new ObservableCollection<TaskItem>();
                    return;
                }

                Dispatch(() =>
                {
                    CommonTasks = context.CommonTasks.Select(task => task.ToTaskItem()).ToObservableCollection();
                    SetOnlyProjects(context.ActiveProjects.Select(project => project.ToProjectItem()).ToObservableCollection());
                    ActiveTimeEntry = context.ActiveTimeEntry;
                    Settings = context.Settings;
                    UpdateDailyEntries(context.TodayEntries);
                    UpdateTimeAccount(context.TimeAccount);
                    // A proposed project applies only when nothing is running; with a running
                    // entry, UpdateCurrentProject makes the choice instead.
                    if (ActiveTimeEntry == null && context.ProposedProjectId != null)
                    {
                        CurrentProject = Projects.FirstOrDefault(p => p.Id == context.ProposedProjectId);
                    }
                    else
                    {
                        UpdateCurrentProject();
                    }

                    // Runs only after the current project has been set.
                    UpdateCurrentTask();
                    Description = ActiveTimeEntry?.Description;
                    // Set last, so commands gated on Connected enable only once everything above
                    // has been filled.
                    Connected = true;
                });
            }, null));
        }

        private void StartLogging()
        {
            // Project and task ids are read now, before the asynchronous call, so selection
            // changes during the call do not alter what is started; CurrentProject is non-null
            // here because StartCommand requires it.
            var projectId = CurrentProject.Id;
            Guid? taskId = CurrentTask?.Id;
            Logging(service => service.BeginStartWorkTimeLogging(Authentication, projectId, taskId, null, Description, null, null, async =>
            {
                TpFault fault = null;
                ActiveTimeEntryDto entry = null;
                List<TimeEntryDto> today = null;
                var success = SecuredWebCall(service, () => entry = service.EndStartWorkTimeLogging(out fault, out today, async));
                Logged(success, fault, entry, today);
            }, null));
        }

        private void StopLogging()
        {
            Logging(service => service.BeginEndLogging(Authentication, null, null, async =>
            {
                TpFault fault = null;
                List<TimeEntryDto> today = null;
                // The second out value is discarded; only the refreshed list of today's entries is
                // used.
                var success = SecuredWebCall(service, () => service.EndEndLogging(out fault, out _, out today, async));
                Logged(success, fault, null, today);
            }, null));
        }

        private void Logging(Action<global::TellaLin.Core.Wcf.Client.TimeEntryLoggingService.ITimeEntryLoggingService> call)
        {
            IsLoading = true;
            // Reset before the call, so WaitUntilEntryHasBeenStored blocks from here until Logged
            // runs.
            entryStored.Reset();
            IoC.Kernel.Get<TimeEntryLoggingServiceDelegate>()(service =>
            {
                try
                {
                    call(service);
                }
                catch (Exception)
                {
                    // If the Begin call throws right away, no callback will follow, so IsLoading
                    // and entryStored are released here before the exception is passed on;
                    // otherwise the buttons would stay disabled and waiters would block for ten
                    // seconds.
                    IsLoading = false;
                    entryStored.Set();
                    throw;
                }
            });
        }

        private void Logged(bool success, TpFault fault, ActiveTimeEntryDto entry, List<TimeEntryDto> today)
        {
            IsLoading = false;
            // Released before the fault check, so a failed call also ends a pending wait.
            entryStored.Set();
            if (!EvaluateFault(success, fault, null, Authentication))
            {
                return;
            }

            Dispatch(() =>
            {
                // Null after a stop, which clears the running entry; after a start it is the new
                // entry.
                ActiveTimeEntry = entry;
                // LastWorktime is cleared on every start or stop.
                LastWorktime = null;
                UpdateDailyEntries(today);
                // Published last, after the page itself has been updated.
                EventAggregator.PublishMessage(new UpdateClientContextEvent());
            });
        }
    }
}
