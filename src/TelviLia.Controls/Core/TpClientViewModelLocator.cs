/*
 * Supplies view models to callers by property, building each one through a dependency-injection
 * kernel and disposing the one it handed out before. The static constructor registers a transient,
 * provider-backed binding for each view model type with the shared IoC.Kernel. It runs before any
 * locator instance can exist, so every getter finds its binding already registered. Each getter
 * then follows one cycle: dispose the instance in its static backing field, ask the kernel for a
 * new one, store it in that field and return it. The fields are static while the properties belong
 * to instances, so all locator objects share one live instance per type. Reading a property
 * through any locator therefore ends the life of the instance that an earlier read of that
 * property returned, even one made through another locator.
 */
using PrilaVia.Utils.IoC;

using TellaLin.Datafox.Client.ViewModels;

using Ninject;
using Ninject.Syntax;

using TellaLin.TelviLia.Controls.ViewModels;
using TellaLin.TelviLia.Controls.ViewModels.Marker;
using TellaLin.TelviLia.Controls.ViewModels.Updates;
using TellaLin.TelviLia.Controls.ViewModels.Terminals;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.ViewModels;
using TellaLin.TelviLia.Controls.CustomFieldsEditor;
using TellaLin.TelviLia.Controls.Controls.Documents;

namespace TellaLin.TelviLia.Controls.Core
{
   /// <summary>
   /// Locator instances hold no state of their own, because every property reads and writes the
   /// static fields below. Creating several locators does not give each one separate view models.
   /// </summary>
   public class TpClientViewModelLocator
   {
      /// <summary>
      /// Each backing field is null until its property is first read, and afterwards it holds the
      /// instance that read returned. The getter disposes whatever is stored here before replacing
      /// it, so this field is the only place the locator keeps track of an instance it must later
      /// clean up.
      /// </summary>
      private static CustomerViewModel backingCustomerViewModel;
      private static EditCustomerViewModel backingEditCustomerViewModel;
      private static AssignCustomerViewModel backingAssignCustomerViewModel;
      private static SelectProjectViewModel backingSelectProjectViewModel;
      private static ClientEditTimeEntryViewModel backingClientEditTimeEntryViewModel;
      private static TeamsViewModel backingTeamsViewModel;
      private static BranchesViewModel backingBranchesViewModel;
      private static DepartmentsViewModel backingDepartmentsViewModel;
      private static EditTeamViewModel backingEditTeamViewModel;
      private static EditDepartmentViewModel backingEditDepartmentViewModel;
      private static EditBranchViewModel backingEditBranchViewModel;
      private static EditUserProfileViewModel backingEditUserProfileViewModel;
      private static StartupUserProfileViewModel backingStartupUserProfileViewModel;
      private static LogonViewModel backingLogonViewModel;
      private static MonthlySummaryViewModel backingMonthlySummaryViewModel;
      private static YearlySummaryViewModel backingYearlySummaryViewModel;
      private static UserProfileViewModel backingUserProfileViewModel;
      /// <summary>
      /// The field is named after the property CreateUserProfileViewModel, not after its type
      /// ClientCreateUserProfileViewModel. It is read and written only by that property's getter.
      /// </summary>
      private static ClientCreateUserProfileViewModel backingCreateUserProfileViewModel;
      private static MigrateDatabaseViewModel backingMigrateDatabaseViewModel;
      private static EditWorkmodelViewModel backingEditWorkmodelViewModel;
      private static MonthEndClosingViewModel backingMonthEndClosingViewModel;
      private static LicenseManagementViewModel backingLicenseManagementViewModel;
      private static AddApplicationLicenseViewModel backingAddApplicationLicenseViewModel;
      /// <summary>
      /// The field is typed as ClientOptionsViewModel, but the ClientOptionsViewModel property
      /// fills it with a ClientOptionsWithDatafoxViewModel. That assignment requires the derived
      /// type to be assignable to this field type.
      /// </summary>
      private static ClientOptionsViewModel backingClientOptionsViewModel;
      private static ProductLineViewModel backingProductLineViewModel;
      private static CommonTasksViewModel backingCommonTasksViewModel;
      private static EditTaskViewModel backingEditTaskViewModel;
      private static ProjectsViewModel backingProjectsViewModel;
      private static CreateProjectViewModel backingCreateProjectViewModel;
      private static EditProjectViewModel backingEditProjectViewModel;
      private static EditProjectMemberViewModel backingEditProjectMemberViewModel;
      private static DatevExportToLohnUndGehaltViewModel backingDatevExportToLohnUndGehaltViewModel;
      private static DatevExportToLodasViewModel backingDatevExportToLodasViewModel;
      private static InSoftwareExportViewModel backingInSoftwareExportViewModel;
      private static DiamantSoftwareExportViewModel backingDiamantSoftwareExportViewModel;
      private static OrganizeReportFilterViewModel backingOrganizeReportFilterViewModel;
      private static ChangeReportFilterViewModel backingChangeReportFilterViewModel;
      private static SaveReportFilterViewModel backingSaveReportFilterViewModel;
      private static UpgradeOfferViewModel backingUpgradeOfferViewModel;
      private static DSGVODataDeletionViewModel backingDSGVODataDeletionViewModel;
      private static DSGVOSecurityViewModel backingDSGVOSecurityViewModel;
      private static EditHolidaysViewModel backingEditHolidaysViewModel;
      private static EditPublicHolidayViewModel backingEditPublicHolidayViewModel;
      private static EditRegionViewModel backingEditRegionViewModel;
      private static EditCountryViewModel backingEditCountryViewModel;
      private static DownloadICSFileViewModel backingDownloadICSFileViewModel;
      private static ExportToLexwareViewModel backingExportToLexwareViewModel;
      private static ExportToSBSLohnPlusViewModel backingExportToSBSLohnPlusViewModel;
      private static InfoDialogViewModel backingInfoDialogViewModel;
      private static TipOfTheDayViewModel backingTipOfTheDayViewModel;
      private static ChangeMarkerViewModel backingChangeMarkerViewModel;
      private static SetMarkerViewModel backingSetMarkerViewModel;
      private static ShowMarkerResultViewModel backingShowMarkerResultViewModel;
      private static CreateWorkmodelViewModel backingCreateWorkmodelViewModel;
      private static CustomFieldsViewModel backingCustomFieldsViewModel;
      private static EditCustomFieldViewModel backingEditCustomFieldViewModel;
      private static DocumentStoreViewModel backingDocumentStoreViewModel;
      private static CreateFolderViewModel backingCreateFolderViewModel;
      private static ExportToGfpImpulsLohnUndGehaltViewModel backingExportToGfpImpulsLohnUndGehaltViewModel;
      private static AdminSetCoreTimesViewModel backingAdminSetCoreTimesViewModel;
      private static BindClientToDeviceViewModel backingBindClientToDeviceViewModel;
      private static SyncDeviceViewModel backingSyncDeviceViewModel;

