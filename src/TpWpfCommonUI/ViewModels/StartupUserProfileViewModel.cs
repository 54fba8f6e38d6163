/*
 * Runs the startup sign-in screen. It first asks the authentication service whether
 * self-registration is allowed and which logon method the server uses. It then loads user profiles
 * and picks one of four modes (register, migrate, login, sign-up), and that mode decides which
 * commands are enabled. The notifications registered in Initialize link each input field to the
 * commands whose can-execute reads it, so those commands are re-queried as the user types.
 * Sign-up, migration and license registration each fill the shared Authentication object and
 * ClientRegistry, then start an asynchronous service call whose callback finishes through
 * AfterAction and DialogResult or falls back. Database changes, connection changes and license
 * messages either rerun the page setup or switch the screen to register mode.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using TellaLin.Enums.Configuration;
using TellaLin.Enums.Core;
using TellaLin.Enums.Users;
using TellaLin.Wpf.Common.UI.Controls;
using TellaLin.Wpf.Common.UI.Entities;
using TellaLin.Wpf.Common.UI.Events;
using TellaLin.Wpf.Common.UI.NavigationEvents;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Resources;
using PrilaVia.Utils;
using IxriTra;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ProfileService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.AuthenticationService;
using TellaLin.Core.Wcf.Client.LicensingService;
using TellaLin.Core.Wcf.Client.UserProfileService;
using TellaLin.MVVM.Commands;
using TellaLin.MVVM.EventAggregation;
using TellaLin.MVVM.Events;
using System.Text.RegularExpressions;
using System.Linq;
using TellaLin.Module.Infrastructure.Core;
using System.Drawing;
using PrilaVia.Utils.Bitmaps;
using System.IO;
using System.Runtime.InteropServices;
using Ninject;

namespace TellaLin.Wpf.Common.UI.ViewModels
{
    /// <summary>
    /// Abstract startup dialog model. Subclasses supply DisplayName and UnknownDatabaseConnection.
    /// It receives connection-change and three license-related messages through the event
    /// aggregator, and each of them resets the page or the mode.
    /// </summary>
    public abstract class StartupUserProfileViewModel : EnterPasswordViewModel,
        IHandleMessage<ConnectionChangedEvent>,
        IHandleMessage<NavigateToTrialLicenseExpired>,
        IHandleMessage<NavigateToLicenseExpired>,
        IHandleMessage<NavigateToNoLicenseLeft>
    {
        /// <summary>
        /// The lookaheads require at least one lowercase letter, one uppercase letter and one
        /// digit, and the whole length must be 6 to 20 characters. For example "abcDE1" matches,
        /// while "abcdef" fails for lack of an uppercase letter and a digit, and "aB1" fails for
        /// being too short.
        /// </summary>
        private const string PASSWORD_PATTERN = @"^(?=.*[a-z])(?=.*[A-Z])(?=.*\d).{6,20}$";


        /// <summary>
        /// Stores the application keys that every profile, license and authentication call below
        /// sends to the server. This overload leaves the service delegates to the base type's
        /// parameterless constructor.
        /// </summary>
        protected StartupUserProfileViewModel(List<string> applicationKeys)
        {
            ApplicationKeys = applicationKeys;
        }

        /// <summary>
        /// Same as the overload above, but the authentication and profile service factories, the
        /// client registry and the technical log are passed through to the base type.
        /// </summary>
        protected StartupUserProfileViewModel(
            List<string> applicationKeys,
            Func<AuthenticationServiceDelegate> authenticationServiceFunc,
            Func<UserProfileServiceDelegate> userProfileServiceFunc,
            IClientRegistry clientRegistry,
            ITechLogService techLogService) : base(
            authenticationServiceFunc,
            userProfileServiceFunc,
            clientRegistry,
            techLogService)
        {
            ApplicationKeys = applicationKeys;
        }

        /// <summary>
        /// Initializes the viewmodel.
        /// </summary>
        public override void Initialize()
        {
            // OkDialogCommand is not created here but is wired into the notifications below, so it
            // comes from the base type's setup, which runs first.
            base.Initialize();

            // Add all commands to the list of model commands
            ChangeToLoginCommand = RegisterCommand(
                (sender, args) => ExecuteChangeToLoginCommand(sender, args),
                (sender, args) => CanExecuteChangeToLoginCommand(sender, args), true);
            ChangeToSignUpCommand = RegisterCommand(
                (sender, args) => ExecuteChangeToSignUpCommand(sender, args),
                (sender, args) => CanExecuteChangeToSignUpCommand(sender, args), true);
            NewDatabaseCommand = RegisterCommand(
                (sender, args) => ExecuteNewDatabaseCommand(sender, args),
                (sender, args) => CanExecuteNewDatabaseCommand(sender, args), true);
            OpenDatabaseCommand = RegisterCommand(
                (sender, args) => ExecuteOpenDatabaseCommand(sender, args),
                (sender, args) => CanExecuteOpenDatabaseCommand(sender, args), true);
            SignUpCommand = RegisterCommand(
                (sender, args) => ExecuteSignUpCommand(sender, args),
                (sender, args) => CanExecuteSignUpCommand(sender, args), true);
            MigrateCommand = RegisterCommand(
                (sender, args) => ExecuteMigrateCommand(sender, args),
                (sender, args) => CanExecuteMigrateCommand(sender, args), true);
            OpenWebsiteCommand = RegisterCommand(
                (sender, args) => ExecuteOpenWebsiteCommand(sender, args),
                (sender, args) => CanExecuteOpenWebsiteCommand(sender, args), true);
            // All eight commands are registered the same way: an execute handler, a can-execute
            // handler and the same trailing flag.
            RegisterLicenseCommand = RegisterCommand(
                (sender, args) => ExecuteRegisterLicenseCommand(sender, args),
                (sender, args) => CanExecuteRegisterLicenseCommand(sender, args), true);

            // SetUp the CommandRecommendQuery for the specified properties
            AddPropertyChangedNotification(() => LicensedFor, RegisterLicenseCommand);
            // RegisterLicenseCommand can run only when both license fields are non-empty, so a
            // change to either field re-queries it.
            AddPropertyChangedNotification(() => LicenseKey, RegisterLicenseCommand);

            // OkDialogCommand's can-execute combines the base rules with a LoginMode check, so the
            // fields the base validation reads and the mode must trigger a re-query.
            AddPropertyChangedNotification(() => PasswordRepeat, OkDialogCommand);
            // MigrateCommand's can-execute needs a selected profile, so a change in the selection
            // re-queries it as well as the OK command.
            AddPropertyChangedNotification(() => SelectedUserProfile, OkDialogCommand, MigrateCommand);
            AddPropertyChangedNotification(() => LoginMode, OkDialogCommand);
            AddPropertyChangedNotification(() => Password, MigrateCommand);

            // SignUpCommand's can-execute runs the full ValidateViewModel, so every field that
            // sign-up validation reads is listed here.
            AddPropertyChangedNotification(() => NewLogonName, SignUpCommand);
            AddPropertyChangedNotification(() => NewPassword, SignUpCommand);
            AddPropertyChangedNotification(() => PasswordRepeat, SignUpCommand);
            // All three mode-specific commands check LoginMode in their can-execute, so a mode
            // change must re-query each of them.
            AddPropertyChangedNotification(() => LoginMode, OkDialogCommand, SignUpCommand, MigrateCommand);

            // CanChangeToSignUp and CanChangeToLogin are computed and have no setter, so these
            // links are the only way the view learns that their values changed.
            AddPropertyChangedNotification(() => LoginMode, () => CanChangeToSignUp, () => CanChangeToLogin);
            AddPropertyChangedNotification(() => UserProfiles, () => CanChangeToSignUp, () => CanChangeToLogin);

            // IsAutoregistrationAllowed feeds only CanChangeToSignUp; CanChangeToLogin does not
            // read it.
            AddPropertyChangedNotification(() => IsAutoregistrationAllowed, () => CanChangeToSignUp);
        }

        /// <summary>
        /// Stored as the raw Title during page setup; the Title getter then wraps it in the dialog
        /// title format.
        /// </summary>
        protected abstract string DisplayName { get; }

        /// <summary>
        /// When true, page setup forces register mode and both mode-switch properties return false.
        /// </summary>
        protected abstract bool UnknownDatabaseConnection { get; }

        /// <summary>
        /// Initializes the page.
        /// </summary>
        /// <param name="extraData">The extra data.</param>
        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            // Page setup waits for the autoregistration answer. InitializePageCore reads
            // ServerLogonMethod, which that answer sets, so it runs only when the call succeeds;
            // on failure the mode simply becomes Login.
            LoadAutoregistration(() => InitializePageCore(extraData));
        }

        /// <summary>
        /// Initializes the page core.
        /// </summary>
        /// <param name="extraData"></param>
        protected virtual void InitializePageCore(object extraData)
        {
            // Each setup makes the password mandatory again before the logon name is set below.
            AllowEmptyPassword = false;
            Title = DisplayName;

            // The name to preselect is looked up in order: the user from an EnterPasswordEvent's
            // authentication, then the name carried by NavigateToStartupUserProfile, then the
            // current LogonName. With a null extraData only the last source applies.
            var savedLogonName = (extraData as EnterPasswordEvent)?.Authentication?.TpUser;
            if (string.IsNullOrEmpty(savedLogonName))
            {
                if (extraData is NavigateToStartupUserProfile)
                {
                    savedLogonName = (extraData as NavigateToStartupUserProfile).LogonName;
                }
            }

            if (string.IsNullOrEmpty(savedLogonName))
            {
                savedLogonName = LogonName;
            }

            // An existing hash is reused. Otherwise the typed password is hashed, so a later OK
            // can send credentials before the user retypes anything.
            Authentication.TpHashedPwd = HashedPassword ?? Md5Crypt.ComputeHash(Password);

            // With the default logon method this reloads profiles from the server using an empty
            // search. Otherwise the override below skips the fetch and runs the callback at once.
            UpdateUserProfiles(string.Empty, ApplicationKeys, () =>
            {
                if (ServerLogonMethod == default(LogonMethod))
                {
                    // The match is exact and case-sensitive, and it falls back to the first
                    // profile. If the list is empty, the saved name is kept as typed.
                    var tempprofile = UserProfiles.FirstOrDefault(up => up.LogonName == savedLogonName) ??
                                  UserProfiles.FirstOrDefault();
                    // Setting LogonName runs the override below, which also selects the matching
                    // profile and starts loading its image.
                    LogonName = tempprofile != null ? tempprofile.LogonName : savedLogonName;
                }
                else
                {
                    // Other logon methods skip the profile reload, so the name is used as given
                    // and any selection comes from the list already loaded.
                    LogonName = savedLogonName;
                }

                var userProfile = SelectedUserProfile;
                // Mode priority: an unknown connection gives Register, then a pending database
                // update gives Migrate, then a selected profile or volatile profiles give Login,
                // and anything else gives SignUp. Example: the default logon method with no
                // profiles on the server leaves SelectedUserProfile null, so the mode is SignUp.
                LoginMode = UnknownDatabaseConnection
                                ? LoginModeType.Register
                                : IsDatabaseUpdateNeeded
                                    ? LoginModeType.Migrate
                                    : userProfile != null || ServerLogonMethod == LogonMethod.VolatileProfiles 
                                        ? LoginModeType.Login 
                                        : LoginModeType.SignUp;

                if (LoginMode == LoginModeType.SignUp)
                {
                    // The sign-up form is prefilled with the name found above, and AfterAction
                    // reports that no authentication has happened yet.
                    NewLogonName = savedLogonName;
                    AfterAction(null, false);
                }
                else if (RememberUser)
                {
                    // If auto logon is forced so activate it for later splash calls
                    // The routed command asks the keyboard focus, which WPF gives on the UI thread only.
                    Dispatch(() =>
                    {
                        // For a remembered user the OK command runs at once if it can. Otherwise
                        // AutomaticLogon is attached so that it fires on the next can-execute
                        // change, for example once the mode or the password makes the command
                        // valid.
                        if (OkDialogCommand.CanExecute(this))
                        {
                            OkDialogCommand.Execute(this);
                        }
                        else
                        {
                            OkDialogCommand.CanExecuteChanged += AutomaticLogon;
                        }
                    });
                }
                else
                {
                    // Neither sign-up nor automatic logon: the screen waits for input and reports
                    // no authentication.
                    AfterAction(null, false);
                }
            });
        }

        #region Server interaction

        public override void UpdateUserProfiles(string searchValue, List<string> applicationKeys,
                                                Action resultAction)
        {
            // Only the default logon method loads profiles from the server. The other branch still
            // calls resultAction, so callers such as page setup always continue.
            if (ServerLogonMethod == default(LogonMethod))
            {
                base.UpdateUserProfiles(searchValue, applicationKeys, resultAction);
            }
            else
            {
                resultAction();
            }
        }

        private void AutomaticLogon(object sender, EventArgs e)
        {
            // The handler detaches itself first, so it runs only once, and it executes without
            // asking CanExecute again.
            OkDialogCommand.CanExecuteChanged -= AutomaticLogon;
            OkDialogCommand.Execute(this);
        }

        protected virtual void LoadAutoregistration(Action okAction = null)
        {
            // IsLoading is cleared in every path: in the callback on success or failure, and in
            // the catch when starting the call throws.
            IsLoading = true;

            try
            {
                AuthenticationService(service =>
                {
                    // Start the asynchron service call
                    service.BeginGetAutoRegistration(Authentication, async =>
                    {
                        // Return on the main thread
                        TpFault fault = null;
                        AutoregistrationDto autoregistrationBacking = null;

                        // The end call runs inside SecuredWebCall, and the service fills the fault
                        // out-parameter. Both are then judged together by EvaluateFault.
                        var result = SecuredWebCall(service, () => autoregistrationBacking = service.EndGetAutoRegistration(out fault, async));
                        IsLoading = false;
                        // Success needs EvaluateFault to pass and a non-null result. Both
                        // properties are set before okAction, so InitializePageCore sees the
                        // server's logon method.
                        if (EvaluateFault(result, fault, authenticationChecked: Authentication) && autoregistrationBacking != null)
                        {
                            IsAutoregistrationAllowed = autoregistrationBacking.IsAutoregistrationAllowed;
                            ServerLogonMethod = autoregistrationBacking.ServerLogonMethod;
                            okAction?.Invoke();
                        }
                        else
                        {
                            IsLoading = false;
                            // On a fault or an empty result the screen falls back to login mode,
                            // and okAction is skipped, so no profiles are loaded.
                            LoginMode = LoginModeType.Login;
                        }
                    }, null);
                });
            }
            catch (Exception)
            {
                IsLoading = false;
                LoginMode = LoginModeType.Login;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets if it is allowed to register new users.
        /// </summary>
        public bool IsAutoregistrationAllowed
        {
            // Kept in the base property store; a change re-evaluates CanChangeToSignUp through the
            // link set up in Initialize.
            get { return GetPropertyValue(() => IsAutoregistrationAllowed); }
            set { SetPropertyValue(() => IsAutoregistrationAllowed, value); }
        }

        /// <summary>
        /// Gets or sets the logon method of the server.
        /// </summary>
        public LogonMethod ServerLogonMethod
        {
            // Compared with its default value to decide whether profiles come from the server.
            // VolatileProfiles lets page setup choose Login even when no profile is selected.
            get => GetPropertyValue(() => ServerLogonMethod);
            set => SetPropertyValue(() => ServerLogonMethod, value);
        }

        /// <summary>
        /// Gets or sets the users full name to who the license is registered for.
        /// </summary>
        public string LicensedFor
        {
            // Read trimmed when the license is sent; an empty value disables
            // RegisterLicenseCommand.
            get { return GetPropertyValue(() => LicensedFor); }
            set { SetPropertyValue(() => LicensedFor, value); }
        }

        /// <summary>
        /// Gets or sets the license key.
        /// </summary>
        public string LicenseKey
        {
            get { return GetPropertyValue(() => LicenseKey); }
            set { SetPropertyValue(() => LicenseKey, value); }
        }

        /// <summary>
        /// Gets or sets the new password.
        /// </summary>
        public string NewPassword
        {
            get { return GetPropertyValue(() => NewPassword); }
            // Checked against PASSWORD_PATTERN only in sign-up mode, and hashed into
            // Authentication when sign-up runs.
            set { SetPropertyValue(() => NewPassword, value); }
        }

        /// <summary>
        /// Gets or sets the password repeat.
        /// </summary>
        public string PasswordRepeat
        {
            get { return GetPropertyValue(() => PasswordRepeat); }
            set { SetPropertyValue(() => PasswordRepeat, value); }
        }

        /// <summary>
        /// Gets or sets Command to change to the login.
        /// </summary>
        public ICommand ChangeToLoginCommand
        {
            get { return GetPropertyValue(() => ChangeToLoginCommand); }
            set { SetPropertyValue(() => ChangeToLoginCommand, value); }
        }

        public void CanExecuteChangeToLoginCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // Always enabled; whether the switch is offered is exposed separately through
            // CanChangeToLogin.
            eventArgs.CanExecute = true;
        }

        public virtual void ExecuteChangeToLoginCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // Leaving sign-up goes back to Migrate instead of Login when the database still needs
            // an update, matching the priority used in page setup.
            LoginMode = IsDatabaseUpdateNeeded
                            ? LoginModeType.Migrate
                            : LoginModeType.Login;
        }

        /// <summary>
        /// Gets or sets Command to change to the sign up.
        /// </summary>
        public ICommand ChangeToSignUpCommand
        {
            get { return GetPropertyValue(() => ChangeToSignUpCommand); }
            set { SetPropertyValue(() => ChangeToSignUpCommand, value); }
        }

        public void CanExecuteChangeToSignUpCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // Always enabled; CanChangeToSignUp carries the conditions for offering the switch.
            eventArgs.CanExecute = true;
        }

        public void ExecuteChangeToSignUpCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            LoginMode = LoginModeType.SignUp;
        }

        /// <summary>
        /// Gets or sets the new logon name.
        /// </summary>
        public string NewLogonName
        {
            get { return GetPropertyValue(() => NewLogonName); }
            set { SetPropertyValue(() => NewLogonName, value); }
        }

        /// <summary>
        /// Gets or sets the new user name.
        /// </summary>
        public string NewUserName
        {
            get { return GetPropertyValue(() => NewUserName); }
            set { SetPropertyValue(() => NewUserName, value); }
        }

        protected void LoadUserProfileImage(Guid userId, Action okAction)
        {
            // A download is skipped when another profile is already selected. With no selection at
            // all, the image is still fetched.
            if (SelectedUserProfile != null && SelectedUserProfile.Id != userId)
            {
                return;
            }

            // The profile service delegate is resolved from the IoC kernel here, not taken from
            // the injected factory.
            IoC.Kernel.Get<UserProfileServiceDelegate>().Invoke(
                service =>
                {
                    IsLoading = true;

                    var authentication = Authentication;
                    // Requests a bitmap-format image for exactly one profile id, so at most the
                    // first returned entry is used below.
                    service.BeginDownloadProfileImages(authentication, ImageFormat.Bmp, new List<Guid> { userId},
                        async =>
                        {
                            TpFault fault = null;
                            List<UserProfileImageDto> images = null;

                            var result = SecuredWebCall(service, () => images = service.EndDownloadProfileImages(out fault, async));
                            IsLoading = false;
                            // EvaluateFault is given a retry command that reloads the same image.
                            // The selection check is repeated because the user may have picked
                            // another profile while the download ran.
                            if (EvaluateFault(result, fault, new DynamicCommand(x => LoadUserProfileImage(userId, okAction)), authenticationChecked: authentication) && !(SelectedUserProfile != null && SelectedUserProfile.Id != userId))
                            {
                                var data = images.FirstOrDefault();
                                if (data != null)
                                {
                                    // The image is decoded and ProfileImage is set on the
                                    // dispatcher. okAction runs only when an image was returned.
                                    Dispatch(() =>
                                    {
                                        // The bytes pass from a GDI image to a bitmap to a WPF
                                        // BitmapSource; both GDI objects are disposed once the
                                        // BitmapSource has been built.
                                        using (var image = Image.FromStream(new MemoryStream(data.ImageData)))
                                        using (var raw = BitmapConverter.ToBitmap(image))
                                        {
                                            ProfileImage = UserProfileControlViewModel.ToBitmapSource(raw);
                                        }

                                        okAction();
                                    });
                                }
                            }
                        }, null);
                });
        }

        public BitmapSource ProfileImage
        {
            get { return GetPropertyValue(() => ProfileImage); }
            set { SetPropertyValue(() => ProfileImage, value); }
        }

        public override string LogonName
        {
            get
            {
                return base.LogonName;
            }
            set
            {
                base.LogonName = value;
                UserProfileDto selected = null;
                if (UserProfiles != null && UserProfiles.Any())
                {
                    // The match ignores case in the current culture, so typing "anna" selects a
                    // profile stored as "Anna". When the list is null or empty,
                    // SelectedUserProfile keeps its previous value.
                    selected = UserProfiles.FirstOrDefault(up => up.LogonName.Equals(value, StringComparison.CurrentCultureIgnoreCase));
                    SelectedUserProfile = selected;
                }

                // The image work is dispatched with a delay: a matched profile loads its picture,
                // and any other name resets to the default user icon.
                if (selected != null)
                {
                    this.DispatchDelayed(() =>
                                    {
                                        LoadUserProfileImage(selected.Id, () => { });
                                    });
                }
                else
                {
                    this.DispatchDelayed(ResetUserProfileImage);
                }
                // The empty-password rule is rechecked after every name change, because it may
                // depend on the chosen user.
                this.RevalidateEmptyPassword();
            }
        }

        private void ResetUserProfileImage()
        {
            // Default picture shown when no profile matches the typed name.
            ProfileImage = Icons.CommonImages.User;
        }

        /// <summary>
        /// Autofilter delegate for UserProfiles.
        /// </summary>
        public Controls.AutoCompleteTextBox.AutoCompleteFilterDelegate FilterUserProfile
        {
            get
            {
                return LocalUpdateUserProfiles;
            }
        }

        /// <summary>
        /// The auto-complete filter runs its callback straight away without querying the server, so
        /// typing works only against the profiles already loaded.
        /// </summary>
        private void LocalUpdateUserProfiles(string text, Action resultaction)
        {
            resultaction();
        }

        #endregion

        #region Validation

        /// <summary>
        /// Validates the viewmodel and creates its dictionary entry.
        /// </summary>
        /// <returns>A Dictionary containing all errors with its keys</returns>
        public override Dictionary<string, string> ValidateViewModel()
        {
            // Base errors come first, then mode-specific keys are added. The keys are property
            // names, so the view can attach each message to its field.
            var result = base.ValidateViewModel();

            // Sign-up checks only the new-account fields; every other mode checks the login
            // password and the profile selection.
            if (LoginMode == LoginModeType.SignUp)
            {
                // Validate 'NewPassword'
                if (string.IsNullOrEmpty(NewPassword))
                {
                    result.Add("NewPassword", string.Format(CoreStrings.MandatoryField,
                                                    StartupUserProfileStrings.Management_Password));
                }
                else
                {
                    // A non-empty password that misses a lowercase letter, an uppercase letter or
                    // a digit, or that falls outside 6 to 20 characters, gets the not-well-formed
                    // message.
                    if (!Regex.IsMatch(NewPassword, PASSWORD_PATTERN))
                    {
                        result.Add("NewPassword", StartupUserProfileStrings.NotWellFormedPassword);
                    }
                }

                // Validate 'PasswordRepeat'
                if (string.IsNullOrEmpty(PasswordRepeat) || !PasswordRepeat.Equals(NewPassword))
                {
                    // Reported when the repeat is empty or differs from NewPassword under an
                    // ordinal, case-sensitive comparison; "Abc123" and "abc123" count as
                    // different.
                    result.Add("PasswordRepeat", StartupUserProfileStrings.Management_PasswordRepetitionFails);
                }

                //Validate NewLogonName
                if (string.IsNullOrEmpty(NewLogonName))
                {
                    // NewUserName is not checked here; only the logon name is mandatory.
                    result.Add("NewLogonName", string.Format(CoreStrings.MandatoryField,
                                                     StartupUserProfileStrings.Personal_Logon));
                }
            }
            else
            {
                // Validate 'Password'
                if (!AllowEmptyPassword && string.IsNullOrEmpty(Password))
                {
                    // AllowEmptyPassword lifts this requirement; page setup resets it to false.
                    result.Add("Password", string.Format(CoreStrings.MandatoryField,
                                                    StartupUserProfileStrings.Management_Password));
                }
                // Validate 'Logon'
                if (SelectedUserProfile == null)
                {
                    // The error key is SelectedUserProfile rather than LogonName, so a typed name
                    // that matches no profile fails here.
                    result.Add("SelectedUserProfile", string.Format(CoreStrings.MandatoryField, StartupUserProfileStrings.Personal_Logon));
                }
            }

            return result;
        }

        #endregion

        #region OkDialogCommand

        public override void CanExecuteOkDialogCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            base.CanExecuteOkDialogCommand(sender, eventArgs);
            // The &= keeps any refusal from the base rules and also limits OK to login mode. In
            // sign-up, migrate and register modes the OK command is therefore always disabled.
            eventArgs.CanExecute &= LoginMode == LoginModeType.Login;
        }

        #endregion

        #region SignUp

        /// <summary>
        /// Gets or sets Command to SignUp.
        /// </summary>
        public ICommand SignUpCommand
        {
            get { return GetPropertyValue(() => SignUpCommand); }
            set { SetPropertyValue(() => SignUpCommand, value); }
        }

        public void CanExecuteSignUpCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // Runs the full validation on every query, so validation errors from the base in
            // sign-up mode also block the command.
            eventArgs.CanExecute = !ValidateViewModel().Any() && LoginMode == LoginModeType.SignUp;
        }

        public void ExecuteSignUpCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // Validation is repeated in case the command is invoked without a can-execute check.
            if (ValidateViewModel().Any())
            {
                return;
            }

            try
            {
                EventAggregator.PublishMessage(new TpForceBindingUpdateEvent());
                ClientRegistry.RememberUser = RememberUser;
                // The plain password is stored in the registry only when the user is remembered;
                // otherwise it is cleared. The logon name is always stored.
                ClientRegistry.Password = RememberUser ? NewPassword : string.Empty;
                ClientRegistry.UserName = NewLogonName;
                Authentication.TpUser = NewLogonName;
                // Simply use the new password as hash. It hasn't been saved yet.
                Authentication.TpHashedPwd = Md5Crypt.ComputeHash(NewPassword);
                Authentication.Identity = string.Empty;
            }
            catch (System.Security.Cryptography.CryptographicException cryptographicException)
            {
                TechLogService.LogException(GetType(), cryptographicException);
                // Cryptographic failures get a fixed message, and any other exception shows its
                // own message. Both return before IsLoading is set, so no service call starts.
                this.Error = LoggingConfigurationStrings.RSACrypt_Invalid;
                return;
            }
            catch (Exception ex)
            {
                TechLogService.LogException(GetType(), ex);
                this.Error = ex.Message;
                return;
            }

            // IsLoading is cleared in the callback on every path.
            IsLoading = true;
            UserProfileService(service =>
            {
                // Start the asynchron service call
                service.BeginCreateNewUserProfile(Authentication, NewUserName, null, null, null, null,
                                                  ApplicationKeys, true,
                                                  async =>
                                                  {
                                                      // Return on the main thread
                                                      TpFault fault = null;
                                                      List<string> permissions = null;
                                                      UserProfileRightsDto user = null;

                                                      var result = SecuredWebCall(service, () => user = service.EndCreateNewUserProfile(out fault, out permissions, async));
                                                      IsLoading = false;
                                                      // On success the database is validated for an unset
                                                      // product line before the dialog completes. If that
                                                      // validation fails, AfterAction reports no
                                                      // authentication.
                                                      if (EvaluateFault(result, fault, OkDialogCommand, authenticationChecked: Authentication))
                                                      {
                                                          ValidateDatabase(ProductLine.NotSet, () =>
                                                          {
                                                              // Permissions are copied only when both the user and
                                                              // the permission list came back; otherwise the user
                                                              // gets an empty set.
                                                              Authentication.Permissions = user != null && permissions != null ? new HashSet<string>(permissions) : new HashSet<string>();
                                                              AfterAction(Authentication, true);
                                                              // Setting DialogResult after AfterAction is the
                                                              // success end of the sign-up path.
                                                              DialogResult = true;
                                                          }, () => AfterAction(null, false));
                                                      }
                                                      else
                                                      {
                                                          // A service fault ends the attempt with no
                                                          // authentication.
                                                          AfterAction(null, false);
                                                      }
                                                  }, null);
            });
        }
        #endregion

        #region Migrate

        /// <summary>
        /// Gets or sets Command to update database.
        /// </summary>
        public ICommand MigrateCommand
        {
            get { return GetPropertyValue(() => MigrateCommand); }
            set { SetPropertyValue(() => MigrateCommand, value); }
        }

        public void CanExecuteMigrateCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // Migration needs a password (unless empty passwords are allowed), a selected profile
            // and migrate mode.
            eventArgs.CanExecute = (AllowEmptyPassword || !string.IsNullOrEmpty(Password)) && SelectedUserProfile != null && LoginMode == LoginModeType.Migrate;
        }

        public void ExecuteMigrateCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // check for messagebox.
            var message = new MessageBoxEvent(StartupUserProfileStrings.UpdateQuestion,
                                                  StartupUserProfileStrings.UpdateQuestionTitle,
                                                  MessageBoxButton.YesNoCancel,
                                                  MessageBoxImage.Question);
            // The aggregator hands back the message with MessageBoxResult filled in. Only Yes
            // continues, and No or Cancel leave everything unchanged.
            message = EventAggregator.PublishMessage(message);
            if (message.MessageBoxResult == MessageBoxResult.Yes)
            {
                try
                {
                    EventAggregator.PublishMessage(new TpForceBindingUpdateEvent());
                    ClientRegistry.RememberUser = RememberUser;
                    ClientRegistry.Password = RememberUser ? Password : string.Empty;
                    // SelectedUserProfile is not null here because the can-execute requires it;
                    // the registry and the authentication take the selected profile's name.
                    ClientRegistry.UserName = SelectedUserProfile.LogonName;
                    Authentication.TpUser = SelectedUserProfile.LogonName;
                    Authentication.TpHashedPwd = Md5Crypt.ComputeHash(Password);
                    Authentication.Identity = string.Empty;
                }
                catch (System.Security.Cryptography.CryptographicException cryptographicException)
                {
                    TechLogService.LogException(GetType(), cryptographicException);
                    this.Error = LoggingConfigurationStrings.RSACrypt_Invalid;
                    return;
                }
                catch (Exception ex)
                {
                    TechLogService.LogException(GetType(), ex);
                    this.Error = ex.Message;
                    return;
                }

                // After the migrate navigation is published, page setup reruns so the mode is
                // recomputed from the database's new state.
                var e = new NavigateToMigrateDatabaseEvent(Authentication, RememberUser, null);
                EventAggregator.PublishMessage(e);

                InitializePageCore(null);
            }
        }
        #endregion

        #region NewDatabase

        /// <summary>
        /// Gets or sets Command to create a new database.
        /// </summary>
        public ICommand NewDatabaseCommand
        {
            get { return GetPropertyValue(() => NewDatabaseCommand); }
            set { SetPropertyValue(() => NewDatabaseCommand, value); }
        }

        public void CanExecuteNewDatabaseCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            eventArgs.CanExecute = true;
        }

        public void ExecuteNewDatabaseCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            var msge = new NavigateToCreateDatabase();
            EventAggregator.PublishMessage(msge);
            // Result is filled by the handler of the navigation message. Only a created database
            // resets the name to the environment's logon name and rebuilds the page.
            if (msge.Result)
            {
                LogonName = EnvironmentHelper.LogonName;

                InitializePageCore(null);
            }
        }
        #endregion

        #region OpenDatabase

        /// <summary>
        /// Gets or sets Command to open a database.
        /// </summary>
        public ICommand OpenDatabaseCommand
        {
            get { return GetPropertyValue(() => OpenDatabaseCommand); }
            set { SetPropertyValue(() => OpenDatabaseCommand, value); }
        }

        public void CanExecuteOpenDatabaseCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            eventArgs.CanExecute = true;
        }

        public void ExecuteOpenDatabaseCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            var msge = new NavigateToOpenDatabase();
            EventAggregator.PublishMessage(msge);
            // Same pattern as creating a database, but the current logon name is kept.
            if (msge.Result)
            {
                InitializePageCore(null);
            }
        }
        #endregion

        #region IHandleMessage

        public void Handle(ConnectionChangedEvent message)
        {
            // A connection change reruns the page setup without reloading the autoregistration
            // data, so the last known logon method is used.
            InitializePageCore(null);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the Title of the dialog.
        /// </summary>
        public string Title
        {
            get
            {
                // Each read wraps the stored value in the dialog title format. The setter stores
                // the raw value, so writing back a read value would format it twice.
                return string.Format(StartupUserProfileStrings.Startup_DialogTitle, GetPropertyValue(() => Title));
            }
            set
            {
                SetPropertyValue(() => Title, value);
            }
        }

        /// <summary>
        /// Sign-up is offered only from login mode, when the server allows self-registration, when
        /// the edition flag is set or no profiles exist, and when the connection is known.
        /// </summary>
        public bool CanChangeToSignUp => LoginMode == LoginModeType.Login && IsAutoregistrationAllowed
                                            && (IsTellaLinPro
                                            || UserProfiles == null || !UserProfiles.Any())
                                            && !UnknownDatabaseConnection;

        /// <summary>
        /// Returning to login is offered only from sign-up mode, when the multi-user flag is set or
        /// no profiles exist, and when the connection is known.
        /// </summary>
        public bool CanChangeToLogin => LoginMode == LoginModeType.SignUp
                                        && (IsTellaLinMultiUser
                                        || UserProfiles == null || !UserProfiles.Any())
                                        && !UnknownDatabaseConnection;

        #endregion

        #region Website

        /// <summary>
        /// Gets or sets Command to open the website.
        /// </summary>
        public ICommand OpenWebsiteCommand
        {
            get { return GetPropertyValue(() => OpenWebsiteCommand); }
            set { SetPropertyValue(() => OpenWebsiteCommand, value); }
        }

        public void CanExecuteOpenWebsiteCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            eventArgs.CanExecute = true;
        }

        public void ExecuteOpenWebsiteCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            try
            {
                // The URL is chosen from the registry's product line. Any other value, including
                // NotSet, throws, and the catch below turns it into the Error text.
                switch (ClientRegistry.ProductLine)
                {
                    case ProductLine.TellaLin:
                        System.Diagnostics.Process.Start(
                            StartupUserProfileStrings.TellaLinPro_Url);
                        break;
                    case ProductLine.TellaLinOne:
                        System.Diagnostics.Process.Start(
                            StartupUserProfileStrings.TellaLinOne_Url);
                        break;
                    case ProductLine.TellaLinTen:
                        System.Diagnostics.Process.Start(
                            StartupUserProfileStrings.TellaLinTen_Url);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            catch (Exception ex)
            {
                this.Error = ex.Message;
            }
        }

        #endregion

        #region RegisterLicense

        /// <summary>
        /// Gets or sets Command to register a license.
        /// </summary>
        public ICommand RegisterLicenseCommand
        {
            get { return GetPropertyValue(() => RegisterLicenseCommand); }
            set { SetPropertyValue(() => RegisterLicenseCommand, value); }
        }

        public void CanExecuteRegisterLicenseCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // Both license fields must be non-empty; whitespace-only values pass here and are
            // trimmed when sent.
            eventArgs.CanExecute = !string.IsNullOrEmpty(LicensedFor) && !string.IsNullOrEmpty(LicenseKey);
        }

        public void ExecuteRegisterLicenseCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // IsLoading is cleared after each of the two chained calls and set again before the
            // second one starts.
            IsLoading = true;

            IoC.Kernel.Get<LicensingServiceDelegate>().Invoke(service =>
            {
                // The keys are sent as a copied list, and the name and key are trimmed of
                // surrounding whitespace.
                service.BeginAddLicense(Authentication, ApplicationKeys.ToList(), LicensedFor.Trim(), LicenseKey.Trim(),
                                        async =>
                                        {
                                            TpFault fault = null;

                                            var result = SecuredWebCall(service, () => service.EndAddLicense(out fault, async));
                                            IsLoading = false;
                                            // After the license is accepted, the authentication is
                                            // validated again to learn the licensed product line
                                            // and the current permissions.
                                            if (EvaluateFault(result, fault, RegisterLicenseCommand, authenticationChecked: Authentication))
                                            {
                                                IsLoading = true;

                                                // Now check the authentication again
                                                IoC.Kernel.Get<AuthenticationServiceDelegate>().Invoke(authService =>
                                                {
                                                    authService.BeginValidateAuthenticationWithProductLine(
                                                        Authentication, ApplicationKeys.ToList(), async2 =>
                                                             {
                                                                 TpFault authFault = null;
                                                                 ValidatedAuthenticationDto validated = null;
                                                                 ProductLine licensedProductLine = ProductLine.NotSet;

                                                                 var result2 = SecuredWebCall(authService, () => validated = authService.EndValidateAuthenticationWithProductLine(out authFault, out licensedProductLine, async2));
                                                                 IsLoading = false;
                                                                 if (EvaluateFault(result2, authFault, RegisterLicenseCommand, authenticationChecked: Authentication))
                                                                 {
                                                                     // The registry's product line is replaced only when
                                                                     // the server returned a concrete one.
                                                                     if (licensedProductLine != ProductLine.NotSet)
                                                                     {
                                                                         ClientRegistry.ProductLine = licensedProductLine;
                                                                     }
                                                                     // The database is validated for the licensed product
                                                                     // line. On success the new permissions and customer
                                                                     // token are stored before the dialog completes.
                                                                     ValidateDatabase(licensedProductLine, () =>
                                                                     {
                                                                         // To be able to regenerate the database the authentication must be passed with new sense
                                                                         Authentication.Permissions = validated != null ? new HashSet<string>(validated.ValidatedPermissions) : new HashSet<string>();
                                                                         // Without a validated result, the customer token
                                                                         // becomes null and the permissions become an empty
                                                                         // set.
                                                                         Authentication.CustomerToken = validated?.CustomerToken;

                                                                         // Get back to the first screenpanel, no matter the new credentials
                                                                         EventAggregator.PublishMessage(new GoBackNavigationRequest());

                                                                         // After the navigation back, AfterAction and
                                                                         // DialogResult finish the dialog in the same way as
                                                                         // sign-up does.
                                                                         AfterAction(Authentication, true);
                                                                         DialogResult = true;
                                                                     }, () => AfterAction(null, false));
                                                                 }
                                                                 else
                                                                 {
                                                                     AfterAction(null, false);
                                                                 }
                                                             }, null);
                                                });
                                            }
                                        }, null);
            });
        }

        public void Handle(NavigateToTrialLicenseExpired message)
        {
            // All three license handlers switch to register mode with a reason text and clear
            // Error through a delayed dispatch; they differ only in the reason text.
            LoginMode = LoginModeType.Register;
            RegisterReason = StartupUserProfileStrings.TrialLicenseExpiredInformation;
            DispatchDelayed(() =>
            {
                Error = string.Empty;
            });
        }

        public void Handle(NavigateToLicenseExpired message)
        {
            LoginMode = LoginModeType.Register;
            RegisterReason = StartupUserProfileStrings.LicenseExpiredInformation;
            DispatchDelayed(() =>
            {
                Error = string.Empty;
            });
        }

        public string RegisterReason
        {
            get { return GetPropertyValue(() => RegisterReason); }
            // Reason text shown in register mode; it is set only by the three license handlers.
            set { SetPropertyValue(() => RegisterReason, value); }
        }

        public void Handle(NavigateToNoLicenseLeft message)
        {
            LoginMode = LoginModeType.Register;
            RegisterReason = StartupUserProfileStrings.NoLicenseLeft;
            DispatchDelayed(() =>
            {
                Error = string.Empty;
            });
        }
        #endregion
    }
}
