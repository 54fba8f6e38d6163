/*
 * Password prompt shown before the studio may close. InitializePage takes the expected password
 * from a NavigateToStudioClosingView passed as extraData, so it must run before OK can succeed. OK
 * is enabled only while Password is non-empty. A matching password publishes
 * CloseApplicationCommand(true), and a wrong one sets Error instead. Cancel publishes
 * GoBackNavigationRequest and leaves the application open.
 */
using System.Windows.Input;
using TellaLin.Metro.Wpf.Events;
using TellaLin.MVVM.EventAggregation;
using TellaLin.MVVM.Events;
using TellaLin.Studio.Resources;
using TellaLin.Studio.NavigationEvents;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Core;

namespace TellaLin.Studio.ViewModels
{
    public sealed class StudioClosingViewModel : TpViewModelBase
    {
        public StudioClosingViewModel(IClientRegistry clientRegistry) :  base(clientRegistry, null, null)
        {
            OkCommand = this.RegisterCommand(ExecuteOkCommand, CanExecuteOkCommand, true);
            CancelCommand = this.RegisterCommand(ExecuteCancelCommand, CanExecuteCancelCommand, true);
            // Notifies OkCommand whenever Password changes, so its CanExecute is re-checked as the
            // user types.
            AddPropertyChangedNotification(() => Password, OkCommand);
        }

        public override void Initialize()
        {
        }

        public override void InitializePage(object extraData)
        {
            NavigateToStudioClosingView navigation = extraData as NavigateToStudioClosingView;
            // Any other extraData leaves ExpectedPassword unchanged, which is null if no
            // navigation object was ever passed; no non-empty password then matches.
            if (navigation == null) return;
            ExpectedPassword = navigation.PasswordForClosing;
        }

        public string Password
        {
            get { return GetPropertyValue(() => Password); }
            set { SetPropertyValue(() => Password, value); }
        }

        /// <summary>
        /// Private, so the expected value is never exposed for binding.
        /// </summary>
        private string ExpectedPassword { get; set; }

        public ICommand OkCommand
        {
            get { return GetPropertyValue(() => OkCommand); }
            set { SetPropertyValue(() => OkCommand, value); }
        }

        public void CanExecuteOkCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            eventArgs.CanExecute = !string.IsNullOrEmpty(Password);
        }

        public void ExecuteOkCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // Error is set before IsDefective is read, so the close request goes out only when the
            // base class reports no defect after this assignment. For example, typing "abc" when
            // "abd" is expected sets IncorrectPassword, and no close message is published.
            Error = (Password != ExpectedPassword) ? StudioClosingStrings.IncorrectPassword : string.Empty;
            if (!IsDefective)
            {
                EventAggregator.PublishMessage(new CloseApplicationCommand(true));
            }
        }

        public ICommand CancelCommand
        {
            get { return GetPropertyValue(() => CancelCommand); }
            set { SetPropertyValue(() => CancelCommand, value); }
        }

        public void CanExecuteCancelCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            eventArgs.CanExecute = true;
        }

        public void ExecuteCancelCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // Returns to the previous view without closing the application.
            EventAggregator.PublishMessage(new GoBackNavigationRequest());
        }
    }
}