      /// <summary>
      /// The update, terminal and transponder fields from here on keep the same invariant as those
      /// above: null before the first read, then the single instance of their type that the locator
      /// will dispose next.
      /// </summary>
      private static DownloadUpdateViewModel backingDownloadUpdateViewModel;
      private static CheckUpdateViewModel backingCheckUpdateViewModel;
      private static UpdateWindowViewModel backingUpdateWindowViewModel;
      private static CheckInOutProtocolViewModel backingCheckInOutProtocolViewModel;
      private static TerminalSyncViewModel backingTerminalSyncViewModel;
      private static TerminalViewModel backingTerminalViewModel;
      private static TransponderViewModel backingTransponderViewModel;
      private static TerminalOverviewViewModel backingTerminalOverviewViewModel;
      private static AddNewTerminalViewModel backingAddNewTerminalViewModel;
      private static AddManualTerminalViewModel backingAddManualTerminalViewModel;

      private static UpdateTerminalViewModel backingUpdateTerminalViewModel;
      private static TransponderOverviewViewModel backingTransponderOverviewViewModel;
      private static AddAutomaticTerminalViewModel backingAddAutomaticTerminalViewModel;
      private static ChooseDeviceHelpViewModel backingChooseDeviceHelpViewModel;
      private static DeviceHelpViewModel backingDeviceHelpViewModel;
      private static TerminalProtocolViewModel backingTerminalProtocolViewModel;
      private static InformationalTextsViewModel backingInformationalTextsViewModel;


