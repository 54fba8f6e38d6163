/*
 * Builds the view model behind the client options screen. The constructor stores factory functions
 * for five back-end services and, for any not supplied, falls back to a lookup in the IoC kernel.
 * Initialize then fills the option lists the settings UI binds to, such as languages, reports,
 * reminder and rounding intervals, payout rules, update channels, user rights and overtime
 * handling. It also couples dependent property notifications and registers the apply command.
 * Initialize must be called after construction, and it runs the base initialization first so the
 * inherited project and task selection state exists before these lists are added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TellaLin.MVVM.EventAggregation;
using TellaLin.Wpf.Common.UI.ViewModels;
using PrilaVia.Utils.Logging;
using TellaLin.Wpf.Common.UI.Configuration;
using System.Collections.ObjectModel;
using TellaLin.Wpf.Common.UI.Entities;
using System.Globalization;
using PrilaVia.Utils;
using TellaLin.Business.Client;
using TellaLin.UIDataModel.Reports;
using TellaLin.Enums.Settings;
using TellaLin.Enums.Configuration;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.TelviLia.Controls.Resources;
using TellaLin.Enums.Users;
using TellaLin.Wpf.Common.UI.Controls;
using System.Windows;
using TellaLin.Core.Services.TimeEntryService.Dto;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Enums.Projects;
using TellaLin.Enums.TimeEntries;
using TellaLin.Core.Wcf.Client;
using TellaLin.UIDataModel;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Enums;
using TellaLin.UIDataModel.WebUpdate;
using TellaLin.Wpf.Common.UI.Resources;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    /// <summary>
    /// Client options view model
    /// </summary>
    public partial class ClientOptionsViewModel : ProjectTaskSelectionViewModel
    {
        /// <summary>
        /// Project service function
        /// </summary>
        private readonly Func<ProjectServiceDelegate> projectService;

        /// <summary>
        /// Common task service function
        /// </summary>
        private readonly Func<CommonTaskServiceDelegate> commonTaskService;
        
        /// <summary>
        /// Logging service function
        /// </summary>
        private readonly Func<TimeEntryLoggingServiceDelegate> loggingService;

        /// <summary>
        /// Authentication service function
        /// </summary>
        private readonly Func<AuthenticationServiceDelegate> authenticationService;

        /// <summary>
        /// Configuration service function
        /// </summary>
        private readonly Func<ConfigurationServiceDelegate> configurationService;

        /// <summary>
        /// Gets the project service
        /// </summary>
        public ProjectServiceDelegate ProjectService => projectService();

        /// <summary>
        /// Gets the common task service
        /// </summary>
        public CommonTaskServiceDelegate CommonTaskService => commonTaskService();

        /// <summary>
        /// Gets the logging service
        /// </summary>
        public TimeEntryLoggingServiceDelegate LoggingService => loggingService();

        /// <summary>
        /// Gets the configuration service
        /// </summary>
        public ConfigurationServiceDelegate ConfigurationService => configurationService();

        /// <summary>
        /// Gets the authentication service
        /// </summary>
        public AuthenticationServiceDelegate AuthenticationService => authenticationService();

        #region TellaLin.Client.Common.ModulInterface.Models.User.UserSettings
        /// <summary>
        /// Backing for autoregistration
        /// </summary>
        private AutoregistrationDto autoregistrationBacking;

        /// <summary>
        /// Backing for internals
        /// </summary>
        private CalculationInternalsDto internalsBacking;

        /// <summary>
        /// Backing for datev
        /// </summary>
        private GlobalSalaryExportDto datevBacking;

        /// <summary>
        /// Backing for user settings
        /// </summary>
        private UserSettingsDto userSettingsBacking;

        /// <summary>
        /// Backing for mail settings
        /// </summary>
        private AutomatedMailsDto mailSettingsBacking;

        /// <summary>
        /// Client options view model
        /// </summary>
        public ClientOptionsViewModel()
            :this(null, null, null, null, null, null, null, null)
        {
            
        }

        /// <summary>
        /// Client options view model
        /// </summary>
        /// <param name="projectServiceFunc"></param>
        /// <param name="commonTaskServiceFunc"></param>
        /// <param name="loggingServiceFunc"></param>
        /// <param name="authenticationServiceFunc"></param>
        /// <param name="configurationServiceFunc"></param>
        /// <param name="clientRegistry"></param>
        /// <param name="techLogService"></param>
        /// <param name="eventAggregator"></param>
        public ClientOptionsViewModel(Func<ProjectServiceDelegate> projectServiceFunc, Func<CommonTaskServiceDelegate> commonTaskServiceFunc, Func<TimeEntryLoggingServiceDelegate> loggingServiceFunc, Func<AuthenticationServiceDelegate> authenticationServiceFunc, Func<ConfigurationServiceDelegate> configurationServiceFunc, IClientRegistry clientRegistry, ITechLogService techLogService, IEventAggregator eventAggregator) : base(clientRegistry, techLogService, eventAggregator, Mode.Task)
        {
            // Each service is held as a function, not an instance, so the public properties call
            // it again on every read; with the fallback this means a fresh kernel lookup per
            // access. The parameterless constructor passes null for all five, so it always takes
            // the kernel route, while tests or callers can inject their own factories.
            projectService = projectServiceFunc ?? (() => IoC.Kernel.Get<ProjectServiceDelegate>());
            commonTaskService = commonTaskServiceFunc ?? (() => IoC.Kernel.Get<CommonTaskServiceDelegate>());
            loggingService = loggingServiceFunc ?? (() => IoC.Kernel.Get<TimeEntryLoggingServiceDelegate>());
            authenticationService = authenticationServiceFunc ?? (() => IoC.Kernel.Get<AuthenticationServiceDelegate>());
            configurationService = configurationServiceFunc ?? (() => IoC.Kernel.Get<ConfigurationServiceDelegate>());
        }

        /// <summary>
        /// Initializes the view model
        /// </summary>
        public override void Initialize()
        {
            // The base initialization has to run before this class adds its own lists and
            // notifications on top of the inherited selection state.
            base.Initialize();

            #region Languages
            // A new collection is created on every call, so calling Initialize twice replaces the
            // list rather than appending duplicates.
            Languages = new ObservableCollection<Resource<CultureInfo>>();
            // Only specific cultures whose names begin with "de" are offered first, for example
            // de-DE, de-AT and de-CH, in the order GetCultures returns them.
            foreach (var c in CultureInfo.GetCultures(CultureTypes.SpecificCultures).Where(c => c.Name.StartsWith("de")))
            {
                // The culture's display name is the label and the CultureInfo itself is the bound
                // value.
                Languages.Add(new Resource<CultureInfo>(c.DisplayName, c));
            }

            // English cultures follow the German ones. The region-neutral en-001 and en-150
            // entries are filtered out, so only country-specific English variants such as en-US or
            // en-GB remain.
            foreach (var c in CultureInfo.GetCultures(CultureTypes.SpecificCultures).Where(c => c.Name.StartsWith("en") && c.Name != "en-001" && c.Name != "en-150"))
            {
                Languages.Add(new Resource<CultureInfo>(c.DisplayName, c));
            } 
            #endregion

            #region Reports
            // Reports are queried once, here, and each name is translated for display. Reports
            // that become available later only appear after Initialize runs again.
            Reports = ClientFactory.TelviLiaProvider.SearchReports()
                .Select(r => new Resource<ReportElement>(StringHelper.Translate(r.Name), r))
                .ToObservableCollection(); 
            #endregion

            // Couples change notification of IsMailingVisible with IsAutoregistrationVisible, so
            // bindings on the mailing section refresh along with the autoregistration flag.
            AddPropertyChangedNotification(() => IsAutoregistrationVisible, () => IsMailingVisible);
            // Whether instant logging is offered depends on the chosen recording mode, so the two
            // notifications are coupled.
            AddPropertyChangedNotification(() => SelectedRecordingMode, () => IsInstantLoggingAvailable);

            // Six access and visibility flags all derive from Authentication, so one change to it
            // is coupled to every flag in this list.
            AddPropertyChangedNotification(() => Authentication,
                () => CanAccessLastUpdate,
                () => IsCalculationSettingsVisible,
                () => IsCostCenterSettingsVisible,
                () => IsDatevSettingsVisible,
                () => IsLoggingSettingsVisible,
                () => IsUserSettingsVisible);

            #region LoggingSettings set lists

            // Values are reminder intervals in minutes; 0 stands for no reminder at all.
            RemindUser = new List<Resource<int>>
            {
                new Resource<int>(LoggingConfigurationStrings.List_DoNotRemind, 0),
                new Resource<int>(LoggingConfigurationStrings.List_Remind15Minutes, 15),
                new Resource<int>(LoggingConfigurationStrings.List_Remind30Minutes, 30),
                new Resource<int>(LoggingConfigurationStrings.List_Remind60Minutes, 60),
            };

            // The property is named like the enum type, so inside this class the bare name
            // GPSTracking means the property, and the enum values must be fully qualified. The
            // label for mandatory maps to the Quasimandatory value.
            GPSTracking = new List<Resource<GPSTracking>>
            {
                new Resource<GPSTracking>(LoggingConfigurationStrings.GPSTracking_Deny, TellaLin.Enums.Configuration.GPSTracking.Denied),
                new Resource<GPSTracking>(LoggingConfigurationStrings.GPSTracking_Optional, TellaLin.Enums.Configuration.GPSTracking.Optional),
                new Resource<GPSTracking>(LoggingConfigurationStrings.GPSTracking_Mandatory, TellaLin.Enums.Configuration.GPSTracking.Quasimandatory),
            };

            // Values are rounding steps in minutes, and each one divides 60 evenly. For example,
            // 15 gives four slots per hour and 12 gives five.
            RoundTo = new List<Resource<int>>
            {
                new Resource<int>(PrecisionRes.Minute, 1),
                new Resource<int>(PrecisionRes.Three, 3),
                new Resource<int>(PrecisionRes.Five, 5),
                new Resource<int>(PrecisionRes.Six, 6),
                new Resource<int>(PrecisionRes.Ten, 10),
                new Resource<int>(PrecisionRes.Twelve, 12),
                new Resource<int>(PrecisionRes.Fifteen, 15),
                new Resource<int>(PrecisionRes.Thirty, 30)
            };

            // Values are stored in hours, not minutes, through TimeSpan.TotalHours. For example, 5
            // minutes becomes 5/60, about 0.0833, and 6 hours stays 6.0. The 0 entry is the
            // direct-close option with no wait.
            Inactivity = new List<Resource<double>>
            {
                new Resource<double>(LoggingConfigurationStrings.List_LockDirectClose, 0),
                new Resource<double>(LoggingConfigurationStrings.List_LockWait5Minutes, TimeSpan.FromMinutes(5).TotalHours),
                new Resource<double>(LoggingConfigurationStrings.List_LockWait10Minutes, TimeSpan.FromMinutes(10).TotalHours),
                new Resource<double>(LoggingConfigurationStrings.List_LockWait15Minutes, TimeSpan.FromMinutes(15).TotalHours),
                new Resource<double>(LoggingConfigurationStrings.List_LockWait30Minutes, TimeSpan.FromMinutes(30).TotalHours),
                new Resource<double>(LoggingConfigurationStrings.List_LockWait6Hours, TimeSpan.FromHours(6).TotalHours)
            };

            // The three recording modes are Complex, Simple and Orwell; the selection drives
            // IsInstantLoggingAvailable.
            RecordingModes = new List<Resource<RecordingMode>>
            {
                new Resource<RecordingMode>(LoggingConfigurationStrings.List_RecordingModeComplex, RecordingMode.Complex),
                new Resource<RecordingMode>(LoggingConfigurationStrings.List_RecordingModeSimple, RecordingMode.Simple),
                new Resource<RecordingMode>(LoggingConfigurationStrings.List_RecordingModeOrwell, RecordingMode.Orwell)
            };
            #endregion

            #region  Datev
            // Leave, sick and bank holiday payouts share the same three choices and labels. Each
            // gets its own list instance so every combo box has a separate source. The 13-week
            // label maps to ReferenceTimeReport and the 6-month label to
            // ReferenceTimeReport6MonthAverage.
            LeavePayouts = new List<Resource<ContinuedPayment>>
            {
                new Resource<ContinuedPayment>(ClientOptions.LeavePayout_RegularHours, ContinuedPayment.RegularHours),
                new Resource<ContinuedPayment>(ClientOptions.LeavePayout_13Weeks, ContinuedPayment.ReferenceTimeReport),
                new Resource<ContinuedPayment>(ClientOptions.LeavePayout_6Months, ContinuedPayment.ReferenceTimeReport6MonthAverage),
            };

            // Same entries as the leave list, including the LeavePayout labels, but a separate
            // instance for the sick pay selector.
            SickPayouts = new List<Resource<ContinuedPayment>>
            {
                new Resource<ContinuedPayment>(ClientOptions.LeavePayout_RegularHours, ContinuedPayment.RegularHours),
                new Resource<ContinuedPayment>(ClientOptions.LeavePayout_13Weeks, ContinuedPayment.ReferenceTimeReport),
                new Resource<ContinuedPayment>(ClientOptions.LeavePayout_6Months, ContinuedPayment.ReferenceTimeReport6MonthAverage),
            };

            // Same entries again, as a separate instance for bank holiday pay.
            BankHolidayPayouts = new List<Resource<ContinuedPayment>>
            {
                new Resource<ContinuedPayment>(ClientOptions.LeavePayout_RegularHours, ContinuedPayment.RegularHours),
                new Resource<ContinuedPayment>(ClientOptions.LeavePayout_13Weeks, ContinuedPayment.ReferenceTimeReport),
                new Resource<ContinuedPayment>(ClientOptions.LeavePayout_6Months, ContinuedPayment.ReferenceTimeReport6MonthAverage),
            };

            // Release, beta and nightly map to CheckSync, BetaCheckSync and DailyCheckSync
            // respectively.
            BuildVersions = new List<Resource<WebUpdateCheckEnum>>
            {
                new Resource<WebUpdateCheckEnum>(ClientOptions.ReleaseVersion, WebUpdateCheckEnum.CheckSync),
                new Resource<WebUpdateCheckEnum>(ClientOptions.BetaBuild, WebUpdateCheckEnum.BetaCheckSync),
                new Resource<WebUpdateCheckEnum>(ClientOptions.NightlyBuild, WebUpdateCheckEnum.DailyCheckSync),
            };

            // There are five salary export targets; the chosen one controls IsClientVisible and
            // IsAccountVisible, which are coupled further down.
            SalaryExportTargets = new List<Resource<SalaryExportTarget>>
            {
                new Resource<SalaryExportTarget>(ClientOptions.Datev, SalaryExportTarget.Datev),
                new Resource<SalaryExportTarget>(ClientOptions.DatevLohnUndGehalt, SalaryExportTarget.DatevLohnUndGehalt),
                new Resource<SalaryExportTarget>(ClientOptions.Lexware, SalaryExportTarget.Lexware),
                new Resource<SalaryExportTarget>(ClientOptions.SBSLohnPlus, SalaryExportTarget.SBSLohnPlus),
                new Resource<SalaryExportTarget>(ClientOptions.GFPImpulsLohnUndGehalt, SalaryExportTarget.GFPImpulsLohnUndGehalt),
            };

            // The export type list is copied into a new observable collection, so changes to this
            // collection do not alter DatevLodasExportTypes.
            SalaryExportTypes = DatevLodasExportTypes.ToObservableCollection();

            #endregion

            #region Tasks and Projects

            // Offers all, selected or no users as the availability choices.
            ProjectAvailabilities = new List<Resource<ProjectAvailability>>
            {
                new Resource<ProjectAvailability>(ProjectAvailabilityRes.AvailableForAll, ProjectAvailability.AvailableForAll),
                new Resource<ProjectAvailability>(ProjectAvailabilityRes.AvailableForSelected, ProjectAvailability.AvailableForSelected),
                new Resource<ProjectAvailability>(ProjectAvailabilityRes.AvailableForNone, ProjectAvailability.AvailableForNone),
            };

            // Client and account fields are shown or hidden depending on the selected export
            // target, so their notifications follow it.
            AddPropertyChangedNotification(() => SelectedSalaryExportTarget, () => IsClientVisible, () => IsAccountVisible);

            #endregion

            // The bool value means touch mode: false selects mouse controls, true selects touch
            // controls.
            ControlStyles = new List<Resource<bool>>
            {
                new Resource<bool>(ClientOptions.Controls_Mouse, false),
                new Resource<bool>(ClientOptions.Controls_Touch, true)
            };

            // As with GPSTracking, the property UserRights shadows the enum of the same name,
            // hence the this qualifier and the fully qualified enum values. Labels and values
            // differ in places: Edit maps to Mutate, Full to Admin, and the Admin label to Client.
            this.UserRights = new ObservableCollection<Resource<UserRights>>()
            {
                new Resource<UserRights>(UserRightsRes.None ,TellaLin.Enums.Users.UserRights.None),
                new Resource<UserRights>(UserRightsRes.View,TellaLin.Enums.Users.UserRights.View),
                new Resource<UserRights>(UserRightsRes.Edit,TellaLin.Enums.Users.UserRights.Mutate),
                new Resource<UserRights>(UserRightsRes.Full,TellaLin.Enums.Users.UserRights.Admin),
                new Resource<UserRights>(UserRightsRes.HumanResource,TellaLin.Enums.Users.UserRights.HumanResource),
                new Resource<UserRights>(UserRightsRes.HumanResourceAndProjectManager,TellaLin.Enums.Users.UserRights.HumanResourceAndProjectManager),
                new Resource<UserRights>(UserRightsRes.PrivacyOfficer,TellaLin.Enums.Users.UserRights.PrivacyOfficer),
                new Resource<UserRights>(UserRightsRes.Admin,TellaLin.Enums.Users.UserRights.Client),
            };

            #region Time Entries
            // The daily and monthly surcharge lists hold the same three choices: no surcharge,
            // surcharge after the working time model, or surcharge after a defined time. They are
            // separate instances so each selector binds independently.
            OvertimeGetsDailySurchargedAfterList = new ObservableCollection<Resource<OvertimeSurcharge>>
            {
                new Resource<OvertimeSurcharge>(ClientOptions.OvertimeGetsNotSurcharged, OvertimeSurcharge.NotSurcharged),
                new Resource<OvertimeSurcharge>(ClientOptions.OvertimeGetsSurchargedAfterWorkingTimeModel,OvertimeSurcharge.SurchargedAfterWorkingTimeModel),
                new Resource<OvertimeSurcharge>(ClientOptions.OvertimeGetsSurchargedAfterDefinedTime,OvertimeSurcharge.SurchargedAfterDefinedTime)
            };

            // Monthly counterpart of the daily surcharge list, with identical entries.
            OvertimeGetsMonthlySurchargedAfterList = new ObservableCollection<Resource<OvertimeSurcharge>>
            {
                new Resource<OvertimeSurcharge>(ClientOptions.OvertimeGetsNotSurcharged, OvertimeSurcharge.NotSurcharged),
                new Resource<OvertimeSurcharge>(ClientOptions.OvertimeGetsSurchargedAfterWorkingTimeModel,OvertimeSurcharge.SurchargedAfterWorkingTimeModel),
                new Resource<OvertimeSurcharge>(ClientOptions.OvertimeGetsSurchargedAfterDefinedTime,OvertimeSurcharge.SurchargedAfterDefinedTime)
            };

            // Short-time work can be calculated per day or per month.
            ShortTimeWorkCalculation = new ObservableCollection<Resource<ShortTimeWork>>
            {
                new Resource<ShortTimeWork>(ClientOptions.ShortTimeWorkPerDay, ShortTimeWork.PerDay),
                new Resource<ShortTimeWork>(ClientOptions.ShortTimeWorkPerMonth,ShortTimeWork.PerMonth),
            };

            // Entries that cross midnight are either split at the day boundary or merged, per this
            // choice.
            OvernightEntriesHandling = new ObservableCollection<Resource<OvernightEntries>>
            {
                new Resource<OvernightEntries>(ClientOptions.OvernightEntriesSplit,OvernightEntries.Split),
                new Resource<OvernightEntries>(ClientOptions.OvernightEntriesMerge,OvernightEntries.Merge),
            };
            #endregion

            #region Max Search Results list

            // The labels for fixed limits are their plain numbers, and "unlimited" is
            // int.MaxValue, so a limit check needs no special case for it.
            MaxSearchResultsList = new ObservableCollection<Resource<int>>
            {
                new Resource<int>("100", 100),
                new Resource<int>("250", 250),
                new Resource<int>("500", 500),
                new Resource<int>("1000", 1000),
                new Resource<int>("2000", 2000),
                new Resource<int>(ClientOptions.Unlimited, int.MaxValue)
            };
            #endregion


            // The apply command is registered last, after all lists exist, with its execute and
            // can-execute handlers.
            ApplyCommand = RegisterCommand(ExecuteApplyCommand, CanExecuteApplyCommand, true);
            // Links LoggingSettingChanged to ApplyCommand, so a change to that flag updates
            // whether the command can run.
            AddPropertyChangedNotification(() => LoggingSettingChanged, ApplyCommand);




        }

        #endregion
    }
}
