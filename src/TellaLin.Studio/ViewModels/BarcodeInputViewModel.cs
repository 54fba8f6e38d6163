/*
 * Drives a barcode booking screen. The user scans a staff member, then a project, a task and a
 * customer code, and a booking command starts or stops time logging for that staff member. Each
 * search runs an asynchronous Begin/End service call under a technical background login and stores
 * the single match in a Selected property. It then publishes a focus message that moves input to
 * the next field. Task lookup is local, searching the common tasks loaded in Initialize plus the
 * selected project's task list. Initialize must run before the commands exist, and the staff
 * search reads the profile IDs that Handle stores.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.ServiceModel;
using System.Threading;
using System.Windows.Input;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.CustomerService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.TimeEntryLoggingService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Enums;
using TellaLin.Enums.Projects;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.LicensingService;
using TellaLin.MVVM.EventAggregation;
using TellaLin.Studio.Entities;
using TellaLin.Studio.Events;
using TellaLin.Studio.NavigationEvents;
using TellaLin.Studio.Resources;
using TellaLin.Wpf.Common.UI.Core;

namespace TellaLin.Studio.ViewModels
{
    public class BarcodeInputViewModel : TpViewModelBase, IHandleMessage<UpdateUserProfiles>
    {
        private readonly Func<ProjectServiceDelegate> projectService;
        private readonly Func<CommonTaskServiceDelegate> commonTaskService;
        private readonly Func<AuthenticationServiceDelegate> authenticationService;
        private readonly Func<CustomerServiceDelegate> customerService;
        private readonly Func<TimeEntryLoggingServiceDelegate> loggingService;
        private readonly Func<LicensingServiceDelegate> licensingService;
        /// <summary>
        /// Filled by Handle from UpdateUserProfiles messages; the staff search limits its user
        /// lookup to these IDs.
        /// </summary>
        private IEnumerable<Guid> enabledProfilesIds;

        /// <summary>
        /// Builds a new TpAuthentication on every read, so a caller that sets Identity changes only
        /// its own copy. The password is the SHA-1 hash of today's invariant short-date string
        /// placed both before and after the module key, so it differs from day to day. The account
        /// name is "tp_background", sent with the configured customer token and the current UI
        /// culture.
        /// </summary>
        private TpAuthentication TechnicalAuthentication
        {
            get
            {
                var key = IoC.Kernel.Get<ITechnicalAccounts>().GetModulePasswordKey("TpCoreDb");
                var ts = TimeHelper.Today.ToString(CultureInfo.InvariantCulture.DateTimeFormat.ShortDatePattern, CultureInfo.InvariantCulture);
                var pass = AuthentificationHelper.GetSha1Hash(ts + key + ts);
                var auth = new TpAuthentication(Thread.CurrentThread.CurrentUICulture.Name, IoC.Kernel.Get<IMandantenConfiguration>().CustomerToken, "tp_background", pass, "Studio");
                return auth;
            }
        }

        /// <summary>
        /// Passes null for every factory, so each service falls back to the IoC kernel.
        /// </summary>
        public BarcodeInputViewModel() : this(null, null, null, null, null, null)
        { }

        public BarcodeInputViewModel
            (
            Func<ProjectServiceDelegate> projectServiceFunc,
            Func<CommonTaskServiceDelegate> commonTaskServiceFunc,
            Func<AuthenticationServiceDelegate> authenticationServiceFunc,
            Func<CustomerServiceDelegate> customerServiceFunc,
            Func<TimeEntryLoggingServiceDelegate> loggingServiceFunc,
            Func<LicensingServiceDelegate> licensingServiceFunc)
            : base(null, null, null)
        {

            // A null factory is replaced by a lambda that asks the IoC kernel on every call, so a
            // caller can pass its own factory for any single service.
            projectService = projectServiceFunc ?? (() => IoC.Kernel.Get<ProjectServiceDelegate>());
            commonTaskService = commonTaskServiceFunc ?? (() => IoC.Kernel.Get<CommonTaskServiceDelegate>());
            authenticationService = authenticationServiceFunc ?? (() => IoC.Kernel.Get<AuthenticationServiceDelegate>());
            customerService = customerServiceFunc ?? (() => IoC.Kernel.Get<CustomerServiceDelegate>());
            loggingService = loggingServiceFunc ?? (() => IoC.Kernel.Get<TimeEntryLoggingServiceDelegate>());
            licensingService = licensingServiceFunc ?? (() => IoC.Kernel.Get<LicensingServiceDelegate>());
        }
        /// <summary>
        /// Each read invokes the stored factory; with the IoC fallback that is a new kernel lookup
        /// every time.
        /// </summary>
        public ProjectServiceDelegate ProjectService => projectService();
        public CommonTaskServiceDelegate CommonTaskService => commonTaskService();
        public AuthenticationServiceDelegate AuthenticationService => authenticationService();
        public CustomerServiceDelegate CustomerService => customerService();
        public TimeEntryLoggingServiceDelegate LoggingService => loggingService();
        public LicensingServiceDelegate LicensingService => licensingService();

        public override void Initialize()
        {
            base.Initialize();
            // Commands are created here rather than in the constructor, so they stay null until
            // Initialize runs.
            SearchStaffMemberBarcodeCommand = RegisterCommand(ExecuteSearchStaffMemberBarcodeCommand, CanExecuteSearchStaffMemberBarcodeCommand);
            SearchProjectBarcodeCommand = RegisterCommand(ExecuteSearchProjectBarcodeCommand, CanExecuteSearchProjectBarcodeCommand);
            SearchTaskBarcodeCommand = RegisterCommand(ExecuteSearchTaskBarcodeCommand, CanExecuteSearchTaskBarcodeCommand);
            SearchCustomerBarcodeCommand = RegisterCommand(ExecuteSearchCustomerBarcodeCommand, CanExecuteSearchCustomerBarcodeCommand);
            DoBookingCommand = RegisterCommand(ExecuteDoBookingCommand, CanExecuteDoBookingCommand);
            
            // IsLoading stays true until the common-task call returns.
            IsLoading = true;
            var authentication = TechnicalAuthentication;

            CommonTaskService(s =>
            {
                s.BeginGetActiveCommonTasks(authentication, async =>
                {
                    TpFault fault = null;
                    // The fault is not evaluated here; activeCommonTasks keeps its initial empty
                    // list unless EndGetActiveCommonTasks assigns a result.
                    SecuredWebCall(s, () => activeCommonTasks = s.EndGetActiveCommonTasks(out fault, async));
                    IsLoading = false;
                }, null);
            });
        }

        public string UserBarcode
        {
            get { return GetPropertyValue(() => UserBarcode); }
            set 
            {
                // When SetPropertyValue reports a change, the earlier profile match and its name
                // are dropped, so a booking cannot use a staff member found for a different
                // barcode.
                if (SetPropertyValue(() => UserBarcode, value))
                {
                    SelectedUserProfile = null;
                    UserProfileName = string.Empty;
                }
            }
        }

        public string ProjectBarcode
        {
            get { return GetPropertyValue(() => ProjectBarcode); }
            set { SetPropertyValue(() => ProjectBarcode, value); }
        }

        public string TaskBarcode
        {
            get { return GetPropertyValue(() => TaskBarcode); }
            set { SetPropertyValue(() => TaskBarcode, value); }
        }

        public string UserProfileName
        {
            get { return GetPropertyValue(() => UserProfileName); }
            set { SetPropertyValue(() => UserProfileName, value); }
        }

        public string ProjectName
        {
            get { return GetPropertyValue(() => ProjectName); }
            set { SetPropertyValue(() => ProjectName, value); }
        }

        public string TaskName
        {
            get { return GetPropertyValue(() => TaskName); }
            set { SetPropertyValue(() => TaskName, value); }
        }

        public string CustomerBarcode
        {
            get { return GetPropertyValue(() => CustomerBarcode); }
            set { SetPropertyValue(() => CustomerBarcode, value); }
        }
        public string CustomerName
        {
            get { return GetPropertyValue(() => CustomerName); }
            set { SetPropertyValue(() => CustomerName, value); }
        }

        public ICommand SearchStaffMemberBarcodeCommand
        {
            get { return GetPropertyValue(() => SearchStaffMemberBarcodeCommand); }
            set { SetPropertyValue(() => SearchStaffMemberBarcodeCommand, value); }
        }

        /// <summary>
        /// All commands report CanExecute true; input checks happen inside the Execute handlers.
        /// </summary>
        public void CanExecuteSearchStaffMemberBarcodeCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            eventArgs.CanExecute = true;
        }

        /// <summary>
        /// Looks up active users whose code equals UserBarcode, restricted to enabledProfilesIds,
        /// then checks the licence of the single match before accepting it. Exactly one hit is
        /// required; zero or several hits clear the barcode and show NotFound.
        /// </summary>
        public void ExecuteSearchStaffMemberBarcodeCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            IsLoading = true;
            var authentication = TechnicalAuthentication;
            AuthenticationService(s =>
            {
                s.BeginSearchAuthorizedUsers(authentication, new UserSearchDto {UsePaging = false, UserFiltering = UserFiltering.OnlyActiveUsers, UserIds = enabledProfilesIds.ToArray(), UserCode = UserBarcode }, async =>
                {
                    TpFault fault = null;
                    List<UserProfileDto> foundProfiles = null;
                    var securityResult = SecuredWebCall(s, () => foundProfiles = s.EndSearchAuthorizedUsers(out fault, async));
                    IsLoading = false;
                    // When EvaluateFault returns false, nothing else in this callback runs and the
                    // fields keep their values.
                    if (EvaluateFault(securityResult, fault, SearchStaffMemberBarcodeCommand, authentication))
                    {
                        if (foundProfiles.Count == 1)
                        {
                            IsLoading = true;
                            // The same authentication object is reused with Identity set to the
                            // found logon name, so the licence check is made for that user.
                            authentication.Identity = foundProfiles[0].LogonName;
                            LicensingService(ls =>
                            {
                                ls.BeginGetLicensingState(authentication, App.StudioApplicationKeys, async2 =>
                                {
                                    // Default used when the End call does not assign a state.
                                    var licenseState = LicensingState.ValidKeyAvailable;
                                    var result = SecuredWebCall(ls, () => licenseState = ls.EndGetLicensingState(out fault, out _, out _, async2));
                                    IsLoading = false;
                                    if (EvaluateFault(result, fault, SearchStaffMemberBarcodeCommand, authentication))
                                    {
                                        // ValidKeyAvailable, TestMode and LatencyCheck all count
                                        // as licensed; any other state clears the barcode and
                                        // shows NotLicensed instead of selecting the profile.
                                        if (licenseState == LicensingState.ValidKeyAvailable || licenseState == LicensingState.TestMode || licenseState == LicensingState.LatencyCheck)
                                        {
                                            this.UserProfileName = foundProfiles[0].SaveAsName;
                                            this.SelectedUserProfile = foundProfiles[0];
                                            // Focus messages raised inside service callbacks go
                                            // through Dispatch, as here.
                                            Dispatch(() => EventAggregator.PublishMessage(new FocusProjectBarcode()));
                                        }
                                        else
                                        {
                                            UserBarcode = string.Empty;
                                            UserProfileName = TellaLinStudioStrings.NotLicensed;
                                        }
                                    }
                                }, null);
                            });
                        }
                        else
                        {
                            UserBarcode = string.Empty;
                            UserProfileName = TellaLinStudioStrings.NotFound;
                        }
                    }
                }, null);
            });
        }

        public ICommand SearchProjectBarcodeCommand
        {
            get { return GetPropertyValue(() => SearchProjectBarcodeCommand); }
            set { SetPropertyValue(() => SearchProjectBarcodeCommand, value); }
        }

        public void CanExecuteSearchProjectBarcodeCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            eventArgs.CanExecute = true;
        }

        public void ExecuteSearchProjectBarcodeCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // An empty barcode, or one that parses as the integer 0, means no project. The
            // selection is cleared and focus moves to the task field with no service call. For
            // example, "000" parses to 0 and is skipped, while "0A" fails to parse and is
            // searched.
            if (ProjectBarcode.IsNullOrEmpty() || int.TryParse(ProjectBarcode, out var barcodeResult) && barcodeResult == 0)
            {
                SelectedProject = null;
                ProjectName = string.Empty;
                EventAggregator.PublishMessage(new FocusTaskBarcode());
            }
            else
            {
                IsLoading = true;
                var authentication = TechnicalAuthentication;

                ProjectService(s =>
                {
                    // Searches only active projects in their time frame, enriched with tasks and
                    // customer. TaskList then feeds the task search, and Customer prefills the
                    // customer fields.
                    s.BeginSearchProjects(authentication, new ProjectSearchDto{UsePaging = false, ProjectCode = ProjectBarcode, EnrichWithTasks = true, EnrichWithUserDefinedCustomer = true, InTimeFrame = true, ProjectLifeCycle = ProjectLifeCycle.Active}, async =>
                    {
                        TpFault fault = null;
                        List<ProjectDto> foundProjects = null;
                        var securityResult = SecuredWebCall(s, () => foundProjects = s.EndSearchProjects(out fault, async));
                        IsLoading = false;
                        if (EvaluateFault(securityResult, fault, SearchStaffMemberBarcodeCommand, authentication))
                        {
                            if (foundProjects.Count == 1)
                            {
                                ProjectName = foundProjects[0].GetProjectDisplayName();
                                SelectedProject = foundProjects[0];
                                // The project's customer replaces any earlier customer selection;
                                // a project without a customer empties both customer fields.
                                SelectedCustomer = SelectedProject.Customer;
                                if (SelectedCustomer != null)
                                {
                                    CustomerName = SelectedCustomer.GetCustomerDisplayName();
                                    CustomerBarcode = SelectedCustomer.CustomerCode;
                                }
                                else
                                {
                                    CustomerName = string.Empty;
                                    CustomerBarcode = string.Empty;
                                }

                                Dispatch(() => EventAggregator.PublishMessage(new FocusTaskBarcode()));
                            }
                            else
                            {
                                // Zero or several matches clear the barcode and show NotFound;
                                // SelectedProject keeps its previous value.
                                ProjectBarcode = string.Empty;
                                ProjectName = TellaLinStudioStrings.NotFound;
                            }
                        }
                    }, null);
                });
            }
        }

        public ICommand SearchTaskBarcodeCommand
        {
            get { return GetPropertyValue(() => SearchTaskBarcodeCommand); }
            set { SetPropertyValue(() => SearchTaskBarcodeCommand, value); }
        }


        //these tasks cannot be removed from project overview and they should be part of bookings always
        private List<TaskDto> activeCommonTasks = new List<TaskDto>();

        public void CanExecuteSearchTaskBarcodeCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            eventArgs.CanExecute = true;
        }

        /// <summary>
        /// Resolves the task locally with no service call. Common tasks are searched first, then
        /// the selected project's tasks, and the first exact TaskCode match wins. Without a
        /// selected project, only the common tasks are searched. The same empty-or-zero rule as the
        /// project search skips the task.
        /// </summary>
        public void ExecuteSearchTaskBarcodeCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            if (TaskBarcode.IsNullOrEmpty() || int.TryParse(TaskBarcode, out var barcodeResult) && barcodeResult == 0)
            {
                SelectedTask = null;
                TaskName = string.Empty;
                EventAggregator.PublishMessage(new FocusCustomerBarcode());
            }
            else
            {
                var tasksForProject = SelectedProject?.TaskList ?? new List<TaskDto>();
                SelectedTask = activeCommonTasks.Concat(tasksForProject).FirstOrDefault(ct => ct.TaskCode == TaskBarcode);
                if (SelectedTask != null)
                {
                    TaskName = SelectedTask.GetTaskDisplayName();
                    EventAggregator.PublishMessage(new FocusCustomerBarcode());
                }
                else
                {
                    TaskBarcode = string.Empty;
                    TaskName = TellaLinStudioStrings.NotFound;
                }
            }
        }

        public ICommand SearchCustomerBarcodeCommand
        {
            get { return GetPropertyValue(() => SearchCustomerBarcodeCommand); }
            set { SetPropertyValue(() => SearchCustomerBarcodeCommand, value); }
        }

        public void CanExecuteSearchCustomerBarcodeCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            eventArgs.CanExecute = true;
        }

        public void ExecuteSearchCustomerBarcodeCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // Empty or zero means no customer and moves focus to the description. Otherwise an
            // exact customer-code search among active customers accepts only a single match.
            if (CustomerBarcode.IsNullOrEmpty() || int.TryParse(CustomerBarcode, out var barcodeResult) && barcodeResult == 0)
            {
                SelectedCustomer = null;
                CustomerName = string.Empty;
                EventAggregator.PublishMessage(new FocusDescription());
            }
            else
            {
                IsLoading = true;
                var authentication = TechnicalAuthentication;

                CustomerService(s =>
                {
                    s.BeginSearchActiveCustomers(authentication, new CustomerSearchDto { UsePaging = false, CustomerCode = CustomerBarcode }, async =>
                        {
                            TpFault fault = null;
                            List<CustomerDto> foundCustomers = null;
                            var securityResult = SecuredWebCall(s, () => foundCustomers = s.EndSearchActiveCustomers(out fault, async));
                            IsLoading = false;
                            if (EvaluateFault(securityResult, fault, SearchCustomerBarcodeCommand, authentication))
                            {
                                if (foundCustomers.Count == 1)
                                {
                                    CustomerName = foundCustomers[0].GetCustomerDisplayName();
                                    SelectedCustomer = foundCustomers[0];
                                    Dispatch(()=>EventAggregator.PublishMessage(new FocusDescription()));
                                }
                                else
                                {
                                    // Unlike the project and task searches, a miss here also
                                    // clears the current selection.
                                    CustomerBarcode = string.Empty;
                                    CustomerName = TellaLinStudioStrings.NotFound;
                                    SelectedCustomer = null;
                                }
                            }
                        }, null);
                });
            }
        }

        public UserProfileDto SelectedUserProfile
        {
            get { return GetPropertyValue(() => SelectedUserProfile); }
            set { SetPropertyValue(() => SelectedUserProfile, value); }
        }

        public ProjectDto SelectedProject
        {
            get { return GetPropertyValue(() => SelectedProject); }
            set { SetPropertyValue(() => SelectedProject, value); }
        }

        public TaskDto SelectedTask
        {
            get { return GetPropertyValue(() => SelectedTask); }
            set { SetPropertyValue(() => SelectedTask, value); }
        }

        public CustomerDto SelectedCustomer
        {
            get { return GetPropertyValue(() => SelectedCustomer); }
            set { SetPropertyValue(() => SelectedCustomer, value); }
        }

        public string Description
        {
            get { return GetPropertyValue(() => Description); }
            set { SetPropertyValue(() => Description, value); }
        }

        /// <summary>
        /// handles event of user profile change, so we can evaluate possibility of choosing profile through its barcode, passes to business layer
        /// </summary>
        /// <param name="message">refreshed profile list</param>
        public void Handle(UpdateUserProfiles message)
        {
            // Stores the projected sequence; ToArray in the staff search enumerates it each time
            // that search runs.
            enabledProfilesIds = message.EnabledProfiles.Select(p => p.Id);
        }



        //booking

        public ICommand DoBookingCommand
        {
            get { return GetPropertyValue(() => DoBookingCommand); }
            set { SetPropertyValue(() => DoBookingCommand, value); }
        }

        public void CanExecuteDoBookingCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            eventArgs.CanExecute = true;
        }

        public void ExecuteDoBookingCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // Requires a found staff member, otherwise the command does nothing. With no selected
            // project, the running logging is stopped; with a selected project, logging starts on
            // it. Both paths clear the form only after a successful call.
            if (SelectedUserProfile != null)
            {
                if (SelectedProject == null)
                {
                    StopRecording(ClearData);
                }
                else
                {
                    StartRecording(ClearData);
                }
            }
        }

        /// <summary>
        /// Ends the staff member's current logging; the returned entry is not used. ClearData runs
        /// only when EvaluateFault passes, so after a fault the form keeps its values.
        /// </summary>
        private void StopRecording(Action action)
        {
            IsLoading = true;
            var authentication = TechnicalAuthentication;
            // Identity is set on this new authentication object so the logging call is made for
            // the scanned staff member.
            authentication.Identity = SelectedUserProfile.LogonName;

            LoggingService(s =>
            {
                s.BeginEndLogging(authentication, null, null, async =>
                {
                    TpFault fault = null;
                    ActiveTimeEntryDto result = null;
                    var securityResult = SecuredWebCall(s, () =>
                    {
                        result = s.EndEndLogging(out fault, out var _, out _, async);
                    });
                    IsLoading = false;
                    if (EvaluateFault(securityResult, fault, DoBookingCommand, authentication))
                    {
                        ShowTimeRecordingStopped = true;
                        action();
                    }
                }, null);
            });
        }

        /// <summary>
        /// Starts work-time logging on the selected project. The task and customer IDs are null
        /// when nothing is selected, and the description is sent as entered.
        /// </summary>
        private void StartRecording(Action action)
        {
            IsLoading = true;
            var authentication = TechnicalAuthentication;
            authentication.Identity = SelectedUserProfile.LogonName;
            
            //clear description if it was maybe barcode
            if (int.TryParse(Description, out var res) && res == 0)
            {
                // A description that parses to 0, such as "0" or "00", is dropped before sending.
                Description = string.Empty;
            }

            LoggingService(s =>
            {
                // SelectedProject is non-null here because ExecuteDoBookingCommand only calls this
                // method in that case.
                s.BeginStartWorkTimeLogging(authentication, SelectedProject.Id, SelectedTask?.Id, SelectedCustomer?.Id, Description, null, null, async =>
                {
                    TpFault fault = null;
                    ActiveTimeEntryDto result = null;
                    var securityResult = SecuredWebCall(s, () =>
                    {
                        result = s.EndStartWorkTimeLogging(out fault, out _, async);
                    });
                    IsLoading = false;
                    if (EvaluateFault(securityResult, fault, DoBookingCommand, authentication))
                    {
                        ShowTimeRecordingStarted = true;
                        action();
                    }
                }, null);
            });
        }

        /// <summary>
        /// Set after a successful stop and reset by ClearData after its delay; the view can bind to
        /// it to show the confirmation.
        /// </summary>
        public bool ShowTimeRecordingStopped
        {
            get { return GetPropertyValue(() => ShowTimeRecordingStopped); }
            set { SetPropertyValue(() => ShowTimeRecordingStopped, value); }
        }

        /// <summary>
        /// Same pattern as ShowTimeRecordingStopped, but set after a successful start.
        /// </summary>
        public bool ShowTimeRecordingStarted
        {
            get { return GetPropertyValue(() => ShowTimeRecordingStarted); }
            set { SetPropertyValue(() => ShowTimeRecordingStarted, value); }
        }

        /// <summary>
        /// Blocks the calling thread for two seconds, then empties every input field and both flags
        /// and sends focus back to the staff barcode. The selected project, task and customer keep
        /// their values. SelectedUserProfile is cleared through the UserBarcode setter when the
        /// barcode actually changes.
        /// </summary>
        private void ClearData()
        {
            Thread.Sleep(2000); //wait for indication screen to clear before wiping data
            UserBarcode = string.Empty;
            UserProfileName = string.Empty;
            ProjectBarcode = string.Empty;
            ProjectName = string.Empty;
            TaskBarcode = string.Empty;
            TaskName = string.Empty;
            CustomerBarcode = string.Empty;
            CustomerName = string.Empty;
            Description = string.Empty;
            ShowTimeRecordingStarted = false;
            ShowTimeRecordingStopped = false;
            Dispatch(() => EventAggregator.PublishMessage(new FocusUserBarcode()));
        }
    }
}
