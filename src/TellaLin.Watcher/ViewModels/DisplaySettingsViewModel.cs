/*
 * Edits whether the watcher window stays on top and whether it shows in the taskbar. When the page
 * opens, it copies the stored settings into its properties. OK writes them back, saves them,
 * applies them to the main window and navigates back. Cancel only navigates back, so the stored
 * settings and the window stay unchanged.
 */
using System.Windows;
using System.Windows.Input;
using PrilaVia.Utils.IoC;
using TellaLin.MVVM.Events;
using TellaLin.Watcher.Entities;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Core;

namespace TellaLin.Watcher.ViewModels
{
    /// <summary>The local display settings of the watcher window; saving applies them to the main window.</summary>
    public class DisplaySettingsViewModel : TpViewModelBase
    {
        public DisplaySettingsViewModel(IClientRegistry clientRegistry) : base(clientRegistry, null, null)
        {
        }

        /// <summary>
        /// Resolved again on every use.
        /// </summary>
        private static IRegWatcherSettings Settings => IoC.Kernel.Get<IRegWatcherSettings>();

        public bool Topmost
        {
            get => GetPropertyValue(() => Topmost);
            set => SetPropertyValue(() => Topmost, value);
        }

        public bool ShowInTaskbar
        {
            get => GetPropertyValue(() => ShowInTaskbar);
            set => SetPropertyValue(() => ShowInTaskbar, value);
        }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            // Reloaded every time the page opens, so edits dropped by Cancel do not survive.
            Topmost = Settings.Topmost;
            ShowInTaskbar = Settings.ShowInTaskbar;
        }

        public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // One settings instance is fetched and reused, so the values written, saved and
            // applied come from the same object.
            var settings = Settings;
            settings.Topmost = Topmost;
            settings.ShowInTaskbar = ShowInTaskbar;
            settings.Save();
            // The window changes at once, without a restart.
            Apply(Application.Current.MainWindow, settings);
            EventAggregator.PublishMessage(new GoBackNavigationRequest());
        }

        public override void ExecuteCancelDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            EventAggregator.PublishMessage(new GoBackNavigationRequest());
        }

        /// <summary>Shows the window as the settings say.</summary>
        public static void Apply(Window window, IRegWatcherSettings settings)
        {
            // Only these two flags are copied; nothing else on the window is touched.
            window.Topmost = settings.Topmost;
            window.ShowInTaskbar = settings.ShowInTaskbar;
        }
    }
}
