/*
 * Holds the shared state and commands behind an export of time data to DATEV, which concrete
 * subclasses complete by supplying the export action itself. Initialize creates an empty staff
 * selection, registers the deselect-all and export commands, and ties the export command's enabled
 * state to changes in authentication, staff, selection and validity. Two asynchronous loaders, one
 * for the saved accountant and client numbers and one for the user groups, each set IsLoading,
 * call a service, check the reply through EvaluateFault and then run a caller-supplied
 * continuation. Validation adds mandatory-field errors for the two numbers to the base class's
 * errors.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using MoreLinq;
using TellaLin.MVVM.Commands;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Core.Services.UserGroupService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.ConfigurationService;
using TellaLin.Core.Wcf.Client.UserGroupService;
using TellaLin.TelviLia.Controls.Entities;
using TellaLin.TelviLia.Controls.Resources;
using TellaLin.Wpf.Common.UI.Resources;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    /// <summary>
    /// Abstract because ExecuteExportTimesCommand has no body here, so every concrete view model
    /// must provide the export step that Initialize binds to ExportTimesCommand.
    /// </summary>
    public abstract class DatevExportViewModel : SalaryExportViewModel
    {
        /// <summary>
        /// Factories rather than proxy instances: each is called again on every read of the
        /// matching property below, so a fresh delegate can be obtained per call.
        /// </summary>
        private readonly Func<UserGroupServiceDelegate> userGroupService;
        private readonly Func<ProjectServiceDelegate> projectService;
        private readonly Func<TimeEntryServiceDelegate> timeEntryService;

        /// <summary>
        /// Set only by LoadDatevExportSettings from the server reply and left protected so that
        /// subclasses can read the rest of the loaded settings after the continuation runs.
        /// </summary>
        protected GlobalSalaryExportDto datevExport;

        /// <summary>
        /// Re-declared abstract so that the export command, registered in Initialize, always runs
        /// the subclass's own implementation.
        /// </summary>
        public abstract override void ExecuteExportTimesCommand(object sender, ExecutedRoutedEventArgs eventArgs);

        /// <summary>
        /// Passes null for all eight factories; this class then resolves its three services from
        /// the IoC kernel, and the base constructor receives the other five as null.
        /// </summary>
        protected DatevExportViewModel()
            : this(null, null, null, null, null, null, null, null)
        {
        }

        /// <summary>
        /// The base constructor is given six of the factories in its own order; project and time
        /// entry factories are kept only by this class, and the user group factory goes both to the
        /// base and to a field here.
        /// </summary>
        protected DatevExportViewModel(Func<AuthenticationServiceDelegate> authenticationServiceFunc, Func<ProjectServiceDelegate> projectServiceFunc,
                                       Func<TimeEntryServiceDelegate> timeEntryServiceFunc, Func<UserProfileServiceDelegate> userProfileServiceFunc, Func<ReportingServiceDelegate> reportingServiceFunc,
                                       Func<ConfigurationServiceDelegate> configurationServiceFunc, Func<UserGroupServiceDelegate> userGroupServiceFunc, Func<SummaryServiceDelegate> summaryServiceFunc)
            : base(authenticationServiceFunc, configurationServiceFunc, reportingServiceFunc, summaryServiceFunc, userProfileServiceFunc, userGroupServiceFunc)
        {
            // A null argument falls back to a lambda that asks the IoC kernel each time it is
            // invoked, so nothing is resolved while the view model is being built.
            projectService = projectServiceFunc ?? (() => IoC.Kernel.Get<ProjectServiceDelegate>());
            timeEntryService = timeEntryServiceFunc ?? (() => IoC.Kernel.Get<TimeEntryServiceDelegate>());
            userGroupService = userGroupServiceFunc ?? (() => IoC.Kernel.Get<UserGroupServiceDelegate>());
        }

        #region Service Proxies

        /// <summary>
        /// Evaluates the factory on every read, so code that needs one proxy for several calls
        /// should hold the returned value in a local.
        /// </summary>
        public ProjectServiceDelegate ProjectService { get { return projectService(); } }

        public TimeEntryServiceDelegate TimeEntryService { get { return timeEntryService(); } }

        public UserGroupServiceDelegate UserGroupService { get { return userGroupService(); } }

        #endregion

        #region Datev Settings

        /// <summary>
        /// The five cost center settings are stored in the base class's property store keyed by the
        /// property expression; no code shown here loads or validates them.
        /// </summary>
        public string SpecialLeaveCostcenter
        {
            get { return GetPropertyValue(() => SpecialLeaveCostcenter); }
            set { SetPropertyValue(() => SpecialLeaveCostcenter, value); }
        }

        public string SicknessCostcenter
        {
            get { return GetPropertyValue(() => SicknessCostcenter); }
            set { SetPropertyValue(() => SicknessCostcenter, value); }
        }

        public string OfficialBankHolidayCostcenter
        {
            get { return GetPropertyValue(() => OfficialBankHolidayCostcenter); }
            set { SetPropertyValue(() => OfficialBankHolidayCostcenter, value); }
        }

        public string LeaveCostcenter
        {
            get { return GetPropertyValue(() => LeaveCostcenter); }
            set { SetPropertyValue(() => LeaveCostcenter, value); }
        }

        public string CorrectionCostCenter
        {
            get { return GetPropertyValue(() => CorrectionCostCenter); }
            set { SetPropertyValue(() => CorrectionCostCenter, value); }
        }

        #endregion

        #region disposable

        /// <summary>
        /// Disposes the staff entries before clearing the reference and only then lets the base
        /// class dispose, so the entries are released while this class still holds them.
        /// </summary>
        public override void Dispose(bool disposing)
        {
            // StaffMembers must be non-null here; it is set to an empty collection by Initialize
            // and set to null on the next line.
            StaffMembers.ForEach(sm => sm.Dispose(disposing));
            StaffMembers = null;

            base.Dispose(disposing);
        }

        #endregion

        #region UI-Elements

        /// <summary>
        /// Accountend Number
        /// </summary>
        public string AccountendNo
        {
            get { return GetPropertyValue(() => AccountendNo); }
            set { SetPropertyValue(() => AccountendNo, value); }
        }

        /// <summary>
        /// Clientnumber
        /// </summary>
        public string ClientNo
        {
            get { return GetPropertyValue(() => ClientNo); }
            set { SetPropertyValue(() => ClientNo, value); }
        }

        /// <summary>
        /// Deselect all members
        /// </summary>
        public ICommand SelectedAllMembersCommand
        {
            get { return GetPropertyValue(() => SelectedAllMembersCommand); }
            set { SetPropertyValue(() => SelectedAllMembersCommand, value); }
        }

        /// <summary>
        /// Export times to Datev
        /// </summary>
        public ICommand ExportTimesCommand
        {
            get { return GetPropertyValue(() => ExportTimesCommand); }
            set { SetPropertyValue(() => ExportTimesCommand, value); }
        }

        #endregion

        #region Member

        /// <summary>
        /// Base initialization runs first, then this class adds its collection, commands and
        /// notifications; ExportMonths starts as an empty list that subclasses are left to fill.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // Giving the staff selection an empty collection before the commands exist means
            // CanExecuteExportTimesCommand reports false instead of finding no list.
            SetPropertyValue(() => StaffMembers, new ObservableCollection<UserProfileSelection>());

            // Each command pairs an execute handler with a can-execute handler; the export
            // command's execute handler is the abstract method implemented by subclasses.
            SelectedAllMembersCommand = RegisterCommand(ExecuteSelectedAllMembersCommand, CanExecuteSelectedAllMembersCommand);
            ExportTimesCommand = RegisterCommand(ExecuteExportTimesCommand, CanExecuteExportTimesCommand);

            // Each registration makes a change of the named property re-query ExportTimesCommand,
            // which matches the four inputs read by CanExecuteExportTimesCommand.
            AddPropertyChangedNotification(() => Authentication, ExportTimesCommand);
            AddPropertyChangedNotification(() => StaffMembers, ExportTimesCommand);
            // Given as a string because IsSelected is a property of the UserProfileSelection
            // entries, so ticking or clearing a staff member re-evaluates the export command.
            AddPropertyChangedNotification("IsSelected", ExportTimesCommand);
            AddPropertyChangedNotification(() => IsValid, ExportTimesCommand);

            ExportMonths = new List<Wpf.Common.UI.Entities.Resource<DateTime>>();
        }

        /// <summary>
        /// Load datev export settings from server
        /// </summary>
        protected void LoadDatevExportSettings(Action okAction)
        {
            // Stays true from the begin call until the completion callback runs on the service's
            // reply, and is reset there before the fault check so the loading state clears on
            // failure too.
            IsLoading = true;

            ConfigurationService.Invoke(s => s.BeginLoadDatevExportSettings(Authentication,
                                                                               async =>
                                                                               {
                                                                                   TpFault
                                                                                       fault = null;
                                                                                   // The end call runs inside SecuredWebCall, which
                                                                                   // returns a success flag; the out fault and the
                                                                                   // datevExport assignment are filled by the lambda
                                                                                   // only when it actually runs.
                                                                                   bool
                                                                                       result =
                                                                                           SecuredWebCall(
                                                                                               s,
                                                                                               () =>
                                                                                               datevExport =
                                                                                               s
                                                                                                   .
                                                                                                   EndLoadDatevExportSettings
                                                                                                   (
                                                                                                       out fault,
                                                                                                       async));

                                                                                   IsLoading = false;

                                                                                   // On a failure EvaluateFault receives a retry
                                                                                   // command that calls this method again with the same
                                                                                   // continuation, so a retry repeats the full load and
                                                                                   // then still runs okAction.
                                                                                   if
                                                                                       (EvaluateFault
                                                                                           (result, fault,
                                                                                            new DynamicCommand
                                                                                                (x =>
                                                                                                 LoadDatevExportSettings
                                                                                                     (okAction)),
                                                                                            Authentication))
                                                                                   {
                                                                                       // The server's numbers replace whatever the user had
                                                                                       // typed, which in turn re-runs the validation that
                                                                                       // requires both to be non-empty.
                                                                                       AccountendNo =
                                                                                           datevExport.
                                                                                               AccountendNo;
                                                                                       ClientNo =
                                                                                           datevExport.
                                                                                               ClientNo;
                                                                                       // The continuation is optional here and runs only
                                                                                       // after both numbers are copied, so it can rely on
                                                                                       // them and on datevExport.
                                                                                       if (okAction != null)
                                                                                           okAction();
                                                                                   }
                                                                               }));
        }

        protected void UpdateUserGroups(Action okAction)
        {
            // Asks the service to fill in each group's members, which the group selection needs to
            // know which staff belong to it.
            var userGroupSearch = new UserGroupSearchDto { EnrichWithMembers = true };

            IsLoading = true;
            // Same begin/end pattern as LoadDatevExportSettings: IsLoading is cleared when the
            // reply arrives, then the result is checked before anything is changed.
            UserGroupService.Invoke(up => up.BeginSearchCoveredUserGroups(Authentication, userGroupSearch, async =>
                                                                                                            {
                                                                                                                TpFault
                                                                                                                    fault = null;
                                                                                                                List
                                                                                                                    <
                                                                                                                    UserGroupDto
                                                                                                                    >
                                                                                                                    userGroups =
                                                                                                                        null;

                                                                                                                var result
                                                                                                                    =
                                                                                                                    SecuredWebCall
                                                                                                                        (
                                                                                                                        up,
                                                                                                                        () =>
                                                                                                                        userGroups
                                                                                                                            =
                                                                                                                            up
                                                                                                                                .
                                                                                                                                EndSearchCoveredUserGroups
                                                                                                                                (out
                                                                                                                                     fault
                                                                                                                                     ,
                                                                                                                                 async));

                                                                                                                IsLoading =
                                                                                                                    false;

                                                                                                                // Unlike the settings load, no retry command is
                                                                                                                // passed, so a failed group search is not offered
                                                                                                                // for a repeat from here.
                                                                                                                if
                                                                                                                    (EvaluateFault
                                                                                                                        (result
                                                                                                                         ,
                                                                                                                         fault
                                                                                                                         ,
                                                                                                                         null
                                                                                                                         ,
                                                                                                                         Authentication
                                                                                                                        ))
                                                                                                                {
                                                                                                                    // The list always begins with one entry that is not
                                                                                                                    // a server group, followed by the server groups
                                                                                                                    // sorted by name; for server groups "Sales" and
                                                                                                                    // "Admin" the result is the synthetic entry, then
                                                                                                                    // Admin, then Sales.
                                                                                                                    UserGroups
                                                                                                                        =
                                                                                                                        new[]
                                                                                                                        {
                                                                                                                            new
                                                                                                                            UserGroupDto
                                                                                                                                {
                                                                                                                                    // The synthetic entry takes its name from the
                                                                                                                                    // DatevView resource and carries null members, so
                                                                                                                                    // code reading GroupMembers must allow for null on
                                                                                                                                    // this first entry.
                                                                                                                                    GroupName
                                                                                                                                        =
                                                                                                                                        DatevView
                                                                                                                                            .
                                                                                                                                            AllMember,
                                                                                                                                    GroupMembers
                                                                                                                                        =
                                                                                                                                        null
                                                                                                                                }
                                                                                                                        }
                                                                                                                                       .
                                                                                                                            Concat
                                                                                                                            (userGroups
                                                                                                                                 .
                                                                                                                                 OrderBy
                                                                                                                                 (g
                                                                                                                                  =>
                                                                                                                                  g
                                                                                                                                      .
                                                                                                                                      GroupName))
                                                                                                                                .
                                                                                                                            ToObservableCollection
                                                                                                                            ();

                                                                                                                    // Selects the first entry, which is always the
                                                                                                                    // synthetic one, so after every refresh the
                                                                                                                    // selection starts from that entry rather than the
                                                                                                                    // previous group.
                                                                                                                    SetPropertyValue
                                                                                                                        (() =>
                                                                                                                         SelectedUserGroup,
                                                                                                                         UserGroups
                                                                                                                             .
                                                                                                                             First
                                                                                                                             ());

                                                                                                                    // Called without a null check, so callers of
                                                                                                                    // UpdateUserGroups must pass a continuation.
                                                                                                                    okAction
                                                                                                                        ();
                                                                                                                }
                                                                                                            }
                                       ));
        }

        #endregion

        #region Commands

        public void CanExecuteSelectedAllMembersCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // Always enabled, even while the staff collection is empty, in which case the handler
            // simply does nothing.
            eventArgs.CanExecute = true;
        }

        public void ExecuteSelectedAllMembersCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // Clears the selection flag of every staff entry, which through the IsSelected
            // notification also disables the export command.
            foreach (var selection in StaffMembers)
                selection.IsSelected = false;
        }

        public void CanExecuteExportTimesCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // Every condition must hold: for example valid input, a user holding the salary@export
            // permission and three staff members of which none is ticked gives false until one is
            // ticked.
            eventArgs.CanExecute = IsValid && Authentication != null && Authentication.Permissions.Contains("salary@export") &&
                                   StaffMembers != null && StaffMembers.Any(s => s.IsSelected);
        }

        #endregion

        #region IDataErrorInfo

        public override Dictionary<string, string> ValidateViewModel()
        {
            // The base result is extended in place and returned, so its keys carry through
            // together with those added below.
            var baseValidation = base.ValidateViewModel();

            // Uses Dictionary.Add, which throws on an existing key, so the base validation must
            // not already report AccountendNo or ClientNo.
            if (String.IsNullOrEmpty(AccountendNo))
                baseValidation.Add("AccountendNo", String.Format(CoreStrings.MandatoryField, DatevView.AccountendNo));

            if (String.IsNullOrEmpty(ClientNo))
                baseValidation.Add("ClientNo", String.Format(CoreStrings.MandatoryField, DatevView.ClientNo));

            // An empty dictionary means both numbers are present and the base checks passed.
            return baseValidation;
        }

        #endregion
    }
}
