/*
 * Turns messages from the event aggregator into WPF navigation, message boxes and service
 * shutdown. Init registers the four DTO mapping definitions. Each navigation handler passes a XAML
 * view path to NavigateToPage, together with the event when the handler has one.
 * ApplicationClosedEvent stops the hosted services. TpForceBindingUpdateEvent moves the text of
 * the focused TextBox in the last window of Application.Windows into its bound source, and first
 * moves the work onto the UI thread when it is raised from another thread.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System;
using TellaLin.Metro.Wpf.Controller;
using TellaLin.MVVM.EventAggregation;
using TellaLin.Metro.Wpf.Events;
using TellaLin.Studio.NavigationEvents;
using TellaLin.Wpf.Common.UI.Mappings;
using TellaLin.Wpf.Common.UI.NavigationEvents;
using TellaLin.Wpf.Common.UI.Events;
using TellaLin.Wpf.Common.UI.Resources;
using TellaLin.Enums.Core;
using TellaLin.Utils;


namespace TellaLin.Studio.Core
{
    /// <summary>
    /// The main controller 
    /// </summary>
    public class RentaVioController : BaseController, IHandleMessage<ApplicationClosedEvent>, IHandleMessage<NavigateToStartView>,
        IHandleMessage<NavigateToTrialLicenseExpired>, IHandleMessage<NavigateToLicenseExpired>, IHandleMessage<NavigateToNoLicenseLeft>,
        IHandleMessage<NavigateToTellaLinStudioView>, IHandleMessage<NavigateToLoggingConfiguration>,
         IHandleMessage<NavigateToEditTimeEntry>, IHandleMessage<NavigateToEditActiveTimeEntry>, IHandleMessage<EnterPasswordEvent>,
        IHandleMessage<NavigateToStudioClosingView>, IHandleMessage<NavigateToChangePassword>, IHandleMessage<TpForceBindingUpdateEvent>

    {
        /// <summary>
        /// Controller start-up does nothing here but register the project, customer, task and time
        /// entry DTO mappings.
        /// </summary>
        public override void Init()
        {
            InitMappings();
        }

        private static void InitMappings()
        {
            // Project
            ProjectDtoMapping.Init();

            // Customer
            CustomerDtoMapping.Init();

            // task
            TaskDtoMapping.Init();

            // time entry
            TimeEntryDtoMapping.Init();
        }

        /// <summary>
        /// Signals the service host thread, which then closes every hosted service; Stop returns at
        /// once and does not wait for the hosts to close.
        /// </summary>
        public void Handle(ApplicationClosedEvent message)
        {
            RentaVioServiceHoster.Stop();
        }

        // The Studio has no registration page: a licence fault is told in a message.
        public void Handle(NavigateToTrialLicenseExpired message)
        {
            // All three licence messages use the TellaLinPro product label as the caption.
            MessageBox.Show(StartupUserProfileStrings.TrialLicenseExpiredInformation, ApplicationHelper.GetProductLabel(ProductLine.TellaLinPro));
        }

        public void Handle(NavigateToLicenseExpired message)
        {
            MessageBox.Show(StartupUserProfileStrings.LicenseExpiredInformation, ApplicationHelper.GetProductLabel(ProductLine.TellaLinPro));
        }

        public void Handle(NavigateToNoLicenseLeft message)
        {
            MessageBox.Show(StartupUserProfileStrings.NoLicenseLeft, ApplicationHelper.GetProductLabel(ProductLine.TellaLinPro));
        }


        public void Handle(NavigateToStartView message)
        {
            NavigateToPage("Views/StartView.xaml");
        }

 
        public void Handle(NavigateToTellaLinStudioView message)
        {
            var parent = System.Windows.Application.Current.MainWindow;
            // When full screen is on, the main window is maximized and kept above other windows;
            // when it is off, the window is restored to normal size and Topmost is cleared.
            parent.WindowState = message.StudioSettings.RentaVioWindowFullScreen
                ? WindowState.Maximized
                : WindowState.Normal;
            parent.Topmost = message.StudioSettings.RentaVioWindowFullScreen;

            NavigateToPage("Views/TellaLinStudioView.xaml", message);
        }

        public void Handle(NavigateToLoggingConfiguration message)
        {
            NavigateToPage("Views/ConfigurationView.xaml", message);
        }

        public void Handle(NavigateToEditTimeEntry message)
        {
            NavigateToPage("Views/EditTimeEntryView.xaml", message);
        }

        public void Handle(NavigateToEditActiveTimeEntry message)
        {
            NavigateToPage("Views/EditActiveTimeEntryView.xaml", message);
        }

        public void Handle(EnterPasswordEvent message)
        {
            NavigateToPage("Views/EnterPasswordView.xaml", message);
        }

        public void Handle(NavigateToStudioClosingView message)
        {
            NavigateToPage("Views/StudioClosingView.xaml", message);
        }

        public void Handle(NavigateToChangePassword message)
        {
            NavigateToPage("Views/ChangePasswordView.xaml", message);
        }

        public void Handle(TpForceBindingUpdateEvent message)
        {
            // Focus and bindings belong to the UI thread, so a call from another thread re-runs
            // this handler there and waits for it.
            if (!System.Windows.Application.Current.Dispatcher.CheckAccess())
            {
                // The wait handle lets the calling thread wait for the handler even when it runs
                // later through InvokeAsync.
                var waitHandle = new System.Threading.AutoResetEvent(false);
                Action action = () =>
                {
                    // Errors in the UI-thread run are swallowed, so the finally block always
                    // releases the waiting caller.
                    try
                    {
                        Handle(message);
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        waitHandle.Set();
                    }
                };
                try
                {
                    // Invoke blocks for at most InvocationTimeout; if the UI thread does not run
                    // the action in that time, the catch queues it again with InvokeAsync.
                    System.Windows.Application.Current.Dispatcher.Invoke(action, System.Windows.Threading.DispatcherPriority.Normal,
                        System.Threading.CancellationToken.None, InvocationTimeout);
                }
                catch (TimeoutException)
                {
                    System.Windows.Application.Current.Dispatcher.InvokeAsync(action);
                }
                // After a successful Invoke the handle is already set, so this returns at once.
                // After a timeout it waits up to InvocationTimeout again, and the result is
                // ignored, so the caller goes on even if the action has not run.
                waitHandle.WaitOne(InvocationTimeout);
                return;
            }

            // The window added last to Application.Windows is used, for example a dialog opened
            // over the main window.
            var index = System.Windows.Application.Current.Windows.Count - 1;
            var window = System.Windows.Application.Current.Windows[index];

            if (window == null)
            {
                return;
            }

            // Only a focused TextBox is handled; any other focused element, or no focused element
            // at all, leaves bindings untouched.
            var value = FocusManager.GetFocusedElement(window);
            if (!(value is TextBox))
            {
                return;
            }

            var bindingExpression = (value as TextBox)
                .GetBindingExpression(TextBox.TextProperty);

            // UpdateSource writes the current text into the bound property at once. This matters
            // for bindings that would otherwise update only when the TextBox loses focus.
            if (bindingExpression != null)
            {
                bindingExpression.UpdateSource();
            }
        }
    }
}
