/*
 * Drives a time-logging studio page where a user profile is picked, its authentication is checked
 * against the authentication service, and the logging context is then loaded from the time entry
 * logging service and shown. CurrentProfile is the hub: setting it builds a new Authentication and
 * either validates it or clears all connection and editing state. A one-second timer counts
 * CloseCountdown down while Connected and clears the profile when it reaches zero. Each context
 * response restarts that countdown from StudioSettings. InitializePage must have received a
 * NavigateToTellaLinStudioView request before the countdown reset or the closing handler run,
 * because both read StudioSettings. Application closing is cancelled and redirected to a password
 * view when a closing password is configured.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Services.TimeEntryLoggingService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.AuthenticationService;
using TellaLin.Core.Wcf.Client.TimeEntryLoggingService;
using TellaLin.Metro.Wpf.Controller;
using TellaLin.Metro.Wpf.Events;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.MVVM.Commands;
using TellaLin.MVVM.Controller;
using TellaLin.MVVM.EventAggregation;
using TellaLin.MVVM.Events;
using TellaLin.Studio.Core;
using TellaLin.Studio.Entities;
using TellaLin.Studio.Events;
using TellaLin.Studio.NavigationEvents;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Entities;
using TellaLin.Wpf.Common.UI.Events;
using TellaLin.Wpf.Common.UI.Mappings;
using TellaLin.Wpf.Common.UI.NavigationEvents;
using TellaLin.Wpf.Extensions.ViewModels;

namespace TellaLin.Studio.ViewModels
{
    /// <summary>
    /// Handles ApplicationIsClosingEvent through the interface, while UpdateEntriesEvent is handled
    /// by overriding the base class handler further down.
    /// </summary>
    public class TellaLinStudioViewModel : MetroLoggingViewModel, IHandleMessage<ApplicationIsClosingEvent>
    {
        public TellaLinStudioViewModel(IClientRegistry clientRegistry)
            : base(clientRegistry, RentaVioKernel.WorkTimerConfig)
        {
            IoC.TechLogService.LogInformation(typeof(TellaLinStudioViewModel), "Create ViewModel: TellaLinStudioViewModel");

            // System.Timers.Timer raises Elapsed on a thread-pool thread and repeats by default,
            // so OnCloseCountdownTimer runs every 1000 ms for the life of this view model, whether
            // or not a profile is active.
            closeCountdownTimer = new System.Timers.Timer(TimeSpan.FromSeconds(1).TotalMilliseconds);
            closeCountdownTimer.Elapsed += OnCloseCountdownTimer;
            closeCountdownTimer.Start();
        }

        public override void Initialize()
        {
            base.Initialize();

            // AddPropertyChangedNotification links both commands to CurrentProfile, whose value is
            // the only thing their can-execute handlers read.
            ResetProfileCommand = RegisterCommand(ExecuteResetProfileCommand, CanExecuteResetProfileCommand);
            ChangePasswordCommand = RegisterCommand(ExecuteChangePasswordCommand, CanExecuteChangePasswordCommand);
            AddPropertyChangedNotification(() => CurrentProfile, ResetProfileCommand, ChangePasswordCommand);
        }

        public override void InitializePage(object extraData)
        {
            // Any other payload, including null, returns early and leaves profiles and settings as
            // they were.
            if (!(extraData is NavigateToTellaLinStudioView request))
            {
                return;
            }

            EnabledProfiles = request.EnabledProfiles.ToObservableCollection();
            StudioSettings = request.StudioSettings;
            RecordingTitle = StudioSettings.TitleText;
            RecordingSubTitle = StudioSettings.SubTitleText;

            // Publishes the freshly loaded profiles and settings so other listeners can refresh
            // their own copies.
            EventAggregator.PublishMessage(new UpdateUserProfiles(EnabledProfiles, StudioSettings));
        }

        #region properties

        /// <summary>
        /// Counts seconds left before the profile is cleared automatically; the timer lowers it
        /// only while Connected, and ResetCountDown refills it after each context response.
        /// </summary>
        public int CloseCountdown
        {
            get => GetPropertyValue(() => CloseCountdown);
            set => SetPropertyValue(() => CloseCountdown, value);
        }

        public string RecordingTitle { get => GetPropertyValue(() => RecordingTitle); set => SetPropertyValue(() => RecordingTitle, value); }

        public string RecordingSubTitle { get => GetPropertyValue(() => RecordingSubTitle); set => SetPropertyValue(() => RecordingSubTitle, value); }

        public IRegRentaVioSettings StudioSettings { get => GetPropertyValue(() => StudioSettings); set => SetPropertyValue(() => StudioSettings, value); }

        public ObservableCollection<UserProfileItem> EnabledProfiles { get => GetPropertyValue(() => EnabledProfiles); set => SetPropertyValue(() => EnabledProfiles, value); }

        #endregion

        /// <summary>
        /// Builds a fresh authentication from the service locator; for a user it sets TpUser to the
        /// logon name and clears the hashed password, so the validation call runs without one,
        /// while a null user yields the blank object as created.
        /// </summary>
        private TpAuthentication CreateAuthentication(UserProfileItem user)
        {
            var authentication = RentaVioServiceLocator.CreateNewAuthentication;
            if (user != null)
            {
                authentication.TpUser = user.LogonName;
                authentication.TpHashedPwd = null;
            }

            return authentication;
        }

        public UserProfileItem CurrentProfile
        {
            get => GetPropertyValue(() => CurrentProfile);
            set
            {
                // Work happens only when SetPropertyValue returns true, so assigning the profile
                // already held triggers neither validation nor clearing.
                if (SetPropertyValue(() => CurrentProfile, value))
                {
                    // A new Authentication object is made for every change; pending validation
                    // callbacks compare their own object to this one by reference and ignore their
                    // result once it has been replaced.
                    Authentication = CreateAuthentication(CurrentProfile);

                    if (CurrentProfile != null)
                    {
                        // In the case of logging one is unauthenticated before logging into the server.
                        EvaluatePasswordProtection(Authentication);
                    }
                    else
                    {
                        // Clearing the profile also sets Connected to false, which freezes the
                        // countdown timer, then empties the daily entries and asks the view to
                        // focus the barcode input for the next user.
                        Connected = false;
                        ActiveTimeEntry = null;
                        CurrentProject = null;
                        CurrentTask = null;
                        Error = string.Empty;
                        IsDeleteMode = false;
                        LastWorktime = null;

                        UpdateDailyEntries(new List<TellaLin.Core.Services.TimeEntryService.Dto.TimeEntryDto>());
                        EventAggregator.PublishMessage(new FocusUserBarcode());
                    }
                }
            }
        }

        private void EvaluatePasswordProtection(TpAuthentication authentication)
        {
            // IsLoading stays true until the service callback runs, whatever its outcome.
            IsLoading = true;
            IoC.Kernel.Get<AuthenticationServiceDelegate>().Invoke(
                service =>
                {
                    service.BeginValidateAuthentication(authentication, App.StudioApplicationKeys, async =>
                    {
                        TpFault fault = null;
                        ValidatedAuthenticationDto validated = null;
                        // SecuredWebCall wraps the End call; fault comes back through the out
                        // parameter and validated stays null if the call fails.
                        bool serviceRequestSuccess = SecuredWebCall(
                            service,
                            () => { validated = service.EndValidateAuthentication(out fault, async); });

                        IsLoading = false;

                        // This error we can fix. Therfore we suppress this to avoid error messages.
                        bool isAuthPromiseMissing = (fault as TpAuthenticationFault)?.Failure == AuthenticationFailure.AuthPromiseMissing;
                        if (isAuthPromiseMissing)
                        {
                            fault = null;
                        }

                        // The result counts only while the parameter is still the current
                        // authentication, i.e. the profile was not reset or changed meanwhile.
                        if (ReferenceEquals(authentication, Authentication) && EvaluateFault(
                            serviceRequestSuccess,
                            fault,
                            new DynamicCommand(sender => EvaluatePasswordProtection(authentication))))
                        {
                            // We cannot access this withou. An uthentication is needed.
                            if (isAuthPromiseMissing)
                            {
                                NavigateToEnterPassword(authentication);
                            }
                            else
                            {
                                // The permission list is copied into a new set; a missing response
                                // or null list gives an empty set, so Permissions is never left
                                // null here.
                                Authentication.Permissions = validated?.ValidatedPermissions != null
                                    ? new HashSet<string>(validated.ValidatedPermissions)
                                    : new HashSet<string>();
                                // These write to the Authentication property, which is the
                                // parameter here.
                                Authentication.CustomerToken = validated?.CustomerToken;
                                LastWorktime = null;
                                Connected = true;
                                // Requests a context reload; this class's
                                // Handle(UpdateEntriesEvent) answers that message by calling
                                // UpdateContext.
                                EventAggregator.PublishMessage(new UpdateEntriesEvent());
                            }
                        }
                    }, null);
                },
                ClientSetting.RecordingSettings);
        }

        private void NavigateToEnterPassword(TpAuthentication auth)
        {
            // The callback gets a nullable result: true adopts auth2 as Authentication, returns
            // from the password view and reloads entries; false only marks the page disconnected;
            // null, the back button, also disconnects and then navigates back.
            EventAggregator.PublishMessage(
                new EnterPasswordEvent(auth, false, (auth2, authenticated) =>
                    {
                        if (authenticated == true)
                        {
                            Authentication = auth2;
                            Error = null;
                            LastWorktime = null;
                            Connected = true;

                            EventAggregator.PublishMessage(new GoBackNavigationRequest());
                            EventAggregator.PublishMessage(new UpdateEntriesEvent());
                        }
                        else
                        {
                            Connected = false;
                        }

                        if (authenticated == null)
                        {
                            // back button.
                            EventAggregator.PublishMessage(new GoBackNavigationRequest());
                        }
                    }));
        }

        #region Reset profile

        private readonly System.Timers.Timer closeCountdownTimer;

        /// <summary>
        /// Ticks while disconnected return at once, so the countdown pauses; with CloseCountdown at
        /// 3 and a connection up, three ticks give 2, 1, 0 and the third clears CurrentProfile.
        /// </summary>
        private void OnCloseCountdownTimer(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (!Connected)
            {
                return;
            }

            CloseCountdown--;
            if (CloseCountdown != 0)
            {
                return;
            }

            CurrentProfile = null;
        }

        private void ResetCountDown()
        {
            // Called after every context response, successful or not, so any round trip to the
            // server restarts the full countdown from the configured value.
            CloseCountdown = StudioSettings.ClosingCountdown;
        }

        #endregion

        #region Methode overwrites

        #region Log page commands

        public override void ExecuteUpdateContextCommand(object sender, System.Windows.Input.ExecutedRoutedEventArgs eventArgs)
        {
            // Looks like this is needed, cause the menu items get stupid values at the 
            // Initializing of this viewmodel.
            DispatchDelayed(() => EventAggregator.PublishMessage(new HideMenuItemsRequest()));
            // Reloads the logging context right away, while hiding the menu items is deferred
            // through DispatchDelayed.
            UpdateContext();
        }

        #endregion

        #region Update context

        /// <summary>
        /// Loads the whole logging context for the current Authentication and applies it to
        /// customers, tasks, projects, the active entry, the daily entries and the time account,
        /// choosing proposed project and task only when no entry is active.
        /// </summary>
        protected override void UpdateContext()
        {
            IsLoading = true;
            IoC.Kernel.Get<TimeEntryLoggingServiceDelegate>()
                .Invoke(
                    service =>
                    {
                        service.BeginGetLoggingContext(
                            Authentication,
                            async =>
                            {
                                TpFault fault = null;
                                LoggingContextDto context = null;

                                var success = SecuredWebCall(
                                    service,
                                    () => { context = service.EndGetLoggingContext(out fault, async); });

                                IsLoading = false;
                                ResetCountDown();

                                // EvaluateFault gets UpdateContextCommand as the retry action
                                // together with the current Authentication; only a true result
                                // applies the context.
                                if (EvaluateFault(
                                    success,
                                    fault,
                                    UpdateContextCommand,
                                    Authentication))
                                {
                                    // response is expected to be complete with all information.
                                    Dispatch(() =>
                                    {
                                        try
                                        {
                                            // An empty or null time zone id leaves TimeZoneInfo
                                            // null; an id unknown to the system makes
                                            // FindSystemTimeZoneById throw, and the finally block
                                            // still sets Connected before the exception leaves.
                                            TimeZoneInfo = !string.IsNullOrEmpty(context.TimeZone)
                                                ? TimeZoneInfo.FindSystemTimeZoneById(context.TimeZone)
                                                : null;
                                            Customers = context.Customers.Select(c => c.ToCustomerItem()).ToObservableCollection();
                                            CommonTasks = context.CommonTasks.Select(task => task.ToTaskItem()).ToObservableCollection();
                                            SetOnlyProjects(context.ActiveProjects.Select(project => project.ToProjectItem()).ToObservableCollection());
                                            ActiveTimeEntry = context.ActiveTimeEntry;
                                            Settings = context.Settings;

                                            UpdateDailyEntries(context.TodayEntries);
                                            UpdateTimeAccount(context.TimeAccount);

                                            // Computed before CurrentProject may change below: a
                                            // current project with id 4 and a proposed id of 7
                                            // gives true, while both being null gives false.
                                            var suggestProject = CurrentProject?.Id !=
                                                                 context.ProposedProjectId;
                                            // A proposed project is used only when no time entry
                                            // is active; if its id is not in Projects,
                                            // FirstOrDefault sets CurrentProject to null.
                                            if (ActiveTimeEntry == null && context.ProposedProjectId != null)
                                            {
                                                CurrentProject = Projects.FirstOrDefault(
                                                    p => p.Id == context.ProposedProjectId);
                                            }
                                            else
                                            {
                                                // Do not update any things while editing.
                                                UpdateCurrentProject();
                                            }

                                            // Rebuilds the task list for the project chosen above,
                                            // with suggestProject telling UpdateTasks whether the
                                            // project differs from before.
                                            UpdateTasks(suggestProject);

                                            // Same rule as for projects: the proposed task is
                                            // picked from the rebuilt Tasks only when no entry is
                                            // active.
                                            if (ActiveTimeEntry == null && context.ProposedTaskId != null)
                                            {
                                                CurrentTask = Tasks.FirstOrDefault(
                                                    p => p.Id == context.ProposedTaskId);
                                            }
                                            else
                                            {
                                                // Do not update any things while editing.
                                                UpdateCurrentTask();
                                            }
                                        }
                                        finally
                                        {
                                            // Set in finally so a failure while mapping the
                                            // context still leaves the page connected and the
                                            // countdown running.
                                            Connected = true;
                                        }
                                    });
                                }
                                else
                                {
                                    // On a failed or faulted call the page is disconnected, which
                                    // also stops the countdown.
                                    Connected = false;
                                    // In the case of the first call a problem could appear. In that case may
                                    // be we can not initialize the comboboxes. 
                                    CommonTasks = CommonTasks ?? new ObservableCollection<TaskItem>();
                                }
                            }, null);
                    },
                    ClientSetting.RecordingSettings
                );
        }

        #endregion

        #endregion

        #region closing

        public void Handle(ApplicationIsClosingEvent message)
        {
            // A forced close skips the password check entirely and lets the application close.
            if (((INavigationController)Kernel.Instance.Controller).ForceClosing)
            {
                return;
            }

            // With no closing password configured, closing goes ahead unchanged.
            if (string.IsNullOrEmpty(StudioSettings.PasswordForClosing))
            {
                return;
            }

            // Cancelling the event keeps the application open; the closing view receives the
            // expected password to compare against.
            message.Cancel = true;
            EventAggregator.PublishMessage(new NavigateToStudioClosingView(StudioSettings.PasswordForClosing));
        }

        #endregion

        #region Reset profile

        public ICommand ResetProfileCommand { get => GetPropertyValue(() => ResetProfileCommand); set => SetPropertyValue(() => ResetProfileCommand, value); }

        /// <inheritdoc />
        public void CanExecuteResetProfileCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // Enabled only while a profile is selected; the same rule gates ChangePasswordCommand.
            eventArgs.CanExecute = CurrentProfile != null;
        }

        /// <inheritdoc />
        public void ExecuteResetProfileCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // Goes through the CurrentProfile setter, so it clears state exactly as the countdown
            // expiring does.
            CurrentProfile = null;
        }
        #endregion

        #region Reaction to update user event.

        /// <inheritdoc />
        public override void Handle(UpdateEntriesEvent message)
        {
            // Every UpdateEntriesEvent, including the ones this class publishes after
            // authentication, reloads the full context.
            UpdateContext();
        }

        #endregion

        #region Change Password

        public ICommand ChangePasswordCommand { get => GetPropertyValue(() => ChangePasswordCommand); set => SetPropertyValue(() => ChangePasswordCommand, value); }

        /// <inheritdoc />
        public void CanExecuteChangePasswordCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            eventArgs.CanExecute = CurrentProfile != null;
        }

        /// <inheritdoc />
        public void ExecuteChangePasswordCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // Hands the current Authentication to the change-password view; its callback then
            // opens password entry, using a fresh authentication for Identity when that is set, or
            // otherwise the existing Authentication object itself.
            EventAggregator.PublishMessage(
                new NavigateToChangePassword(Authentication, () =>
                {
                    if (!string.IsNullOrWhiteSpace(Authentication.Identity))
                    {
                        var newAuth = RentaVioServiceLocator.CreateNewAuthentication;
                        newAuth.TpUser = Authentication.Identity;
                        NavigateToEnterPassword(newAuth);
                    }
                    else
                    {
                        NavigateToEnterPassword(Authentication);
                    }
                }));
        }

        #endregion
    }
}
