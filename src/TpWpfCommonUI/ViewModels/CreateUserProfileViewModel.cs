/*
 * Base for a dialog that creates a user profile for a new logon name, reusing the
 * EnterPasswordViewModel flow with an empty password allowed. When the page receives
 * NavigateToCreateUserProfile data, it keeps the Authentication and loads the user profiles that
 * Authentication covers, and the user can pick one of these along with a team, department and
 * branch. The OK command sends those choices, the new user name and ApplicationKeys to the
 * user-profile service under a new TpAuthentication whose Identity is NewLogonName, and hands the
 * outcome to AfterAction. Both service calls are asynchronous and set IsLoading around themselves.
 */
using PrilaVia.Utils;
using PrilaVia.Utils.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.ServiceModel;
using System.Windows.Input;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ProfileService.Dto;
using TellaLin.Core.Services.UserGroupService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.AuthenticationService;
using TellaLin.Core.Wcf.Client.UserProfileService;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Controls;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Events;
using TellaLin.Wpf.Common.UI.NavigationEvents;
using TellaLin.Wpf.Common.UI.Resources;

namespace TellaLin.Wpf.Common.UI.ViewModels
{
    public abstract class CreateUserProfileViewModel : EnterPasswordViewModel
    {
        #region CTor

        protected CreateUserProfileViewModel(List<string> applicationKeys)
        {
            ApplicationKeys = applicationKeys;
        }

        protected CreateUserProfileViewModel(
            List<string> applicationKeys,
            Func<AuthenticationServiceDelegate> authenticationServiceFunc,
            Func<UserProfileServiceDelegate> userProfileServiceFunc,
            IClientRegistry clientRegistry = null,
            ITechLogService techLogService = null)
            : base(
                authenticationServiceFunc,
                userProfileServiceFunc,
                clientRegistry,
                techLogService
            )
        {
            ApplicationKeys = applicationKeys;
        }

        #endregion CTor

        public override void Initialize()
        {
            base.Initialize();

            // This is set after base.Initialize, so this value is the one left in place.
            AllowEmptyPassword = true;
        }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);

            // Without NavigateToCreateUserProfile data the profile list is not loaded at all.
            if (!(extraData is NavigateToCreateUserProfile up))
            {
                return;
            }

            Authentication = up.Authentication;

