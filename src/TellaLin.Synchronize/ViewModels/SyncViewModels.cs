/*
 * Drives a sync wizard that pulls projects, tasks, customers and time entries from a hosted sync
 * service and stores them through the app's services, or pushes locally chosen data up to it. Each
 * page view model takes its input in InitializePage from the navigation message that opened it. In
 * NextStep it publishes the next message through the EventAggregator, carrying everything gathered
 * so far. The start page stores the user name and hashed password in the shared
 * MelneTixServiceLocator.Authentication, which later calls reuse. Sync-proxy calls go through
 * SyncStepViewModel.Sync, which keeps IsLoading and Error current and runs the follow-up only when
 * nothing went wrong.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.MVVM.EventAggregation;
using TellaLin.Synchronize.Core;
using TellaLin.Synchronize.Entities;
using TellaLin.Synchronize.Mappings;
using TellaLin.Synchronize.NavigationEvents;
using TellaLin.Wpf.Common.UI.Assistent;
using TellaLin.Wpf.Common.UI.Configuration;
using SyncService = TellaLin.Synchronize.TorroNor;

namespace TellaLin.Synchronize.ViewModels
{
    /// <summary>The window: hosts the wizard pages and shows or hides their navigation area.</summary>
    public class SynchronizeViewModel : TpAssistantMainWindowViewModel, IHandleMessage<ShowNavigationArea>, IHandleMessage<HideNavigationArea>
    {
        public SynchronizeViewModel(IClientRegistry clientRegistry) : base(clientRegistry)
        {
        }

        /// <summary>
        /// Visibility flag for the window's navigation area; the two message handlers below set it,
        /// and it is stored through SetPropertyValue like the other bound properties.
        /// </summary>
        public bool IsNavigationAreaVisible
        {
            get => GetPropertyValue(() => IsNavigationAreaVisible);
            set => SetPropertyValue(() => IsNavigationAreaVisible, value);
        }

        /// <summary>
        /// Each handler simply overwrites the flag, so the last message received decides, however
        /// many of each kind arrived.
        /// </summary>
        public void Handle(ShowNavigationArea message) => IsNavigationAreaVisible = true;

        public void Handle(HideNavigationArea message) => IsNavigationAreaVisible = false;
    }

    /// <summary>Base of the wizard pages: busy while a service call runs, next step when nothing is wrong.</summary>
    public abstract class SyncStepViewModel : TpAssistantViewModel
    {
        protected SyncStepViewModel(IClientRegistry clientRegistry) : base(clientRegistry)
        {
        }

        /// <summary>
        /// Derived rather than stored: it is false while a call runs or while the page is
        /// defective. Because it has no backing value, Initialize registers it as depending on
        /// IsDefective and IsLoading so that bindings re-read it.
        /// </summary>
        public override bool IsNextStepEnabled => !IsLoading && !IsDefective;

        /// <summary>
        /// Going back stays allowed on a defective page, so the user can leave a failed step; only
        /// a running call blocks it.
        /// </summary>
        public override bool IsPreviousStepEnabled => !IsLoading;

        /// <summary>
        /// A derived class that overrides Initialize must call this, or the Next button state is no
        /// longer refreshed when IsLoading or IsDefective change.
        /// </summary>
        public override void Initialize()
        {
            AddPropertyChangedNotification(() => IsDefective, () => IsNextStepEnabled);
            AddPropertyChangedNotification(() => IsLoading, () => IsNextStepEnabled);
        }

        /// <summary>
        /// Name of the UI culture of the thread that evaluates it, for example en-US; the push
        /// calls pass it to the sync service.
        /// </summary>
        protected static string Culture => System.Threading.Thread.CurrentThread.CurrentUICulture.Name;

        /// <summary>Runs a call of the sync service; a fault or a failed call goes to <see cref="TpViewModelBase.Error"/>.</summary>
        protected void Sync(Func<SyncService.TpSyncServiceClient, SyncService.TpSyncFault> call, System.Action done)
        {
            // Setting IsLoading and clearing any previous Error before the work starts disables
            // Next and Previous at once, and keeps an old message from deciding the outcome of
            // this call.
            IsLoading = true;
            Error = null;
            ExecuteAsync(() =>
            {
                // success turns true only after call has returned inside the TorroNor callback. If
                // that callback does not run to its end, success stays false and Error becomes the
                // generic Resource.Error text. Otherwise Error is the fault's Reason, or null when
                // the service sent no fault.
                SyncService.TpSyncFault fault = null;
                var success = false;
                MelneTixServiceLocator.TorroNor(svc =>
                {
                    // Out parameters captured by the caller's lambda are filled here, before done
                    // can run; this is how done reads the pulled lists.
                    fault = call(svc);
                    success = true;
                });
                IsLoading = false;
                Error = !success ? Resources.Resource.Error : fault?.Reason;
                // IsDefective is read after Error was set, so done runs only when this call left
                // the page without an error, and it is handed to Dispatch rather than called
                // directly.
                if (!IsDefective)
                {
                    Dispatch(done);
                }
            });
        }
    }

    /// <summary>The start page: the user signs in to the local database.</summary>
    public class StartPageViewModel : SyncStepViewModel
    {
        public StartPageViewModel(IClientRegistry clientRegistry) : base(clientRegistry)
        {
        }

        public string LogonName
        {
            get => GetPropertyValue(() => LogonName);
            set => SetPropertyValue(() => LogonName, value);
        }

        /// <summary>
        /// Password as typed; NextStep stores only its hash in the shared authentication.
        /// </summary>
        public string Password
        {
            get => GetPropertyValue(() => Password);
            set => SetPropertyValue(() => Password, value);
        }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            // The ?? keeps a name already typed when the page is shown again; only a null field
            // takes the stored TpUser.
            LogonName = LogonName ?? MelneTixServiceLocator.Authentication.TpUser;
            // Asks the view to move focus to the password box, since the name may already be
            // filled in.
            EventAggregator.PublishMessage(new SetFocusOnPasswordBoxEvent());
        }

        public override void NextStep()
        {
            // The shared authentication object is changed before validation, so the new name and
            // hash stay in it even when the check fails, and every later call sends them.
            var authentication = MelneTixServiceLocator.Authentication;
            authentication.TpUser = LogonName;
            // A null password is hashed as an empty string, so no null reaches ComputeHash.
            authentication.TpHashedPwd = global::IxriTra.Md5Crypt.ComputeHash(Password ?? string.Empty);
            IsLoading = true;
            // Validation runs as a Begin/End pair. The callback ends the call through
            // SecuredWebCall and resets IsLoading whatever the outcome. It navigates to the choice
            // page only when EvaluateFault accepts the result; the one-element list with "Tp" is
            // passed to the service as is.
            IoC.Kernel.Get<AuthenticationServiceDelegate>()(s => s.BeginValidateAuthentication(authentication, new List<string> { "Tp" }, async =>
            {
                TpFault fault = null;
                var success = SecuredWebCall(s, () => s.EndValidateAuthentication(out fault, async));
                IsLoading = false;
                if (EvaluateFault(success, fault, null, authentication))
                {
                    Dispatch(() => EventAggregator.PublishMessage(new NavigateToChooseSynchronizationPage()));
                }
            }, null));
        }
    }

    /// <summary>Chooses what to synchronize: pull or push, projects or time entries.</summary>
    public class ChooseSynchronizationViewModel : SyncStepViewModel
    {
        public ChooseSynchronizationViewModel(IClientRegistry clientRegistry) : base(clientRegistry)
        {
        }

        public SynchronizationMode SyncMode
        {
            get => GetPropertyValue(() => SyncMode);
            set => SetPropertyValue(() => SyncMode, value);
        }

        /// <summary>
        /// Every SynchronizationMode value in declaration order, for the selection list; a value
        /// added to the enum appears here without further code.
        /// </summary>
        public IEnumerable<SynchronizationMode> SyncModes => Enum.GetValues(typeof(SynchronizationMode)).Cast<SynchronizationMode>();

        public override void NextStep()
        {
            // The two upload modes open their own selection pages. Every other mode, including one
            // added to the enum later, goes to the access-code page with the mode carried in the
            // message.
            switch (SyncMode)
            {
                case SynchronizationMode.UploadProjects:
                    EventAggregator.PublishMessage(new NavigateToChooseProjectsToUploadPage());
                    break;
                case SynchronizationMode.UploadTimeEntries:
                    EventAggregator.PublishMessage(new NavigateToChooseTimeEntriesToUploadPage());
                    break;
                default:
                    EventAggregator.PublishMessage(new NavigateToEnterSyncDataPage(SyncMode));
                    break;
            }
        }
    }

    /// <summary>Access code and e-mail address of a pull; fetches the data from the sync service.</summary>
    public class EnterSyncDataViewModel : SyncStepViewModel
    {
        public EnterSyncDataViewModel(IClientRegistry clientRegistry) : base(clientRegistry)
        {
        }

        /// <summary>
        /// Set only from a NavigateToEnterSyncDataPage message; initialising the page with other
        /// data keeps the previous mode.
        /// </summary>
        public SynchronizationMode SyncMode { get; private set; }

        public string AccessCode
        {
            get => GetPropertyValue(() => AccessCode);
            set => SetPropertyValue(() => AccessCode, value);
        }

        public string EmailAddress
        {
            get => GetPropertyValue(() => EmailAddress);
            set => SetPropertyValue(() => EmailAddress, value);
        }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            if (extraData is NavigateToEnterSyncDataPage message)
            {
                SyncMode = message.SyncMode;
            }
        }

        public override Dictionary<string, string> ValidateViewModel()
        {
            // Starts from the base errors and adds one entry per empty field, keyed by property
            // name, so both fields can be reported together. Only null and empty are checked, so
            // whitespace passes.
            var errors = base.ValidateViewModel();
            if (string.IsNullOrEmpty(AccessCode))
            {
                errors[nameof(AccessCode)] = Resources.Resource.Validation_AccessCode_Mandatory;
            }

            if (string.IsNullOrEmpty(EmailAddress))
            {
                errors[nameof(EmailAddress)] = Resources.Resource.Validation_Email_Mandatory;
            }

            return errors;
        }

        public override void NextStep()
        {
            // While the input counts as invalid, NextStep neither calls the service nor navigates.
            if (!IsValid)
            {
                return;
            }

            // Copies taken at click time, so the request and the next page's message use the same
            // code and address even if the fields are edited while the call runs.
            string code = AccessCode, mail = EmailAddress;
            // These start as null and are filled through the out parameters inside the call.
            // Because done runs only after a successful call, it passes the filled lists on.
            List<SyncService.TimeEntryDto> entries = null;
            List<SyncService.ProjectDto> projects = null;
            List<SyncService.TaskDto> tasks = null;
            List<SyncService.CustomerDto> customers = null;
            // Only DownloadTimeEntries pulls time entries. Any other mode that reaches this page
            // pulls just projects, tasks and customers, and continues to the projects validation
            // page.
            if (SyncMode == SynchronizationMode.DownloadTimeEntries)
            {
                Sync(svc => svc.PullTimeEntries(out entries, out projects, out tasks, out customers, code, mail),
                    () => EventAggregator.PublishMessage(new NavigateToValidatePulledTimeEntryPage(code, mail, entries, projects, tasks, customers)));
            }
            else
            {
                Sync(svc => svc.PullStaticData(out projects, out tasks, out customers, code, mail),
                    () => EventAggregator.PublishMessage(new NavigateToValidatePulledProjectsPage(code, mail, projects, tasks, customers)));
            }
        }
    }

    /// <summary>Chooses the active projects to upload, with the common tasks.</summary>
    public class ChooseProjectsToUploadViewModel : SyncStepViewModel
    {
        public ChooseProjectsToUploadViewModel(IClientRegistry clientRegistry) : base(clientRegistry)
        {
        }

        /// <summary>
        /// Null until the active-project search succeeds; then it is replaced as a whole inside
        /// Dispatch.
        /// </summary>
        public ObservableCollection<ProjectDto> Projects { get => GetPropertyValue(() => Projects); set => SetPropertyValue(() => Projects, value); }

        /// <summary>
        /// One fixed instance for the page's lifetime, filled from the view's selection; NextStep
        /// sends a snapshot of it.
        /// </summary>
        public ObservableCollection<ProjectDto> SelectedProjects { get; } = new ObservableCollection<ProjectDto>();

        /// <summary>
        /// Set from the common-task callback; it stays null until that call has finished, and
        /// NextStep then sends an empty list instead.
        /// </summary>
        public List<TaskDto> CommonTasks { get; private set; }

        public string EmailAddress { get => GetPropertyValue(() => EmailAddress); set => SetPropertyValue(() => EmailAddress, value); }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            var authentication = MelneTixServiceLocator.Authentication;
            // IsLoading covers only the project search. The common-task request below runs
            // alongside it, so Next can become enabled before the tasks arrive.
            IsLoading = true;
            IoC.Kernel.Get<ProjectServiceDelegate>()(s => s.BeginSearchActiveProjects(authentication, new ProjectSearchDto(), async =>
            {
                TpFault fault = null;
                List<ProjectDto> found = null;
                // found is assigned inside the secured call; on failure EvaluateFault returns
                // false and Projects keeps its earlier value.
                var success = SecuredWebCall(s, () => found = s.EndSearchActiveProjects(out fault, async));
                IsLoading = false;
                if (EvaluateFault(success, fault, null, authentication))
                {
                    Dispatch(() => Projects = found.ToObservableCollection());
                }
            }, null));
            IoC.Kernel.Get<CommonTaskServiceDelegate>()(s => s.BeginGetActiveCommonTasks(authentication, async =>
            {
                TpFault fault = null;
                SecuredWebCall(s, () => CommonTasks = s.EndGetActiveCommonTasks(out fault, async));
            }, null));
        }

        public override void NextStep()
        {
            // ToList copies the selection, so later changes in the view don't alter the message;
            // EmailAddress is sent as typed and may be null.
            EventAggregator.PublishMessage(new NavigateToChooseCustomersToUploadPage(SelectedProjects.ToList(), CommonTasks ?? new List<TaskDto>(), EmailAddress));
        }
    }

    /// <summary>Chooses the time entries to upload: those since a day.</summary>
    public class ChooseTimeEntriesToUploadViewModel : SyncStepViewModel
    {
        public ChooseTimeEntriesToUploadViewModel(IClientRegistry clientRegistry) : base(clientRegistry)
        {
            // The default start is midnight today minus seven days, so the first search covers the
            // last week.
            Since = DateTime.Today.AddDays(-7);
        }

        public DateTime Since { get => GetPropertyValue(() => Since); set => SetPropertyValue(() => Since, value); }

        public string EmailAddress { get => GetPropertyValue(() => EmailAddress); set => SetPropertyValue(() => EmailAddress, value); }

        public override void NextStep()
        {
            var authentication = MelneTixServiceLocator.Authentication;
            // Since is copied before the worker starts, so the search uses the value from the
            // moment Next was pressed even if the date changes meanwhile.
            var since = Since;
            IsLoading = true;
            // The sync search of the hosted sync service gives the entries with the projects, tasks
            // and customers they refer to (the program hosts no time entry service).
            ExecuteAsync(() =>
            {
                TpFault fault = null;
                IEnumerable<TimeEntryDto> entries = null;
                IEnumerable<ProjectDto> projects = null;
                IEnumerable<TaskDto> tasks = null;
                IEnumerable<TellaLin.Core.Services.CustomerService.Dto.CustomerDto> customers = null;
                var success = false;
                // The delegate runs the synchronous search inside SecuredWebCall; success and
                // fault are locals set in the lambda and read right after it returns.
                IoC.Kernel.Get<SyncServiceDelegate>()(s => success = SecuredWebCall(s, () =>
                    fault = s.SearchTimeEntriesForSynchronisation(authentication, since, out entries, out projects, out tasks, out customers)));
                // IsLoading is reset before the result is judged, so Next is enabled again for
                // every outcome unless an error makes the page defective.
                IsLoading = false;
                if (!EvaluateFault(success, fault, null, authentication))
                {
                    return;
                }

                // A null or empty result becomes an error with NoTimeEntriesFound and the page
                // stays, instead of moving on to an empty upload.
                if (entries == null || !entries.Any())
                {
                    Error = Resources.ChooseTimeEntriesToUploadStrings.NoTimeEntriesFound;
                    return;
                }

                // EmailAddress is read when the dispatched action runs, not when Next was pressed.
                Dispatch(() => EventAggregator.PublishMessage(new NavigateToEnterUploadDataPage(entries, projects, tasks, customers, EmailAddress)));
            });
        }
    }

    /// <summary>E-mail address and user name the upload is sent with.</summary>
    public class EnterUploadDataViewModel : SyncStepViewModel
    {
        public EnterUploadDataViewModel(IClientRegistry clientRegistry) : base(clientRegistry)
        {
        }

        /// <summary>
        /// The whole incoming request; NextStep reads its mode and data from it, so the page must
        /// have been initialised with a NavigateToEnterUploadDataPage before Next is pressed.
        /// </summary>
        public NavigateToEnterUploadDataPage Request { get; private set; }

        public string EmailAddress { get => GetPropertyValue(() => EmailAddress); set => SetPropertyValue(() => EmailAddress, value); }

        public string UserName { get => GetPropertyValue(() => UserName); set => SetPropertyValue(() => UserName, value); }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            if (extraData is NavigateToEnterUploadDataPage message)
            {
                Request = message;
                // The address always comes from the message and overwrites anything typed before,
                // while UserName keeps an earlier value and falls back to TpUser only when null.
                EmailAddress = message.EmailAddress;
                UserName = UserName ?? MelneTixServiceLocator.Authentication.TpUser;
            }
        }

        public override Dictionary<string, string> ValidateViewModel()
        {
            var errors = base.ValidateViewModel();
            // Only the e-mail address is mandatory; an empty UserName passes.
            if (string.IsNullOrEmpty(EmailAddress))
            {
                errors[nameof(EmailAddress)] = Resources.Resource.Validation_Email_Mandatory;
            }

            return errors;
        }

        public override void NextStep()
        {
            if (!IsValid)
            {
                return;
            }

            // UploadTimeEntries forwards the entries with their referenced data; any other mode
            // sends only projects, common tasks and customers.
            if (Request.SyncMode == SynchronizationMode.UploadTimeEntries)
            {
                EventAggregator.PublishMessage(new NavigateToUploadTimeEntryPage(Request.TimeEntries, Request.Projects, Request.CommonTasks, Request.Customers, EmailAddress, UserName));
            }
            else
            {
                EventAggregator.PublishMessage(new NavigateToUploadProjectsPage(Request.Projects, Request.CommonTasks, Request.Customers, EmailAddress, UserName));
            }
        }
    }

    /// <summary>Pushes the chosen projects, common tasks and customers to the sync service.</summary>
    public class UploadProjectsViewModel : SyncStepViewModel
    {
        public UploadProjectsViewModel(IClientRegistry clientRegistry) : base(clientRegistry)
        {
        }

        /// <summary>
        /// False while the push runs or after it failed; only Sync's follow-up sets it true, after
        /// a push without fault.
        /// </summary>
        public bool IsFinished { get => GetPropertyValue(() => IsFinished); set => SetPropertyValue(() => IsFinished, value); }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            // The push starts as soon as the page is initialised with a
            // NavigateToUploadProjectsPage; any other extra data leaves the page idle.
            if (!(extraData is NavigateToUploadProjectsPage message))
            {
                return;
            }

            IsFinished = false;
            // Core DTOs are mapped to the sync proxy's contracts before the call. Projects and
            // CommonTasks must be non-null for Select, while a null customer list becomes an empty
            // one.
            var projects = message.Projects.Select(p => p.ToProjectDto()).ToList();
            var tasks = message.CommonTasks.Select(t => t.ToTaskDto()).ToList();
            var customers = (message.Customers ?? Enumerable.Empty<TellaLin.Core.Services.CustomerService.Dto.CustomerDto>()).Select(c => c.ToCustomerDto()).ToList();
            Sync(svc =>
            {
                // The fault comes back as an out parameter and is returned, so that Sync turns its
                // Reason into Error; culture, address, user name and APP_ID go along unchanged.
                svc.PushStaticData(out var fault, Culture, message.Email, message.UserName, MelneTixServiceLocator.APP_ID, projects, tasks, customers);
                return fault;
            }, () => IsFinished = true);
        }

        public override void NextStep()
        {
            // Returns to the choice page so that another synchronisation can start.
            EventAggregator.PublishMessage(new NavigateToChooseSynchronizationPage());
        }
    }

    /// <summary>Pushes the chosen time entries with the projects, tasks and customers they refer to.</summary>
    public class UploadTimeEntryViewModel : SyncStepViewModel
    {
        public UploadTimeEntryViewModel(IClientRegistry clientRegistry) : base(clientRegistry)
        {
        }

        public bool IsFinished { get => GetPropertyValue(() => IsFinished); set => SetPropertyValue(() => IsFinished, value); }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            if (!(extraData is NavigateToUploadTimeEntryPage message))
            {
                return;
            }

            IsFinished = false;
            // Each entry is copied field by field into a TimeEntrySaveDto and then mapped to the
            // proxy's contract. Only the ten fields listed here travel; any other property of the
            // save DTO keeps its default.
            var entries = message.TimeEntries.Select(e => new TimeEntrySaveDto
            {
                Id = e.Id, LogonName = e.LogonName, LogonTime = e.LogonTime, LogoffTime = e.LogoffTime, ProjectId = e.ProjectId,
                TaskId = e.TaskId, CustomerId = e.CustomerId, Description = e.Description, Usage = e.Usage, BreakTime = e.BreakTime
            }.ToTimeEntryDto()).ToList();
            // Referenced projects and tasks must be non-null; missing customers become an empty
            // list, as in the projects upload.
            var projects = message.ReferencedProjects.Select(p => p.ToProjectDto()).ToList();
            var tasks = message.ReferencedCommonTasks.Select(t => t.ToTaskDto()).ToList();
            var customers = (message.ReferencedCustomers ?? Enumerable.Empty<TellaLin.Core.Services.CustomerService.Dto.CustomerDto>()).Select(c => c.ToCustomerDto()).ToList();
            Sync(svc =>
            {
                // Entries and all their referenced data go up in one call, so the service receives
                // them together.
                svc.PushTimeEntries(out var fault, Culture, message.Email, message.UserName, MelneTixServiceLocator.APP_ID, entries, projects, tasks, customers);
                return fault;
            }, () => IsFinished = true);
        }

        public override void NextStep()
        {
            EventAggregator.PublishMessage(new NavigateToChooseSynchronizationPage());
        }
    }

    /// <summary>Saves the pulled time entries in the local database and marks the pull as processed.</summary>
    public class SynchronizeTimeEntryViewModel : SyncStepViewModel
    {
        public SynchronizeTimeEntryViewModel(IClientRegistry clientRegistry) : base(clientRegistry)
        {
        }

        /// <summary>
        /// Number of entries handed to the service, shown after the apply step; it is taken from
        /// the message, not from a count the service returns.
        /// </summary>
        public int Saved { get => GetPropertyValue(() => Saved); set => SetPropertyValue(() => Saved, value); }

        public bool IsFinished { get => GetPropertyValue(() => IsFinished); set => SetPropertyValue(() => IsFinished, value); }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            if (!(extraData is NavigateToSynchronizeTimeEntryPage message))
            {
                return;
            }

            // The hosted sync service applies the entries for the chosen profile, with the pulled
            // projects, tasks and customers they refer to (the program hosts no time entry service).
            var authentication = new TpAuthentication(MelneTixServiceLocator.Authentication) { Identity = message.TargetIdentity };
            // The copy above carries the target identity, so the shared authentication keeps its
            // own; Saved and IsFinished are reset so that a repeated visit starts clean.
            Saved = 0;
            IsFinished = false;
            // IsLoading stays true through both the apply call and the mark-as-processed call;
            // Sync sets it again and clears it when that call ends.
            IsLoading = true;
            ExecuteAsync(() =>
            {
                TpFault fault = null;
                var success = false;
                IoC.Kernel.Get<SyncServiceDelegate>()(s => success = SecuredWebCall(s, () =>
                    fault = s.ApplyTimeEntries(authentication, message.TimeEntries, message.ReferencedProjects, message.ReferencedCommonTasks, message.ReferencedCustomers)));
                // When the apply fails, IsLoading is reset and the pull is not marked as
                // processed.
                if (!EvaluateFault(success, fault, null, authentication))
                {
                    IsLoading = false;
                    return;
                }

                // Saved is set before marking. If MarkAsProcessed then fails, the entries are
                // already applied and counted, but IsFinished stays false and Error shows the
                // problem.
                Saved = message.TimeEntries.Count;
                Sync(svc => svc.MarkAsProcessed(message.AccessCode), () => IsFinished = true);
            });
        }

        public override void NextStep()
        {
            EventAggregator.PublishMessage(new NavigateToChooseSynchronizationPage());
        }
    }

    /// <summary>Imports the pulled projects and common tasks into the local database and marks the pull as processed.</summary>
    public class SynchronizeProjectsViewModel : SyncStepViewModel
    {
        public SynchronizeProjectsViewModel(IClientRegistry clientRegistry) : base(clientRegistry)
        {
        }

        public bool IsFinished { get => GetPropertyValue(() => IsFinished); set => SetPropertyValue(() => IsFinished, value); }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            if (!(extraData is NavigateToSynchronizeProjectsPage message))
            {
                return;
            }

            // Uses the shared authentication unchanged, unlike the time-entry import, which
            // switches to a target identity.
            var authentication = MelneTixServiceLocator.Authentication;
            IsFinished = false;
            IsLoading = true;
            // Nested callbacks enforce a strict order. Common tasks are imported first, and
            // projects only in that callback after a successful task import. The access code is
            // marked as processed only after both; a failure at any stage ends the chain and
            // clears IsLoading.
            IoC.Kernel.Get<CommonTaskServiceDelegate>()(s => s.BeginImportTasks(authentication, message.ReferencedCommonTasks, async =>
            {
                TpFault fault = null;
                var success = SecuredWebCall(s, () => s.EndImportTasks(out fault, async));
                if (!EvaluateFault(success, fault, null, authentication))
                {
                    IsLoading = false;
                    return;
                }

                IoC.Kernel.Get<ProjectServiceDelegate>()(p => p.BeginImportProjects(authentication, message.ReferencedProjects, async2 =>
                {
                    TpFault projectFault = null;
                    // EndImportProjects returns its fault directly instead of through an out
                    // parameter.
                    var imported = SecuredWebCall(p, () => projectFault = p.EndImportProjects(async2));
                    if (EvaluateFault(imported, projectFault, null, authentication))
                    {
                        // Sync clears IsLoading, and sets IsFinished only when marking succeeds.
                        Sync(svc => svc.MarkAsProcessed(message.AccessCode), () => IsFinished = true);
                    }
                    else
                    {
                        IsLoading = false;
                    }
                }, null));
            }, null));
        }

        public override void NextStep()
        {
            EventAggregator.PublishMessage(new NavigateToChooseSynchronizationPage());
        }
    }
}
