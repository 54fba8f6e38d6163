/*
 * Sets up and exposes the business layer's services through one shared IoC kernel. Init registers
 * storage, service, connection, module and update-step bindings with IoC.Kernel and then
 * initialises the fixed data mappings. Each static property resolves its interface from the kernel
 * on every access, so they rely on the bindings that Init makes. Several services are wired as a
 * cached singleton that wraps a plain implementation, and GetUpdateServices collects update
 * services from the modules that TechModuleProvider reports as installed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Reflection;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Registry;
using TellaLin.Business.CachedServices;
using TellaLin.Business.DataAccess;
using TellaLin.Business.Config;
using TellaLin.Business.Updates;
using TellaLin.Common.DataAccess;
using TellaLin.Common.DataAccess.Mappings;
using TellaLin.Dao.Customers.Mappings;
using TellaLin.Dao.Groups.Mappings;
using TellaLin.Dao.Holidays.Mappings;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.TimeEntries.Mappings;
using TellaLin.Dao.Users;
using TellaLin.Dao.Users.Mappings;
using TellaLin.Interfaces.Core;
using TellaLin.Interfaces.CustomerService;
using TellaLin.Interfaces.DatabaseProvider;
using TellaLin.Interfaces.HolidayService;
using TellaLin.Interfaces.ModuleProvider;
using TellaLin.Interfaces.ProjectService;
using TellaLin.Interfaces.ReportingService;
using TellaLin.Interfaces.SummaryService;
using TellaLin.Interfaces.SyncService;
using TellaLin.Interfaces.TimeEntryFilterService;
using TellaLin.Interfaces.TimeEntryLoggingService;
using TellaLin.Interfaces.TimeEntryService;
using TellaLin.Interfaces.UserService;
using TellaLin.Interfaces.WorkModelService;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Module.Infrastructure.UpdateService;
using IDatabaseProvider = TellaLin.Interfaces.DatabaseProvider.IDatabaseProvider;

namespace TellaLin.Business
{
    public static partial class Factory
    {
        /// <summary>
        /// Serves two roles that must stay equal: it is the name of TellaLinConnection's
        /// constructor argument, and it is the name of the resolution parameter that callers pass
        /// and Init's binding looks up.
        /// </summary>
        public const string CONNECTION_STRING = "connectionString";

        public static readonly string[] ClientApplicationKeys = { "Ten", "Tp", "One" };

        /// <summary>
        /// Each getter calls the kernel on every access instead of keeping a field. For
        /// singleton-bound interfaces, repeated calls return the same instance after Init.
        /// </summary>
        public static ITechModuleProvider TechModuleProvider
        {
            get
            {
                return IoC.Kernel.Get<ITechModuleProvider>();
            }
        }

        public static IProjectService ProjectService
        {
            get
            {
                return IoC.Kernel.Get<IProjectService>();
            }
        }

        public static ITimeEntryFilterService TimeEntryFilterService
        {
            get
            {
                return IoC.Kernel.Get<ITimeEntryFilterService>();
            }
        }

        /// <summary>
        /// Returns the CachedDatabaseProvider singleton, not the plain DatabaseProvider. Outside
        /// code matches only the unconditional binding; the plain one is bound for injection into
        /// the cached type only.
        /// </summary>
        public static IDatabaseProvider DatabaseProvider
        {
            get
            {
                return IoC.Kernel.Get<IDatabaseProvider>();
            }
        }

        public static IHolidayService HolidayService
        {
            get
            {
                return IoC.Kernel.Get<IHolidayService>();
            }
        }

        public static ITimeEntryService TimeEntryService
        {
            get
            {
                return IoC.Kernel.Get<ITimeEntryService>();
            }
        }

        public static ICustomerService CustomerService
        {
            get
            {
                return IoC.Kernel.Get<ICustomerService>();
            }
        }

        public static ISummaryService SummaryService
        {
            get
            {
                return IoC.Kernel.Get<ISummaryService>();
            }
        }

        public static IUserService UserService
        {
            get
            {
                return IoC.Kernel.Get<IUserService>();
            }
        }

        public static IWorkModelService WorkModelService
        {
            get
            {
                return IoC.Kernel.Get<IWorkModelService>();
            }
        }

        /// <summary>
        /// When moduleKeys is null, every installed module is kept; an empty sequence keeps none.
        /// For example, keys { "Ten" } keeps only modules whose ModuleKey is "Ten" and flattens
        /// their update services into one list, module by module. The filter runs over modules, so
        /// a key given twice does not repeat a module's services.
        /// </summary>
        public static List<IUpdateService> GetUpdateServices(IEnumerable<string> moduleKeys = null)
        {
            return TechModuleProvider.GetInstalledModules()
                .Where(m => moduleKeys == null || moduleKeys.Contains(m.ModuleKey))
                .SelectMany(im => im.GetUpdateServices()).ToList();
        }

        public static ITimeEntryLoggingService TimeEntryLoggingService
        {
            get
            {
                return IoC.Kernel.Get<ITimeEntryLoggingService>();
            }
        }

        /// <summary>
        /// A settable static delegate hook. Init neither sets nor reads it.
        /// </summary>
        public static ConnectionFailed OnConnectionFailed { get; set; }

        /// <summary>
        /// The property getters and GetUpdateServices depend on the bindings registered here.
        /// Mapping definitions come first, then the storage and service InitBinding calls, then the
        /// direct kernel bindings, and the fixed mappings last.
        /// </summary>
        public static void Init()
        {
            BusinessMappingDefinitions.Init();

            SettingsStorage.InitBinding();
            LicenseStorage.InitBinding();
            CustomerStorage.InitBinding();
            AuditTrailStorage.InitBinding();
            SyncStorage.InitBinding();
            UserGroupStorage.InitBinding();
            TimeEntryStorage.InitBinding();
            ChangeRequestTimeEntryStorage.InitBinding();
            ApprovalStorage.InitBinding();
            CoverPersonStorage.InitBinding();
            ReportingStorage.InitBinding();
            WorkModelStorage.InitBinding();
            ProjectStorage.InitBinding();
            UserStorage.InitBinding();
            SummaryStorage.InitBinding();
            MailServiceClient.InitBindings();
            CustomFieldStorage.InitBinding();
            DocumentStorage.InitBinding();
            DatafoxStorage.InitBinding();
            AdminStorage.InitBinding();

            // The shared base-service binding is registered before the individual business
            // services that follow.
            BusinessServiceBase.InitBaseBinding();
            TellaLin.Business.CustomerService.InitBinding();
            TellaLin.Business.UserGroupService.InitBinding();
            TellaLin.Business.WorkModelService.InitBinding();
            TpClientLicensingService.InitBinding();
            TellaLin.Business.TimeEntryService.InitBinding();
            MailingService.InitBindings();
            TellaLin.Business.ConfigurationProvider.InitBindings();
            Config.MailingServiceRegistry.InitBindings();
            CustomFieldService.InitBinding();
            DocumentService.InitBinding();
            AdminService.InitBinding();
            ChangeRequestTimeEntryService.InitBinding();
            ApprovalService.InitBinding();
            TellaLin.Business.TimeEntryLoggingService.InitBinding();

            // Each resolution of ITellaLinConnection must pass a parameter named
            // CONNECTION_STRING; First throws InvalidOperationException when the caller supplies
            // none, so a connection can never be built without one.
            IoC.Kernel.Bind<ITellaLinConnection>().To<TellaLinConnection>().InTransientScope()
                .WithConstructorArgument(CONNECTION_STRING, (context, target) => context.Parameters.First(p => p.Name == CONNECTION_STRING).GetValue(context, target));

            // This is a decorator pair. A request from outside, such as the DatabaseProvider
            // property, matches the unconditional singleton binding and gets
            // CachedDatabaseProvider. When the kernel builds that object, its own
            // IDatabaseProvider dependency matches the WhenInjectedInto binding and receives the
            // plain DatabaseProvider. The project, holiday, summary, user and logging services
            // repeat this pattern.
            IoC.Kernel.Bind<IDatabaseProvider>().To<CachedDatabaseProvider>().InSingletonScope();
            IoC.Kernel.Bind<IDatabaseProvider>().To<DatabaseProvider>().WhenInjectedInto<CachedDatabaseProvider>();

            IoC.Kernel.Bind<IProjectService>().To<CachedProjectService>().InSingletonScope();
            IoC.Kernel.Bind<IProjectService>().To<ProjectService>().WhenInjectedInto<CachedProjectService>();

            IoC.Kernel.Bind<IReportingService>().To<ReportingService>().InSingletonScope();
            IoC.Kernel.Bind<ICoverPerson>().To<CoverPersonStub>().InSingletonScope();

            IoC.Kernel.Bind<ITimeEntryFilterService>().To<TimeEntryFilterService>().InSingletonScope();

            IoC.Kernel.Bind<IHolidayService>().To<CachedHolidayService>().InSingletonScope();
            IoC.Kernel.Bind<IHolidayService>().To<HolidayService>().WhenInjectedInto<CachedHolidayService>();

            IoC.Kernel.Bind<ISummaryService>().To<CachedSummaryService>().InSingletonScope();
            // Unlike the other inner bindings in this method, the plain SummaryService is also
            // given singleton scope.
            IoC.Kernel.Bind<ISummaryService>().To<SummaryService>().WhenInjectedInto<CachedSummaryService>().InSingletonScope();
            // Resolves by casting the cached singleton returned by the SummaryService property, so
            // the cache interface is the same object as the service. If that object does not
            // implement ISummaryServiceCache, the as-cast yields null.
            IoC.Kernel.Bind<ISummaryServiceCache>().ToMethod(ctx => (SummaryService as ISummaryServiceCache));
            // The delegate postpones the lookup until it is invoked. Consumers can therefore take
            // it in their constructors without resolving the summary service at construction time.
            IoC.Kernel.Bind<Func<ISummaryServiceCache>>().ToMethod(ctx => () => SummaryService as ISummaryServiceCache);

            // Each call of this delegate resolves IUserService again from the kernel, which
            // returns the CachedUserService singleton bound below.
            IoC.Kernel.Bind<Func<IUserService>>().ToMethod(ctx => () => IoC.Kernel.Get<IUserService>());
            IoC.Kernel.Bind<IUserService>().To<CachedUserService>().InSingletonScope();
            IoC.Kernel.Bind<IUserService>().To<UserService>().WhenInjectedInto<CachedUserService>();
            // Follows the same cast-of-the-singleton rule as ISummaryServiceCache, so the result
            // is null if CachedUserService lacks the cache interface.
            IoC.Kernel.Bind<IUserServiceCache>().ToMethod(ctx => (UserService as IUserServiceCache));

            IoC.Kernel.Bind<ITimeEntryLoggingService>().To<CachedTimeEntryLoggingService>().InSingletonScope();
            IoC.Kernel.Bind<ITimeEntryLoggingService>().To<TimeEntryLoggingService>().WhenInjectedInto<CachedTimeEntryLoggingService>();
            // Follows the same cast pattern for the logging cache, based on the
            // TimeEntryLoggingService property.
            IoC.Kernel.Bind<ITimeEntryLoggingServiceCache>().ToMethod(ctx => (TimeEntryLoggingService as ITimeEntryLoggingServiceCache));

            IoC.Kernel.Bind<ISyncService>().To<SyncService>().InSingletonScope();
            // The module provider receives a single AssemblyCatalog over the assembly that holds
            // CoreModuleInformation. This catalog is the part source the provider is given, and
            // GetUpdateServices filters the modules that the provider reports.
            IoC.Kernel.Bind<ITechModuleProvider>().To<TechModuleProvider>().InSingletonScope()
                .WithConstructorArgument("partCatalogs", new[] { new AssemblyCatalog(typeof(CoreModuleInformation).Assembly) });

            // This IRegistry binding applies only when it is injected into
            // TpBusinessConfiguration. Other requests for IRegistry do not match it.
            IoC.Kernel.Bind<IRegistry>().To<Config.MailingServiceRegistry.AppServerSection>().WhenInjectedInto<TpBusinessConfiguration>();
            IoC.Kernel.Bind<ITpBusinessConfiguration>().To<TpBusinessConfiguration>().InSingletonScope();

            AuditTrailService.InitBinding();
            AuditTrailMailService.InitBinding();

            TechnicalAccounts.InitBindings();

            // update modules:

            IoC.Kernel.Bind<InitialDatabaseSetup>().ToSelf().InSingletonScope();
            // Each update step is bound to its own concrete type as a singleton, so resolving a
            // step type more than once yields one shared instance. Init only registers these steps
            // and does not run them.
            IoC.Kernel.Bind<UpdateTo190>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<UpdateTo191>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<UpdateTo193>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<UpdateTo194>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<UpdateTo195>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<UpdateTo197>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<UpdateTo230>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<UpdateTo260>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<UpdateTo270>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<UpdateTo280>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<UpdateTo290>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<UpdateTo291>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<UpdateTo320>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<UpdateTo330>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<UpdateTo340>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<UpdateTo341>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<UpdateTo350>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<UpdateTo351>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<UpdateTo360>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<UpdateTo370>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<UpdateTo380>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<UpdateTo381>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<UpdateTo390>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<UpdateTo410>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<UpdateTo420>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<UpdateTo430>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<UpdateTo431>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<UpdateTo432>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<UpdateTo460>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<UpdateTo461>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<UpdateTo470>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<UpdateTo480>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<UpdateTo490>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<UpdateTo510>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<UpdateTo520>().ToSelf().InSingletonScope();
            IoC.Kernel.Bind<UpdateTo530>().ToSelf().InSingletonScope();

            // fixed mappings
            IntegrityInfoMapping.Init();
            // These mapping initialisations run after every kernel binding in this method has been
            // registered.
            CustomerMapping.Init();
            UserGroupMapping.Init();
            TimeEntryMapping.Init();
            PublicHolidayMapping.Init();
            UserDeleteMapping.Init();
        }
    }
}
