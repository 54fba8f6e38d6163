/*
 * Drives a page that exports salary and working-time data for a chosen month and a chosen group of
 * staff members. On navigation it loads export settings in parallel with a chain that fetches
 * authorized profiles, then user groups, then profile details. Each step uses an asynchronous
 * Begin/End service call whose callback clears IsLoading and goes on only when EvaluateFault
 * accepts the result. Storing a new StaffMembers list starts a logon search that builds the
 * selectable export months, and changing the selected group rebuilds StaffMembers. Derived classes
 * supply the export command and line formats, and this base provides file naming, the salary-time
 * query, recalculation and grouping helpers.
 */
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using JetBrains.Annotations;
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Core.Services.ProfileService.Dto;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Core.Services.UserGroupService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.AuthenticationService;
using TellaLin.Core.Wcf.Client.ConfigurationService;
using TellaLin.Core.Wcf.Client.ReportingService;
using TellaLin.Core.Wcf.Client.SummaryService;
using TellaLin.Core.Wcf.Client.UserGroupService;
using TellaLin.Core.Wcf.Client.UserProfileService;
using TellaLin.Enums.Configuration;
using TellaLin.Enums.Reporting;
using TellaLin.Enums.Users;
using TellaLin.MVVM.Commands;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.TelviLia.Controls.Entities;
using TellaLin.TelviLia.Controls.NavigationEvents;
using TellaLin.TelviLia.Controls.Resources;
using TellaLin.TelviLia.Controls.Services;
using TellaLin.Utils;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Entities;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    /// <summary>
    /// Base for salary export pages. Derived classes implement ExecuteExportTimesCommand and the
    /// three line producers, and read ExportSettings, ExportToMonth and the date properties to
    /// build their files.
    /// </summary>
    public abstract class SalaryExportViewModel : TpViewModelBase
    {
        /// <summary>
        /// Each service field holds a factory rather than an instance, and the matching property
        /// invokes it on every read.
        /// </summary>
        private readonly Func<AuthenticationServiceDelegate> authenticationService;
        private readonly Func<ReportingServiceDelegate> reportingService;
        private readonly Func<ConfigurationServiceDelegate> configurationService;
        private readonly Func<SummaryServiceDelegate> summaryService;
        private readonly Func<UserProfileServiceDelegate> userProfileService;
        private readonly Func<UserGroupServiceDelegate> userGroupService;
        /// <summary>
        /// Filled by UpdateAllProfiles and null until that search succeeds. UpdateStaffMembers
        /// falls back to it when the selected group has no member list, as with the synthetic
        /// all-members entry.
        /// </summary>
        private List<UserProfileDto> allProfiles;
        /// <summary>
        /// Used to preselect the matching entry in ExportMonths. While it stays at
        /// DateTime.MinValue no generated month matches, so the newest month is selected.
        /// </summary>
        protected DateTime InitialExportDate { get; set; } = DateTime.MinValue;

        protected SalaryExportViewModel(Func<AuthenticationServiceDelegate> authenticationServiceFunc,
            Func<ConfigurationServiceDelegate> configurationServiceFunc,
            Func<ReportingServiceDelegate> reportingServiceFunc,
            Func<SummaryServiceDelegate> summaryServiceFunc,
            Func<UserProfileServiceDelegate> userProfileServiceFunc,
            Func<UserGroupServiceDelegate> userGroupServiceFunc)
        {
            // A null factory argument falls back to a lambda that resolves the delegate from the
            // IoC kernel on each call; passing a factory replaces that lookup.
            authenticationService = authenticationServiceFunc ?? (() => IoC.Kernel.Get<AuthenticationServiceDelegate>());
            reportingService = reportingServiceFunc ?? (() => IoC.Kernel.Get<ReportingServiceDelegate>());
            configurationService = configurationServiceFunc ?? (() => IoC.Kernel.Get<ConfigurationServiceDelegate>());
            summaryService = summaryServiceFunc ?? (() => IoC.Kernel.Get<SummaryServiceDelegate>());
            userProfileService = userProfileServiceFunc ?? (() => IoC.Kernel.Get<UserProfileServiceDelegate>());
            userGroupService = userGroupServiceFunc ?? (() => IoC.Kernel.Get<UserGroupServiceDelegate>());
        }

        public ReportingServiceDelegate ReportingService => reportingService();

        public AuthenticationServiceDelegate AuthenticationService => authenticationService();

        public ConfigurationServiceDelegate ConfigurationService => configurationService();

        public SummaryServiceDelegate SummaryService => summaryService();

        public UserProfileServiceDelegate UserProfileService => userProfileService();

        public UserGroupServiceDelegate UserGroupService => userGroupService();

        /// <summary>
        /// Only navigation data of type NavigateToSalaryExport starts loading. The chain must run
        /// profiles, then groups, then staff, because UpdateStaffMembers reads allProfiles and
        /// SelectedUserGroup.
        /// </summary>
        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            if (extraData is NavigateToSalaryExport data)
            {
                Authentication = data.Authentication;
                InitialExportDate = data.ExportDate;
                LoadExportSettings(() => { });
                UpdateAllProfiles(() => UpdateUserGroups(() => UpdateStaffMembers(() => { })));
            }
        }

        public override void Initialize()
        {
            base.Initialize();

            // Assigned through SetPropertyValue rather than the property setter, so no logon
            // search starts for this empty list; CanExecute and Dispose then see a non-null
            // collection.
            SetPropertyValue(() => StaffMembers, new ObservableCollection<UserProfileSelection>());

            ExportTimesCommand = RegisterCommand(ExecuteExportTimesCommand, CanExecuteExportTimesCommand);

            // Each registration re-evaluates ExportTimesCommand when the named property changes;
            // the "IsSelected" registration names its property by string rather than by
            // expression.
            AddPropertyChangedNotification(() => Authentication, ExportTimesCommand);

            AddPropertyChangedNotification(() => StaffMembers, ExportTimesCommand);

            AddPropertyChangedNotification("IsSelected", ExportTimesCommand);

            AddPropertyChangedNotification(() => IsValid, ExportTimesCommand);

            // Stays empty until the logon search triggered by StaffMembers supplies the months.
            ExportMonths = new List<Resource<DateTime>>();
        }

        public ICommand ExportTimesCommand
        {
            get => GetPropertyValue(() => ExportTimesCommand);
            set => SetPropertyValue(() => ExportTimesCommand, value);
        }

        [UsedImplicitly]
        public abstract void ExecuteExportTimesCommand(object sender, ExecutedRoutedEventArgs eventArgs);

        /// <summary>
        /// Enabled only when the page is valid, the user holds the "salary@export" permission and
        /// at least one staff member is selected. A null StaffMembers makes the comparison with
        /// true fail, so the command is disabled.
        /// </summary>
        public void CanExecuteExportTimesCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
            => eventArgs.CanExecute = IsValid
                                      && Authentication != null
                                      && Authentication.Permissions.Contains("salary@export")
                                      && StaffMembers?.Any(s => s.IsSelected) == true;

        /// <summary>
        /// Derived classes decide the format of these lines; the base only supplies the month and
        /// the salary-time records.
        /// </summary>
        protected abstract IEnumerable<string> CreateFileHeader(DateTime exportMonth);

        protected abstract IEnumerable<string> ExportTimes(DateTime exportMonth, IEnumerable<IReportSalaryTime> times);

        protected abstract IEnumerable<string> ExportSalary(DateTime exportMonth, IEnumerable<IReportSalaryTime> times);

        /// <summary>
        /// AfterCalculation yields "{targetSystem}_{groupName}_{yyyy-MM}.txt". The other two types
        /// insert a resource-string tag after the target system. That tag is the preview tag only
        /// when date equals CurrentDate, which is the first day of the current month, so a date on
        /// any other day never counts as current.
        /// </summary>
        protected string EvaluteFileName(DateTime date, string targetSystem, string groupName, SalaryExportType exportType)
        {
            switch (exportType)
            {
                case SalaryExportType.AfterCalculation:
                    return $"{targetSystem}_{groupName}_{date:yyyy-MM}.txt";
                case SalaryExportType.CurrentMonthPreview:
                    return date == CurrentDate
                        ? $"{targetSystem}_{DatevView.Preview}_{groupName}_{date:yyyy-MM}.txt"
                        : $"{targetSystem}_{DatevView.AfterCalculation}_{groupName}_{date:yyyy-MM}.txt";
                case SalaryExportType.PreviousMonthCorrection:
                    return date == CurrentDate
                        ? $"{targetSystem}_{DatevView.Preview}_{groupName}_{date:yyyy-MM}.txt"
                        : $"{targetSystem}_{DatevView.PreviousMonthCorrection}_{groupName}_{date:yyyy-MM}.txt";
                default:
                    // Any enum value not listed above throws.
                    throw new ArgumentOutOfRangeException(nameof(exportType), exportType, null);
            }
        }

        /// <summary>
        /// Queries salary times for exportDate and the selected group's Id; the all-members entry
        /// sends Guid.Empty. SelectedUserGroup must be set, and action receives the list only when
        /// the call succeeds and EvaluateFault accepts it.
        /// </summary>
        protected void EvaluateSalaryAndWorktimes(DateTime exportDate, Action<IEnumerable<IReportSalaryTime>> action)
        {
            IsLoading = true;
            ReportingService(s => s.BeginExportSalaryTimes(Authentication, exportDate, SelectedUserGroup.Id, async =>
            {
                TpFault fault = null;
                List<ReportSalaryTimeDto> salaries = null;
                // SecuredWebCall wraps the End call, and its success flag together with the out
                // fault decides the outcome in EvaluateFault.
                bool wcfSucceded = SecuredWebCall(s, () => salaries = s.EndExportSalaryTimes(out fault, async));
                // Cleared before the fault check so the busy state also ends when the call fails.
                IsLoading = false;
                if (EvaluateFault(wcfSucceded, fault, null, Authentication))
                {
                    action(salaries);
                }
            }, null));
        }
        /// <summary>
        /// Disposes every selection before dropping the collection. Assigning null stores the value
        /// but returns early in the setter, so no logon search starts during disposal.
        /// </summary>
        public override void Dispose(bool disposing)
        {
            StaffMembers.ForEach(sm => sm.Dispose(disposing));
            StaffMembers = null;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Runs its logic only when SetPropertyValue reports a change. An empty list clears
        /// ExportMonths; a non-empty one searches the logons of those user ids to compute the
        /// export months.
        /// </summary>
        public ObservableCollection<UserProfileSelection> StaffMembers
        {
            get => GetPropertyValue(() => StaffMembers);
            set
            {
                if (SetPropertyValue(() => StaffMembers, value))
                {
                    if (value == null)
                    {
                        return;
                    }
                    if (!StaffMembers.Any())
                    {
                        ExportMonths = new List<Resource<DateTime>>();
                        return;
                    }

                    IsLoading = true;
                    AuthenticationService(service => service.BeginSearchUserLogons(
                                               Authentication, new UserSearchDto { UserFiltering = UserFiltering.UsersWithPersonnelNumber, UserIds = StaffMembers.Select(s => s.Id).ToArray(), UsePaging = false }, async =>
                                               {
                                                   TpFault fault = null;
                                                   List<UserLogonDto> logons = null;
                                                   bool wcfSucceded = SecuredWebCall(service, () => logons = service.EndSearchUserLogons(out fault, async));
                                                   IsLoading = false;
                                                   if (EvaluateFault(wcfSucceded, fault, null, Authentication))
                                                   {
                                                       // Min over nullable dates skips nulls and returns
                                                       // null only when every FirstEntry is null, in which
                                                       // case today is used as the start.
                                                       DateTime firstMember = logons.Min(sm => sm.FirstEntry) ?? DateTime.Today;
                                                       var closings = new List<Resource<DateTime>>();

                                                       if (logons != null && logons.Any())
                                                       {
                                                           // Walks month ends from firstMember's month up to
                                                           // the current month; adding a day to a month end
                                                           // lands in the next month, whose last date becomes
                                                           // the next step. For example, a first entry in March
                                                           // with today in May visits the ends of March, April
                                                           // and May.
                                                           for (DateTime beginDate =
                                                                    TimeHelper.LastDateInMonth(firstMember);
                                                               beginDate <= TimeHelper.LastDateInMonth(TimeHelper.Today);
                                                               beginDate = TimeHelper.LastDateInMonth(beginDate.AddDays(1)))
                                                           {
                                                               // Inserting at index 0 puts the newest month first,
                                                               // so the example lists May, April, March; the label
                                                               // uses the current culture's month name.
                                                               closings.Insert(0, new Resource<DateTime>(beginDate.ToString("MMMM yyyy"), beginDate));
                                                           }
                                                       }

                                                       // Bound properties are updated through Dispatch, not
                                                       // directly on the service callback.
                                                       Dispatch(() =>
                                                       {
                                                           ExportMonths = closings;
                                                           // Prefers the month of InitialExportDate and
                                                           // otherwise takes the newest month; with no logons
                                                           // closings is empty and the selection becomes null.
                                                           SelectedExportMonth = ExportMonths.FirstOrDefault(m => TimeHelper.FirstDateInMonth(m.Value) == TimeHelper.FirstDateInMonth(InitialExportDate)) ??
                                                                                 closings.FirstOrDefault();
                                                       });
                                                   }
                                               }, null));
                }
            }
        }

        /// <summary>
        /// StartDate and EndDate need a non-null SelectedExportMonth and give its first and last
        /// day.
        /// </summary>
        public DateTime StartDate => TimeHelper.FirstDateInMonth(SelectedExportMonth.Value);

        /// <summary>
        /// Equals StartDate for AfterCalculation exports or when the selected month is the current
        /// month, and the following month otherwise. For example, a preview of the month before the
        /// current one yields the current month.
        /// </summary>
        public DateTime ExportToMonth
        {
            get
            {
                if (ExportSettings.ExportType == SalaryExportType.AfterCalculation || CurrentDate == StartDate)
                {
                    return StartDate;
                }
                return StartDate.AddMonths(1);
            }
        }

        public DateTime EndDate => TimeHelper.LastDateInMonth(SelectedExportMonth.Value);

        /// <summary>
        /// Normalized to the first day of the month so it compares directly with StartDate and with
        /// the dates passed to EvaluteFileName.
        /// </summary>
        public DateTime CurrentDate => TimeHelper.FirstDateInMonth(TimeHelper.Now());

        public List<Resource<DateTime>> ExportMonths
        {
            get => GetPropertyValue(() => ExportMonths);
            set => SetPropertyValue(() => ExportMonths, value);
        }

        public Resource<DateTime> SelectedExportMonth
        {
            get => GetPropertyValue(() => SelectedExportMonth);
            set => SetPropertyValue(() => SelectedExportMonth, value);
        }

        /// <summary>
        /// Recalculates summaries for every staff member, selected or not, from the first day of
        /// the current month. onOkAction runs only after a successful call.
        /// </summary>
        protected void RecalculateMonth(Action onOkAction)
        {
            IsLoading = true;
            SummaryService(s => s.BeginReCalculateAllSummaries(Authentication, new UserSearchDto { UserFiltering = UserFiltering.UsersWithPersonnelNumber, UserIds = StaffMembers.Select(u => u.Id).ToArray(), UsePaging = false }, TimeHelper.FirstDateInMonth(DateTime.Today), async =>
            {
                TpFault fault = null;
                // This End call returns the fault directly instead of through an out parameter.
                bool wcfSucceded = SecuredWebCall(s, () => fault = s.EndReCalculateAllSummaries(async));
                IsLoading = false;
                if (EvaluateFault(wcfSucceded, fault, null, Authentication))
                {
                    onOkAction();
                }
            }, null));
        }

        /// <summary>
        /// Set only by LoadExportSettings and null until its first successful load; ExportToMonth
        /// reads its ExportType.
        /// </summary>
        private protected GlobalSalaryExportDto ExportSettings { get; private set; }

        /// <summary>
        /// The only loader here that hands EvaluateFault a retry command, which reruns this method
        /// with the same okAction. On success it copies AccountendNo and ClientNo into bindable
        /// properties before calling okAction.
        /// </summary>
        protected void LoadExportSettings(Action okAction)
        {
            IsLoading = true;
            ConfigurationService(s => s.BeginLoadDatevExportSettings(Authentication, async =>
            {
                TpFault fault = null;
                bool wcfSucceded = SecuredWebCall(s, () => ExportSettings = s.EndLoadDatevExportSettings(out fault, async));
                IsLoading = false;
                if (EvaluateFault(wcfSucceded, fault, new DynamicCommand(x => LoadExportSettings(okAction)), Authentication))
                {
                    AccountendNo = ExportSettings.AccountendNo;
                    ClientNo = ExportSettings.ClientNo;
                    okAction?.Invoke();
                }
            }, null));
        }

        public string AccountendNo
        {
            get => GetPropertyValue(() => AccountendNo);
            set => SetPropertyValue(() => AccountendNo, value);
        }

        public string ClientNo
        {
            get => GetPropertyValue(() => ClientNo);
            set => SetPropertyValue(() => ClientNo, value);
        }

        /// <summary>
        /// The first entry is always the synthetic all-members group added by UpdateUserGroups.
        /// </summary>
        public ObservableCollection<UserGroupDto> UserGroups
        {
            get => GetPropertyValue(() => UserGroups);
            set => SetPropertyValue(() => UserGroups, value);
        }

        public UserGroupDto SelectedUserGroup
        {
            get => GetPropertyValue(() => SelectedUserGroup);
            set
            {
                // A changed group rebuilds StaffMembers for that group's members.
                if (SetPropertyValue(() => SelectedUserGroup, value))
                {
                    UpdateStaffMembers(() => { });
                }
            }
        }

        /// <summary>
        /// Searches users with UsersWithoutPersonnelnumber filtering and no paging, storing the
        /// result in allProfiles for the fallback in UpdateStaffMembers.
        /// </summary>
        protected void UpdateAllProfiles(Action onOkAction)
        {
            IsLoading = true;
            AuthenticationService(s => s.BeginSearchAuthorizedUsers(Authentication, new UserSearchDto { UserFiltering = UserFiltering.UsersWithoutPersonnelnumber, UsePaging = false }, async =>
            {
                TpFault fault = null;
                bool wcfSucceded = SecuredWebCall(s, () => allProfiles = s.EndSearchAuthorizedUsers(out fault, async));
                IsLoading = false;
                if (EvaluateFault(wcfSucceded, fault, null, Authentication))
                {
                    onOkAction();
                }
            }, null));
        }

        protected void UpdateStaffMembers(Action onOkAction)
        {
            IsLoading = true;
            // Uses the group's member list when present, otherwise allProfiles. Cast throws
            // InvalidCastException if a member is not a UserProfileDto.
            IEnumerable<UserProfileDto> profiles = SelectedUserGroup?.GroupMembers?.Cast<UserProfileDto>() ?? allProfiles;
            UserProfileService(up => up.BeginLoadUserProfileDetails(Authentication, profiles.Select(p => p.Id).ToList(), async2 =>
            {
                var details = new List<UserProfileDetailsDto>();
                TpFault fault = null;
                bool wcfSucceded = SecuredWebCall(up, () => details = up.EndLoadUserProfileDetails(out fault, async2));
                IsLoading = false;
                if (EvaluateFault(wcfSucceded, fault, null, Authentication))
                {
                    // Old selections are disposed before replacement. Assigning StaffMembers then
                    // runs its setter, which starts the export-month calculation.
                    StaffMembers?.ForEach(sm => sm.Dispose());
                    // The join is inner, so a profile without a details record drops out. A
                    // profile with a personnel number shows as "Name (1234)" and starts selected;
                    // entries without a number are removed, and the rest are sorted by that
                    // display text.
                    StaffMembers = profiles
                                   .Join(details, p => p.Id, d => d.Id, (p, d) => new { Profile = p, Detail = d })
                                   .Select(p => new UserProfileSelection
                                   {
                                       Id = p.Profile.Id,
                                       SaveAsName = $"{p.Profile.SaveAsName} ({p.Detail.PersonnelNumber})",
                                       PersonnelNumber = p.Detail.PersonnelNumber,
                                       IsSelected     = true,
                                       Details = p.Detail
                                   })
                                   .Where(p => !string.IsNullOrEmpty(p.PersonnelNumber))
                                   .OrderBy(p => p.SaveAsName).ToObservableCollection();

                    // When filtering leaves nobody, an error message is shown and onOkAction is
                    // skipped.
                    if (!StaffMembers.Any())
                    {
                        Error = DatevView.NoUserWithPersonellNumber;
                        return;
                    }
                    onOkAction?.Invoke();
                }
            }, null));
        }

        protected void UpdateUserGroups(Action okAction)
        {
            // EnrichWithMembers is needed so GroupMembers is filled for UpdateStaffMembers.
            var userGroupSearch = new UserGroupSearchDto { EnrichWithMembers = true };
            IsLoading = true;
            UserGroupService(up => up.BeginSearchCoveredUserGroups(Authentication, userGroupSearch, async =>
            {
                TpFault fault = null;
                List<UserGroupDto> userGroups = null;
                bool wcfSucceded = SecuredWebCall(up, () => userGroups = up.EndSearchCoveredUserGroups(out fault, async));
                IsLoading = false;
                if (EvaluateFault(wcfSucceded, fault, null, Authentication))
                {
                    // Prepends an all-members entry whose Id is Guid.Empty and whose GroupMembers
                    // is null, so choosing it makes UpdateStaffMembers use allProfiles. The real
                    // groups follow in name order.
                    UserGroups = new UserGroupDto[] { new UserGroupDto { GroupName = LexwareView.AllMember, GroupMembers = null, Id = Guid.Empty } }.Concat(userGroups.OrderBy(g => g.GroupName)).ToObservableCollection();
                    // If this changes the selection, the setter already triggers
                    // UpdateStaffMembers before okAction runs.
                    SelectedUserGroup = UserGroups.First();
                    okAction();
                }
            }, null));
        }

        /// <summary>
        /// Excludes fixed salaries and sums Time per cost center, personnel number, booking account
        /// and hourly wage. Groups whose absolute total is at most 0.01 are dropped, so entries of
        /// +2.5 and -2.5 cancel out, while negative totals above that size remain.
        /// </summary>
        protected static List<GroupedExportTime> FilterAndGroupWorktimes(IEnumerable<IReportSalaryTime> times) =>
            times.Where(s => s.SalaryType != SalaryType.FixedSalary)
                 .GroupBy(c => new { c.CostCenter, c.PersonnelNumber, c.BookingAccount, c.HourlyWage })
                 .Where(data => Math.Abs(data.Sum(t => t.Time)) > 0.01)
                 .Select(t => new GroupedExportTime
                 {
                     BookingAccount = t.Key.BookingAccount,
                     CostCenter = t.Key.CostCenter,
                     HourlyRate = t.Key.HourlyWage,
                     PersonnelNumber = t.Key.PersonnelNumber,
                     Time = t.Sum(i => i.Time)
                 }).ToList();

        /// <summary>
        /// Keeps only fixed-salary records with positive Time, so every group total is positive and
        /// the absolute check only drops totals of 0.01 or less.
        /// </summary>
        protected static List<GroupedExportTime> FilterAndGroupSalary(IEnumerable<IReportSalaryTime> fixedSalary) =>
            fixedSalary
                .Where(s => s.SalaryType == SalaryType.FixedSalary && s.Time > 0.0)
                .GroupBy(c => new { c.CostCenter, c.PersonnelNumber, c.BookingAccount, c.HourlyWage })
                .Where(data => Math.Abs(data.Sum(t => t.Time)) > 0.01)
                .Select(t => new GroupedExportTime
                {
                    BookingAccount = t.Key.BookingAccount,
                    CostCenter = t.Key.CostCenter,
                    HourlyRate = t.Key.HourlyWage,
                    PersonnelNumber = t.Key.PersonnelNumber,
                    Time = t.Sum(i => i.Time)
                }).ToList();
    }
}