      /// <summary>
      /// The runtime runs this once, before the first locator instance is created, so every binding
      /// exists by the time any getter calls Get. Each binding is transient, so the kernel builds a
      /// new object on every Get. The disposal in the getters depends on that: with a singleton
      /// scope, Get would hand back the very object the getter had just disposed. If a Bind call
      /// here throws, type initialisation fails, and every later use of the class throws
      /// TypeInitializationException.
      /// </summary>
      static TpClientViewModelLocator()
      {
         // Initialise the IoC container
         IoC.Kernel.Bind<CustomerViewModel>().ToProvider(typeof(ViewModelProvider<CustomerViewModel>)).InTransientScope();
         // Callers request the view model type, and the kernel activates the provider type named
         // in typeof to build it. Construction of a view model is therefore decided by
         // ViewModelProvider, not by this line.
         IoC.Kernel.Bind<EditCustomerViewModel>().ToProvider(typeof(ViewModelProvider<EditCustomerViewModel>)).InTransientScope();
         IoC.Kernel.Bind<AssignCustomerViewModel>().ToProvider(typeof(ViewModelProvider<AssignCustomerViewModel>)).InTransientScope();
         IoC.Kernel.Bind<SelectProjectViewModel>().ToProvider(typeof(ViewModelProvider<SelectProjectViewModel>)).InTransientScope();
         IoC.Kernel.Bind<ClientEditTimeEntryViewModel>().ToProvider(typeof(ViewModelProvider<ClientEditTimeEntryViewModel>)).InTransientScope();
         IoC.Kernel.Bind<TeamsViewModel>().ToProvider(typeof(ViewModelProvider<TeamsViewModel>)).InTransientScope();
         IoC.Kernel.Bind<DepartmentsViewModel>().ToProvider(typeof(ViewModelProvider<DepartmentsViewModel>)).InTransientScope();
         IoC.Kernel.Bind<BranchesViewModel>().ToProvider(typeof(ViewModelProvider<BranchesViewModel>)).InTransientScope();
         IoC.Kernel.Bind<EditTeamViewModel>().ToProvider(typeof(ViewModelProvider<EditTeamViewModel>)).InTransientScope();
         IoC.Kernel.Bind<EditDepartmentViewModel>().ToProvider(typeof(ViewModelProvider<EditDepartmentViewModel>)).InTransientScope();
         IoC.Kernel.Bind<EditBranchViewModel>().ToProvider(typeof(ViewModelProvider<EditBranchViewModel>)).InTransientScope();
         IoC.Kernel.Bind<EditUserProfileViewModel>().ToProvider(typeof(ViewModelProvider<EditUserProfileViewModel>)).InTransientScope();
         IoC.Kernel.Bind<StartupUserProfileViewModel>().ToProvider(typeof(ViewModelProvider<LogonViewModel>)).InTransientScope();
         IoC.Kernel.Bind<LogonViewModel>().ToProvider(typeof(ViewModelProvider<LogonViewModel>)).InTransientScope();
         IoC.Kernel.Bind<MonthlySummaryViewModel>().ToProvider(typeof(ViewModelProvider<MonthlySummaryViewModel>)).InTransientScope();
         IoC.Kernel.Bind<YearlySummaryViewModel>().ToProvider(typeof(ViewModelProvider<YearlySummaryViewModel>)).InTransientScope();
         IoC.Kernel.Bind<UserProfileViewModel>().ToProvider(typeof(ViewModelProvider<UserProfileViewModel>)).InTransientScope();
         IoC.Kernel.Bind<ClientCreateUserProfileViewModel>().ToProvider(typeof(ViewModelProvider<ClientCreateUserProfileViewModel>)).InTransientScope();
         IoC.Kernel.Bind<MigrateDatabaseViewModel>().ToProvider(typeof(ViewModelProvider<MigrateDatabaseViewModel>)).InTransientScope();
         IoC.Kernel.Bind<EditWorkmodelViewModel>().ToProvider(typeof(ViewModelProvider<EditWorkmodelViewModel>)).InTransientScope();
         IoC.Kernel.Bind<MonthEndClosingViewModel>().ToProvider(typeof(ViewModelProvider<MonthEndClosingViewModel>)).InTransientScope();
         IoC.Kernel.Bind<LicenseManagementViewModel>().ToProvider(typeof(ViewModelProvider<LicenseManagementViewModel>)).InTransientScope();
         IoC.Kernel.Bind<AddApplicationLicenseViewModel>().ToProvider(typeof(ViewModelProvider<AddApplicationLicenseViewModel>)).InTransientScope();
         // This registers the base options type. The ClientOptionsViewModel property below asks
         // the kernel for ClientOptionsWithDatafoxViewModel instead, so that property does not go
         // through this binding.
         IoC.Kernel.Bind<ClientOptionsViewModel>().ToProvider(typeof(ViewModelProvider<ClientOptionsViewModel>)).InTransientScope();
         IoC.Kernel.Bind<ProductLineViewModel>().ToProvider(typeof(ViewModelProvider<ProductLineViewModel>)).InTransientScope();
         IoC.Kernel.Bind<CommonTasksViewModel>().ToProvider(typeof(ViewModelProvider<CommonTasksViewModel>)).InTransientScope();
         IoC.Kernel.Bind<EditTaskViewModel>().ToProvider(typeof(ViewModelProvider<EditTaskViewModel>)).InTransientScope();
         IoC.Kernel.Bind<ProjectsViewModel>().ToProvider(typeof(ViewModelProvider<ProjectsViewModel>)).InTransientScope();
         IoC.Kernel.Bind<CreateProjectViewModel>().ToProvider(typeof(ViewModelProvider<CreateProjectViewModel>)).InTransientScope();
         IoC.Kernel.Bind<EditProjectViewModel>().ToProvider(typeof(ViewModelProvider<EditProjectViewModel>)).InTransientScope();
         IoC.Kernel.Bind<EditProjectMemberViewModel>().ToProvider(typeof(ViewModelProvider<EditProjectMemberViewModel>)).InTransientScope();
         // Each export view model gets its own binding and its own backing field, so resolving one
         // export view model never disposes another.
         IoC.Kernel.Bind<DatevExportToLohnUndGehaltViewModel>().ToProvider(typeof(ViewModelProvider<DatevExportToLohnUndGehaltViewModel>)).InTransientScope();
         IoC.Kernel.Bind<DatevExportToLodasViewModel>().ToProvider(typeof(ViewModelProvider<DatevExportToLodasViewModel>)).InTransientScope();
         IoC.Kernel.Bind<InSoftwareExportViewModel>().ToProvider(typeof(ViewModelProvider<InSoftwareExportViewModel>)).InTransientScope();
         IoC.Kernel.Bind<DiamantSoftwareExportViewModel>().ToProvider(typeof(ViewModelProvider<DiamantSoftwareExportViewModel>)).InTransientScope();
         IoC.Kernel.Bind<OrganizeReportFilterViewModel>().ToProvider(typeof(ViewModelProvider<OrganizeReportFilterViewModel>)).InTransientScope();
         IoC.Kernel.Bind<ChangeReportFilterViewModel>().ToProvider(typeof(ViewModelProvider<ChangeReportFilterViewModel>)).InTransientScope();
         IoC.Kernel.Bind<SaveReportFilterViewModel>().ToProvider(typeof(ViewModelProvider<SaveReportFilterViewModel>)).InTransientScope();
         IoC.Kernel.Bind<UpgradeOfferViewModel>().ToProvider(typeof(ViewModelProvider<UpgradeOfferViewModel>)).InTransientScope();
         IoC.Kernel.Bind<DSGVODataDeletionViewModel>().ToProvider(typeof(ViewModelProvider<DSGVODataDeletionViewModel>)).InTransientScope();
         IoC.Kernel.Bind<DSGVOSecurityViewModel>().ToProvider(typeof(ViewModelProvider<DSGVOSecurityViewModel>)).InTransientScope();
         IoC.Kernel.Bind<EditHolidaysViewModel>().ToProvider(typeof(ViewModelProvider<EditHolidaysViewModel>)).InTransientScope();
         IoC.Kernel.Bind<EditPublicHolidayViewModel>().ToProvider(typeof(ViewModelProvider<EditPublicHolidayViewModel>)).InTransientScope();
         IoC.Kernel.Bind<EditRegionViewModel>().ToProvider(typeof(ViewModelProvider<EditRegionViewModel>)).InTransientScope();
         IoC.Kernel.Bind<EditCountryViewModel>().ToProvider(typeof(ViewModelProvider<EditCountryViewModel>)).InTransientScope();
         IoC.Kernel.Bind<DownloadICSFileViewModel>().ToProvider(typeof(ViewModelProvider<DownloadICSFileViewModel>)).InTransientScope();

         // Registration order inside this constructor does not affect resolution, because all Bind
         // calls complete before any getter can call Get and each binds a different type.
         IoC.Kernel.Bind<ExportToLexwareViewModel>().ToProvider(typeof(ViewModelProvider<ExportToLexwareViewModel>)).InTransientScope();
         IoC.Kernel.Bind<ExportToSBSLohnPlusViewModel>().ToProvider(typeof(ViewModelProvider<ExportToSBSLohnPlusViewModel>)).InTransientScope();

         // Dialog view models such as InfoDialogViewModel and TipOfTheDayViewModel are also
         // transient, so each read of their property yields a different object from the read
         // before.
         IoC.Kernel.Bind<InfoDialogViewModel>().ToProvider(typeof(ViewModelProvider<InfoDialogViewModel>)).InTransientScope();
         IoC.Kernel.Bind<TipOfTheDayViewModel>().ToProvider(typeof(ViewModelProvider<TipOfTheDayViewModel>)).InTransientScope();
         IoC.Kernel.Bind<ChangeMarkerViewModel>().ToProvider(typeof(ViewModelProvider<ChangeMarkerViewModel>)).InTransientScope();
         IoC.Kernel.Bind<SetMarkerViewModel>().ToProvider(typeof(ViewModelProvider<SetMarkerViewModel>)).InTransientScope();

         IoC.Kernel.Bind<ShowMarkerResultViewModel>().ToProvider(typeof(ViewModelProvider<ShowMarkerResultViewModel>)).InTransientScope();
         IoC.Kernel.Bind<CreateWorkmodelViewModel>().ToProvider(typeof(ViewModelProvider<CreateWorkmodelViewModel>)).InTransientScope();

         // CustomFieldsViewModel and EditCustomFieldViewModel are distinct types with separate
         // bindings, so an instance of each can exist at the same time. Only a second read of the
         // same property replaces an instance.
         IoC.Kernel.Bind<CustomFieldsViewModel>().ToProvider(typeof(ViewModelProvider<CustomFieldsViewModel>)).InTransientScope();
         IoC.Kernel.Bind<EditCustomFieldViewModel>().ToProvider(typeof(ViewModelProvider<EditCustomFieldViewModel>)).InTransientScope();

         IoC.Kernel.Bind<DocumentStoreViewModel>().ToProvider(typeof(ViewModelProvider<DocumentStoreViewModel>)).InTransientScope();
         IoC.Kernel.Bind<CreateFolderViewModel>().ToProvider(typeof(ViewModelProvider<CreateFolderViewModel>)).InTransientScope();

         IoC.Kernel.Bind<ExportToGfpImpulsLohnUndGehaltViewModel>().ToProvider(typeof(ViewModelProvider<ExportToGfpImpulsLohnUndGehaltViewModel>)).InTransientScope();
         IoC.Kernel.Bind<AdminSetCoreTimesViewModel>().ToProvider(typeof(ViewModelProvider<AdminSetCoreTimesViewModel>)).InTransientScope();

         IoC.Kernel.Bind<BindClientToDeviceViewModel>().ToProvider(typeof(ViewModelProvider<BindClientToDeviceViewModel>)).InTransientScope();
         IoC.Kernel.Bind<SyncDeviceViewModel>().ToProvider(typeof(ViewModelProvider<SyncDeviceViewModel>)).InTransientScope();


         // The update view models are bound transient like the rest. DownloadUpdateViewModel,
         // CheckUpdateViewModel and UpdateWindowViewModel each get an instance of their own.
         IoC.Kernel.Bind<DownloadUpdateViewModel>().ToProvider(typeof(ViewModelProvider<DownloadUpdateViewModel>)).InTransientScope();
         IoC.Kernel.Bind<CheckUpdateViewModel>().ToProvider(typeof(ViewModelProvider<CheckUpdateViewModel>)).InTransientScope();
         IoC.Kernel.Bind<UpdateWindowViewModel>().ToProvider(typeof(ViewModelProvider<UpdateWindowViewModel>)).InTransientScope();
         // The derived options type gets its own provider binding, and the ClientOptionsViewModel
         // getter relies on it. Without this line, the kernel would no longer build that type
         // through ViewModelProvider.
         IoC.Kernel.Bind<ClientOptionsWithDatafoxViewModel>().ToProvider(typeof(ViewModelProvider<ClientOptionsWithDatafoxViewModel>)).InTransientScope();
         IoC.Kernel.Bind<CheckInOutProtocolViewModel>().ToProvider(typeof(ViewModelProvider<CheckInOutProtocolViewModel>)).InTransientScope();
         IoC.Kernel.Bind<TerminalSyncViewModel>().ToProvider(typeof(ViewModelProvider<TerminalSyncViewModel>)).InTransientScope();
         IoC.Kernel.Bind<TerminalViewModel>().ToProvider(typeof(ViewModelProvider<TerminalViewModel>)).InTransientScope();
         IoC.Kernel.Bind<TransponderViewModel>().ToProvider(typeof(ViewModelProvider<TransponderViewModel>)).InTransientScope();
         IoC.Kernel.Bind<TerminalOverviewViewModel>().ToProvider(typeof(ViewModelProvider<TerminalOverviewViewModel>)).InTransientScope();
         IoC.Kernel.Bind<AddNewTerminalViewModel>().ToProvider(typeof(ViewModelProvider<AddNewTerminalViewModel>)).InTransientScope();
         IoC.Kernel.Bind<AddManualTerminalViewModel>().ToProvider(typeof(ViewModelProvider<AddManualTerminalViewModel>)).InTransientScope();

         IoC.Kernel.Bind<UpdateTerminalViewModel>().ToProvider(typeof(ViewModelProvider<UpdateTerminalViewModel>)).InTransientScope();
         IoC.Kernel.Bind<TransponderOverviewViewModel>().ToProvider(typeof(ViewModelProvider<TransponderOverviewViewModel>)).InTransientScope();
         IoC.Kernel.Bind<AddAutomaticTerminalViewModel>().ToProvider(typeof(ViewModelProvider<AddAutomaticTerminalViewModel>)).InTransientScope();
         IoC.Kernel.Bind<ChooseDeviceHelpViewModel>().ToProvider(typeof(ViewModelProvider<ChooseDeviceHelpViewModel>)).InTransientScope();
         IoC.Kernel.Bind<DeviceHelpViewModel>().ToProvider(typeof(ViewModelProvider<DeviceHelpViewModel>)).InTransientScope();
         IoC.Kernel.Bind<TerminalProtocolViewModel>().ToProvider(typeof(ViewModelProvider<TerminalProtocolViewModel>)).InTransientScope();
         // InformationalTextsViewModel is the final registration. Since every Bind call finishes
         // inside the static constructor, a getter placed anywhere in the class can rely on its
         // binding.
         IoC.Kernel.Bind<InformationalTextsViewModel>().ToProvider(typeof(ViewModelProvider<InformationalTextsViewModel>)).InTransientScope();
      }

