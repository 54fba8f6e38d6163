/*
 * Registers view-model bindings in the shared Ninject kernel and exposes each view model as a
 * static property that hands out an instance resolved from that kernel. The static constructor
 * runs before any property is read, so every getter resolves against the bindings set there. Each
 * getter keeps the instance it last returned in a static field and disposes that earlier instance
 * when a different one replaces it. Singleton-scoped types come back as the same instance, so they
 * survive repeated reads. Transient-scoped types are replaced on every read, and the earlier
 * instance is disposed.
 */
using PrilaVia.Utils.IoC;
using Ninject;
using TellaLin.MVVM.ViewModels;
using TellaLin.Studio.ViewModels;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.ViewModels;

namespace TellaLin.Studio.Core
{
    /// <summary>
    /// Holds only static members, so every locator instance shares the same backing fields and the
    /// same kernel bindings.
    /// </summary>
    public class RentaVioViewModelLocator
    {
        /// <summary>
        /// Runs once, before the first read of any property below, so each getter resolves against
        /// these bindings. InSingletonScope makes the kernel return one shared instance per type,
        /// while InTransientScope returns a new one on every Get; this decides whether a getter's
        /// dispose step fires.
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
        /// Each field holds the instance its property last returned, so the next read can dispose
        /// it when it is replaced.
        /// </summary>
        private static BarcodeInputViewModel backingBarcodeViewModel;
        private static ChangePasswordViewModel backingChangePasswordViewModel;
        private static StudioClosingViewModel backingStudioClosingViewModel;
        private static EnterPasswordViewModel backingEnterPasswordViewModel;
        /// <summary>
        /// Two fields of one type let the two edit properties below track their instances
        /// separately.
        /// </summary>
        private static StudioEditTimeEntryViewModel backingEditActiveTimeEntryViewModel;
        private static StudioEditTimeEntryViewModel backingEditTimeEntryViewModel;
        private static LoggingConfigurationViewModel backingLoggingConfigurationViewModel;
        private static TellaLinStudioViewModel backingTellaLinStudioViewModel;
        private static StartViewModel backingStartViewModel;
        private static MainWindowViewModel backingMainWindowViewModel;

        /// <summary>
        /// Every read fetches an instance from the kernel, then disposes the previous instance
        /// unless the kernel returned that same instance again.
        /// Binding to this property more than once therefore shares the single instance.
        /// </summary>
        public static MainWindowViewModel MainWindowViewModel
        {
            get
            {
                var instance = IoC.Kernel.Get<MainWindowViewModel>();
                // The reference check stops the getter from disposing the instance it is about to
                // return, which is the normal case for this singleton binding. The IsDisposed
                // check skips an instance already disposed elsewhere.
                if (backingMainWindowViewModel != null && !ReferenceEquals(backingMainWindowViewModel, instance) && !backingMainWindowViewModel.IsDisposed)
                {
                    backingMainWindowViewModel.Dispose();
                }
                backingMainWindowViewModel = instance;
                return backingMainWindowViewModel;
            }
        }
        /// <summary>
        /// Follows the same rule: an instance is fetched first, then the previous one is
        /// disposed if it differs.
        /// </summary>
        public static StartViewModel StartViewModel
        {
            get
            {
                var instance = IoC.Kernel.Get<StartViewModel>();
                if (backingStartViewModel != null && !ReferenceEquals(backingStartViewModel, instance) && !backingStartViewModel.IsDisposed)
                {
                    backingStartViewModel.Dispose();
                }
                backingStartViewModel = instance;
                return backingStartViewModel;
            }
        }

        public static TellaLinStudioViewModel TellaLinStudioViewModel
        {
            get
            {
                // Disposal comes before the new instance is resolved. If Get throws, the field
                // still points at the disposed instance, and the next read skips Dispose through
                // the IsDisposed check.
                if (backingTellaLinStudioViewModel != null && !backingTellaLinStudioViewModel.IsDisposed)
                {
                    backingTellaLinStudioViewModel.Dispose();
                }
                // The binding is transient, so each read replaces the last one: read one stores
                // instance A, and read two disposes A and stores a new B. Anything still holding A
                // then holds a disposed view model.
                backingTellaLinStudioViewModel = IoC.Kernel.Get<TellaLinStudioViewModel>();
                return backingTellaLinStudioViewModel;
            }
        }

        public static LoggingConfigurationViewModel LoggingConfigurationViewModel
        {
            get
            {
                // Uses the same dispose-then-resolve order as above; with a transient binding,
                // every read disposes the instance the previous read returned.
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
        /// Resolves the same type and transient binding as EditTimeEntryViewModel but through its
        /// own field, so reading one property never disposes the instance handed out by the other.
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
        /// Resolves through the binding registered for this type in the static constructor, then
        /// disposes the previous instance if it differs.
        /// </summary>
        public static EnterPasswordViewModel EnterPasswordViewModel
        {
            get
            {
                var instance = IoC.Kernel.Get<EnterPasswordViewModel>();
                // The binding above is singleton-scoped, so the kernel normally returns the stored
                // instance and the reference check skips disposal.
                if (backingEnterPasswordViewModel != null && !ReferenceEquals(backingEnterPasswordViewModel, instance) && !backingEnterPasswordViewModel.IsDisposed)
                {
                    backingEnterPasswordViewModel.Dispose();
                }
                backingEnterPasswordViewModel = instance;
                return backingEnterPasswordViewModel;
            }
        }

        /// <summary>
        /// Follows the same rule: an instance is fetched first, then the previous one is
        /// disposed if it differs.
        /// </summary>
        public static StudioClosingViewModel StudioClosingViewModel
        {
            get
            {
                var instance = IoC.Kernel.Get<StudioClosingViewModel>();
                if (backingStudioClosingViewModel != null && !ReferenceEquals(backingStudioClosingViewModel, instance) && !backingStudioClosingViewModel.IsDisposed)
                {
                    backingStudioClosingViewModel.Dispose();
                }
                backingStudioClosingViewModel = instance;
                return backingStudioClosingViewModel;
            }
        }
        
        public static ChangePasswordViewModel ChangePasswordViewModel
        {
            get
            {
                // The binding is transient, so a reference kept from an earlier read points at an
                // instance disposed here.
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
                // The field name differs from the property name; this field is the only state the
                // getter reads and replaces.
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
