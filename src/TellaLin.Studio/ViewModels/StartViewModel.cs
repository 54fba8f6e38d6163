/*
 * Drives a start screen that collects recording settings before the studio is opened. Initialize
 * builds the window-mode choices, empty profile lists and three commands, then runs SetupCommand
 * at once. Setup loads the stored settings, searches authorized users asynchronously, splits them
 * into enabled and available profiles by logon name, and fills the title, subtitle, window mode
 * and closing password. Selecting a profile in either list moves it to the other list.
 * StartStudioCommand only becomes executable when setup sets IsInitialized; it then validates the
 * input, writes it into the shared studioSettings, saves them and publishes a navigation event.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Enums.Users;
using TellaLin.Metro.Wpf.Events;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.MVVM.EventAggregation;
using TellaLin.Studio.Core;
using TellaLin.Studio.Entities;
using TellaLin.Studio.Resources;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Entities;

namespace TellaLin.Studio.ViewModels
{
    /// <summary>
    /// the model for startViewModel
    /// </summary>
    public class StartViewModel : TpViewModelBase
    {
        #region Fields

        /// <summary>
        /// the current recording configuration
        /// </summary>
        IRegRentaVioSettings studioSettings;

        /// <summary>
        /// flag to indicate if first change
        /// </summary>
        bool firstEnabledChange;

        /// <summary>
        /// flag to indicate if first change
        /// </summary>
        bool firstAvailableChange;

        #endregion

        #region Constructor

        /// <summary>
        /// Generated constructor
        /// </summary>
        public StartViewModel(IClientRegistry clientRegistry)
            : base(clientRegistry, null, null)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Initialize()
        {
            // Setup later picks CurrentWindowMode from this list with Single, so each of the two
            // modes it can map to must appear here exactly once.
            WindowModeItems = new List<Resource<WindowMode>>
            {
                new Resource<WindowMode>(StartStrings.Sizeable, WindowMode.Sizeable),
                new Resource<WindowMode>(StartStrings.FullScreen, WindowMode.FullScreen)
            };

            // Empty collections give bindings and the move logic non-null lists until the
            // asynchronous setup callback replaces them.
            EnabledProfiles = new ObservableCollection<UserProfileItem>();
            AvailableUserProfiles = new ObservableCollection<UserProfileItem>();

            SetupCommand = RegisterCommand(ExecuteSetupCommand, CanExecuteSetupCommand, true);
            EnableAllUserProfilesCommand = RegisterCommand(ExecuteEnableAllUserProfilesCommand, CanExecuteEnableAllUserProfilesCommand, true);
            StartStudioCommand = RegisterCommand(ExecuteStartStudioCommand, CanExecuteStartStudioCommand, true);

            //refresh the startstudio command when initialized changes
            AddPropertyChangedNotification(() => IsInitialized, StartStudioCommand);

            // Setup only starts the service call here; its results arrive later in a callback, so
            // IsInitialized stays false and StartStudioCommand stays disabled until then.
            SetupCommand.Execute(null);
        }

        /// <inheritdoc />
        public override void InitializePage(object extraData)
        {
            // Both passwords are blanked and then restored, so each property passes through a
            // different value before getting its old value back when the page is shown again; if a
            // value is already empty, nothing changes for it.
            var pw = Password;
            var prw = PasswordRepetition;

            Password = PasswordRepetition = string.Empty;

            Password = pw;
            PasswordRepetition = prw;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Set to true only as the last step of a successful setup callback; the notification
        /// registered in Initialize re-evaluates StartStudioCommand when it changes.
        /// </summary>
        public bool IsInitialized
        {
            get { return GetPropertyValue(() => IsInitialized); }
            set { SetPropertyValue(() => IsInitialized, value); }
        }

        /// <summary>
        /// The recording title 
        /// </summary>
        public string RecordingTitle
        {
            get { return GetPropertyValue(() => RecordingTitle); }
            set { SetPropertyValue(() => RecordingTitle, value); }

        }

        /// <summary>
        /// the recording subtitle
        /// </summary>
        public string RecordingSubTitle
        {
            get { return GetPropertyValue(() => RecordingSubTitle); }
            set { SetPropertyValue(() => RecordingSubTitle, value); }
        }

        /// <summary>
        /// flag of password protected closing
        /// </summary>
        public bool PasswordProtected
        {
            get { return GetPropertyValue(() => PasswordProtected); }
            set { SetPropertyValue(() => PasswordProtected, value); }
        }

        /// <summary>
        /// the password
        /// </summary>
        public string Password
        {
            get { return GetPropertyValue(() => Password); }
            set { SetPropertyValue(() => Password, value); }
        }

        /// <summary>
        /// the password repeat
        /// </summary>
        public string PasswordRepetition
        {
            get { return GetPropertyValue(() => PasswordRepetition); }
            set { SetPropertyValue(() => PasswordRepetition, value); }
        }

        /// <summary>
        /// the items for the window modes
        /// </summary>
        public List<Resource<WindowMode>> WindowModeItems
        {
            get { return GetPropertyValue(() => WindowModeItems); }
            set { SetPropertyValue(() => WindowModeItems, value); }
        }

        /// <summary>
        /// the current window mode
        /// </summary>
        public Resource<WindowMode> CurrentWindowMode
        {
            get { return GetPropertyValue(() => CurrentWindowMode); }
            set { SetPropertyValue(() => CurrentWindowMode, value); }
        }

        /// <summary>
        /// the list of available user profiles
        /// </summary>
        public ObservableCollection<UserProfileItem> AvailableUserProfiles
        {
            get { return GetPropertyValue(() => AvailableUserProfiles); }
            set { SetPropertyValue(() => AvailableUserProfiles, value); }
        }

        /// <summary>
        /// the current available profile
        /// </summary>
        public UserProfileItem CurrentAvailableProfile
        {
            get { return GetPropertyValue(() => CurrentAvailableProfile); }
            set
            {
                // The value is stored first; when setup has just rebuilt the lists, the flag
                // swallows exactly one assignment, whatever its value, so that one is kept as a
                // selection instead of moving a profile.
                SetPropertyValue(() => CurrentAvailableProfile, value);

                // chek for first to avoid sending the command
                if (firstAvailableChange)
                {
                    firstAvailableChange = false;
                    return;
                }

                // A non-null selection moves the profile; clearing the selection re-enters this
                // setter with null, which only stores null because the flag is already false.
                if (value != null)
                {
                    //move to enabled
                    CurrentAvailableProfile = null;
                    EnabledProfiles.Add(value);
                    AvailableUserProfiles.Remove(value);

                    // The collection instances are unchanged, so notifications for both list
                    // properties are raised explicitly.
                    OnPropertyChanged(() => EnabledProfiles, true);
                    OnPropertyChanged(() => AvailableUserProfiles, true);
                }

            }
        }

        /// <summary>
        /// the list of enabled user profiles
        /// </summary>
        public ObservableCollection<UserProfileItem> EnabledProfiles
        {
            get { return GetPropertyValue(() => EnabledProfiles); }
            set { SetPropertyValue(() => EnabledProfiles, value); }

        }

        /// <summary>
        /// the current enabled profile to remove
        /// </summary>
        public UserProfileItem CurrentEnabledProfile
        {
            get { return GetPropertyValue(() => CurrentEnabledProfile); }
            set
            {
                // Mirrors CurrentAvailableProfile: one assignment right after setup is swallowed
                // by the flag, and later non-null selections move the profile back to the
                // available list.
                SetPropertyValue(() => CurrentEnabledProfile, value);

                // chek for first to avoid sending the command
                if (firstEnabledChange)
                {
                    firstEnabledChange = false;
                    return;
                }

                if (value != null)
                {
                    //move to available
                    CurrentEnabledProfile = null;
                    // Added before removal; clearing the selection first keeps the re-entrant null
                    // assignment from touching either list.
                    AvailableUserProfiles.Add(value);
                    EnabledProfiles.Remove(value);

                    OnPropertyChanged(() => EnabledProfiles, true);
                    OnPropertyChanged(() => AvailableUserProfiles, true);
                }

            }

        }

        /// <summary>
        /// the command to enable all userprofiles
        /// </summary>
        public ICommand EnableAllUserProfilesCommand
        {
            get { return GetPropertyValue(() => EnableAllUserProfilesCommand); }
            set { SetPropertyValue(() => EnableAllUserProfilesCommand, value); }
        }

        /// <summary>
        /// Ccanexecute handler for the EnableAllUserProfilesCommand
        /// </summary>
        public void CanExecuteEnableAllUserProfilesCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // Always executable; with no available profiles the handler moves nothing and only
            // raises notifications.
            eventArgs.CanExecute = true;
        }

        /// <summary>
        /// execute handler for the EnableAllUserProfilesCommand, moves all available userprofiles to the enabled ones
        /// </summary>
        public void ExecuteEnableAllUserProfilesCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            //move all to enabled
            foreach (var prof in AvailableUserProfiles)
                EnabledProfiles.Add(prof);

            // The list is cleared only after the loop, because removing items while enumerating
            // the collection would throw.
            AvailableUserProfiles.Clear();

            OnPropertyChanged(() => EnabledProfiles, true);
            OnPropertyChanged(() => AvailableUserProfiles, true);
        }

        /// <summary>
        /// the command to setup the recording
        /// </summary>
        public ICommand SetupCommand
        {
            get { return GetPropertyValue(() => SetupCommand); }
            set { SetPropertyValue(() => SetupCommand, value); }
        }

        /// <summary>
        /// CanExecute handler for the SetupCommand.
        /// </summary>
        public void CanExecuteSetupCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // Always executable; Initialize runs it directly without checking.
            eventArgs.CanExecute = true;
        }

        /// <summary>
        /// Execute handler for the SetupCommand, sets up the view
        /// </summary>
        public void ExecuteSetupCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // IsLoading is reset inside the callback on both the success and the fault path.
            IsLoading = true;

            //get the current configuration
            studioSettings = IoC.Kernel.Get<RentaVioConfiguration>().LoadRegRentaVioSettings();

            // The same authentication object is passed to the search and to EvaluateFault.
            var authentication = RentaVioServiceLocator.CreateNewAuthentication;

            // The search is started here and completed in the callback below, which does all of
            // the view updates.
            IoC.Kernel.Get<AuthenticationServiceDelegate>().Invoke(service =>
            {
                //Load all available user profiles
                service.BeginSearchAuthorizedUsers(authentication, new UserSearchDto
                {
                    IsUserDeleted = false,
                    UsePaging = false,
                    UserFiltering = UserFiltering.BelongingToAuthorizedObjects
                }, @async =>
                {
                    // Both are assigned inside the SecuredWebCall lambda; if the call does not get
                    // that far, profiles stays null.
                    TpFault fault = null;
                    List<UserProfileItem> profiles = null;

                    var @ok = SecuredWebCall(service, () =>
                    {
                        //project results
                        profiles = service
                            .EndSearchAuthorizedUsers(out fault, @async)
                            .Select(p => new UserProfileItem(p))
                            .ToList();
                    });

                    // Cleared before the fault check, so the loading state ends even when setup
                    // fails.
                    IsLoading = false;

                    // On failure the method stops here, so IsInitialized stays false and the start
                    // command stays disabled.
                    if (!EvaluateFault(@ok, fault, SetupCommand, authentication))
                        return;

                    //forec update of ui elements
                    firstEnabledChange = firstAvailableChange = true;

                    //create a list of enabled userprofiles
                    EnabledProfiles = profiles
                        .Join(studioSettings.EnabledUserProfiles, prof => prof.LogonName, enabled => enabled, (prof, enabled) => prof)
                        .ToObservableCollection();

                    // EnabledProfiles comes from a join on LogonName against the stored names, so
                    // stored names with no matching user are dropped; for users A, B and C with
                    // stored [B], enabled is [B] and available is [A, C]. Except runs on the same
                    // instances the join returned and also drops duplicates.
                    AvailableUserProfiles = profiles
                        .Except(EnabledProfiles)
                        .ToObservableCollection();

                    //set up the window mode
                    CurrentWindowMode = WindowModeItems.Single(wmi => wmi.Value == (studioSettings.RentaVioWindowFullScreen ? WindowMode.FullScreen : WindowMode.Sizeable));
                    // Protection is shown as on whenever a closing password is stored.
                    PasswordProtected = !string.IsNullOrEmpty(studioSettings.PasswordForClosing);
                    // An empty stored title or subtitle falls back to the resource default.
                    RecordingTitle = string.IsNullOrEmpty(studioSettings.TitleText) ? StartStrings.Title : studioSettings.TitleText;
                    RecordingSubTitle = string.IsNullOrEmpty(studioSettings.SubTitleText) ? StartStrings.SubTitle : studioSettings.SubTitleText;

                    // Both fields get the same stored password, so an unchanged password passes
                    // the equality check in ValidateInput.
                    Password = studioSettings.PasswordForClosing;
                    PasswordRepetition = studioSettings.PasswordForClosing;

                    // Last step of setup; it enables StartStudioCommand.
                    IsInitialized = true;
                }, null);
            });
        }

        /// <summary>
        /// the command to start the recording
        /// </summary>
        public ICommand StartStudioCommand
        {
            get { return GetPropertyValue(() => StartStudioCommand); }
            set { SetPropertyValue(() => StartStudioCommand, value); }
        }

        /// <summary>
        /// CanExecute handler for the StartViewModelStartCommand.
        /// </summary>
        public void CanExecuteStartStudioCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // Stays false until the setup callback has finished successfully.
            eventArgs.CanExecute = IsInitialized;
        }

        /// <summary>
        /// Execute handler for the StartViewModelStartCommand, starts the StudioView
        /// </summary>
        public void ExecuteStartStudioCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // ValidateInput writes into studioSettings as it goes, so a failed check can leave
            // some fields changed in memory, but nothing is saved.
            if (!ValidateInput())
                return;

            //save the configuration
            IoC.Kernel.Get<RentaVioConfiguration>().SaveRegRentaVioSettings(studioSettings);

            // The live EnabledProfiles collection and the settings object are passed on to the
            // navigation event.
            EventAggregator.PublishMessage(new NavigationEvents.NavigateToTellaLinStudioView(EnabledProfiles, studioSettings));
        }

        private bool ValidateInput()
        {
            // Published before any property is read, so values pushed in by subscribers are in
            // place before the checks.
            EventAggregator.PublishMessage(new ForceBindingUpdateEvent());

            // Protection turned on with an empty password stores an empty password, the same as
            // protection turned off.
            if (PasswordProtected && !string.IsNullOrEmpty(Password))
            {
                // Only reached with a non-empty password; for example "abc" against "abd" sets the
                // mismatch error and stops before anything else is written.
                if (Password != PasswordRepetition)
                {
                    Error = StartStrings.PasswordMismatch;
                    return false;
                }

                studioSettings.PasswordForClosing = Password;
            }
            else
            {
                studioSettings.PasswordForClosing = string.Empty;
            }

            // Only the two modes built in Initialize are mapped; any other value throws.
            switch (CurrentWindowMode.Value)
            {
                case WindowMode.Sizeable:
                    studioSettings.RentaVioWindowFullScreen = false;
                    break;
                case WindowMode.FullScreen:
                    studioSettings.RentaVioWindowFullScreen = true;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Title and subtitle are written as they are, so an empty value is stored and shows
            // the default on the next setup.
            studioSettings.TitleText = RecordingTitle;
            studioSettings.SubTitleText = RecordingSubTitle;

            // Checked after the password, window mode and texts have already been written into
            // studioSettings.
            if (EnabledProfiles.Count == 0)
            {
                Error = StartStrings.NoUserProfileEnabled;
                return false;
            }

            // Stored as logon names, the same key the setup join matches on.
            studioSettings.EnabledUserProfiles = EnabledProfiles.Select(ep => ep.LogonName).ToList();
            Error = string.Empty;
            return true;
        }

        #endregion
    }
}