      /// <summary>
      /// Traced through: the first read finds the field null, so Dispose is skipped, and the kernel
      /// builds instance A, which the field now holds. A second read disposes A, builds B and
      /// returns B, so anything still referring to A holds a disposed object.
      /// </summary>
      public TipOfTheDayViewModel TipOfTheDayViewModel
      {
         get
         {
            // The null-conditional call lets the first read pass while the field is still null.
            backingTipOfTheDayViewModel?.Dispose();
            // Assignment and return form one expression, so the caller and the field refer to the
            // same object until the next read replaces it.
            return backingTipOfTheDayViewModel = IoC.Kernel.Get<TipOfTheDayViewModel>();
         }
      }

      /// <summary>
      /// If two places read this property one after the other, only the second instance stays
      /// undisposed, because the second read disposes the first.
      /// </summary>
      public InfoDialogViewModel InfoDialogViewModel
      {
         get
         {
            backingInfoDialogViewModel?.Dispose();
            return backingInfoDialogViewModel = IoC.Kernel.Get<InfoDialogViewModel>();
         }
      }

      /// <summary>
      /// Reading this property has side effects, since every get both constructs and disposes. Code
      /// that reads it twice, for example to compare or to pass it along, gets two different
      /// objects, and by the second read the first is already disposed.
      /// </summary>
      public CustomerViewModel CustomerViewModel
      {
         get
         {
            backingCustomerViewModel?.Dispose();
            return backingCustomerViewModel = IoC.Kernel.Get<CustomerViewModel>();
         }
      }

      /// <summary>
      /// This getter uses a field separate from CustomerViewModel's, so reading it leaves any
      /// CustomerViewModel instance alive.
      /// </summary>
      public EditCustomerViewModel EditCustomerViewModel
      {
         get
         {
            backingEditCustomerViewModel?.Dispose();
            return backingEditCustomerViewModel = IoC.Kernel.Get<EditCustomerViewModel>();
         }
      }

      /// <summary>
      /// AssignCustomerViewModel has its own field, so this getter never disposes the
      /// CustomerViewModel or EditCustomerViewModel instances.
      /// </summary>
      public AssignCustomerViewModel AssignCustomerViewModel
      {
         get
         {
            backingAssignCustomerViewModel?.Dispose();
            return backingAssignCustomerViewModel = IoC.Kernel.Get<AssignCustomerViewModel>();
         }
      }

      public SelectProjectViewModel SelectProjectViewModel
      {
         get
         {
            backingSelectProjectViewModel?.Dispose();
            return backingSelectProjectViewModel = IoC.Kernel.Get<SelectProjectViewModel>();
         }
      }

