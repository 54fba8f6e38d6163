/*
 * View model for a page that shows and exports an archived check-in/out log. InitializePage sets
 * the date range from the last terminal sync to today and, when the navigation data carries an
 * authentication, starts a paged archive search through the Datafox service. Changing the dates,
 * the faulty-entry filter or the search text publishes UpdateCheckInOutProtocol, which this class
 * handles itself by reloading. The export command asks for a target file through a save-file
 * dialog event and writes the loaded rows in the chosen format. Both services can be injected, or
 * are otherwise resolved from the IoC kernel.
 */
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using TellaLin.Business.Client;
using TellaLin.Core.Services;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.ClientInterfaces.ExportService;
using TellaLin.Datafox.Entities;
using TellaLin.Datafox.Enums;
using TellaLin.TelviLia.Controls.Resources;
using TellaLin.Enums.Core;
using TellaLin.Enums.Settings;
using TellaLin.MVVM.Commands;
using TellaLin.MVVM.EventAggregation;
using TellaLin.TelviLia.Controls.Core;
using TellaLin.TelviLia.Controls.Events;
using TellaLin.TelviLia.Controls.NavigationEvents;
using TellaLin.UIDataModel.Settings;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Events;
using TpDatafoxComponents.Enums;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    public class CheckInOutProtocolViewModel : TpViewModelBase, IHandleMessage<UpdateCheckInOutProtocol>
    {
        /// <summary>
        /// Called on every read of DatafoxService, so the default resolves a fresh delegate from
        /// the kernel each time.
        /// </summary>
        private readonly Func<DatafoxServiceDelegate> datafoxService;

        public CheckInOutProtocolViewModel() : this (null, null)
        {
        }

        public CheckInOutProtocolViewModel(Func<DatafoxServiceDelegate> datafoxServiceFunc = null, IArchiveTableSetExportService archiveTableSetExportService = null)
        {
            datafoxService = datafoxServiceFunc ?? (() => IoC.Kernel.Get<DatafoxServiceDelegate>());

            ArchiveTableSetExportService = archiveTableSetExportService ?? IoC.Kernel.Get<IArchiveTableSetExportService>();
        }

        public override void Initialize()
        {
            // The command only exists after Initialize, so bindings to ExportCheckInOutCommand
            // need Initialize to have run first.
            ExportCheckInOutCommand = RegisterCommand(ExecuteExportCheckInOutCommand, CanExecuteExportCheckInOutCommand);
        }

        public override void InitializePage(object extraData)
        {
            var settings = ClientFactory.TelviLiaProvider.LoadRegTpClientSettings();

            // These setters publish UpdateCheckInOutProtocol; if Authentication is still null, the
            // resulting loads return without searching.
            StartDate = settings.LastTerminalSync;
            EndDate = DateTime.Today;

            // A null or differently typed extraData yields null here, and then no load is started.
            var eventArguments = (extraData as NavigateToCheckInOutProtocol);

            if (eventArguments != null)
            {
                Authentication = eventArguments.Authentication;

                LoadCheckInOutProtocol();
            }
        }

        protected IArchiveTableSetExportService ArchiveTableSetExportService { get; private set; }
        public DatafoxServiceDelegate DatafoxService { get { return datafoxService(); } }

        #region data context binding

        public ICommand ExportCheckInOutCommand
        {
            get { return GetPropertyValue<ICommand>(() => ExportCheckInOutCommand); }
            set {SetPropertyValue(() => ExportCheckInOutCommand, value, NotifyChangeType.NoCheck); }
        }
        public void CanExecuteExportCheckInOutCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            eventArgs.CanExecute = true;
        }

        public void ExecuteExportCheckInOutCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            try
            {
                var eventArguments = new SaveFileDialogEvent(
                    string.Format(TerminalView.ExportFileName, StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")),
                    ".csv",
                    "Comma separated file (.csv)|*.csv|Hyper Text Markup Language file (*.html, *.htm)|*.html;*.htm|Text documents (.txt)|*.txt");

                // The dialog handler fills Result, FilterIndex and FileName on the message, which
                // is why the returned instance is the one read below.
                eventArguments = EventAggregator.PublishMessage(eventArguments);

                // Result is a nullable bool; both null and false count as cancelled.
                if (eventArguments.Result == true)
                {
                    // All values of the enum are exported, in declaration order.
                    var columns = Enum.GetValues(typeof(ArchiveTableSetColumns)).Cast<ArchiveTableSetColumns>().ToList();

                    var stream = ArchiveTableSetExportService.CreateClipboardData(columns, CheckInOutLog, ViewingSystem.Person, ClipboardCommand.CopyAll);

                    MemoryStream memoryStream = null;

                    // FilterIndex is 1-based and follows the order of the filter string: 1 is CSV,
                    // 2 is HTML, 3 is text. Any other index leaves memoryStream null, and nothing
                    // is written.
                    if (eventArguments.FilterIndex == 1)
                    {
                        memoryStream = stream.GetData(DataFormats.CommaSeparatedValue) as MemoryStream;
                    }
                    if (eventArguments.FilterIndex == 2)
                    {
                        memoryStream = stream.GetData(DataFormats.Html) as MemoryStream;
                    }
                    if (eventArguments.FilterIndex == 3)
                    {
                        memoryStream = stream.GetData(DataFormats.Text) as MemoryStream;
                    }

                    // Also null when the requested format is absent or its data is not a
                    // MemoryStream.
                    if (memoryStream != null)
                    {
                        // Rewinds, so the reader starts at the first byte.
                        memoryStream.Seek(0, SeekOrigin.Begin);

                        string output = new StreamReader(memoryStream).ReadToEnd();

                        if (eventArguments.FilterIndex == 2)
                        {
                            // Drops everything before the first "<html>", matched
                            // case-insensitively. If the tag is absent, IndexOf returns -1,
                            // Substring throws, and the catch below reports it through Error.
                            output = output.Substring(output.IndexOf("<html>", StringComparison.InvariantCultureIgnoreCase));
                        }

                        File.WriteAllText(eventArguments.FileName, output, Encoding.Default);
                    }
                }
            }
            catch (Exception exception)
            {
                // The exception is logged and its message shown through Error; it is not rethrown.
                TechLogService.LogException(GetType(), exception);
                Error = exception.Message;
            }
        }

        public string GenericSearch
        {
            get { return GetPropertyValue(() => GenericSearch); }
            set
            {
                if (SetPropertyValue(() => GenericSearch, value, NotifyChangeType.NoCheck))
                {
                    // Debounce: the delayed action compares the value captured here with the
                    // current property. Typing "a" then "ab" quickly makes the "a" callback see
                    // "ab", so it skips, and only the last value triggers a search.
                    ExecuteAsync(() =>
                    {
                        //our system has new search criteria, kick off the search
                        if (value == GenericSearch)
                        {
                            EventAggregator.PublishMessage(new UpdateCheckInOutProtocol());
                        }
                    },
                        300);
                }
            }
        }

        public ObservableCollection<ArchiveTableSetDto> CheckInOutLog
        {
            get { return GetPropertyValue(() => CheckInOutLog); }
            set { SetPropertyValue(() => CheckInOutLog, value, NotifyChangeType.NoCheck); }
        }

        /// <summary>
        /// Did this query generate more results than we are willing to display
        /// </summary>
        public bool MoreResults
        {
            get { return GetPropertyValue(() => MoreResults); }
            set { SetPropertyValue(() => MoreResults, value, NotifyChangeType.NoCheck); }
        }

        public DateTime StartDate
        {
            get { return GetPropertyValue(() => StartDate); }
            set
            {
                // A reload is requested only when SetPropertyValue returns true.
                if (SetPropertyValue(() => StartDate, value, NotifyChangeType.NoCheck))
                {
                    EventAggregator.PublishMessage(new UpdateCheckInOutProtocol());
                }
            }
        }

        public DateTime EndDate
        {
            get { return GetPropertyValue(() => EndDate); }
            set
            {
                if (SetPropertyValue(() => EndDate, value, NotifyChangeType.NoCheck))
                {
                    EventAggregator.PublishMessage(new UpdateCheckInOutProtocol());
                }
            }
        }

        /// <summary>
        /// Null is passed unchanged into the search DTO.
        /// </summary>
        public bool? ShowFaultyEntries
        {
            get { return GetPropertyValue(() => ShowFaultyEntries); }
            set
            {
                if (SetPropertyValue(() => ShowFaultyEntries, value, NotifyChangeType.NoCheck))
                {
                    EventAggregator.PublishMessage(new UpdateCheckInOutProtocol());
                }
            }
        }
        #endregion

        /// <summary>
        /// Load all the check in out protocol for this page
        /// </summary>
        private void LoadCheckInOutProtocol()
        {
            // Without authentication nothing is requested and IsLoading stays untouched.
            if (Authentication == null)
            {
                return;
            }
            // The filters are copied at call time. Paging with MaxPageSize means at most one page
            // of rows is fetched.
            var searchDto = new ArchiveTableSetSearchDto()
            {
                SearchValue = GenericSearch,
                UsePaging = true,
                PageSize = MaxPageSize,
                SearchFromDate = StartDate,
                SearchToDate = EndDate,
                ShowFaultyEntries = ShowFaultyEntries
            };

            IsLoading = true;

            DatafoxService(
                            service =>
                            {
                                // Captured once, so the request, the fault evaluation and the
                                // retry all use the same authentication.
                                var authentication = Authentication;

                                service.BeginSearchArchivedTableSets(authentication, searchDto, async =>
                                {
                                    List<ArchiveTableSetDto> foundData = null;
                                    TpFault fault = null;

                                    var successfull = SecuredWebCall(service, () =>
                                        {
                                            // The End call runs inside SecuredWebCall; its success
                                            // flag and the out fault are both checked by
                                            // EvaluateFault.
                                            foundData = service.EndSearchArchivedTableSets(out fault, async);
                                        });

                                    // Cleared before the fault check, so the loading state ends
                                    // whether or not the call succeeded.
                                    IsLoading = false;

                                    // The retry command reruns the whole load, so the current
                                    // filters are read again. Rows are applied only when
                                    // EvaluateFault returns true.
                                    if(EvaluateFault(successfull, fault, new DynamicCommand(x => LoadCheckInOutProtocol()), authentication))
                                    {
                                        CheckInOutLog = foundData.ToObservableCollection();

                                        // A full page suggests more rows exist. With MaxPageSize
                                        // 100, 100 rows give true and 99 give false.
                                        MoreResults = CheckInOutLog.Count >= MaxPageSize;
                                    }
                                }, null);
                            }
            );
        }

        public void Handle(UpdateCheckInOutProtocol message)
        {
            // While a dialog result is set, update requests are ignored.
            if (DialogResult != null)
            {
                return;
            }

            LoadCheckInOutProtocol();
        }
    }
}
