using PrilaVia.Utils.IoC;
using Ninject;
using TellaLin.MVVM.ViewModels;
using TellaLin.Studio.ViewModels;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.ViewModels;

namespace TellaLin.Studio.Core
{
    public class RentaVioViewModelLocator
    {
        /// <summary>
        /// Bindings are registered once, when the type is first used, so they exist before any
        /// property below asks the kernel for an instance. Each view model is built through its
        /// provider, not by the kernel directly.
        /// </summary>
        static RentaVioViewModelLocator()
        {
            IoC.Kernel.Bind<MainWindowViewModel>().ToProvider(typeof(ViewModelProvider<MainWindowViewModel>)).InSingletonScope();
            IoC.Kernel.Bind<StartViewModel>().ToProvider(typeof(ViewModelProvider<StartViewModel>)).InSingletonScope();
            IoC.Kernel.Bind<TellaLinStudioViewModel>().ToProvider(typeof(ViewModelProvider<TellaLinStudioViewModel>)).InTransientScope();
            IoC.Kernel.Bind<EnterPasswordViewModel>().ToProvider(typeof(ViewModelProvider<LogonViewModel>)).InSingletonScope();
            IoC.Kernel.Bind<LoggingConfigurationViewModel>().ToProvider(typeof(ViewModelProvider<LoggingConfigurationViewModel>)).InTransientScope();
            IoC.Kernel.Bind<StudioEditTimeEntryViewModel>().ToProvider(typeof(ViewModelProvider<StudioEditTimeEntryViewModel>)).InTransientScope();
            IoC.Kernel.Bind<StudioClosingViewModel>().ToProvider(typeof(ViewModelProvider<StudioClosingViewModel>)).InSingletonScope();
            IoC.Kernel.Bind<ChangePasswordViewModel>().ToProvider(typeof(ViewModelProvider<ChangePasswordViewModel>)).InTransientScope();
            IoC.Kernel.Bind<BarcodeInputViewModel>().ToProvider(typeof(ViewModelProvider<BarcodeInputViewModel>)).InTransientScope();
        }

        #region ViewModels

        /// <summary>
        /// Each field holds the last instance handed out, so that the next request can dispose it.
        /// Only the most recent instance per property is tracked.
        /// </summary>
        private static BarcodeInputViewModel backingBarcodeViewModel;
        private static ChangePasswordViewModel backingChangePasswordViewModel;
        private static StudioClosingViewModel backingStudioClosingViewModel;
        private static EnterPasswordViewModel backingEnterPasswordViewModel;
        /// <summary>
        /// The active and non-active edit properties keep separate fields although they share a
        /// type, so requesting one never disposes the instance held by the other.
        /// </summary>
        private static StudioEditTimeEntryViewModel backingEditActiveTimeEntryViewModel;
        private static StudioEditTimeEntryViewModel backingEditTimeEntryViewModel;
        private static LoggingConfigurationViewModel backingLoggingConfigurationViewModel;
        private static TellaLinStudioViewModel backingTellaLinStudioViewModel;
        private static StartViewModel backingStartViewModel;
        private static MainWindowViewModel backingMainWindowViewModel;

        /// <summary>
        /// Every read disposes the previous instance and then fetches a new one from the kernel.
        /// Binding to this property more than once therefore ends the earlier consumer's instance.
        /// </summary>
        public static MainWindowViewModel MainWindowViewModel
        {
            get
            {
                // The IsDisposed check avoids disposing the same instance twice when something
                // else has already disposed it.
                if (backingMainWindowViewModel != null && !backingMainWindowViewModel.IsDisposed)
                {
                    backingMainWindowViewModel.Dispose();
                }
                // The field is set before the value is returned, so the next read can find and
                // dispose this instance.
                backingMainWindowViewModel = IoC.Kernel.Get<MainWindowViewModel>();
                return backingMainWindowViewModel;
            }
        }
        /// <summary>
        /// Follows the same rule: the previous instance is disposed first, then a new one is
        /// fetched.
        /// </summary>
        public static StartViewModel StartViewModel
        {
            get
            {
                if (backingStartViewModel != null && !backingStartViewModel.IsDisposed)
                {
                    backingStartViewModel.Dispose();
                }
                backingStartViewModel = IoC.Kernel.Get<StartViewModel>();
                return backingStartViewModel;
            }
        }