      /// <summary>
      /// Every read costs a kernel resolution and ends the previous instance. A caller that needs
      /// one object for its whole lifetime has to keep the reference it received instead of reading
      /// the property again.
      /// </summary>
      public ClientEditTimeEntryViewModel ClientEditTimeEntryViewModel
      {
         get
         {
            backingClientEditTimeEntryViewModel?.Dispose();
            return backingClientEditTimeEntryViewModel = IoC.Kernel.Get<ClientEditTimeEntryViewModel>();
         }
      }

      /// <summary>
      /// The old instance is disposed before the kernel is asked for the new one. If that
      /// construction throws, the field still points at the disposed old instance, and the next
      /// read calls Dispose on that same object again before trying once more.
      /// </summary>
      public TeamsViewModel TeamsViewModel
      {
         get
         {
            backingTeamsViewModel?.Dispose();
            return backingTeamsViewModel = IoC.Kernel.Get<TeamsViewModel>();
         }
      }

      /// <summary>
      /// The field written here is static, so any locator instance reaching this getter replaces
      /// the DepartmentsViewModel created through any other locator.
      /// </summary>
      public DepartmentsViewModel DepartmentsViewModel
      {
         get
         {
            backingDepartmentsViewModel?.Dispose();
            return backingDepartmentsViewModel = IoC.Kernel.Get<DepartmentsViewModel>();
         }
      }

      public BranchesViewModel BranchesViewModel
      {
         get
         {
            backingBranchesViewModel?.Dispose();
            return backingBranchesViewModel = IoC.Kernel.Get<BranchesViewModel>();
         }
      }

      /// <summary>
      /// The edit view models for teams, departments and branches each own a field, so all three
      /// can exist together. Only a repeated read of the same property disposes the earlier
      /// instance.
      /// </summary>
      public EditTeamViewModel EditTeamViewModel
      {
         get
         {
            backingEditTeamViewModel?.Dispose();
            return backingEditTeamViewModel = IoC.Kernel.Get<EditTeamViewModel>();
         }
      }
      public EditDepartmentViewModel EditDepartmentViewModel
      {
         get
         {
            backingEditDepartmentViewModel?.Dispose();
            return backingEditDepartmentViewModel = IoC.Kernel.Get<EditDepartmentViewModel>();
         }
      }
      public EditBranchViewModel EditBranchViewModel
      {
         get
         {
            backingEditBranchViewModel?.Dispose();
            return backingEditBranchViewModel = IoC.Kernel.Get<EditBranchViewModel>();
         }
      }

      /// <summary>
      /// EditUserProfileViewModel and UserProfileViewModel are tracked separately, so reading one
      /// never disposes the other.
      /// </summary>
      public EditUserProfileViewModel EditUserProfileViewModel
      {
         get
         {
            backingEditUserProfileViewModel?.Dispose();
            return backingEditUserProfileViewModel = IoC.Kernel.Get<EditUserProfileViewModel>();
         }
      }

      public StartupUserProfileViewModel StartupUserProfileViewModel
      {
         get
         {
            backingStartupUserProfileViewModel?.Dispose();
            return backingStartupUserProfileViewModel = IoC.Kernel.Get<StartupUserProfileViewModel>();
         }
      }

      /// <summary>
      /// Like every getter here, this one resolves exactly the type named in
      /// Get&lt;LogonViewModel&gt; from the kernel and stores the result in backingLogonViewModel.
      /// </summary>
      public LogonViewModel LogonViewModel
      {
         get
         {
            backingLogonViewModel?.Dispose();
            return backingLogonViewModel = IoC.Kernel.Get<LogonViewModel>();
         }
      }

      /// <summary>
      /// MonthlySummaryViewModel and YearlySummaryViewModel are built independently. The locator
      /// passes nothing from one to the other, so anything they share has to come from the kernel
      /// or from the view models themselves.
      /// </summary>
      public MonthlySummaryViewModel MonthlySummaryViewModel
      {
         get
         {
            backingMonthlySummaryViewModel?.Dispose();
            return backingMonthlySummaryViewModel = IoC.Kernel.Get<MonthlySummaryViewModel>();
         }
      }

      public YearlySummaryViewModel YearlySummaryViewModel
      {
         get
         {
            backingYearlySummaryViewModel?.Dispose();
            return backingYearlySummaryViewModel = IoC.Kernel.Get<YearlySummaryViewModel>();
         }
      }

      public UserProfileViewModel UserProfileViewModel
      {
         get
         {
            backingUserProfileViewModel?.Dispose();
            return backingUserProfileViewModel = IoC.Kernel.Get<UserProfileViewModel>();
         }
      }

      /// <summary>
      /// The property name drops the Client prefix of its type. Callers reach it as
      /// CreateUserProfileViewModel, while the kernel is asked for
      /// ClientCreateUserProfileViewModel.
      /// </summary>
      public ClientCreateUserProfileViewModel CreateUserProfileViewModel
      {
         get
         {
            backingCreateUserProfileViewModel?.Dispose();
            return backingCreateUserProfileViewModel = IoC.Kernel.Get<ClientCreateUserProfileViewModel>();
         }
      }
      
      /// <summary>
      /// No check is made on the returned instance. Whatever the kernel and its provider produce,
      /// including any exception they raise, reaches the caller directly.
      /// </summary>
      public MigrateDatabaseViewModel MigrateDatabaseViewModel
      {
         get
         {
            backingMigrateDatabaseViewModel?.Dispose();
            return backingMigrateDatabaseViewModel = IoC.Kernel.Get<MigrateDatabaseViewModel>();
         }
      }

   
      /// <summary>
      /// EditWorkmodelViewModel and CreateWorkmodelViewModel, further down, use different fields,
      /// so neither getter disposes the other's instance.
      /// </summary>
      public EditWorkmodelViewModel EditWorkmodelViewModel
      {
         get
         {
            backingEditWorkmodelViewModel?.Dispose();
            return backingEditWorkmodelViewModel = IoC.Kernel.Get<EditWorkmodelViewModel>();
         }
      }

      /// <summary>
      /// Disposal runs synchronously inside the getter, so any cleanup the previous
      /// MonthEndClosingViewModel performs in Dispose finishes before this property returns.
      /// </summary>
      public MonthEndClosingViewModel MonthEndClosingViewModel
      {
         get
         {
            backingMonthEndClosingViewModel?.Dispose();
            return backingMonthEndClosingViewModel = IoC.Kernel.Get<MonthEndClosingViewModel>();
         }
      }