            // An empty search keeps every returned profile, because StartsWith with an empty
            // string is true for any string.
            UpdateUserProfiles(string.Empty, ApplicationKeys, () => { });
        }

        /// <summary>
        /// Fetches the profiles covered by Authentication, then filters the returned list locally
        /// by searchValue.
        /// </summary>
        public override void UpdateUserProfiles(string searchValue, List<string> applicationKeys, Action resultAction)
        {
            IsLoading = true;
            AuthenticationService(s => s.BeginGetCoveredUserProfiles(
                        Authentication,
                        async =>
                        {
                            List<UserProfileDto> foundUserProfiles = new List<UserProfileDto>();
                            TpFault fault = null;
                            var res = SecuredWebCall(
                                s,
                                () => foundUserProfiles = s.EndGetCoveredUserProfiles(out fault, async));

                            IsLoading = false;

                            // UserProfiles is replaced when EvaluateFault reports success, and
                            // also after a fault if a non-empty list came back. A null list on
                            // success becomes an empty collection, and resultAction runs only in
                            // these cases.
                            if (EvaluateFault(res, fault, null, Authentication) ||
                                foundUserProfiles != null && foundUserProfiles.Any())
                            {
                                // A profile stays if its LogonName or SaveAsName starts with
                                // searchValue, ignoring case under the current culture, so "an"
                                // keeps a profile logged on as "Anna" or saved as "ANDREAS".
                                UserProfiles = (foundUserProfiles ?? new List<UserProfileDto>()).
                                                Where(up =>
                                                    up.LogonName.StartsWith(searchValue, StringComparison.CurrentCultureIgnoreCase) ||
                                                    up.SaveAsName.StartsWith(searchValue, StringComparison.CurrentCultureIgnoreCase)).
                                                ToObservableCollection();

                                resultAction();
                            }
                        },
                        null));
        }
        #region Properties

        public string NewUserName
        {
            get { return GetPropertyValue(() => NewUserName); }
            set { SetPropertyValue(() => NewUserName, value); }
        }

        public string NewLogonName
        {
            get { return GetPropertyValue(() => NewLogonName); }
            set
            {
                // LogonName, which lives in the base view model, follows NewLogonName only when
                // SetPropertyValue returns true.
                if (SetPropertyValue(() => NewLogonName, value))
                {
                    LogonName = value;
                }
            }
        }

        public Controls.AutoCompleteTextBox.AutoCompleteFilterDelegate FilterUserProfile
        {
            // The autocomplete filter neither re-queries nor refilters: LocalUpdateUserProfiles
            // ignores the typed text and invokes the result callback at once.
            get { return LocalUpdateUserProfiles; }
        }

        private void LocalUpdateUserProfiles(string text, Action resultaction)
        {
            resultaction();
        }


        #endregion Properties

        #region Validation

        public override Dictionary<string, string> ValidateViewModel()
        {
            Dictionary<string, string> ret = base.ValidateViewModel();

            // Unlike the password checks in ChangePasswordViewModel, a whitespace-only logon name
            // passes here, since only null or empty is rejected.
            if (string.IsNullOrEmpty(NewLogonName))
            {
                ret.Add(
                    nameof(NewLogonName),
                    string.Format(
                        CoreStrings.MandatoryField,
                        StartupUserProfileStrings.Personal_Logon));
            }

            return ret;
        }

        #endregion Validation

        #region ICommands

        public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // This event is published first, before NewLogonName and the selections are read
            // below.
            EventAggregator.PublishMessage(new TpForceBindingUpdateEvent());
            // The service call runs under this new TpAuthentication with Identity set to
            // NewLogonName, and on success AfterAction receives this object rather than
            // Authentication.
            TpAuthentication authentication = new TpAuthentication(Authentication)
            {
                Identity = NewLogonName
            };
            IsLoading = true;
            // The selected profile, team, department and branch each send their Id, or null when
            // nothing is selected.
            UserProfileService(service => service.BeginCreateNewUserProfile(
                            authentication,
                            NewUserName,
                            SelectedUserProfile?.Id,
                            SelectedTeam?.Id,
                            SelectedDepartment?.Id,
                            SelectedBranch?.Id,
                            ApplicationKeys,
                            false,
                            async =>
                            {
                                TpFault fault = null;
                                List<string> permissions = null;
                                UserProfileRightsDto user = null;

                                var res = SecuredWebCall(
                                    service,
                                    () => user = service.EndCreateNewUserProfile(out fault, out permissions, async));

                                IsLoading = false;

                                if (EvaluateFault(res, fault, OkDialogCommand, Authentication))
                                {
                                    // The returned permissions are used only when both they and
                                    // the user came back; otherwise the new identity gets an empty
                                    // permission set.
                                    authentication.Permissions = (user != null && permissions != null)
                                        ? new HashSet<string>(permissions)
                                        : new HashSet<string>();

                                    AfterAction(authentication, true);
                                    DialogResult = true;
                                }
                                else
                                {
                                    // On failure AfterAction gets null with false, and
                                    // DialogResult is left untouched.
                                    AfterAction(null, false);
                                }
                            },
                            null));
        }


        #endregion ICommands

        #region Group CheckBoxes and teams

        /// <summary>
        /// When set, the Id of SelectedTeam, SelectedDepartment and SelectedBranch goes into
        /// BeginCreateNewUserProfile.
        /// </summary>
        public UserGroupDto SelectedTeam
        {
            get { return GetPropertyValue(() => SelectedTeam); }
            set { SetPropertyValue(() => SelectedTeam, value); }
        }

        public UserGroupDto SelectedBranch
        {
            get { return GetPropertyValue(() => SelectedBranch); }
            set { SetPropertyValue(() => SelectedBranch, value); }
        }

        public UserGroupDto SelectedDepartment
        {
            get { return GetPropertyValue(() => SelectedDepartment); }
            set { SetPropertyValue(() => SelectedDepartment, value); }
        }

        #endregion Group CheckBoxes and teams

    }
}
