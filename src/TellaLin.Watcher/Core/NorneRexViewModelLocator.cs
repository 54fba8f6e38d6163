/*
 * Hands out the watcher's page view models to XAML bindings and keeps one live instance per key.
 * Every read of a page property disposes the instance handed out before under that key, then
 * creates, initializes and stores a new one, so each navigation starts with fresh state. The
 * Existing properties only look up the stored instance, which lets one page reach another page's
 * view model without replacing it. A lock around the shared dictionary keeps concurrent reads from
 * disposing or replacing the same entry twice.
 */
using System;
using System.Collections.Generic;
using PrilaVia.Utils.IoC;
using TellaLin.MVVM.ViewModels;
using TellaLin.Watcher.ViewModels;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.ViewModels;

namespace TellaLin.Watcher.Core
{
    /// <summary>
    /// The view models of the watcher's pages, for binding in XAML. Each read of a property disposes
    /// the instance handed out last for it and creates and initializes a new one.
    /// </summary>
    public class NorneRexViewModelLocator
    {
        /// <summary>
        /// Maps a key, the name of the locator property, to the instance handed out last; a
        /// disposed entry stays here until it is replaced.
        /// </summary>
        private static readonly Dictionary<string, ViewModelBase> current = new Dictionary<string, ViewModelBase>();

        /// <summary>The stopwatch shown last, null before the stopwatch page was opened.</summary>
        public static StopWatchViewModel ExistingStopWatchViewModel => Existing<StopWatchViewModel>(nameof(StopWatchViewModel));

        /// <summary>
        /// Reading this property disposes the stopwatch currently shown, so code that needs the
        /// running one must use ExistingStopWatchViewModel.
        /// </summary>
        public static StopWatchViewModel StopWatchViewModel => Next(nameof(StopWatchViewModel), () => new StopWatchViewModel(Registry));

        public static LogonViewModel LogonViewModel => Next(nameof(LogonViewModel), () => new LogonViewModel());

        public static ChangePasswordViewModel ChangePasswordViewModel => Next(nameof(ChangePasswordViewModel), () => new ChangePasswordViewModel());

        public static LoggingConfigurationViewModel LoggingConfigurationViewModel => Next(nameof(LoggingConfigurationViewModel), () => new LoggingConfigurationViewModel(Registry));

        public static EditTimeEntryViewModel EditTimeEntryViewModel => Next(nameof(EditTimeEntryViewModel), () => new EditTimeEntryViewModel(Registry, null, null, false, null));

        /// <summary>
        /// Same type as EditTimeEntryViewModel but under its own key, so editing the active entry
        /// does not dispose an open edit of another entry.
        /// </summary>
        public static EditTimeEntryViewModel EditActiveTimeEntryViewModel => Next(nameof(EditActiveTimeEntryViewModel), () => new EditTimeEntryViewModel(Registry, null, null, false, null));

        public static EditProjectsViewModel EditProjectsViewModel => Next(nameof(EditProjectsViewModel), () => new EditProjectsViewModel(Registry));

        public static EditProjectViewModel EditProjectViewModel => Next(nameof(EditProjectViewModel), () => new EditProjectViewModel(Registry));

        public static EditTaskViewModel EditTaskViewModel => Next(nameof(EditTaskViewModel), () => new EditTaskViewModel(Registry));

        public static DisplaySettingsViewModel DisplaySettingsViewModel => Next(nameof(DisplaySettingsViewModel), () => new DisplaySettingsViewModel(Registry));

        public static SelectDefaultProjectModeViewModel SelectDefaultProjectModeViewModel => Next(nameof(SelectDefaultProjectModeViewModel), () => new SelectDefaultProjectModeViewModel(Registry));

        /// <summary>The configuration page shown last, which the default project selection writes back to.</summary>
        public static LoggingConfigurationViewModel ExistingLoggingConfigurationViewModel => Existing<LoggingConfigurationViewModel>(nameof(LoggingConfigurationViewModel));

        /// <summary>
        /// Resolved again at every creation rather than cached.
        /// </summary>
        private static IClientRegistry Registry => IoC.Kernel.Get<IClientRegistry>();

        private static T Existing<T>(string key) where T : ViewModelBase
        {
            lock (current)
            {
                // Returns null when the key was never filled or its instance has already been
                // disposed.
                return current.TryGetValue(key, out var viewModel) && !viewModel.IsDisposed ? (T)viewModel : null;
            }
        }

        private static T Next<T>(string key, Func<T> create) where T : ViewModelBase
        {
            lock (current)
            {
                if (current.TryGetValue(key, out var previous) && !previous.IsDisposed)
                {
                    // The previous instance is disposed before its replacement is created, so the
                    // two never run side by side.
                    previous.Dispose();
                }

                var viewModel = create();
                // Initialize runs before the instance is stored and returned, so callers always
                // receive an initialized view model.
                viewModel.Initialize();
                current[key] = viewModel;
                return viewModel;
            }
        }
    }
}