      /// <summary>
      /// LicenseManagementViewModel and AddApplicationLicenseViewModel come from different bindings
      /// and fields, so getting one never replaces the other.
      /// </summary>
      public LicenseManagementViewModel LicenseManagementViewModel
      {
         get
         {
            backingLicenseManagementViewModel?.Dispose();
            return backingLicenseManagementViewModel = IoC.Kernel.Get<LicenseManagementViewModel>();
         }
      }

    
      public AddApplicationLicenseViewModel AddApplicationLicenseViewModel
      {
         get
         {
            backingAddApplicationLicenseViewModel?.Dispose();
            return backingAddApplicationLicenseViewModel = IoC.Kernel.Get<AddApplicationLicenseViewModel>();
         }
      }

      /// <summary>
      /// The organize, change and save report filter view models have one field each. Moving
      /// between them creates new instances without disposing the others.
      /// </summary>
      public OrganizeReportFilterViewModel OrganizeReportFilterViewModel
      {
         get
         {
            backingOrganizeReportFilterViewModel?.Dispose();
            return backingOrganizeReportFilterViewModel = IoC.Kernel.Get<OrganizeReportFilterViewModel>();
         }
      }

      public ChangeReportFilterViewModel ChangeReportFilterViewModel
      {
         get
         {
            backingChangeReportFilterViewModel?.Dispose();
            return backingChangeReportFilterViewModel = IoC.Kernel.Get<ChangeReportFilterViewModel>();
         }
      }

      public SaveReportFilterViewModel SaveReportFilterViewModel
      {
         get
         {
            backingSaveReportFilterViewModel?.Dispose();
            return backingSaveReportFilterViewModel =IoC.Kernel.Get<SaveReportFilterViewModel>();
         }
      }

      /// <summary>
      /// The three marker view models, for changing, setting and showing results, are tracked
      /// independently. A read replaces only the instance of the same type.
      /// </summary>
      public ChangeMarkerViewModel ChangeMarkerViewModel
      {
         get
         {
            backingChangeMarkerViewModel?.Dispose();
            return backingChangeMarkerViewModel = IoC.Kernel.Get<ChangeMarkerViewModel>();
         }
      }

      public SetMarkerViewModel SetMarkerViewModel
      {
         get
         {
            backingSetMarkerViewModel?.Dispose();
            return backingSetMarkerViewModel = IoC.Kernel.Get<SetMarkerViewModel>();
         }
      }

      public ShowMarkerResultViewModel ShowMarkerResultViewModel
      {
         get
         {
            backingShowMarkerResultViewModel?.Dispose();
            return backingShowMarkerResultViewModel = IoC.Kernel.Get<ShowMarkerResultViewModel>();
         }
      }

      public CreateWorkmodelViewModel CreateWorkmodelViewModel
      {
         get
         {
            backingCreateWorkmodelViewModel?.Dispose();
            return backingCreateWorkmodelViewModel = IoC.Kernel.Get<CreateWorkmodelViewModel>();
         }
      }

      /// <summary>
      /// Reading CustomFieldsViewModel disposes only the previous CustomFieldsViewModel, never an
      /// EditCustomFieldViewModel created alongside it.
      /// </summary>
      public CustomFieldsViewModel CustomFieldsViewModel
      {
         get
         {
            backingCustomFieldsViewModel?.Dispose();
            return backingCustomFieldsViewModel = IoC.Kernel.Get<CustomFieldsViewModel>();
         }
      }

      public EditCustomFieldViewModel EditCustomFieldViewModel
      {
         get
         {
            backingEditCustomFieldViewModel?.Dispose();
            return backingEditCustomFieldViewModel = IoC.Kernel.Get<EditCustomFieldViewModel>();
         }
      }

      /// <summary>
      /// This getter follows the same dispose-then-resolve order, so the previous
      /// AdminSetCoreTimesViewModel is already disposed when the kernel starts building the new
      /// one.
      /// </summary>
      public AdminSetCoreTimesViewModel AdminSetCoreTimesViewModel
      {
         get
         {
            backingAdminSetCoreTimesViewModel?.Dispose();
            return backingAdminSetCoreTimesViewModel = IoC.Kernel.Get<AdminSetCoreTimesViewModel>();
         }
      }


      /// <summary>
      /// The three update getters run independently of one another. Reading DownloadUpdateViewModel
      /// leaves the CheckUpdateViewModel and UpdateWindowViewModel instances untouched.
      /// </summary>
      public DownloadUpdateViewModel DownloadUpdateViewModel
      {
         get
         {
            backingDownloadUpdateViewModel?.Dispose();
            return backingDownloadUpdateViewModel = IoC.Kernel.Get<DownloadUpdateViewModel>();
         }
      }

      public CheckUpdateViewModel CheckUpdateViewModel
      {
         get
         {
            backingCheckUpdateViewModel?.Dispose();
            return backingCheckUpdateViewModel = IoC.Kernel.Get<CheckUpdateViewModel>();
         }
      }

      public UpdateWindowViewModel UpdateWindowViewModel
      {
         get
         {
            backingUpdateWindowViewModel?.Dispose();
            return backingUpdateWindowViewModel = IoC.Kernel.Get<UpdateWindowViewModel>();
         }
      }
      
      /// <summary>
      /// This getter returns the derived ClientOptionsWithDatafoxViewModel but keeps it in the
      /// base-typed backingClientOptionsViewModel field, so the property type and the field type
      /// differ.
      /// </summary>
      public ClientOptionsWithDatafoxViewModel ClientOptionsViewModel
      {
         get
         {
            backingClientOptionsViewModel?.Dispose();
            // The assignment expression has the field's type, so its value is cast back to the
            // derived type. The cast succeeds because the stored object is the one Get just
            // returned for ClientOptionsWithDatafoxViewModel.
            return (ClientOptionsWithDatafoxViewModel)(backingClientOptionsViewModel = IoC.Kernel.Get<ClientOptionsWithDatafoxViewModel>());
         }
      }

      /// <summary>
      /// The field is null on the first read, so nothing is disposed then. From the second read on,
      /// the earlier CheckInOutProtocolViewModel is disposed first.
      /// </summary>
      public CheckInOutProtocolViewModel CheckInOutProtocolViewModel
      {
         get
         {
            backingCheckInOutProtocolViewModel?.Dispose();
            return backingCheckInOutProtocolViewModel = IoC.Kernel.Get<CheckInOutProtocolViewModel>();
         }
      }
      
      public TerminalSyncViewModel TerminalSyncViewModel
      {
         get
         {
            backingTerminalSyncViewModel?.Dispose();
            return backingTerminalSyncViewModel = IoC.Kernel.Get<TerminalSyncViewModel>();
         }
      }

