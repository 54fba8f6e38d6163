/*
 * Registers the synchronize and upload view models in the IoC kernel and exposes each one through
 * a static property that resolves it from the kernel on every read. Most are bound as singletons,
 * so repeated reads return the same instance. The three Choose...ToUpload view models are bound to
 * factory methods with no scope, so each read builds a new one from the registered IClientRegistry
 * and initializes it. IClientRegistry must be resolvable whenever one of those three is requested.
 */
using PrilaVia.Utils.IoC;
using TellaLin.Synchronize.ViewModels;
using TellaLin.Wpf.Common.UI.Configuration;

namespace TellaLin.Synchronize.Core
{
    public class MelneTixViewModelLocator
    {
        public static void Init()
        {
            // Singleton scope makes each of these one shared instance for the kernel's lifetime,
            // so any state a view model holds is seen by every reader of its property.
            IoC.Kernel.Bind<SynchronizeViewModel>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<StartPageViewModel>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<EnterSyncDataViewModel>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<ValidatePulledTimeEntryViewModel>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<SynchronizeTimeEntryViewModel>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<ChooseSynchronizationViewModel>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<UploadProjectsViewModel>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<UploadTimeEntryViewModel>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<EnterUploadDataViewModel>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<ValidatePulledProjectsViewModel>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<SynchronizeProjectsViewModel>().ToSelf().InSingletonScope();

            // Without a scope, Ninject's default transient behaviour runs this factory on every
            // resolve. It constructs the view model with the registered IClientRegistry and calls
            // Initialize before returning it, so callers always get a ready instance and no state
            // from an earlier instance carries over.
            IoC.Kernel.Bind<ChooseProjectsToUploadViewModel>().ToMethod(context =>
                {
                    ChooseProjectsToUploadViewModel viewModel = new(IoC.Kernel.Get<IClientRegistry>());
                    viewModel.Initialize();
                    return viewModel;
                });

            // Same per-resolve factory as for projects, here for customers.
            IoC.Kernel.Bind<ChooseCustomersToUploadViewModel>().ToMethod(context =>
            {
                ChooseCustomersToUploadViewModel viewModel = new(IoC.Kernel.Get<IClientRegistry>());
                viewModel.Initialize();
                return viewModel;
            });

            // Same per-resolve factory, here for time entries.
            IoC.Kernel.Bind<ChooseTimeEntriesToUploadViewModel>().ToMethod(context =>
            {
                ChooseTimeEntriesToUploadViewModel viewModel = new(IoC.Kernel.Get<IClientRegistry>());
                viewModel.Initialize();
                return viewModel;
            });

            UploadTimeEntryViewModel.Initialize();
            ChooseCustomersToUploadViewModel.Initialize();
            SynchronizeViewModel.Initialize();
            StartPageViewModel.Initialize();
            EnterSyncDataViewModel.Initialize();
            ValidatePulledTimeEntryViewModel.Initialize();
            SynchronizeTimeEntryViewModel.Initialize();
            ChooseSynchronizationViewModel.Initialize();
            UploadProjectsViewModel.Initialize();
            EnterUploadDataViewModel.Initialize();
            ValidatePulledProjectsViewModel.Initialize();
            SynchronizeProjectsViewModel.Initialize();
        }

        /// <summary>
        /// Each read returns a newly built and initialized instance because the binding is
        /// transient; keep a reference if the same view model must be used twice.
        /// </summary>
        public static ChooseTimeEntriesToUploadViewModel ChooseTimeEntriesToUploadViewModel
        {
            get { return IoC.Kernel.Get<ChooseTimeEntriesToUploadViewModel>(); }
        }

        /// <summary>
        /// Singleton binding, so every read returns the same instance.
        /// </summary>
        public static UploadTimeEntryViewModel UploadTimeEntryViewModel
        {
            get { return IoC.Kernel.Get<UploadTimeEntryViewModel>(); }
        }

        public static SynchronizeProjectsViewModel SynchronizeProjectsViewModel
        {
            get { return IoC.Kernel.Get<SynchronizeProjectsViewModel>(); }
        }

        public static ValidatePulledProjectsViewModel ValidatePulledProjectsViewModel
        {
            get { return IoC.Kernel.Get<ValidatePulledProjectsViewModel>(); }
        }

        public static EnterUploadDataViewModel EnterUploadDataViewModel
        {
            get { return IoC.Kernel.Get<EnterUploadDataViewModel>(); }
        }

        public static UploadProjectsViewModel UploadProjectsViewModel
        {
            get { return IoC.Kernel.Get<UploadProjectsViewModel>(); }
        }

        /// <summary>
        /// Transient like the time-entry chooser: each read yields a new, initialized instance.
        /// </summary>
        public static ChooseProjectsToUploadViewModel ChooseProjectsToUploadViewModel
        {
            get { return IoC.Kernel.Get<ChooseProjectsToUploadViewModel>(); }
        }

        /// <summary>
        /// Transient as well: each read yields a new, initialized instance.
        /// </summary>
        public static ChooseCustomersToUploadViewModel ChooseCustomersToUploadViewModel
        {
            get { return IoC.Kernel.Get<ChooseCustomersToUploadViewModel>(); }
        }

        public static ChooseSynchronizationViewModel ChooseSynchronizationViewModel
        {
            get { return IoC.Kernel.Get<ChooseSynchronizationViewModel>(); }
        }

        public static SynchronizeViewModel SynchronizeViewModel
        {
            get { return IoC.Kernel.Get<SynchronizeViewModel>(); }
        }

        public static StartPageViewModel StartPageViewModel
        {
            get { return IoC.Kernel.Get<StartPageViewModel>(); }
        }

        public static EnterSyncDataViewModel EnterSyncDataViewModel
        {
            get { return IoC.Kernel.Get<EnterSyncDataViewModel>(); }
        }

        public static ValidatePulledTimeEntryViewModel ValidatePulledTimeEntryViewModel
        {
            get { return IoC.Kernel.Get<ValidatePulledTimeEntryViewModel>(); }
        }

        public static SynchronizeTimeEntryViewModel SynchronizeTimeEntryViewModel
        {
            get { return IoC.Kernel.Get<SynchronizeTimeEntryViewModel>(); }
        }
    }
}
