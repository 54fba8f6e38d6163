/*
 * Sets up the watcher's main window and starts the sign-in. The constructor applies the stored
 * display settings, gives the controller this window's frame and publishes the sign-in message.
 * Its callback then opens the stopwatch or closes the window. Once a native handle exists, a
 * message hook restores the window on WM_SHOWME.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using PrilaVia.Utils.IoC;
using TellaLin.MVVM.Controller;
using TellaLin.Watcher.Core;
using TellaLin.Watcher.Entities;
using TellaLin.Watcher.NavigationEvents;
using TellaLin.Watcher.ViewModels;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.NavigationEvents;

namespace TellaLin.Watcher.Views
{
    /// <summary>
    /// The watcher window: signs the user in and then shows the stopwatch. A second watcher's
    /// WM_SHOWME brings it to the front.
    /// </summary>
    public partial class MainWindow
    {
        public MainWindow()
        {
            InitializeComponent();
            DisplaySettingsViewModel.Apply(this, IoC.Kernel.Get<IRegWatcherSettings>());
            // This runs before the sign-in message is published, so the controller already holds
            // this frame when it handles that message.
            Kernel.Instance.Controller.SetContentFrame(ContentFrame);
            Kernel.Instance.EventAggregator.PublishMessage(new NavigateToStartupUserProfile(NorneRexServiceLocator.Authentication,
                IoC.Kernel.Get<IClientRegistry>().RememberUser, loggedOn =>
                {
                    // The callback gets a bool? with three cases. True opens the stopwatch and
                    // null closes the window. False does nothing, so the window stays as it is.
                    if (loggedOn == true)
                    {
                        Kernel.Instance.EventAggregator.PublishMessage(new NavigateToStopWatchView());
                    }
                    else if (loggedOn == null)
                    {
                        Close();
                    }
                }));
        }

        /// <summary>
        /// A window has its native handle only from this point on, so the hook is added here. A
        /// source that is not an HwndSource gets no hook.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            (PresentationSource.FromVisual(this) as HwndSource)?.AddHook(WndProc);
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // A hidden or minimized window is shown again and focused. Every other message passes
            // through with handled left false.
            if ((uint)msg == NativeTpMessages.WM_SHOWME)
            {
                Visibility = Visibility.Visible;
                WindowState = WindowState.Normal;
                Activate();
                handled = true;
            }

            return IntPtr.Zero;
        }
    }
}
