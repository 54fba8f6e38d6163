/*
 * Backs a transponder overview page in an assistant dialog, where each user logon is shown with
 * its transponder and the list of terminals. Loading is a chain of asynchronous service calls.
 * Each step stores its result in shared state (allTransponder, Devices, TransponderList) and then
 * calls the next step's continuation only if the call succeeded. Changing the search text or the
 * deleted-user switch publishes UpdateTransponderListEvent. Its handler keeps edited transponder
 * ids, rebuilds the user list and puts the edits back. The OK command deletes blank assignments,
 * saves edits, hands the terminals on for updating and reloads the page, while export and import
 * go through CSV file dialogs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using MoreLinq;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.LicensingService.Dto;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Datafox.Client.Entities;
using TellaLin.Datafox.Client.Events;
using TellaLin.Datafox.Client.NavigationEvents;
using TellaLin.ClientInterfaces.ExportService;
using TellaLin.ClientInterfaces.ImportService;
using TellaLin.Datafox.Entities;
using TellaLin.Datafox.Enums;
using TellaLin.Enums.Reporting;
using TellaLin.Enums.Settings;
using TellaLin.Enums.Users;
using TellaLin.MVVM.Commands;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.TelviLia.Controls.Core;
using TellaLin.TelviLia.Controls.DataFoxService;
using TellaLin.TelviLia.Controls.Entities;
using TellaLin.TelviLia.Controls.Resources;
using TellaLin.Wpf.Common.UI.Assistent;
using TellaLin.Wpf.Common.UI.Events;
using TellaLin.TelviLia.Controls.Events;
using ClipboardCommand = TellaLin.Enums.Core.ClipboardCommand;

namespace TellaLin.Datafox.Client.ViewModels
{
    /// <summary>
    /// Handles its own UpdateTransponderListEvent, so search and filter changes come back through
    /// the event aggregator instead of reloading directly.
    /// </summary>
    public class TransponderOverviewViewModel : TpAssistantViewModel,
        TellaLin.MVVM.EventAggregation.IHandleMessage<UpdateTransponderListEvent>
    {
        #region - Members -

        /// <summary>
        /// Service factories are called on every read of the matching public property further down,
        /// so each property read goes back to its factory.
        /// </summary>
        private readonly Func<AuthenticationServiceDelegate> authenticationService;
        private readonly Func<DatafoxServiceDelegate> datafoxService;
        private readonly Func<LicensingServiceDelegate> licensingService;
        private readonly Func<UserProfileServiceDelegate> userProfileService;
        private readonly Func<ReportingServiceDelegate> reportingService;
        /// <summary>
        /// Full transponder list as returned by the server. It is used to pair transponders with
        /// users, for export and for finding blank assignments to delete. It is replaced only by
        /// LoadTransponderList, so search updates reuse the last loaded copy.
        /// </summary>
        private List<TransponderDto> allTransponder;
        /// <summary>
        /// Filled by LoadConfigurationSettings at the start of the page load chain.
        /// </summary>
        private DatafoxSettingsDto datafoxSettings;

        /// <summary>
        ///     Access to the service that allows for importing or exporting transponder data.
        /// </summary>
        protected ITransponderExportImportService TransponderExportImportService { get; private set; }

        /// <summary>
        /// List of changed transponder.
        /// </summary>
        private List<TransponderDto> changedTransponder;

        #endregion

        #region - Constructors -

        /// <summary>
        /// Passes nulls for everything, so every service comes from the IoC kernel.
        /// </summary>
        public TransponderOverviewViewModel()
            : this(null, null, null, null, null, null)
        {
        }

        public TransponderOverviewViewModel(
            Func<AuthenticationServiceDelegate> authenticationServiceFunc,
            Func<DatafoxServiceDelegate> datafoxServiceFunc,
            Func<LicensingServiceDelegate> licensingServiceFunc,
            Func<UserProfileServiceDelegate> userProfileServiceFunc,
            Func<ReportingServiceDelegate> reportingServiceFunc,
            ITransponderExportImportService transponderExportImportService)
            : base(null)
        {
            // A missing factory falls back to a lambda that asks the kernel each time it runs, not
            // once here.
            authenticationService = authenticationServiceFunc ?? (() => IoC.Kernel.Get<AuthenticationServiceDelegate>());
            datafoxService = datafoxServiceFunc ?? (() => IoC.Kernel.Get<DatafoxServiceDelegate>());
            licensingService = licensingServiceFunc ?? (() => IoC.Kernel.Get<LicensingServiceDelegate>());
            userProfileService = userProfileServiceFunc ?? (() => IoC.Kernel.Get<UserProfileServiceDelegate>());
            reportingService = reportingServiceFunc ?? (() => IoC.Kernel.Get<ReportingServiceDelegate>());

            // Unlike the service delegates, the export/import service is resolved once, at
            // construction.
            TransponderExportImportService = transponderExportImportService ??
                                             IoC.Kernel.Get<ITransponderExportImportService>();
        }
        #endregion
        /// <summary>
        /// Commands must be registered here before the view binds to them. The CanExecute handlers
        /// read Authentication, which is set only in InitializePage.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            ExportTransponderCommand = RegisterCommand(ExecuteExportTransponderCommand, CanExecuteExportTransponderCommand);
            ImportTransponderCommand = RegisterCommand(ExecuteImportTransponderCommand, CanExecuteImportTransponderCommand);
            RefreshCommand = RegisterCommand(ExecuteRefreshCommand, CanExecuteRefreshCommand);
        }

        /// <summary>
        /// Any extraData other than NavigateToTransponderOverview leaves the page unloaded after
        /// base initialisation.
        /// </summary>
        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            if (!(extraData is NavigateToTransponderOverview navigationEvent))
                return;
            // Calls SetPropertyValue directly instead of the property setter, so no
            // UpdateTransponderListEvent is published here. The load chain below already builds
            // the list with the switch set to true.
            SetPropertyValue(() => this.ShowUserProfilesSwitch, (bool?)true);
            Authentication = navigationEvent.Authentication;
            // Terminals must be loaded before the user list, because each EnhancedTransponderItem
            // is built with Devices. The transponder list must be loaded before it as well,
            // because it is searched for each user. If any step fails or finds Authentication
            // null, the rest of the chain never runs.
            LoadConfigurationSettings(() =>
            LoadTransponderList(() =>
            LoadTerminals(() =>
            LoadUserList(() =>
            EnhanceTransponderWithLicenseInformation(() =>
            EnhanceTransponderWithAttendanceInformation((Action)(() => { }) ))))));
        }

        /// <summary>
        /// Disposes every list item before dropping the list, then lets the base class clean up.
        /// </summary>
        public override void Dispose(bool disposing)
        {
            if (TransponderList != null)
            {
                foreach (var t in TransponderList)
                {
                    t.Dispose(disposing);
                }
                TransponderList = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Keeps the assistant from advancing while any service call in a chain is in flight.
        /// </summary>
        public override bool IsNextStepEnabled => !IsLoading;

        public override bool IsPreviousStepEnabled => false;

        public override void NextStep()
        {
        }

        #region Export method

        public ICommand ExportTransponderCommand
        {
            get { return GetPropertyValue<ICommand>(() => ExportTransponderCommand); }
            set { SetPropertyValue(() => this.ExportTransponderCommand, value); }
        }

        /// <summary>
        /// Enabled only when the logged-in permissions include the export permission string.
        /// </summary>
        public void CanExecuteExportTransponderCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            eventArgs.CanExecute = Authentication.Permissions.Contains("transponder@export");
        }

        /// <summary>
        /// Writes every transponder from allTransponder, not only the filtered rows shown, with
        /// every column, in the format picked in the save dialog.
        /// </summary>
        public void ExecuteExportTransponderCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // The filter has three entries in this order: CSV, HTML, text. The dialog's filter
            // index is 1-based, so they map to indices 1, 2 and 3 below.
            SaveFileDialogEvent saveFileDialogEvent =
                new SaveFileDialogEvent(
                    Transponder.TransponderFileName,
                    ".csv",
                    "Comma separated file (.csv)|*.csv" + @"|Hyper Text Markup Language file (*.html, *.htm)|" +
                    "*.html;*.htm" + @"|Text documents (.txt)|" + "*.txt");
            // The dialog is shown by whoever handles the published event, and the returned event
            // carries the result and the chosen file.
            saveFileDialogEvent = EventAggregator.PublishMessage(saveFileDialogEvent);
            // A cancelled or closed dialog leaves Result false or null, and nothing is written.
            if (saveFileDialogEvent.Result != true) return;
            try
            {
                // Every value of TransponderColumn, in enum order, becomes an exported column.
                var columnsrtf = Enum.GetValues(typeof(TransponderColumn))
                    .Cast<TransponderColumn>()
                    .ToList();
                var clipboardData = TransponderExportImportService.CreateClipboardData(columnsrtf,
                     allTransponder,
                    default(ViewingSystem),
                    ClipboardCommand.All);
                MemoryStream codeData = null;
                // Example: picking "Text documents" gives FilterIndex 3 and reads the Text format.
                // An index outside 1–3 leaves codeData null, and no file is written.
                if (saveFileDialogEvent.FilterIndex == 1)
                {
                    codeData = clipboardData.GetData(DataFormats.CommaSeparatedValue) as MemoryStream;
                }
                if (saveFileDialogEvent.FilterIndex == 2)
                {
                    codeData = clipboardData.GetData(DataFormats.Html) as MemoryStream;
                }
                if (saveFileDialogEvent.FilterIndex == 3)
                {
                    codeData = clipboardData.GetData(DataFormats.Text) as MemoryStream;
                }
                if (codeData != null)
                {
                    // The stream is rewound before reading, so the whole content is read.
                    codeData.Seek(0, SeekOrigin.Begin);
                    var fileContent = new StreamReader(codeData).ReadToEnd();
                    if (saveFileDialogEvent.FilterIndex == 2)
                    {
                        // Clipboard HTML data begins with a header of offsets before the markup,
                        // and this cuts it off at the first "<html>". If that tag is missing,
                        // IndexOf returns -1 and Substring throws. The catch below then reports
                        // the error.
                        fileContent = fileContent.Substring(fileContent.IndexOf("<html>",
                            StringComparison.InvariantCultureIgnoreCase));
                    }
                    // Encoding.Default matches the encoding the import reads with.
                    File.WriteAllText(saveFileDialogEvent.FileName, fileContent, System.Text.Encoding.Default);
                }
            }
            catch (Exception exception)
            {
                // Any failure while building or writing the file is logged and shown through Error
                // instead of being passed on.
                TechLogService.LogException(GetType(), exception);
                Error = exception.Message;
            }
        }
        #endregion

        #region Import method

        /// <summary>
        /// Get or set the command for importing transponders.
        /// </summary>
        public ICommand ImportTransponderCommand
        {
            get { return GetPropertyValue<ICommand>(() => ImportTransponderCommand); }
            set { SetPropertyValue(() => this.ImportTransponderCommand, value); }
        }

        /// <summary>
        /// CanExecute command for ImportTransponderCommand command.
        /// </summary>
        public void CanExecuteImportTransponderCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            eventArgs.CanExecute = Authentication.Permissions.Contains("transponder@import");
        }

        /// <summary>
        /// Executing command for ImportTransponderCommand command.
        /// </summary>
        public void ExecuteImportTransponderCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // Imports transponders from a CSV file. The file is parsed locally, the parsed rows
            // are sent to the server, and the list is reloaded once the server accepts them.
            try
            {
                OpenFileDialogEvent openfileDialogEvent = new OpenFileDialogEvent(Transponder.TransponderFileName, ".csv",
                    "Comma separated file (.csv)|*.csv");
                openfileDialogEvent = EventAggregator.PublishMessage(openfileDialogEvent);
                if (openfileDialogEvent.Result != true) return;
                // The file is read with the same encoding the export writes with.
                string[] lines = openfileDialogEvent.FileName.ReadAllLinesUninterrupted(System.Text.Encoding.Default);
                List<TransponderDto> importTransponderDtos = TransponderExportImportService.ImportData(lines);
                // An empty parse result ends the import without a server call.
                if (importTransponderDtos.Any())
                {
                    IsLoading = true;
                    // The service call runs asynchronously, and the callback below runs when the
                    // server answers.
                    DatafoxService.Invoke(
                        service => service.BeginImportTransponder(Authentication, importTransponderDtos.ToList(), async =>
                        {
                            TpFault fault = null;
                            var success = SecuredWebCall(service, () => fault = service.EndImportTransponder(@async));
                            IsLoading = false;
                            // ImportTransponderCommand is passed as the command here instead of a
                            // DynamicCommand wrapping this method. On success, the refresh reloads
                            // allTransponder and the user list, so imported rows appear.
                            if (EvaluateFault(success, fault, ImportTransponderCommand, Authentication))
                            {
                                ExecuteRefreshCommand(sender, eventArgs);
                            }
                        }, null));
                }
            }
            catch (HeaderNotValidException exception)
            {
                TechLogService.LogException(GetType(), exception);
                Error = exception.Message;
            }
            catch (ClientInterfaces.ImportService.NoImportDataFoundException exception)
            {
                TechLogService.LogException(GetType(), exception);
                Error = exception.Message;
            }
            catch (Exception exception)
            {
                TechLogService.LogException(GetType(), exception);
                Error = exception.Message;
            }
        }
        #endregion

        #region Generic search

        /// <summary>
        /// Get or set generic search string.
        /// </summary>
        public string GenericSearch
        {
            get { return GetPropertyValue(() => GenericSearch); }
            // Setting an unchanged value returns false, so retyping the same text does not trigger
            // a refresh.
            set
            {
                if (SetPropertyValue(() => GenericSearch, value))
                {
                    // Delays the refresh. Every keystroke schedules its own callback, and each
                    // compares the value it captured with the current text.
                    this.ExecuteAsync(() =>
                    {
                        // Example: typing "a" then "ab" quickly. The callback for "a" sees "ab",
                        // so it does nothing, and only the "ab" callback publishes the update.
                        if (value == GenericSearch)
                        {
                            EventAggregator.PublishMessage(new UpdateTransponderListEvent());
                        }
                    }, 300);
                }
            }
        }

        /// <summary>
        /// Temporary store edited transponder.
        /// </summary>
        private void TemporaryStoreChangedTransponder()
        {
            // If either list is missing, the earlier snapshot stays as it was.
            if (TransponderList == null || allTransponder == null) return;

            // Keeps only rows that return a transponder to update. Rows with no pending change
            // return null and are dropped.
            changedTransponder = TransponderList
                .Select(tl => tl.GetTransponderToUpdate())
                .Where(t => t != null)
                .ToList();
        }

        /// <summary>
        /// Apply temporary stored changed transponder on transponder list.
        /// </summary>
        private void ApplyTemporaryChangedTransponder()
        {
            // Runs after the list has been rebuilt with fresh items, to put back edits the rebuild
            // would otherwise lose.
            if (changedTransponder == null) return;

            // Matches rebuilt rows to stored edits by Id and copies back only TransponderId. Rows
            // no longer in the search result have no partner and are skipped.
            foreach (var t in TransponderList.Join(changedTransponder, t => t.Id, ct => ct.Id, (t, ct) => new { Transponder = t, Changed = ct}))
            {
                t.Transponder.TransponderId = t.Changed.TransponderId;
            }
        }

        /// <summary>
        /// Update transponder list after searching string was changed.
        /// </summary>
        /// <param name="message"></param>
        public void Handle(UpdateTransponderListEvent message)
        {
            // Once the dialog has a result, list updates are ignored.
            if (DialogResult.HasValue) return;

            // The snapshot must be taken before LoadUserList replaces TransponderList with new
            // items.
            TemporaryStoreChangedTransponder();

            // Transponders and terminals are not reloaded here. The rebuilt rows use the cached
            // allTransponder and Devices.
            LoadUserList(() =>
            EnhanceTransponderWithLicenseInformation(() =>
            EnhanceTransponderWithAttendanceInformation((Action)ApplyTemporaryChangedTransponder)));
        }
        #endregion

        #region Load configuration settings

        /// <summary>
        /// First step of the page load chain, which fills datafoxSettings.
        /// </summary>
        private void LoadConfigurationSettings(Action okAction)
        {
            // Returns without calling okAction, so the rest of the chain is skipped.
            if (Authentication == null) return;

            IsLoading = true;

            DatafoxService.Invoke(
                service =>
                {
                    // The authentication is captured when the request starts, so the callback
                    // checks the result against the same value the request used.
                    var authentication = Authentication;
                    service.BeginLoadDatafoxSettings(authentication, async =>
                        {
                            TpFault fault = null;

                            var success =
                                SecuredWebCall(service, () =>
                                {
                                    datafoxSettings = service.EndLoadDatafoxSettings(out fault, async);
                                });
                            IsLoading = false;
                            // The command given here reruns this load with the same continuation.
                            if (EvaluateFault(success, fault, new DynamicCommand(x => LoadConfigurationSettings(okAction)), authentication))
                            {
                                okAction();
                            }
                        }, null);
                });
        }
        #endregion

        #region Load transponder list

        /// <summary>
        /// Reloads the full server-side transponder list into allTransponder, which later steps
        /// depend on.
        /// </summary>
        private void LoadTransponderList(Action okAction)
        {
            if (Authentication == null) return;

            IsLoading = true;

            DatafoxService.Invoke(
                service =>
                {
                    var authentication = Authentication;
                    service.BeginLoadTransponderOverview(authentication, async =>
                        {
                            TpFault fault = null;

                            var success =
                                SecuredWebCall(service, () =>
                                {
                                    // The end call gives the fault through an out parameter, and
                                    // the success flag and fault are checked together below.
                                    allTransponder = service.EndLoadTransponderOverview(out fault, async);
                                });
                            IsLoading = false;
                            if (EvaluateFault(success, fault, new DynamicCommand(x => LoadTransponderList(okAction)), authentication))
                            {
                                okAction();
                            }
                        }, null);
                });
        }
        #endregion

        #region Load user list

        /// <summary>
        /// Searches user logons with the current search text and deleted-user filter, then rebuilds
        /// TransponderList with one row per found user.
        /// </summary>
        private void LoadUserList(Action okAction)
        {
            if (Authentication == null) return;

            // The search text is taken when the request is built, not when the answer arrives.
            // Paging caps the result at MaxPageSize users.
            var searchCustomers = new UserSearchDto
            {
                GenericSearch = GenericSearch,
                UsePaging = true,
                PageSize = MaxPageSize,
                IsUserDeleted = ShowUserProfilesSwitch.HasValue ? !ShowUserProfilesSwitch : default(bool?),
                UserFiltering = UserFiltering.All
            };

            IsLoading = true;

            AuthenticationService.Invoke(
                service =>
                {
                    var authentication = Authentication;
                    service.BeginSearchUserLogons(authentication, searchCustomers, async =>
                        {
                            List<UserLogonDto> foundUsers = null;
                            TpFault fault = null;

                            var success =
                                SecuredWebCall(service, () =>
                                {
                                    foundUsers = service.EndSearchUserLogons(out fault, async);
                                });
                            IsLoading = false;
                            if (EvaluateFault(success, fault, new DynamicCommand(x => LoadUserList(okAction)), authentication))
                            {
                                // Each user is paired with the first transponder whose user id
                                // matches. A user with no transponder gets null as the transponder
                                // argument.
                                TransponderList = foundUsers
                                    .Select(u => new EnhancedTransponderItem(u, allTransponder.FirstOrDefault(t => t.User.Id == u.Id), Devices))
                                    .ToObservableCollection();
                                // A full page means the server may hold more matches. Example: if
                                // MaxPageSize were 50 and 50 users came back, MoreResults becomes
                                // true.
                                MoreResults = TransponderList.Count >= MaxPageSize;

                                okAction();
                            }
                        }, null);
                });
        }
        #endregion

        #region Enhance transponder with license information

        /// <summary>
        /// Asks the licensing service which of the listed users hold a license for any of the
        /// Datafox application keys. Rows for users who do not hold one are marked with the
        /// not-licensed comment.
        /// </summary>
        public void EnhanceTransponderWithLicenseInformation(Action okAction)
        {
            if (Authentication == null) return;

            // Only rows without a comment are sent in the license query, by user id and without
            // paging.
            var shownUsers = TransponderList
                .Where(t => string.IsNullOrEmpty(t.Comments))
                .Select(t => t.UserLogon.Id)
                .ToArray();

            IsLoading = true;

            LicensingService.Invoke(
                service => service.BeginGetUserLicenses(Authentication, DatafoxDefinitions.DatafoxApplicationKeys.ToList(),
                new UserSearchDto { UserFiltering = UserFiltering.Id, UserIds = shownUsers, UsePaging = false}, async =>
                    {
                        TpFault fault = null;
                        List<UserLicenseDto> licenses = null;

                        var success =
                            SecuredWebCall(service, () =>
                            {
                                licenses = service.EndGetUserLicenses(out fault, async);
                            });
                        IsLoading = false;
                        if (EvaluateFault(success, fault, new DynamicCommand(x => EnhanceTransponderWithLicenseInformation(okAction)), Authentication))
                        {
                            // A set of the licensed user ids makes each row check a single lookup.
                            var licensedUserIds =
                                new HashSet<Guid>(licenses.Select(l => l.User.Id));

                            // Every row whose user id is not in the set is marked, including rows
                            // that were left out of the query.
                            foreach (var transponder in TransponderList)
                            {
                                if (!licensedUserIds.Contains(transponder.UserLogon.Id))
                                {
                                    transponder.Comments = Transponder.NotLicensed;
                                }
                            }
                            okAction();
                        }
                    }, null));
        }
        #endregion

        #region Enhance transponder with attendance information

        /// <summary>
        /// Calls its continuation straight after the authentication check, with no service call.
        /// </summary>
        public void EnhanceTransponderWithAttendanceInformation(Action okAction)
        {
            if (Authentication == null) return;

            okAction();
        }
        #endregion

        #region Load terminals

        /// <summary>
        /// Loads the terminals, sorted by description, with an all-devices entry first.
        /// </summary>
        private void LoadTerminals(Action okAction)
        {
            if (Authentication == null) return;

            IsLoading = true;

            DatafoxService.Invoke(
                service => service.BeginLoadDevices(Authentication, async =>
                    {
                        TpFault fault = null;
                        List<DeviceDto> devices = null;

                        var success =
                            SecuredWebCall(service, () =>
                            {
                                devices = service.EndLoadDevices(out fault, async);
                            });
                        IsLoading = false;
                        if (EvaluateFault(success, fault, new DynamicCommand(x => LoadTerminals(okAction)), Authentication))
                        {
                            // Sorting happens before the insert, so the entry added below stays at
                            // index 0.
                            Devices = devices
                                .OrderBy(df => df.Description)
                                .ToObservableCollection();
                            // Entry with an empty Guid and serial "0" labelled as valid for all
                            // devices, so a transponder can be assigned to every terminal at once.
                            Devices.Insert(0,
                                new DeviceDto
                                {
                                    Id = Guid.Empty,
                                    Description = DfServerStrings.ValidFor_All_Devices,
                                    SerialNr = "0"
                                });
                            okAction();
                        }
                    }, null
                ));
        }

        /// <summary>
        /// Get or sets devices to use.
        /// </summary>
        public ObservableCollection<DeviceDto> Devices
        {
            get { return GetPropertyValue(() => Devices); }
            set { SetPropertyValue(() => this.Devices, value); }
        }
        #endregion

        #region - Control Properties -

        /// <summary>
        ///     Gets or sets if user profiles should be shown
        /// </summary>
        public bool? ShowUserProfilesSwitch
        {
            get { return GetPropertyValue(() => ShowUserProfilesSwitch); }
            set
            {
                // Publishes an update only when the value actually changes.
                if (SetPropertyValue(() => this.ShowUserProfilesSwitch, value))
                {
                    EventAggregator.PublishMessage(new UpdateTransponderListEvent());
                }
            }
        }

        /// <summary>
        /// Get or sets if more results are availible
        /// </summary>
        public bool MoreResults
        {
            get { return GetPropertyValue(() => MoreResults); }
            set { SetPropertyValue(() => this.MoreResults, value); }
        }

        /// <summary>
        /// Get or sets the transponder list.
        /// </summary>
        public ObservableCollection<EnhancedTransponderItem> TransponderList
        {
            get { return GetPropertyValue(() => TransponderList); }
            set { SetPropertyValue(() => this.TransponderList, value); }
        }

        /// <summary>
        /// Get or sets selected transponders.
        /// </summary>
        public ObservableCollection<EnhancedTransponderItem> SelectedTransponder
        {
            get { return GetPropertyValue(() => SelectedTransponder); }
            set { SetPropertyValue(() => this.SelectedTransponder, value); }
        }

        #endregion

        #region - Delegates -

        /// <summary>
        /// Each read runs its factory again, as set up in the constructor.
        /// </summary>
        public AuthenticationServiceDelegate AuthenticationService => authenticationService();

        public DatafoxServiceDelegate DatafoxService => datafoxService();

        public UserProfileServiceDelegate UserProfileService => userProfileService();

        public LicensingServiceDelegate LicensingService => licensingService();

        public ReportingServiceDelegate ReportingService => reportingService();

        #endregion

        #region - OkSelectionDialog methods -

        /// <summary>
        /// OK saves in a fixed order: blank assignments are deleted first, then edits are saved,
        /// then terminals are loaded for updating, and finally the page is reloaded. A failed step
        /// stops every later one.
        /// </summary>
        public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            DeleteEmptyTransponder(() => SaveTransponderData(() => UpdateDependendTerminals(() => InitializePage(new NavigateToTransponderOverview(Authentication)))));
        }
        
        /// <summary>
        /// Cancel also publishes CloseWindowEvent after the base handling, so the window closes.
        /// </summary>
        public override void ExecuteCancelDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            base.ExecuteCancelDialogCommand(sender, eventArgs);
            EventAggregator.PublishMessage(new CloseWindowEvent());
        }

        /// <summary>
        /// Save all transponder data.
        /// </summary>
        private void SaveTransponderData(Action okAction)
        {
            // With nothing loaded, it returns without calling okAction, so the rest of the OK
            // chain is skipped.
            if (allTransponder == null) return;

            // Collects only rows that report pending changes. If there are none, it goes straight
            // on without a server call.
            var transponderToSave = TransponderList
                .Select(tl => tl.GetTransponderToUpdate())
                .Where(t => t != null)
                .ToList();
            if (!transponderToSave.Any())
            {
                okAction();
            }
            else
            {
                IsLoading = true;

                DatafoxService.Invoke(
                    service => service.BeginSaveTransponderList(Authentication, transponderToSave, async =>
                        {
                            TpFault fault = null;

                            var success =
                                SecuredWebCall(service, () =>
                                {
                                    fault = service.EndSaveTransponderList(async);
                                });
                            IsLoading = false;
                            if (EvaluateFault(success, fault, new DynamicCommand(x => SaveTransponderData(okAction)), Authentication))
                            {
                                okAction();
                            }
                        }, null
                    ));
            }
        }

        /// <summary>
        /// Delete all transponder assignments which have an empty transponder id.
        /// </summary>
        private void DeleteEmptyTransponder(Action okAction)
        {
            // As in SaveTransponderData, no loaded list means the OK chain stops here.
            if (allTransponder == null) return;

            // Picks assignments from the list as loaded whose transponder id is null, empty or
            // whitespace, and deletes them by their Id.
            var transponderIdsToDelete = allTransponder.Where(t => string.IsNullOrWhiteSpace(t.TransponderId)).Select(t => t.Id).ToList();
            if (!transponderIdsToDelete.Any())
            {
                okAction();
            }
            else
            {
                IsLoading = true;

                DatafoxService.Invoke(
                    service => service.BeginDeleteTransponder(Authentication, transponderIdsToDelete, async =>
                        {
                            TpFault fault = null;

                            var success =
                                SecuredWebCall(service, () =>
                                {
                                    fault = service.EndDeleteTransponder(async);
                                });
                            IsLoading = false;
                            if (EvaluateFault(success, fault, new DynamicCommand(x => DeleteEmptyTransponder(okAction)), Authentication))
                            {
                                okAction();
                            }
                        }, null
                    ));
            }
        }

        /// <summary>
        /// After saving, it loads the terminals again. If there are any, it moves on to the
        /// terminal update page. If there are none, it closes the window.
        /// </summary>
        private void UpdateDependendTerminals(Action okAction)
        {
            // Unlike the load steps, it has no Authentication null check.
            IsLoading = true;

            DatafoxService.Invoke(
                service => service.BeginLoadDevices(Authentication, async =>
                    {
                        TpFault fault = null;
                        List<DeviceDto> devices = null;

                        var success =
                            SecuredWebCall(service, () =>
                            {
                                devices = service.EndLoadDevices(out fault, async);
                            });
                        IsLoading = false;
                        if (EvaluateFault(success, fault, new DynamicCommand(x => UpdateDependendTerminals(okAction)), Authentication))
                        {
                            // The navigation and the close are both published through
                            // DispatchDelayed instead of right away.
                            if (devices.Any())
                            {
                                DispatchDelayed(() => 
                                {
                                    EventAggregator.PublishMessage(new NavigateToUpdateTerminal(Authentication, devices, true));                                    
                                });
                            }
                            else
                            {
                                DispatchDelayed(() => EventAggregator.PublishMessage(new CloseWindowEvent()));
                            }
                            // The continuation runs in both branches, so the page reload after OK
                            // happens either way.
                            okAction();
                        }
                    }, null
                ));
        }

        #endregion

        #region - Refresh method -

        public ICommand RefreshCommand
        {
            get { return GetPropertyValue<ICommand>(() => RefreshCommand); }
            set { SetPropertyValue(() => this.RefreshCommand, value); }
        }

        /// <summary>
        /// Refresh is always available.
        /// </summary>
        public void CanExecuteRefreshCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            eventArgs.CanExecute = true;
        }

        /// <summary>
        /// Unlike InitializePage, it reloads transponders but not settings or terminals, so the
        /// cached Devices are reused for the rebuilt rows.
        /// </summary>
        public void ExecuteRefreshCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            LoadTransponderList(() =>
            LoadUserList(() =>
            EnhanceTransponderWithLicenseInformation(() =>
            EnhanceTransponderWithAttendanceInformation((Action)(() => { }) ))));
        }


        #endregion
    }
}
