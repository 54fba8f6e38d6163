/*
 * Drives a change-password dialog: InitializePage takes the Authentication and a follow-up
 * navigation action from the navigation data, ValidateViewModel checks the two entries, and the OK
 * command sends a hashed form of Password through the authentication service. The service call is
 * asynchronous, so IsLoading is raised before it starts and lowered in its callback, and
 * EvaluateFault judges the result. Only on success does the dialog close, store the new hash on
 * Authentication, navigate back and then run NavigateToEnterPassword.
 */
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using Ninject;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.ServiceModel;
using System.Windows.Input;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.AuthenticationService;
using TellaLin.MVVM.Events;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.NavigationEvents;
using TellaLin.Wpf.Common.UI.Resources;

namespace TellaLin.Wpf.Common.UI.ViewModels
{
    public class ChangePasswordViewModel : TpViewModelBase
    {
        #region Members

        /// <summary>
        /// Called on every read of AuthenticationService, so with the default factory each use asks
        /// the IoC kernel again.
        /// </summary>
        private readonly Func<AuthenticationServiceDelegate> authenticationServiceFunc;

        #endregion Members

        #region CTor
        public ChangePasswordViewModel() : this(null)
        {
        }

        public ChangePasswordViewModel(Func<AuthenticationServiceDelegate> authenticationService) : base(null, null, null)
        {
            // A null argument, as from the parameterless constructor, falls back to resolving
            // AuthenticationServiceDelegate from IoC.Kernel.
            authenticationServiceFunc = authenticationService ?? (() => IoC.Kernel.Get<AuthenticationServiceDelegate>());
        }
        #endregion

        #region Properties

        public AuthenticationServiceDelegate AuthenticationService
        {
            get { return authenticationServiceFunc(); }
        }

        public string Password
        {
            get { return GetPropertyValue(() => Password); }
            set { SetPropertyValue(() => Password, value); }
        }

        public string PasswordRetest
        {
            get { return GetPropertyValue(() => PasswordRetest); }
            set { SetPropertyValue(() => PasswordRetest, value); }
        }

        #endregion Properties

        #region ViewModel events

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);

            // Any other payload leaves Authentication and NavigateToEnterPassword as they were.
            if (extraData is NavigateToChangePassword changePasswordData)
            {
                Authentication = changePasswordData.Authentication;
                NavigateToEnterPassword = changePasswordData.NavigateToEnterPassword;
            }
        }

        public Action NavigateToEnterPassword { get; private set; }

        #endregion ViewModel events

        #region Validation

        public override Dictionary<string, string> ValidateViewModel()
        {
            var ret = base.ValidateViewModel();

            // Whitespace-only entries count as missing. Dictionary.Add throws if the base result
            // already holds the same key.
            if (string.IsNullOrWhiteSpace(Password))
            {
                ret.Add(
                    nameof(Password),
                    string.Format(CoreStrings.MandatoryField, EnterPasswordStrings.Password));
            }

            if (string.IsNullOrWhiteSpace(PasswordRetest))
            {
                ret.Add(
                    nameof(PasswordRetest),
                    string.Format(CoreStrings.MandatoryField, EnterPasswordStrings.PasswordRetest));
            }
            // validate password and re-entered password
            else if (!string.Equals(Password, PasswordRetest))
            {
                ret.Add(
                    nameof(PasswordRetest),
                    EnterPasswordStrings.PasswordMustMatch);
            }
            return ret;
        }
        #endregion Validation

        #region ICommands

        public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            AuthenticationService(service =>
            {
                IsLoading = true;
                // The service receives the value from IxriTra.Md5Crypt.ComputeHash, not the typed
                // text, and that same value is later stored on Authentication.
                var hashedPassword = IxriTra.Md5Crypt.ComputeHash(Password);

                service.BeginSetPassword(
                    Authentication,
                    hashedPassword,
                    async =>
                    {
                        TpFault fault = null;
                        // SecuredWebCall wraps EndSetPassword, and EvaluateFault decides success
                        // from res and the returned fault together.
                        var res = SecuredWebCall(service, () => fault = service.EndSetPassword(async));

                        IsLoading = false;

                        // On failure nothing else happens here, so the dialog stays open with
                        // IsLoading already cleared.
                        if (EvaluateFault(res, fault, OkDialogCommand, Authentication))
                        {
                            base.ExecuteOkDialogCommand(sender, eventArgs);
                            // The program's later calls sign in with the new password.
                            Authentication.TpHashedPwd = hashedPassword;
                            // Back to the page the change was opened from; the delayed action follows that navigation.
                            EventAggregator.PublishMessage(new GoBackNavigationRequest());
                            DispatchDelayed(() =>
                            {
                                // NavigateToEnterPassword is null when the page was opened without
                                // NavigateToChangePassword data.
                                if (NavigateToEnterPassword != null)
                                {
                                    NavigateToEnterPassword();
                                }

                            }
                                );
                        }
                    },
                    null);
            });
        }

        public override void ExecuteCancelDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // Cancel only navigates back and does not call the base command.
            EventAggregator.PublishMessage(new GoBackNavigationRequest());
        }

        #endregion ICommands
    }
}
