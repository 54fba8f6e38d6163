/*
 * Main window view model that owns the Close and Minimize commands and the splash-screen flag.
 * Both commands act by publishing messages through EventAggregator, so whichever subscriber
 * receives them changes the window. CanMinimize starts true in Initialize and is later set from
 * the studio settings carried by NavigateToTellaLinStudioView. The splash screen is shown from
 * Initialize until a navigation to either the start view or the studio view completes.
 */
using System.Windows;
using System.Windows.Input;
using TellaLin.Metro.Wpf.Events;
using TellaLin.Metro.Wpf.Metro;
using TellaLin.MVVM.EventAggregation;
using TellaLin.MVVM.Events;
using TellaLin.Studio.NavigationEvents;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Core;

namespace TellaLin.Studio.ViewModels
{
    public class MainWindowViewModel : TpViewModelBase,
        IHandleMessage<NavigateToTellaLinStudioView>,
        IHandleMessage<NavigationCompletedEvent<StartViewModel>>,
        IHandleMessage<NavigationCompletedEvent<TellaLinStudioViewModel>>
    {
        public MainWindowViewModel(IClientRegistry clientRegistry) : base(clientRegistry, null, null)
        {
        }

        public override void Initialize()
        {
            CanMinimize = true;
            this.RegisterApplicationCommand(ApplicationCommands.Close, ExecuteCloseCommand, CanExecuteCloseCommand, true);
            this.RegisterApplicationCommand(TransparentWindow.MinimizeCommand, ExecuteMinimizeCommand, CanExecuteMinimizeCommand, true);

            // Pairs CanMinimize with MinimizeCommand, so that a change to CanMinimize also
            // notifies for the command whose CanExecute reads it.
            AddPropertyChangedNotification(() => CanMinimize, () => TransparentWindow.MinimizeCommand);

            // Stays true until one of the two NavigationCompletedEvent handlers below clears it.
            IsSplashScreenVisible = true;
        }

        public override void InitializePage(object extraData)
        {
        }

        public void CanExecuteMinimizeCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            eventArgs.CanExecute = CanMinimize;
        }

        public void ExecuteMinimizeCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // The view model holds no window reference, so it can only ask for the Minimized state
            // by publishing this message.
            EventAggregator.PublishMessage(new WindowStateApplicationCommand(WindowState.Minimized));
        }

        public void CanExecuteCloseCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        public void ExecuteCloseCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // Passes false, whereas the password-confirmed close in StudioClosingViewModel passes
            // true.
            EventAggregator.PublishMessage(new CloseApplicationCommand(false));
        }

        public void Handle(NavigateToTellaLinStudioView message)
        {
            // A full-screen studio window disables minimizing, and CanExecuteMinimizeCommand then
            // reports false; with the setting off, minimizing is allowed again.
            CanMinimize = !message.StudioSettings.RentaVioWindowFullScreen;
        }

        public bool CanMinimize
        {
            get { return GetPropertyValue(() => CanMinimize); }
            set { SetPropertyValue(() => CanMinimize, value); }
        }

        public bool IsSplashScreenVisible
        {
            get { return GetPropertyValue(() => IsSplashScreenVisible); }
            set { SetPropertyValue(() => IsSplashScreenVisible, value); }
        }

        /// <summary>
        /// The application can land on either the start view or the studio view, so each completion
        /// event hides the splash screen.
        /// </summary>
        public void Handle(NavigationCompletedEvent<StartViewModel> message)
        {
            IsSplashScreenVisible = false;
        }

        public void Handle(NavigationCompletedEvent<TellaLinStudioViewModel> message)
        {
            IsSplashScreenVisible = false;
        }
    }
}
