/*
 * Copies the signed-in user's logging settings from a navigation message into bindable properties.
 * OK writes them back into that same settings object and sends it to the logging service, with the
 * same IsLoading guard and success handling as the time entry editor. A separate command opens the
 * default-project selection page, seeded with the current mode and selection. Nothing is validated
 * before saving.
 */
using System;
using System.Linq;
using System.Windows.Input;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.TimeEntryLoggingService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Enums.Settings;
using TellaLin.MVVM.EventAggregation;
using TellaLin.MVVM.Events;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Events;
using TellaLin.Wpf.Common.UI.NavigationEvents;

namespace TellaLin.Wpf.Common.UI.ViewModels
{
    /// <summary>
    /// The page editing the logging settings of the signed-in user (<see cref="NavigateToLoggingConfiguration"/>):
    /// default project and task, instant logging, reminder and default break. Saving stores them
    /// through the logging service, goes back and reloads the entries.
    /// </summary>
    public class LoggingConfigurationViewModel : ProjectTaskSelectionViewModel
    {
        /// <summary>
        /// Passes null for the log service and the event aggregator, leaving both to the base
        /// class.
        /// </summary>
        public LoggingConfigurationViewModel(IClientRegistry clientRegistry)
            : this(clientRegistry, null, null)
        {
        }

        protected LoggingConfigurationViewModel(IClientRegistry clientRegistry, ITechLogService techLogService, IEventAggregator eventAggregator)
            : base(clientRegistry, techLogService, eventAggregator, Mode.Task)
        {
        }

        /// <summary>
        /// This is the object taken from the message, and OK writes into it directly. The sender's
        /// instance therefore shows the edits even when the save then fails. It must be a class,
        /// since its properties are assigned through this getter.
        /// </summary>
        public LoggingSettingsDto Settings { get; private set; }

        public DefaultProjectMode DefaultProjectMode
        {
            get => GetPropertyValue(() => DefaultProjectMode);
            set => SetPropertyValue(() => DefaultProjectMode, value);
        }

        public bool InstantLogging
        {
            get => GetPropertyValue(() => InstantLogging);
            set => SetPropertyValue(() => InstantLogging, value);
        }

        public bool PreventDefaultBreak
        {
            get => GetPropertyValue(() => PreventDefaultBreak);
            set => SetPropertyValue(() => PreventDefaultBreak, value);
        }

        /// <summary>
        /// Copied to and from the settings unchecked; any integer, including zero or a negative
        /// one, is saved.
        /// </summary>
        public int RemaindUserAfterMinutes
        {
            get => GetPropertyValue(() => RemaindUserAfterMinutes);
            set => SetPropertyValue(() => RemaindUserAfterMinutes, value);
        }

        public ICommand SelectDefaultProjectCommand
        {
            get => GetPropertyValue(() => SelectDefaultProjectCommand);
            set => SetPropertyValue(() => SelectDefaultProjectCommand, value);
        }

        public override void Initialize()
        {
            base.Initialize();
            // Each press publishes a new Guid together with the current mode, selection and lists.
            // The command is enabled only after a settings message has been loaded.
            SelectDefaultProjectCommand = RegisterCommand(
                (s, e) => EventAggregator.PublishMessage(new NavigateToSelectDefaultProject(DefaultProjectMode, CurrentProject?.Id, CurrentTask?.Id, Guid.NewGuid(), Projects, CommonTasks)),
                (s, e) => e.CanExecute = Settings != null);
        }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            // Unlike the time entry editor, an unrecognised message returns before Error is
            // cleared, so an earlier error stays shown.
            if (!(extraData is NavigateToLoggingConfiguration message))
            {
                return;
            }

            Error = null;
            Settings = message.Setttings;
            Authentication = message.Authentication;
            Projects = message.Projects;
            CommonTasks = message.CommonTasks;
            DefaultProjectMode = Settings.DefaultProjectMode;
            InstantLogging = Settings.InstantLogging;
            PreventDefaultBreak = Settings.PreventDefaultBreak;
            RemaindUserAfterMinutes = Settings.RemaindUserAfterMinutes;
            // A stored default project missing from the list leaves CurrentProject null, and
            // saving then clears the default.
            CurrentProject = Projects.FirstOrDefault(p => p.Id == Settings.DefaultProjectId);
            // Runs after CurrentProject is set; no match or a null Tasks leaves CurrentTask null.
            CurrentTask = Tasks?.FirstOrDefault(t => t.Id == Settings.DefaultTaskId);
        }

        public override void CanExecuteOkDialogCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // Only a loaded settings object and an idle page are required; there is no validity
            // check here.
            eventArgs.CanExecute = !IsLoading && Settings != null;
        }

        public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            Settings.DefaultProjectMode = DefaultProjectMode;
            // With nothing selected, both the id and the name are set to null, clearing the stored
            // default.
            Settings.DefaultProjectId = CurrentProject?.Id;
            Settings.DefaultProjectName = CurrentProject?.Name;
            Settings.DefaultTaskId = CurrentTask?.Id;
            // The task's display name is taken from its Description.
            Settings.DefaultTaskName = CurrentTask?.Description;
            Settings.InstantLogging = InstantLogging;
            Settings.PreventDefaultBreak = PreventDefaultBreak;
            Settings.RemaindUserAfterMinutes = RemaindUserAfterMinutes;
            // Set only after the fields are copied, just before the call; the callback clears it
            // on success and on failure.
            IsLoading = true;
            IoC.Kernel.Get<TimeEntryLoggingServiceDelegate>()(s => s.BeginSaveLoggingSettings(Authentication, Settings, async =>
            {
                TpFault fault = null;
                // Here the end call returns the fault directly instead of through an out
                // parameter.
                var success = SecuredWebCall(s, () => fault = s.EndSaveLoggingSettings(async));
                IsLoading = false;
                if (EvaluateFault(success, fault, null, Authentication))
                {
                    Dispatch(() =>
                    {
                        EventAggregator.PublishMessage(new GoBackNavigationRequest());
                        EventAggregator.PublishMessage(new UpdateEntriesEvent());
                    });
                }
            }, null));
        }

        public override void ExecuteCancelDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // The settings object is written only on OK, so cancelling leaves it unchanged.
            EventAggregator.PublishMessage(new GoBackNavigationRequest());
        }
    }
}
