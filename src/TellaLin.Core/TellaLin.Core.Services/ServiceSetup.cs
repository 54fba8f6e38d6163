/*
 * Registers the core service implementations with the shared Ninject kernel so that each interface
 * resolves to one shared instance. Init runs its bindings only when Mapper accepts this class's
 * name, and it then resolves the reporting service at once, so that service is built during setup
 * instead of on first use.
 */
using System.Runtime.CompilerServices;
using TellaLin.Core.Services.AuthenticationService;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.Events;
using TellaLin.Cloud;
using PrilaVia.Utils.Mapping;
using PrilaVia.Utils.IoC;
using Ninject;

namespace TellaLin.Core.Services {
    public static class ServiceSetup {
        /// <summary>
        /// Initialize all necessary factory objects and bind them with IoC.
        /// </summary>
        public static void Init () {
            // Init binds nothing when Mapper.TryRegister returns false for this class's full name.
            // A call that gets false leaves the kernel as it was and adds no second bindings for
            // the same interfaces.
            if (Mapper.TryRegister (typeof (ServiceSetup).FullName) == false) {
                return;
            }

            // InSingletonScope makes the kernel create one instance per binding and hand that same
            // instance to every request for the interface.
            IoC.Kernel.Bind<IInternalAuthentication>().To<SecuredInternalAuthentication> ().InSingletonScope ();
            IoC.Kernel.Bind<ICloudSyncService>().To<CloudSyncService> ().InSingletonScope ();

            /* Bind service entities.*/
            IoC.Kernel.Bind<Services.AuthenticationService.ITpAuthenticationService>().To<TpAuthenticationService>().InSingletonScope();
            IoC.Kernel.Bind<Services.ConfigurationService.IConfigurationService>().To<ConfigurationServiceImpl>().InSingletonScope();
            IoC.Kernel.Bind<Services.CustomerService.ICustomerService>().To<CustomerServiceImpl>().InSingletonScope();
            IoC.Kernel.Bind<Services.CustomFieldService.ICustomFieldService>().To<CustomFieldServiceImpl>().InSingletonScope();
            IoC.Kernel.Bind<Services.DocumentService.IDocumentService>().To<DocumentServiceImpl>().InSingletonScope();
            IoC.Kernel.Bind<Services.HolidayService.IHolidayService>().To<HolidayServiceImpl>().InSingletonScope();
            IoC.Kernel.Bind<Services.LicensingService.ILicensingService>().To<LicensingServiceImpl>().InSingletonScope();
            IoC.Kernel.Bind<Services.MailingService.IMailingService>().To<MailingServiceImpl>().InSingletonScope();
            IoC.Kernel.Bind<Services.ProfileService.IUserProfileService>().To<UserProfileServiceImpl>().InSingletonScope();
            IoC.Kernel.Bind<Services.ProjectService.IProjectService>().To<ProjectServiceImpl>().InSingletonScope();
            // This service is bound like the others, but it is also resolved at the end of Init.
            IoC.Kernel.Bind<Services.ReportingService.IReportingService>().To<ReportingServiceImpl>().InSingletonScope();
            IoC.Kernel.Bind<Services.SummaryService.ISummaryService>().To<SummaryServiceImpl>().InSingletonScope();
            IoC.Kernel.Bind<Services.SyncService.ITpSyncService>().To<TpSyncServiceImpl>().InSingletonScope();
            IoC.Kernel.Bind<Services.TaskService.ICommonTaskService>().To<CommonTaskServiceImpl>().InSingletonScope();
            IoC.Kernel.Bind<Services.TimeEntryLoggingService.ITimeEntryLoggingService>().To<TimeEntryLoggingServiceImpl>().InSingletonScope();
            IoC.Kernel.Bind<Services.TimeEntryService.ITimeEntryService>().To<TimeEntryServiceImpl>().InSingletonScope();
            IoC.Kernel.Bind<Services.UserGroupService.IUserGroupService>().To<UserGroupServiceImpl>().InSingletonScope();
            IoC.Kernel.Bind<Services.WorkModelService.IWorkModelService>().To<WorkModelServiceImpl>().InSingletonScope();
            IoC.Kernel.Bind<Services.ApprovalService.IApprovalService>().To<ApprovalServiceImpl>().InSingletonScope();

            // Resolving here creates the singleton reporting service now. The instance is
            // discarded by this line but kept by the kernel, and any failure while building it is
            // thrown from Init.
            IoC.Kernel.Get<Services.ReportingService.IReportingService> ();
        }
    }
}
