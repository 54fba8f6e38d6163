/*
 * Lets a user export working-time entries for a chosen date range into a text file. When the page
 * opens with an export navigation event, it sets the date range and runs a chain of asynchronous
 * loads: common tasks, active projects, non-blocked authorized users, user groups with members,
 * and then staff details. Each step starts the next only when EvaluateFault accepts its result,
 * and the project and staff steps also stop on an empty list. Changing the selected group reloads
 * the staff. The export command searches time entries for the loaded projects and staff, keeps the
 * work-like entries, asks for a target file through a save-dialog event, and writes one line per
 * mapped entry.
 */
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using TellaLin.ClientInterfaces.INSoftwareService;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Core.Services.ProfileService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Services.UserGroupService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.AuthenticationService;
using TellaLin.Core.Wcf.Client.CommonTaskService;
using TellaLin.Core.Wcf.Client.ProjectService;
using TellaLin.Core.Wcf.Client.TimeEntryService;
using TellaLin.Core.Wcf.Client.UserGroupService;
using TellaLin.Core.Wcf.Client.UserProfileService;
using TellaLin.Enums.Configuration;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Events;
using TellaLin.TelviLia.Controls.Events;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    public class InSoftwareExportViewModel : TpViewModelBase
    {
        /// <summary>
        /// Service fields hold factories rather than instances, and each property below calls its
        /// factory on every read, so each access gets whatever the factory returns at that moment.
        /// </summary>
        private readonly Func<AuthenticationServiceDelegate> authenticationService;
        private readonly Func<UserProfileServiceDelegate> userProfileService;
        private readonly Func<UserGroupServiceDelegate> userGroupService;
        private readonly Func<ProjectServiceDelegate> projectService;
        private readonly Func<CommonTaskServiceDelegate> commonTaskService;
        private readonly Func<TimeEntryServiceDelegate> timeEntryService;
        private readonly Func<ConfigurationServiceDelegate> configurationService;

        /// <summary>
        /// Holds the non-blocked authorized users loaded by UpdateAllProfiles and stays null until
        /// that call succeeds. UpdateStaffMembers falls back to it when no group member list is
        /// available, so it must be loaded before staff are loaded that way.
        /// </summary>
        private List<UserProfileDto> allProfiles;

        /// <summary>
        /// Passes null for every dependency, so all services resolve through the IoC kernel.
        /// </summary>
        public InSoftwareExportViewModel()
            : this(null, null, null, null, null, null, null, null)
        {
        }

        /// <summary>
        /// Each null factory is replaced by a lambda that queries the kernel only when the service
        /// is read. The export service is the exception: it is resolved once, right here.
        /// </summary>
        public InSoftwareExportViewModel(Func<AuthenticationServiceDelegate> authenticationServiceFunc,
                                  Func<ProjectServiceDelegate> projectServiceFunc,
                                  Func<CommonTaskServiceDelegate> commonTaskServiceFunc,
                                  Func<TimeEntryServiceDelegate> timeEntryServiceFunc,
                                  Func<UserProfileServiceDelegate> userProfileServiceFunc,
                                  Func<ConfigurationServiceDelegate> configurationServiceFunc,
                                  Func<UserGroupServiceDelegate> userGroupServiceFunc,
                                  IINSoftwareService inSoftwareExportService) : base(null, null, null)
        {
            authenticationService = authenticationServiceFunc ?? (() => IoC.Kernel.Get<AuthenticationServiceDelegate>());
            projectService = projectServiceFunc ?? (() => IoC.Kernel.Get<ProjectServiceDelegate>());
            commonTaskService = commonTaskServiceFunc ?? (() => IoC.Kernel.Get<CommonTaskServiceDelegate>());
            timeEntryService = timeEntryServiceFunc ?? (() => IoC.Kernel.Get<TimeEntryServiceDelegate>());
            userProfileService = userProfileServiceFunc ?? (() => IoC.Kernel.Get<UserProfileServiceDelegate>());
            configurationService = configurationServiceFunc ?? (() => IoC.Kernel.Get<ConfigurationServiceDelegate>());
            userGroupService = userGroupServiceFunc ?? (() => IoC.Kernel.Get<UserGroupServiceDelegate>());
            InSoftwareExportService = inSoftwareExportService ?? IoC.Kernel.Get<IINSoftwareService>();
        }

        public AuthenticationServiceDelegate AuthenticationService { get => authenticationService(); }

        public ProjectServiceDelegate ProjectService { get => projectService(); }

        public CommonTaskServiceDelegate CommonTaskService { get => commonTaskService(); }

        public TimeEntryServiceDelegate TimeEntryService { get => timeEntryService(); }

        public UserProfileServiceDelegate UserProfileService { get => userProfileService(); }

        public UserGroupServiceDelegate UserGroupService { get => userGroupService(); }
        public ConfigurationServiceDelegate ConfigurationService { get => configurationService(); }

        public IINSoftwareService InSoftwareExportService { get; }

        public override void Initialize()
        {
            base.Initialize();
            // StaffMembers starts as an empty, non-null collection, so the command's availability
            // first depends only on Projects being set, even before the staff load finishes.
            SetPropertyValue(() => StaffMembers, new ObservableCollection<UserProfileDetailsDto>());
            ExportTimesCommand = RegisterCommand(ExecuteExportTimesCommand, CanExecuteExportTimesCommand, true);

            // These notifications make the export command re-query its availability when its
            // inputs change.
            this.AddPropertyChangedNotification(() => Authentication, ExportTimesCommand);
            this.AddPropertyChangedNotification(() => StaffMembers, ExportTimesCommand);
            this.AddPropertyChangedNotification(() => Projects, ExportTimesCommand);
            this.AddPropertyChangedNotification(nameof(IsSelected), ExportTimesCommand);
            this.AddPropertyChangedNotification(() => IsValid, ExportTimesCommand);

            // Export defaults to the attributed type, because ExecuteExportTimesCommand picks
            // Aggregated only when this flag is true.
            IsExportAggregatedTimes = false;
            IsExportWithStartAndEnd = true;
        }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            // Only this navigation payload triggers loading; any other payload leaves the range
            // and lists untouched.
            if (extraData is NavigationEvents.NavigateToInSoftwareExport inSoftwareExportEvent)
            {
                Authentication = inSoftwareExportEvent.Authentication;
                // The range always starts on the first day of the event's month.
                ExportStart = inSoftwareExportEvent.ExportDate.FirstDateInMonth();
                // For the current month the range ends today, so it covers only days up to now;
                // for any other month it ends on that month's last day.
                ExportEnd = inSoftwareExportEvent.ExportDate.FirstDateInMonth() == TimeHelper.Today.FirstDateInMonth() ? TimeHelper.Today : inSoftwareExportEvent.ExportDate.LastDateInMonth();

                // The order matters: UpdateStaffMembers reads allProfiles and SelectedUserGroup,
                // which the two preceding steps set. A fault or an empty result at any step ends
                // the chain, and the later loads do not run.
                UpdateCommonTasks(() => UpdateProjects(() => UpdateAllProfiles(() => UpdateUserGroups(() => UpdateStaffMembers(() => { })))));
            }
        }

        public DateTime ExportStart {
            get => GetPropertyValue(() => ExportStart);
            set => SetPropertyValue(() => ExportStart, value);
        }
        public DateTime ExportEnd {
            get => GetPropertyValue(() => ExportEnd);
            set => SetPropertyValue(() => ExportEnd, value);
        }
        public ObservableCollection<ProjectDto> Projects {
            get => GetPropertyValue(() => Projects);
            set => SetPropertyValue(() => Projects, value);
        }
        public ObservableCollection<TaskDto> CommonTasks {
            get => GetPropertyValue(() => CommonTasks);
            set => SetPropertyValue(() => CommonTasks, value);
        }
        public ObservableCollection<UserGroupDto> UserGroups {
            get => GetPropertyValue(() => UserGroups);
            set => SetPropertyValue(() => UserGroups, value);
        }
        public bool IsExportAggregatedTimes {
            get => GetPropertyValue(() => IsExportAggregatedTimes);
            set => SetPropertyValue(() => IsExportAggregatedTimes, value);
        }
        public bool IsExportWithStartAndEnd {
            get => GetPropertyValue(() => IsExportWithStartAndEnd);
            set => SetPropertyValue(() => IsExportWithStartAndEnd, value);
        }

        /// <summary>
        /// Read-only aliases for the range, used for the default file name and the time-entry
        /// search.
        /// </summary>
        public DateTime StartDate => ExportStart;
        public DateTime EndDate => ExportEnd;
        public UserGroupDto SelectedUserGroup {
            get => GetPropertyValue(() => SelectedUserGroup);
            set {
                // Staff are reloaded only when SetPropertyValue reports a change. UpdateUserGroups
                // sets the initial selection through SetPropertyValue directly, bypassing this
                // setter, which avoids a second staff load during the initial chain.
                if (SetPropertyValue(() => SelectedUserGroup, value))
                {
                    UpdateStaffMembers(() => { });
                }
            }
        }

        public bool IsSelected {
            get => GetPropertyValue(() => IsSelected);
            set => SetPropertyValue(() => IsSelected, value);
        }

        public ObservableCollection<UserProfileDetailsDto> StaffMembers {
            get => GetPropertyValue(() => StaffMembers);
            set => SetPropertyValue(() => StaffMembers, value);
        }

        public ICommand ExportTimesCommand {
            get => GetPropertyValue(() => ExportTimesCommand);
            set => SetPropertyValue(() => ExportTimesCommand, value);
        }

        public void CanExecuteExportTimesCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // Export is allowed once both lists exist; it does not check that they are non-empty
            // or that the range is ordered.
            eventArgs.CanExecute = Projects != null && StaffMembers != null;
        }


        public void ExecuteExportTimesCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // The suggested name is the resource format filled with start and end dates as
            // eight-digit yyyyMMdd stamps.
            string defaultName = string.Format(Resources.InSoftwareView.DefaultFileName, StartDate.ToString("yyyyMMdd"), EndDate.ToString("yyyyMMdd"));

            IsLoading = true;
            // The callback runs only when the time search succeeds; on a fault, no dialog appears.
            EvaluateWorkingTimes(workingTimes =>
            {
                IsLoading = false;
                Dispatch(() =>
                {
                    SaveFileDialogEvent saveFileDialogEvent = new SaveFileDialogEvent(defaultName, ".txt", Resources.InSoftwareView.ExportFilter);
                    // The published event comes back with Result and FileName filled by whoever
                    // handles it; anything other than a Result of true cancels without writing.
                    saveFileDialogEvent = EventAggregator.PublishMessage(saveFileDialogEvent);
                    if (saveFileDialogEvent.Result == true)
                    {
                        try
                        {
                            // The aggregated flag selects the export type passed to the mapping
                            // service.
                            INSoftwareDto inSoftwareDto = new INSoftwareDto { INExportType = IsExportAggregatedTimes ? INExportType.Aggregated : INExportType.Attributed };
                            // The service maps the filtered times together with the current staff,
                            // projects and common tasks, and each entry's ToString becomes one
                            // file line.
                            IEnumerable<string> linesToWrite = InSoftwareExportService.MapWorkToExportEntries(inSoftwareDto, workingTimes, StaffMembers, Projects, CommonTasks)
                                                                                      .Select(e => e.ToString());
                            // WriteAllLines replaces any existing file at that path.
                            System.IO.File.WriteAllLines(saveFileDialogEvent.FileName, linesToWrite);
                            DialogResult = true;
                        }
                        catch (Exception ex)
                        {
                            // Any mapping or I/O exception is reported through Error, and
                            // DialogResult is left unset.
                            Error = ex.Message;
                        }
                    }
                });
            });
        }


        protected void EvaluateWorkingTimes(Action<List<TimeEntryDto>> action)
        {
            // IsLoading is set here as well as by the caller, so the method also shows the busy
            // state when called on its own.
            IsLoading = true;

            TimeEntryService.Invoke(s =>
            {
                // The search is limited to the ids in the current Projects and StaffMembers
                // collections and the date parts of the range, with paging off, and only working
                // time is requested.
                s.BeginSearchTimeEntries(Authentication, new TimeEntrySearchDto
                {
                    FilteredProjects = Projects.Select(p => p.Id).ToList(),
                    FilteredUsers = StaffMembers.Select(p => p.Id).ToList(),
                    LogonTime = StartDate.Date,
                    LogoffTime = EndDate.Date,
                    UsePaging = false,
                    ShowBreaks = false,
                    ShowMissingdays = false,
                    ShowPublicHolidays = false,
                    ShowWeekdays = false,
                    ShowWeekends = false,
                    ShowWorkingTime = true
                }, async2 =>
                {

                    TpFault fault = null;
                    List<TimeEntryDto> times = new List<TimeEntryDto>();
                    var success = SecuredWebCall(s, () => times = s.EndSearchTimeEntries(out fault, async2));

                    IsLoading = false;
                    if (EvaluateFault(success, fault, null, Authentication))
                    {
                        // Only Work, Special and FlextimeCompensation entries reach the export;
                        // all other usages are dropped here.
                        times = times.Where(t => t.Usage == Enums.TimeEntries.TimeEntryType.Work || t.Usage == Enums.TimeEntries.TimeEntryType.Special || t.Usage == Enums.TimeEntries.TimeEntryType.FlextimeCompensation).ToList();
                        action.Invoke(times);
                    }
                });

            });
        }

        protected void UpdateAllProfiles(Action onOkAction)
        {
            IsLoading = true;
            // Loads every authorized user who is not blocked, without paging, as the fallback pool
            // for staff.
            AuthenticationService.Invoke(s =>
            {
                s.BeginSearchAuthorizedUsers(Authentication,
                    new UserSearchDto
                    {
                        UsePaging = false,
                        UserFiltering = Enums.Users.UserFiltering.NotBlocked
                    }, async =>
                    {
                        TpFault fault = null;
                        // allProfiles is assigned inside the secured call, so it changes only when
                        // the end call actually runs.
                        var success = SecuredWebCall(s, () => allProfiles = s.EndSearchAuthorizedUsers(out fault, async));
                        IsLoading = false;
                        if (EvaluateFault(success, fault, null, Authentication))
                        {
                            // onOkAction is called without a null check, so callers must pass a
                            // delegate.
                            onOkAction();
                        }
                    });
            });
        }

        protected void UpdateStaffMembers(Action onOkAction)
        {
            IsLoading = true;
            // The selected group's members are used when present. Without a selection, or with the
            // synthetic all-members entry whose GroupMembers is null, the source falls back to
            // allProfiles.
            IEnumerable<UserProfileDto> profiles = SelectedUserGroup?.GroupMembers?.Cast<UserProfileDto>() ?? allProfiles;
            UserProfileService.Invoke(up =>
            {
                // Details are requested by the ids of the chosen profiles.
                up.BeginLoadUserProfileDetails(Authentication, profiles.Select(p => p.Id).ToList(), async2 =>
                {
                    List<UserProfileDetailsDto> details = new List<UserProfileDetailsDto>();
                    TpFault fault = null;
                    var success = SecuredWebCall(up, () => details = up.EndLoadUserProfileDetails(out fault, async2));
                    IsLoading = false;
                    if (EvaluateFault(success, fault, null, Authentication))
                    {
                        // Staff without a personnel number are excluded, and the rest are sorted
                        // by SaveAsName.
                        StaffMembers = details.Where(p => !string.IsNullOrEmpty(p.PersonnelNumber)).OrderBy(p => p.SaveAsName).ToObservableCollection();
                        if (!StaffMembers.Any())
                        {
                            // An empty staff list reports an error and stops the chain before
                            // onOkAction runs.
                            Error = Resources.InSoftwareView.NoUserWithPersonellNumber;
                            return;
                        }
                        onOkAction?.Invoke();
                    }
                });
            });
        }

        protected void UpdateProjects(Action onOkAction)
        {
            IsLoading = true;

            ProjectService.Invoke(s =>
            {
                // The search asks for active projects only, unpaged, with their tasks included.
                s.BeginSearchProjects(Authentication, new ProjectSearchDto()
                {
                    UsePaging = false,
                    ProjectLifeCycle = Enums.Projects.ProjectLifeCycle.Active,
                    EnrichWithTasks = true

                }, async =>
                {
                    List<ProjectDto> projects = new List<ProjectDto>();
                    TpFault fault = null;
                    var success = SecuredWebCall(s, () => projects = s.EndSearchProjects(out fault, async));
                    IsLoading = false;
                    if (EvaluateFault(success, fault, null, Authentication))
                    {
                        // Projects whose name equals this literal are left out of the list.
                        Projects = projects.Where(p => p.ProjectName != "NN").ToObservableCollection();
                        if (!Projects.Any())
                        {
                            // With no projects left, the error is shown and the remaining loads
                            // are skipped.
                            Error = Resources.InSoftwareView.NoProjectsFound;
                            return;
                        }
                        onOkAction?.Invoke();
                    }
                });
            });
        }

        protected void UpdateCommonTasks(Action onOkAction)
        {
            IsLoading = true;
            CommonTaskService.Invoke(s =>
            {
                s.BeginGetAllCommonTasks(Authentication, async =>
                {
                    TpFault fault = null;
                    List<TaskDto> tasks = new List<TaskDto>();
                    var success = SecuredWebCall(s, () => tasks = s.EndGetAllCommonTasks(out fault, async));
                    IsLoading = false;
                    if (EvaluateFault(success, fault, null, Authentication))
                    {
                        // Unlike projects and staff, an empty task list is accepted and the chain
                        // continues.
                        CommonTasks = tasks.ToObservableCollection();
                        onOkAction?.Invoke();
                    }
                });
            });
        }
        protected void UpdateUserGroups(Action okAction)
        {
            // Members are requested with the groups, so a selected group can supply staff without
            // a further query.
            UserGroupSearchDto userGroupSearch = new UserGroupSearchDto
            {
                EnrichWithMembers = true
            };
            IsLoading = true;
            UserGroupService.Invoke(up =>
            {
                up.BeginSearchCoveredUserGroups(Authentication, userGroupSearch, async =>
                {
                    TpFault fault = null;
                    List<UserGroupDto> userGroups = null;
                    var success = SecuredWebCall(up, () => userGroups = up.EndSearchCoveredUserGroups(out fault, async));
                    IsLoading = false;
                    if (EvaluateFault(success, fault, null, Authentication))
                    {
                        // A synthetic entry with null members is put first, followed by the loaded
                        // groups sorted by name. Selecting that entry makes UpdateStaffMembers use
                        // allProfiles.
                        UserGroups = new[] { new UserGroupDto { GroupName = Resources.InSoftwareView.AllMember, GroupMembers = null } }.Concat(userGroups.OrderBy(g => g.GroupName)).ToObservableCollection();
                        // Setting the property directly skips the SelectedUserGroup setter and its
                        // staff reload, because the next chain step loads staff anyway.
                        SetPropertyValue(() => SelectedUserGroup, UserGroups.First());
                        // okAction is invoked without a null check, so a delegate must be passed.
                        okAction();
                    }
                });
            });
        }
    }
}