      /// <summary>
      /// TerminalViewModel, TerminalOverviewViewModel and the add and update terminal view models
      /// each keep their own instance. Reading one of them never disposes a TerminalViewModel still
      /// in use elsewhere.
      /// </summary>
      public TerminalViewModel TerminalViewModel
      {
         get
         {
            backingTerminalViewModel?.Dispose();
            return backingTerminalViewModel = IoC.Kernel.Get<TerminalViewModel>();
         }
      }

      public TransponderViewModel TransponderViewModel
      {
         get
         {
            backingTransponderViewModel?.Dispose();
            return backingTransponderViewModel = IoC.Kernel.Get<TransponderViewModel>();
         }
      }

      public TerminalOverviewViewModel TerminalOverviewViewModel
      {
         get
         {
            backingTerminalOverviewViewModel?.Dispose();
            return backingTerminalOverviewViewModel = IoC.Kernel.Get<TerminalOverviewViewModel>();
         }
      }

      /// <summary>
      /// AddNewTerminalViewModel, AddManualTerminalViewModel and AddAutomaticTerminalViewModel are
      /// three separate types with separate fields, so one of each can exist at once.
      /// </summary>
      public AddNewTerminalViewModel AddNewTerminalViewModel
      {
         get
         {
            backingAddNewTerminalViewModel?.Dispose();
            return backingAddNewTerminalViewModel = IoC.Kernel.Get<AddNewTerminalViewModel>();
         }
      }

      public AddManualTerminalViewModel AddManualTerminalViewModel
      {
         get
         {
            backingAddManualTerminalViewModel?.Dispose();
            return backingAddManualTerminalViewModel = IoC.Kernel.Get<AddManualTerminalViewModel>();
         }
      }

      public UpdateTerminalViewModel UpdateTerminalViewModel
      {
         get
         {
            backingUpdateTerminalViewModel?.Dispose();
            return backingUpdateTerminalViewModel = IoC.Kernel.Get<UpdateTerminalViewModel>();
         }
      }

      /// <summary>
      /// TransponderOverviewViewModel and TransponderViewModel are resolved and disposed
      /// independently of each other.
      /// </summary>
      public TransponderOverviewViewModel TransponderOverviewViewModel
      {
         get
         {
            backingTransponderOverviewViewModel?.Dispose();
            return backingTransponderOverviewViewModel = IoC.Kernel.Get<TransponderOverviewViewModel>();
         }
      }
      public AddAutomaticTerminalViewModel AddAutomaticTerminalViewModel
      {
         get
         {
            backingAddAutomaticTerminalViewModel?.Dispose();
            return backingAddAutomaticTerminalViewModel = IoC.Kernel.Get<AddAutomaticTerminalViewModel>();
         }
      }
      /// <summary>
      /// ChooseDeviceHelpViewModel and DeviceHelpViewModel each get a new instance per read, and
      /// the previous instance of the same type is disposed.
      /// </summary>
      public ChooseDeviceHelpViewModel ChooseDeviceHelpViewModel
      {
         get
         {
            backingChooseDeviceHelpViewModel?.Dispose();
            return backingChooseDeviceHelpViewModel = IoC.Kernel.Get<ChooseDeviceHelpViewModel>();
         }
      }
      public DeviceHelpViewModel DeviceHelpViewModel
      {
         get
         {
            backingDeviceHelpViewModel?.Dispose();
            return backingDeviceHelpViewModel = IoC.Kernel.Get<DeviceHelpViewModel>();
         }
      }

      public TerminalProtocolViewModel TerminalProtocolViewModel
      {
         get
         {
            // Disposes the previous terminal log instance.
            backingTerminalProtocolViewModel?.Dispose();
            return backingTerminalProtocolViewModel = IoC.Kernel.Get<TerminalProtocolViewModel>();
         }
      }

      public InformationalTextsViewModel InformationalTextsViewModel
      {
         get
         {
            // Disposes the previous info texts instance.
            backingInformationalTextsViewModel?.Dispose();
            return backingInformationalTextsViewModel = IoC.Kernel.Get<InformationalTextsViewModel>();
         }
      }

      /// <summary>
      /// ProductLineViewModel is bound in the static constructor next to ClientOptionsViewModel,
      /// but its getter sits here. A getter's position in the class has no effect on when it can be
      /// used.
      /// </summary>
      public ProductLineViewModel ProductLineViewModel
      {
         get
         {
            backingProductLineViewModel?.Dispose();
            return backingProductLineViewModel = IoC.Kernel.Get<ProductLineViewModel>();
         }
      }

      /// <summary>
      /// CommonTasksViewModel and EditTaskViewModel are separate, so reading the task list property
      /// does not dispose an edit view model that is still in use.
      /// </summary>
      public CommonTasksViewModel CommonTasksViewModel
      {
         get
         {
            backingCommonTasksViewModel?.Dispose();
            return backingCommonTasksViewModel = IoC.Kernel.Get<CommonTasksViewModel>();
         }
      }

      public EditTaskViewModel EditTaskViewModel
      {
         get
         {
            backingEditTaskViewModel?.Dispose();
            return backingEditTaskViewModel = IoC.Kernel.Get<EditTaskViewModel>();
         }
      }

      /// <summary>
      /// ProjectsViewModel, CreateProjectViewModel, EditProjectViewModel and
      /// EditProjectMemberViewModel each keep one live instance. Replacing one leaves the others in
      /// place.
      /// </summary>
      public ProjectsViewModel ProjectsViewModel
      {
         get
         {
            backingProjectsViewModel?.Dispose();
            return backingProjectsViewModel = IoC.Kernel.Get<ProjectsViewModel>();
         }
      }

      public CreateProjectViewModel CreateProjectViewModel
      {
         get
         {
            backingCreateProjectViewModel?.Dispose();
            return backingCreateProjectViewModel = IoC.Kernel.Get<CreateProjectViewModel>();
         }
      }

      public EditProjectViewModel EditProjectViewModel
      {
         get
         {
            backingEditProjectViewModel?.Dispose();
            return backingEditProjectViewModel = IoC.Kernel.Get<EditProjectViewModel>();
         }
      }

      public EditProjectMemberViewModel EditProjectMemberViewModel
      {
         get
         {
            backingEditProjectMemberViewModel?.Dispose();
            return backingEditProjectMemberViewModel = IoC.Kernel.Get<EditProjectMemberViewModel>();
         }
      }

      /// <summary>
      /// Each export getter disposes only its own previous instance, so two different export view
      /// models can be alive at the same time.
      /// </summary>
      public DatevExportToLohnUndGehaltViewModel DatevExportToLohnUndGehaltViewModel 
      {
         get
         {
            backingDatevExportToLohnUndGehaltViewModel?.Dispose();
            return backingDatevExportToLohnUndGehaltViewModel = IoC.Kernel.Get<DatevExportToLohnUndGehaltViewModel>();
         }
      }