        /// <summary>
        /// Follows the same rule. This binding is transient, so every read yields a separate
        /// object.
        /// </summary>
        public static TellaLinStudioViewModel TellaLinStudioViewModel
        {
            get
            {
                if (backingTellaLinStudioViewModel != null && !backingTellaLinStudioViewModel.IsDisposed)
                {
                    backingTellaLinStudioViewModel.Dispose();
                }
                backingTellaLinStudioViewModel = IoC.Kernel.Get<TellaLinStudioViewModel>();
                return backingTellaLinStudioViewModel;
            }
        }

        public static LoggingConfigurationViewModel LoggingConfigurationViewModel
        {
            get
            {
                if (backingLoggingConfigurationViewModel != null && !backingLoggingConfigurationViewModel.IsDisposed)
                {
                    backingLoggingConfigurationViewModel.Dispose();
                }
                backingLoggingConfigurationViewModel = IoC.Kernel.Get<LoggingConfigurationViewModel>();
                return backingLoggingConfigurationViewModel;
            }
        }

        public static StudioEditTimeEntryViewModel EditTimeEntryViewModel
        {
            get
            {
                if (backingEditTimeEntryViewModel != null && !backingEditTimeEntryViewModel.IsDisposed)
                {
                    backingEditTimeEntryViewModel.Dispose();
                }
                backingEditTimeEntryViewModel = IoC.Kernel.Get<StudioEditTimeEntryViewModel>();
                return backingEditTimeEntryViewModel;
            }
        }

        /// <summary>
        /// Uses the same binding as EditTimeEntryViewModel but is tracked on its own.
        /// </summary>
        public static StudioEditTimeEntryViewModel EditActiveTimeEntryViewModel
        {
            get
            {
                if (backingEditActiveTimeEntryViewModel != null && !backingEditActiveTimeEntryViewModel.IsDisposed)
                {
                    backingEditActiveTimeEntryViewModel.Dispose();
                }
                backingEditActiveTimeEntryViewModel = IoC.Kernel.Get<StudioEditTimeEntryViewModel>();
                return backingEditActiveTimeEntryViewModel;
            }
        }

        /// <summary>
        /// Disposes the previous instance first, then resolves through the binding registered for
        /// this type in the static constructor.
        /// </summary>
        public static EnterPasswordViewModel EnterPasswordViewModel
        {
            get
            {
                if (backingEnterPasswordViewModel != null && !backingEnterPasswordViewModel.IsDisposed)
                {
                    backingEnterPasswordViewModel.Dispose();
                }
                backingEnterPasswordViewModel = IoC.Kernel.Get<EnterPasswordViewModel>();
                return backingEnterPasswordViewModel;
            }
        }

        /// <summary>
        /// Follows the same rule: the previous instance is disposed first, then a new one is
        /// fetched.
        /// </summary>
        public static StudioClosingViewModel StudioClosingViewModel
        {
            get
            {
                if (backingStudioClosingViewModel != null && !backingStudioClosingViewModel.IsDisposed)
                {
                    backingStudioClosingViewModel.Dispose();
                }
                backingStudioClosingViewModel = IoC.Kernel.Get<StudioClosingViewModel>();
                return backingStudioClosingViewModel;
            }
        }
        
        public static ChangePasswordViewModel ChangePasswordViewModel
        {
            get
            {
                if (backingChangePasswordViewModel != null && !backingChangePasswordViewModel.IsDisposed)
                {
                    backingChangePasswordViewModel.Dispose();
                }
                backingChangePasswordViewModel = IoC.Kernel.Get<ChangePasswordViewModel>();
                return backingChangePasswordViewModel;
            }
        }

        public static BarcodeInputViewModel BarcodeInputViewModel
        {
            get
            {
                if (backingBarcodeViewModel != null && !backingBarcodeViewModel.IsDisposed)
                {
                    backingBarcodeViewModel.Dispose();
                }
                backingBarcodeViewModel = IoC.Kernel.Get<BarcodeInputViewModel>();
                return backingBarcodeViewModel;
            }
        }
        #endregion
    }

}
