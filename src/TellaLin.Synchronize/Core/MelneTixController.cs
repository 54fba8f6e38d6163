/*
 * Routes event-aggregator messages for the synchronization UI. Each navigate message maps to a
 * XAML page path handed to the inherited NavigateToPage, some with the message attached and some
 * without. Licence messages become modal message boxes, and application close stops the service
 * hoster. Full-mode picker requests hide the navigation area and switch to a fade, and OnNavigated
 * switches back once a non-FullMode page arrives. These two halves share that state only through
 * the messages they publish.
 */
using System;
using System.Windows;
using TellaLin.Metro.Wpf.Controller;
using TellaLin.Metro.Wpf.Controls.Picker;
using TellaLin.Metro.Wpf.Events;
using TellaLin.MVVM.EventAggregation;
using TellaLin.Synchronize.NavigationEvents;
using AnimationMode = TellaLin.Metro.Wpf.Frames.AnimationMode;
using System.Threading;
using TellaLin.Synchronize.Pages;
using System.Windows.Navigation;
using TellaLin.Enums.Core;
using TellaLin.Utils;
using TellaLin.Wpf.Common.UI.NavigationEvents;
using TellaLin.Wpf.Common.UI.Resources;

namespace TellaLin.Synchronize.Core
{
    /// <summary>
    /// Each IHandleMessage interface adds one Handle overload, so a new page message needs both an
    /// interface entry here and a matching method.
    /// </summary>
    public class MelneTixController : BaseController,
        IHandleMessage<NavigateToEnterSyncDataPage>,
        IHandleMessage<NavigateToValidatePulledTimeEntryPage>,
        IHandleMessage<NavigateToSynchronizeTimeEntryPage>,
        IHandleMessage<NavigateToChooseSynchronizationPage>,
        IHandleMessage<SetFocusOnPasswordBoxEvent>,
        IHandleMessage<NavigateToChooseProjectsToUploadPage>,
        IHandleMessage<NavigateToChooseCustomersToUploadPage>,
        IHandleMessage<NavigateToEnterUploadDataPage>,
        IHandleMessage<NavigateToUploadProjectsPage>,
        IHandleMessage<NavigateToValidatePulledProjectsPage>,
        IHandleMessage<NavigateToSynchronizeProjectsPage>,
        IHandleMessage<NavigateToChooseTimeEntriesToUploadPage>,
        IHandleMessage<NavigateToUploadTimeEntryPage>,
        IHandleMessage<ApplicationClosedEvent>,
        IHandleMessage<NavigateToTrialLicenseExpired>,
        IHandleMessage<NavigateToLicenseExpired>,
        IHandleMessage<NavigateToNoLicenseLeft>
    {
        public void Handle(NavigateToEnterSyncDataPage message)
        {
            // The message is passed along with the path, so the target page can receive it as
            // navigation data.
            this.NavigateToPage("Pages/EnterSyncDataPage.xaml", message);
        }

        public void Handle(ApplicationClosedEvent message)
        {
            // Stops the hosted service when the application closes, so later service calls made
            // through the hoster cannot be expected to work.
            MelneTixServiceHoster.Stop();
        }

        // Synchronize has no registration page: a licence fault is told in a message.
        public void Handle(NavigateToTrialLicenseExpired message)
        {
            // MessageBox.Show is modal and blocks this handler until the user dismisses it; the
            // caption is always the Monitoring product label.
            MessageBox.Show(StartupUserProfileStrings.TrialLicenseExpiredInformation, ApplicationHelper.GetProductLabel(ProductLine.Monitoring));
        }

        public void Handle(NavigateToLicenseExpired message)
        {
            MessageBox.Show(StartupUserProfileStrings.LicenseExpiredInformation, ApplicationHelper.GetProductLabel(ProductLine.Monitoring));
        }

        public void Handle(NavigateToNoLicenseLeft message)
        {
            MessageBox.Show(StartupUserProfileStrings.NoLicenseLeft, ApplicationHelper.GetProductLabel(ProductLine.Monitoring));
        }

        public void Handle(NavigateToValidatePulledTimeEntryPage message)
        {
            // The page path is relative to the application, so renaming or moving the XAML file
            // breaks this navigation without a compile error.
            this.NavigateToPage("Pages/ValidatePulledTimeEntryPage.xaml", message);
        }

        public void Handle(NavigateToSynchronizeTimeEntryPage message)
        {
            this.NavigateToPage("Pages/SynchronizeTimeEntryPage.xaml", message);
        }

        public void Handle(SetFocusOnPasswordBoxEvent message)
        {
            // Focus only applies while the start page is shown; otherwise the event is ignored.
            if (this.CurrentPage is StartPage startPage)
            {
                try
                {
                    // BeginInvoke only queues the action and returns at once, so the surrounding
                    // catch sees only failures in queuing; exceptions thrown later by Sleep or
                    // Focus are not caught here.
                    startPage.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // The sleep runs on the UI thread inside the dispatched action, so it
                        // blocks the UI for 200 ms before focusing the password box.
                        Thread.Sleep(200);
                        // The page is captured when the event arrives; if the user navigates away
                        // during the 200 ms, focus still goes to that old page's box.
                        startPage.pwdBox.Focus();
                    }));
                }
                catch { }
            }
        }

        /// <summary>
        /// Unlike most pages, this navigation passes no message, so the target page gets no
        /// parameters.
        /// </summary>
        public void Handle(NavigateToChooseSynchronizationPage message)
        {
            this.NavigateToPage("Pages/ChooseSynchronizationPage.xaml");
        }

        public void Handle(NavigateToChooseProjectsToUploadPage message)
        {
            // Like the choose-synchronization page, this target gets no message and so no
            // parameters.
            this.NavigateToPage("Pages/ChooseProjectsToUploadPage.xaml");
        }

        public void Handle(NavigateToEnterUploadDataPage message)
        {
            this.NavigateToPage("Pages/EnterUploadDataPage.xaml", message);
        }

        public void Handle(NavigateToUploadProjectsPage message)
        {
            this.NavigateToPage("Pages/UploadProjectsPage.xaml", message);
        }

        public void Handle(NavigateToValidatePulledProjectsPage message)
        {
            this.NavigateToPage("Pages/ValidatePulledProjectsPage.xaml", message);
        }

        public void Handle(NavigateToSynchronizeProjectsPage message)
        {
            this.NavigateToPage("Pages/SynchronizeProjectsPage.xaml", message);
        }

        public void Handle(NavigateToChooseTimeEntriesToUploadPage message)
        {
            // Navigates without the message as well.
            this.NavigateToPage("Pages/ChooseTimeEntriesToUploadPage.xaml");
        }

        /// <summary>
        /// Full-mode pickers are shown without the navigation area and with a fade; OnNavigated
        /// restores both.
        /// </summary>
        public override void Handle(ListPickerFullModeRequest message)
        {
            this.EventAggregator.PublishMessage<HideNavigationArea>(new HideNavigationArea());
            this.EventAggregator.PublishMessage<SetAnimationMode>(new SetAnimationMode(AnimationMode.Fade));
            // The base handler runs only after both messages are published, so subscribers already
            // see the hidden area and the fade when it runs.
            base.Handle(message);
        }

        public override void Handle(DatePickerFullModeRequest message)
        {
            this.EventAggregator.PublishMessage<HideNavigationArea>(new HideNavigationArea());
            this.EventAggregator.PublishMessage<SetAnimationMode>(new SetAnimationMode(AnimationMode.Fade));
            // Mirrors the list-picker override, publishing the same two messages in the same
            // order.
            base.Handle(message);
        }

        /// <summary>
        /// Pages whose type name ends in "FullMode" keep the fade and hidden navigation area; any
        /// other page, or a null content, restores the slide and shows the area again.
        /// </summary>
        protected override void OnNavigated(object sender, NavigationEventArgs e)
        {
            // For a content of type ListPickerFullMode, EndsWith returns true, the negation gives
            // false, and the reset is skipped. For null content, ?. yields null, ?? turns it into
            // false, and the negation enters the block. The match is case-sensitive, so a name
            // ending in "Fullmode" also resets.
            if (!(e.Content?.GetType().Name.EndsWith("FullMode") ?? false))
            {
                this.EventAggregator.PublishMessage<SetAnimationMode>(new SetAnimationMode(AnimationMode.Slide));
                this.EventAggregator.PublishMessage<ShowNavigationArea>(new ShowNavigationArea());
            }

            // The base handler runs on every navigation, after any reset messages, whichever
            // branch was taken.
            base.OnNavigated(sender, e);
        }

        public void Handle(NavigateToUploadTimeEntryPage message)
        {
            this.NavigateToPage("Pages/UploadTimeEntryPage.xaml", message);
        }

        public void Handle(NavigateToChooseCustomersToUploadPage message)
        {
            // Unlike the projects and time-entries choice pages, this one forwards its message.
            this.NavigateToPage("Pages/ChooseCustomersToUploadPage.xaml", message);
        }
    }
}