      public DatevExportToLodasViewModel DatevExportToLodasViewModel
      {
         get
         {
            backingDatevExportToLodasViewModel?.Dispose();
            return backingDatevExportToLodasViewModel = IoC.Kernel.Get<DatevExportToLodasViewModel>();
         }
      }

      public InSoftwareExportViewModel InSoftwareExportViewModel
      {
         get
         {
            backingInSoftwareExportViewModel?.Dispose();
            return backingInSoftwareExportViewModel = IoC.Kernel.Get<InSoftwareExportViewModel>();
         }
      }

      public DiamantSoftwareExportViewModel DiamantSoftwareExportViewModel
      {
         get
         {
            backingDiamantSoftwareExportViewModel?.Dispose();
            return backingDiamantSoftwareExportViewModel = IoC.Kernel.Get<DiamantSoftwareExportViewModel>();
         }
      }

      /// <summary>
      /// UpgradeOfferViewModel follows the same cycle: the old instance is disposed, and the new
      /// one is stored before it is returned.
      /// </summary>
      public UpgradeOfferViewModel UpgradeOfferViewModel
      {
         get
         {
            backingUpgradeOfferViewModel?.Dispose();
            return backingUpgradeOfferViewModel = IoC.Kernel.Get<UpgradeOfferViewModel>();
         }
      }

      /// <summary>
      /// DSGVODataDeletionViewModel and DSGVOSecurityViewModel have separate fields, so reading one
      /// never ends the other's instance.
      /// </summary>
      public DSGVODataDeletionViewModel DSGVODataDeletionViewModel
      {
         get
         {
            backingDSGVODataDeletionViewModel?.Dispose();
            return backingDSGVODataDeletionViewModel = IoC.Kernel.Get<DSGVODataDeletionViewModel>();
         }
      }

      public DSGVOSecurityViewModel DSGVOSecurityViewModel
      {
         get
         {
            backingDSGVOSecurityViewModel?.Dispose();
            return backingDSGVOSecurityViewModel = IoC.Kernel.Get<DSGVOSecurityViewModel>();
         }
      }

      /// <summary>
      /// The holiday, public holiday, region and country edit view models are each tracked on their
      /// own. A repeated read of one property replaces only that type's instance.
      /// </summary>
      public EditHolidaysViewModel EditHolidaysViewModel
      {
         get
         {
            backingEditHolidaysViewModel?.Dispose();
            return backingEditHolidaysViewModel = IoC.Kernel.Get<EditHolidaysViewModel>();
         }
      }

      public EditPublicHolidayViewModel EditPublicHolidayViewModel
      {
         get
         {
            backingEditPublicHolidayViewModel?.Dispose();
            return backingEditPublicHolidayViewModel = IoC.Kernel.Get<EditPublicHolidayViewModel>();
         }
      }

      public EditRegionViewModel EditRegionViewModel
      {
         get
         {
            backingEditRegionViewModel?.Dispose();
            return backingEditRegionViewModel = IoC.Kernel.Get<EditRegionViewModel>();
         }
      }

      public EditCountryViewModel EditCountryViewModel
      {
         get
         {
            backingEditCountryViewModel?.Dispose();
            return backingEditCountryViewModel = IoC.Kernel.Get<EditCountryViewModel>();
         }
      }

      /// <summary>
      /// DownloadICSFileViewModel is created new on every read, with the earlier instance disposed
      /// first.
      /// </summary>
      public DownloadICSFileViewModel DownloadICSFileViewModel
      {
         get
         {
            backingDownloadICSFileViewModel?.Dispose();
            return backingDownloadICSFileViewModel = IoC.Kernel.Get<DownloadICSFileViewModel>();
         }
      }

      /// <summary>
      /// The Lexware, GfpImpuls and SBSLohnPlus export getters share the pattern of the other
      /// exports: one static field each, disposed and refilled on every read.
      /// </summary>
      public ExportToLexwareViewModel ExportToLexwareViewModel
      {
         get
         {
            backingExportToLexwareViewModel?.Dispose();
            return backingExportToLexwareViewModel = IoC.Kernel.Get<ExportToLexwareViewModel>();
         }
      }

      public ExportToGfpImpulsLohnUndGehaltViewModel ExportToGfpImpulsLohnUndGehaltViewModel
      {
         get
         {
            backingExportToGfpImpulsLohnUndGehaltViewModel?.Dispose();
            return backingExportToGfpImpulsLohnUndGehaltViewModel = IoC.Kernel.Get<ExportToGfpImpulsLohnUndGehaltViewModel>();
         }
      }

      public ExportToSBSLohnPlusViewModel ExportToSBSLohnPlusViewModel
      {
         get
         {
            backingExportToSBSLohnPlusViewModel?.Dispose();
            return backingExportToSBSLohnPlusViewModel = IoC.Kernel.Get<ExportToSBSLohnPlusViewModel>();
         }
      }

      /// <summary>
      /// DocumentStoreViewModel and CreateFolderViewModel are independent, so reading
      /// CreateFolderViewModel leaves the current DocumentStoreViewModel alive.
      /// </summary>
      public DocumentStoreViewModel DocumentStoreViewModel
      {
         get
         {
            backingDocumentStoreViewModel?.Dispose();
            return backingDocumentStoreViewModel = IoC.Kernel.Get<DocumentStoreViewModel>();
         }
      }

      public CreateFolderViewModel CreateFolderViewModel
      {
         get
         {
            backingCreateFolderViewModel?.Dispose();
            return backingCreateFolderViewModel = IoC.Kernel.Get<CreateFolderViewModel>();
         }
      }

      /// <summary>
      /// BindClientToDeviceViewModel and SyncDeviceViewModel each hold their own instance in a
      /// static field shared across all locators.
      /// </summary>
      public BindClientToDeviceViewModel BindClientToDeviceViewModel
      {
         get
         {
            backingBindClientToDeviceViewModel?.Dispose();
            return backingBindClientToDeviceViewModel = IoC.Kernel.Get<BindClientToDeviceViewModel>();
         }
      }

      /// <summary>
      /// A new view model added to this locator needs the same three pieces as this one: a static
      /// field, a binding in the static constructor, and a getter that disposes the field's old
      /// value before assigning the new one.
      /// </summary>
      public SyncDeviceViewModel SyncDeviceViewModel
      {
         get
         {
            backingSyncDeviceViewModel?.Dispose();
            return backingSyncDeviceViewModel = IoC.Kernel.Get<SyncDeviceViewModel>();
         }
      }
   }
}
