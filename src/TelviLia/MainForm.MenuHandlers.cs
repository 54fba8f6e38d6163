/*
 * Drives the main time-sheet window: the menu and toolbar fields, swapping the shown content
 * between the month view and a filtered list, and one handler per menu item. Initialize must be
 * called with a connection first. It sets the shown user, subscribes to the event aggregator for
 * UpdateEntriesEvent and RefreshUserDropDownEvent, and shows the month view. Handlers wrap their
 * work in Run, which shows any exception in a dialog, and time entry calls go through
 * TimeEntryCall, which throws a FaultException on failure. Changes are followed by
 * LoadTimeEntries, and other features are opened by publishing navigation messages.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Windows.Forms;
using CtrlState;
using PrilaVia.IO;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Mapping;
using TellaLin.Business;
using TellaLin.Business.Client;
using TellaLin.Business.Client.Timesheet;
using TellaLin.Business.Mappings;
using TellaLin.CommonDialogs;
using TellaLin.CommonDialogs.Core;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.SyncService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Services.TimeEntryService.Mappings;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.TimeEntryService;
using TellaLin.Dao.Groups;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Enums.Core;
using TellaLin.Enums.Settings;
using TellaLin.Enums.TimeEntries;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.MVVM.Controller;
using TellaLin.Reports;
using TellaLin.TelviLia.Content;
using TellaLin.TelviLia.Controls.ReportFilter;
using TellaLin.TelviLia.Controls.Options;
using TellaLin.TelviLia.Controls.Events;
using TellaLin.TelviLia.Controls.NavigationEvents;
using TellaLin.Datafox.Client.NavigationEvents;
using TellaLin.TelviLia.Controls.Windows;
using TellaLin.TelviLia.Menu.Extras;
using TellaLin.TelviLia.Menu.Profile;
using TellaLin.TelviLia.ReportService;
using TellaLin.UIDataModel.Grids;
using TellaLin.UIDataModel.Reports;
using TellaLin.Utils;
using TellaLin.Wpf.Common.UI.Events;
using TellaLin.Wpf.Common.UI.NavigationEvents;
using TpClientServiceLocator = TellaLin.TelviLia.Controls.Core.TpClientServiceLocator;

namespace TellaLin.TelviLia {
  public partial class MainForm {
    private MenuStrip tpMenuStrip;
    private ToolStripMenuItem menuFile;
    private ToolStripMenuItem fileReLogon;
    private ToolStripSeparator toolStripMenuItem1;
    private ToolStripMenuItem filePrint;
    private ToolStripMenuItem filePrintPreview;
    private ToolStripSeparator toolStripExport;
    private ToolStripMenuItem fileExport;
    private ToolStripMenuItem fileOperatingExport;
    private ToolStripMenuItem fileExportINSoftware;
    private ToolStripMenuItem fileExportDiamantSoftware;
    private ToolStripSeparator toolStripSeparator8;
    private ToolStripMenuItem fileImportCSV;
    private ToolStripMenuItem fileExportCSV;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripMenuItem fileExportToExcel;
    private ToolStripSeparator toolStripSeparator3;
    private ToolStripMenuItem fileExit;
    private ToolStripMenuItem menuEdit;
    private ToolStripMenuItem editCreateNewEntry;
    private ToolStripMenuItem editCreateNewSeries;
    private ToolStripMenuItem editCreateNewCopies;
    private ToolStripMenuItem editEditEntry;
    private ToolStripSeparator toolStripMenuItem4;
    private ToolStripMenuItem editCut;
    private ToolStripMenuItem editCopy;
    private ToolStripMenuItem editPaste;
    private ToolStripMenuItem editDelete;
    private ToolStripSeparator toolStripMenuItem5;
    private ToolStripMenuItem editSelectAll;
    private ToolStripSeparator toolStripMenuItem11;
    private ToolStripMenuItem toolStripMenuItem8;
    private ToolStripMenuItem markPaid;
    private ToolStripMenuItem markImportant;
    private ToolStripMenuItem markOnsite;
    private ToolStripMenuItem toolStripMenuItem7;
    private ToolStripMenuItem unmarkPaid;
    private ToolStripMenuItem unmarkImportant;
    private ToolStripMenuItem unmarkOnsite;
    private ToolStripMenuItem menuView;
    private ToolStripMenuItem viewUpdateView;
    private ToolStripMenuItem viewShowColumns;
    /// <summary>
    /// OnViewShowColumn toggles items named viewShowColumns plus a suffix, reading the suffix as
    /// the column name, so renaming an item changes which column it controls.
    /// </summary>
    private ToolStripMenuItem viewShowColumnsDate;
    private ToolStripMenuItem viewShowColumnsDay;
    private ToolStripMenuItem viewShowColumnsPaid;
    private ToolStripMenuItem viewShowColumnsCustomer;
    private ToolStripMenuItem viewShowColumnsCustomerRefNr;
    private ToolStripMenuItem viewShowColumnsDescription;
    private ToolStripMenuItem viewShowColumnsProjectDescription;
    private ToolStripMenuItem viewShowColumnsTask;
    private ToolStripMenuItem viewShowColumnsStart;
    private ToolStripMenuItem viewShowColumnsEnd;
    private ToolStripMenuItem viewShowColumnsWorking;
    private ToolStripMenuItem viewShowColumnsBreak;
    private ToolStripMenuItem viewShowColumnsLeave;
    private ToolStripMenuItem viewShowColumnsOnCallService;
    private ToolStripMenuItem viewShowColumnsCutTime;
    private ToolStripMenuItem viewShowColumnsOvertime;
    private ToolStripMenuItem viewShowColumnsSick;
    private ToolStripMenuItem viewShowColumnsJourney;
    private ToolStripMenuItem viewShowColumnsIsImportant;
    private ToolStripMenuItem viewShowColumnsOnSite;
    private ToolStripMenuItem viewShowColumnsNotInvoiced;
    private ToolStripMenuItem viewShowColumnsLogonOrigin;
    private ToolStripMenuItem viewShowColumnsLogonGeoAddress;
    private ToolStripMenuItem viewShowColumnsLogoffOrigin;
    private ToolStripMenuItem viewShowColumnsLogoffGeoAddress;
    private ToolStripMenuItem viewShowColumnsCreated;
    private ToolStripMenuItem viewShowColumnsCreatedBy;
    private ToolStripMenuItem viewShowColumnsLastUpdate;
    private ToolStripMenuItem viewShowColumnsLastUpdateBy;
    private ToolStripSeparator toolStripMenuItem12;
    private ToolStripMenuItem viewTimeFormatting;
    /// <summary>
    /// viewTime60units and viewTime100units are kept mutually exclusive by
    /// OnViewChangeTimeFormatting.
    /// </summary>
    private ToolStripMenuItem viewTime60units;
    private ToolStripMenuItem viewTime100units;
    private ToolStripMenuItem viewDisplayTimeEntryPopups;
    private ToolStripSeparator toolStripSeparator6;
    /// <summary>
    /// Every LoadTimeEntries call copies the check states of the view items from
    /// viewShowMissingdays to viewShowDataPreview into the search filter.
    /// </summary>
    private ToolStripMenuItem viewShowMissingdays;
    private ToolStripMenuItem viewShowChanges;
    private ToolStripSeparator toolStripSeparator7;
    private ToolStripMenuItem viewShowWeekdays;
    private ToolStripMenuItem viewShowBreaks;
    private ToolStripMenuItem viewShowHolidays;
    private ToolStripMenuItem viewShowWeekends;
    private ToolStripMenuItem viewShowDataPreview;
    private ToolStripMenuItem menuFilter;
    private ToolStripMenuItem viewChangeReportFilter;
    private ToolStripMenuItem viewSaveReportFilter;
    private ToolStripMenuItem viewOrganizeReportFilter;
    private ToolStripSeparator toolStripMenuItem15;
    private ToolStripMenuItem viewChangeMarker;
    private ToolStripMenuItem menuReports;
    private ToolStripMenuItem menuStaticData;
    private ToolStripMenuItem extrasEditProfileTpONE;
    private ToolStripMenuItem extrasEditProfiles;
    private ToolStripSeparator profileSeparator;
    private ToolStripMenuItem extrasEditTeams;
    private ToolStripMenuItem extrasEditDepartments;
    private ToolStripMenuItem extrasEditBranches;
    private ToolStripSeparator groupSeparator;
    private ToolStripMenuItem extrasEditProjects;
    private ToolStripMenuItem extrasEditCommonTasks;
    private ToolStripSeparator customerSeparator;
    private ToolStripMenuItem extrasEditCustomers;
    private ToolStripMenuItem menuTerminals;
    private ToolStripMenuItem terminalsReadUpdate;
    private ToolStripSeparator toolStripMenuItem9;
    private ToolStripMenuItem terminalsEdit;
    private ToolStripMenuItem terminalsTransponder;
    private ToolStripSeparator toolStripMenuItem10;
    private ToolStripMenuItem terminalsCheckInOut;
    private ToolStripMenuItem menuExtras;
    private ToolStripMenuItem extrasLockMonths;
    private ToolStripSeparator toolStripMenuItem3;
    private ToolStripMenuItem addOnTpHolidayEditor;
    private ToolStripMenuItem menuExtrasSynchronization;
    private ToolStripMenuItem menuExtrasDSGVODataDeletion;
    private ToolStripMenuItem menuExtrasAdminSetCoreTimes;
    private ToolStripSeparator toolStripMenuItem6;
    private ToolStripMenuItem menuExtrasCustomFields;
    private ToolStripMenuItem menuExtrasDocStorage;
    private ToolStripMenuItem menuExtrasOptions;
    private ToolStripMenuItem menuLicenses;
    private ToolStripMenuItem helpRegisterTellaLin;
    private ToolStripMenuItem menuMobileSync;
    private ToolStripMenuItem syncMobileDevices;
    private ToolStripSeparator toolStripMenuItem2;
    private ToolStripMenuItem syncConnectMobile;
    private ToolStripMenuItem menuHelp;
    private ToolStripMenuItem helpAbout;
    private ToolStripMenuItem helpCheckForUpdates;
    private ToolStripMenuItem helpProductLine;
    private ToolStripSeparator toolStripMenuItem18;
    private ToolStripMenuItem helpSupport;
    private ToolStripMenuItem helpTeamViewer;
    private ToolStripMenuItem helpUserManual;
    private ToolStripSeparator toolStripSeparator11;
    private ToolStripMenuItem helpBuyThisProduct;
    private ToolStripSeparator toolStripMenuItem14;
    private ToolStripSeparator toolStripMenuItem16;
    private StatusStrip statusStrip;
    private ToolStripStatusLabel statusLabel;
    private ToolStripContainer toolStripContainer;
    private ToolStrip stdToolStrip;
    private ToolStripButton filePrintToolStrip;
    private ToolStripButton filePrintPreviewToolStrip;
    private ToolStripSeparator toolStripSeparator5;
    private ToolStripButton fileExportToExcelToolStrip;
    private ToolStripSeparator toolStripSeparator2;
    private ToolStripButton editCutToolStrip;
    private ToolStripButton editCopyToolStrip;
    private ToolStripButton editPasteToolStrip;
    private ToolStripButton editDeleteToolStrip;
    private ToolStripSeparator toolStripSeparator4;
    private ToolStripButton editCreateNewToolStrip;
    private ToolStripButton editEditEntryToolStrip;
    private ToolStripSeparator toolStripSeparator10;
    /// <summary>
    /// The first item is the all-groups entry, so index n above zero stands for group n-1 of the
    /// group search.
    /// </summary>
    private ToolStripComboBox lstGroups;
    private ToolStripComboBox lstProfiles;
    private ToolStripButton profileModifyProfilesToolStrip;
    private ToolStrip extrasToolStrip;
    private ToolStripButton extrasEditProjectsToolStrip;
    private ToolStripButton extrasEditCommonTasksToolStrip;
    private ToolStripButton extrasTpHolidayEditorToolStrip;
    private ToolStripButton extrasSynchronizationToolStrip;
    private ToolStripSeparator toolStripSeparator9;
    private ToolStripButton viewChangeReportFilterToolStrip;
    /// <summary>
    /// Filled with the saved filters by OnViewOrganizeReportFilter; choosing one shows it through
    /// OnViewUseFilter.
    /// </summary>
    private ToolStripComboBox lstViewUseFilter;
    private ToolStripButton viewSaveReportFilterToolStrip;
    private ToolStripButton viewOrganizeReportFilterToolStrip;
    private ToolStripButton viewChangeMarkerToolStripButton;
    private ToolStripButton viewCloseReportFilterToolStrip;
    private ControlStateExtender controlState;

    /// <summary>
    /// Maps menu suffixes whose text is not a TimeSheetColumn member name; every other suffix is
    /// parsed as the enum name itself.
    /// </summary>
    private static readonly Dictionary<string, TimeSheetColumn> OtherColumnNames = new Dictionary<string, TimeSheetColumn> {
      { "Customer", TimeSheetColumn.CustomerName }, { "Working", TimeSheetColumn.Worktime }, { "OnSite", TimeSheetColumn.IsOnSite }, { "NotInvoiced", TimeSheetColumn.IsNotInvoiced } };

    private readonly CommandLine commandLine = new CommandLine();
    /// <summary>
    /// The control shown in the content panel; SetContent is the only place that replaces it.
    /// </summary>
    private IDetailedContent content;
    /// <summary>
    /// Id of the user whose time sheet is shown. It starts as the logged-on principal and changes
    /// when another profile is chosen.
    /// </summary>
    private Guid identityId;

    /// <summary>
    /// Only the reports menu is hooked to Load here; setting up the data waits for Initialize.
    /// </summary>
    public MainForm() : base("TelviLia") {
      InitializeComponent();
      Load += OnLoadReports;
    }

    /// <summary>
    /// Set only by Initialize; the dialogs and user searches below pass it on, so it is null before
    /// that call.
    /// </summary>
    public ITellaLinConnection Connection { get; private set; }

    /// <summary>The time sheet shown: the detailed month view, or the filtered list while a filter is chosen.</summary>
    public IDetailedContent Content => content;

    /// <summary>
    /// Read from the client service locator on every use, so a new logon is picked up without any
    /// caching here.
    /// </summary>
    private static TpAuthentication Authentication => TpClientServiceLocator.Authentication;

    /// <summary>
    /// Publishes through the kernel's event aggregator; every navigation item below goes through
    /// this helper.
    /// </summary>
    private static T Publish<T>(T message) => Kernel.Instance.EventAggregator.PublishMessage(message);

    /// <summary>
    /// Only stores the parsed arguments in commandLine.
    /// </summary>
    public void ParseParameters(string[] args) {
      commandLine.ParseParameters(args);
    }

    /// <summary>Shows the logged-on user's time sheet on the given connection.</summary>
    public bool Initialize(ITellaLinConnection connection) {
      Connection = connection;
      // The shown user is reset to the logged-on principal on every call, including the one made
      // after a re-logon.
      identityId = ApplicationHelper.Principal.Value;
      // Subscribes this form so the Handle methods below receive their messages; OnClosed
      // unsubscribes it.
      Kernel.Instance.EventAggregator.Subscribe(this);
      SetContent(new DetailedListContent(), null);
      return true;
    }

    /// <summary>
    /// Replaces the panel's control with the new content, docked to fill, and attaches the form's
    /// handlers to the content's context-menu events. A filtered content receives the filter and is
    /// loaded at once. The month view is initialised for the shown user and reloads whenever its
    /// displayed date range changes.
    /// </summary>
    private void SetContent(IDetailedContent newContent, TimeEntrySearchDto filter) {
      var control = (Control)newContent;
      control.Dock = DockStyle.Fill;
      // Clears the panel first so that only one content control is ever shown.
      toolStripContainer.ContentPanel.Controls.Clear();
      toolStripContainer.ContentPanel.Controls.Add(control);
      content = newContent;
      // The time sheet's context menu and double-click, which the content raises as its events.
      content.CreateNewEntry += OnEditCreateNewEntry;
      content.CreateNewEntrySeries += OnEditCreateNewEntrySeries;
      content.CreateNewEntryCopies += OnEditCreateNewEntryCopies;
      content.EditEntry += OnEditEditEntry;
      content.CutEntries += OnEditCut;
      content.CopyEntries += OnEditCopy;
      content.PasteEntries += OnEditPaste;
      content.DeleteEntries += OnEditDelete;
      content.SelectAll += OnEditSelectAll;
      content.AssignToCustomer += OnAssignToCustomer;
      content.MarkAsPaid += OnEditMarkAsPaid;
      content.MarkAsOpen += OnEditMarkAsOpen;
      content.MarkAsImportant += OnEditMarkAsImportant;
      content.MarkAsUnimportant += OnEditMarkAsUnImportant;
      content.MarkAsOnsite += OnEditMarkAsOnsite;
      content.MarkAsOffsite += OnEditMarkAsOffsite;
      content.MarkAsNotInvoiced += OnMarkAsNotInvoiced;
      content.MarkAsInvoiced += OnMarkAsInvoiced;
      // The filter is used only for filtered content; the month view ignores it.
      if (content is FilteredListContent filtered) {
        filtered.Initialize(identityId, filter);
        LoadTimeEntries();
      }
      else {
        content.Initialize(identityId);
        ((DetailedListContent)content).DateDisplayRangeChanged += (sender, e) => Run(LoadTimeEntries);
      }
    }

    /// <summary>Fills the time sheet with the entries of the current filter.</summary>
    public void LoadTimeEntries() {
      // The content's own filter object is changed in place, so the menu's check states become
      // part of it and of any report or saved filter taken from it later.
      var filter = content.TimeEntryFilter;
      filter.ShowMissingdays = viewShowMissingdays.Checked;
      filter.EnhanceWithAuditTrail = viewShowChanges.Checked;
      filter.ShowWeekdays = viewShowWeekdays.Checked;
      filter.ShowBreaks = viewShowBreaks.Checked;
      filter.ShowPublicHolidays = viewShowHolidays.Checked;
      filter.ShowWeekends = viewShowWeekends.Checked;
      // Inverted: a checked data-preview item means the preview is not prevented.
      filter.PreventDataPreview = !viewShowDataPreview.Checked;
      List<TimeEntryDto> entries = null;
      // On a fault TimeEntryCall throws, so entries is never used while it is still null.
      TimeEntryCall(ts => { entries = ts.SearchTimeEntries(out var fault, Authentication, filter).ToList(); return fault; });
      // Each DTO is wrapped in a TimeEntryDecorator so the content receives ITimeEntry objects;
      // ForceUpdate is called after the new list is set.
      content.TimeEntries = entries.Select(e => (ITimeEntry)new TimeEntryDecorator(e)).ToList();
      content.ForceUpdate();
    }

    /// <summary>
    /// Runs one time entry service call through the service delegate, wrapped in SecuredWebCall,
    /// and the call returns the service's fault. When EvaluateFault rejects the fault or a failed
    /// call, the error text is thrown as a FaultException, which the caller's Run then shows.
    /// </summary>
    private static void TimeEntryCall(Func<ITimeEntryService, TpFault> call) {
      string error = null;
      TpFault fault = null;
      var success = false;
      IoC.Kernel.Get<TimeEntryServiceDelegate>()(ts => success = StaticServiceCallHelper.SecuredWebCall(ts as ICommunicationObject, out error, () => fault = call(ts)));
      if (!StaticServiceCallHelper.EvaluateFault(fault, success, ref error)) throw new FaultException(error);
    }

    /// <summary>
    /// Used for calls that change entries; the list is reloaded only when the call did not throw.
    /// </summary>
    private void TimeEntryFaultCall(Func<ITimeEntryService, TpFault> call) {
      TimeEntryCall(call);
      LoadTimeEntries();
    }

    /// <summary>
    /// Every exception from the action is shown in an error dialog owned by this form and is not
    /// rethrown.
    /// </summary>
    private void Run(Action action) {
      try {
        action();
      }
      catch (Exception ex) {
        ApplicationHelper.ShowException(this, null, ex);
      }
    }

    /// <summary>
    /// Disposes the dialog once it closes and reloads the entries only when it ended with OK.
    /// </summary>
    private void ShowDialog(Form dialog) {
      using (dialog) {
        if (dialog.ShowDialog(this) == DialogResult.OK) LoadTimeEntries();
      }
    }

    /// <summary>
    /// Starts a program that lies in the same folder as the running executable.
    /// </summary>
    private void Start(string program) => Process.Start(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), program));

    /// <summary>
    /// Index 0 is always the all-groups text, and the group names follow in the order the search
    /// returns them, which OnSelectGroup relies on.
    /// </summary>
    private void OnLoad(object sender, EventArgs e) => Run(() => {
      lstGroups.Items.Add(Reader.GetRegisteredString(this, Resources.AllGroups));
      lstGroups.Items.AddRange(Factory.UserGroupService.SearchUserGroups(Connection, new UserGroupSearchStub()).Select(g => (object)g.GroupName).ToArray());
      lstGroups.SelectedIndex = 0;
    });

    /// <summary>
    /// Adds one reports menu item per report the provider finds; each item calls ShowReport with
    /// its own report element.
    /// </summary>
    private void OnLoadReports(object sender, EventArgs e) => Run(() => menuReports.DropDownItems.AddRange(ClientFactory.TelviLiaProvider.SearchReports()
      .Select(r => (ToolStripItem)new ToolStripMenuItem(ReportsFactory.GetReportName(r), null, (s, a) => ShowReport(r))).ToArray()));

    /// <summary>Builds the report for the time sheet's filter and saves it as an Excel file.</summary>
    private void ShowReport(ReportElement element) => Run(() => {
      // The suggested file name is the report element's key.
      using (var dialog = new SaveFileDialog { Filter = "Excel|*.xls", FileName = element.Key }) {
        if (dialog.ShowDialog(this) != DialogResult.OK) return;
        var service = IoC.Kernel.Get<IReportService>();
        var report = service.CreateReport();
        // The report uses the shown content's filter, including the view check states
        // LoadTimeEntries copied into it.
        service.InitializeReport(Authentication, element, report, content.TimeEntryFilter);
        service.ExportToExcel(dialog.FileName, report);
      }
    });

    /// <summary>
    /// Closing goes ahead only when the user answers Yes; any other answer cancels it.
    /// </summary>
    private void OnClosing(object sender, FormClosingEventArgs e) => e.Cancel = ApplicationHelper.ShowQuestion(this, Reader, Resources.CloseTellaLin) != DialogResult.Yes;

    private void OnClosed(object sender, FormClosedEventArgs e) => Kernel.Instance.EventAggregator.Unsubscribe(this);

    /// <summary>
    /// Also reached after a successful terminal sync, because its view model publishes this event.
    /// </summary>
    public void Handle(UpdateEntriesEvent message) => LoadTimeEntries();

    public void Handle(RefreshUserDropDownEvent message) => OnSelectGroup(this, EventArgs.Empty);

    /// <summary>
    /// Rebuilds the profile list for the chosen group. For example, with SelectedIndex 2 the search
    /// is limited to groups[1], while index 0 searches with no group limit. The shown user is
    /// selected again if still listed; otherwise the selection becomes null.
    /// </summary>
    private void OnSelectGroup(object sender, EventArgs e) => Run(() => {
      var groups = Factory.UserGroupService.SearchUserGroups(Connection, new UserGroupSearchStub());
      var search = new UserSearchStub { IsInGroupIds = lstGroups.SelectedIndex > 0 ? new[] { groups[lstGroups.SelectedIndex - 1].Id } : null };
      lstProfiles.Items.Clear();
      lstProfiles.Items.AddRange(Factory.UserService.SearchAuthorizedUsers(Connection, search).Cast<object>().ToArray());
      lstProfiles.ComboBox.DisplayMember = "SaveAsName";
      lstProfiles.SelectedItem = lstProfiles.Items.Cast<IUser>().FirstOrDefault(u => u.Id == identityId);
    });

    private void OnChangeIdentity(object sender, EventArgs e) {
      // Nothing happens when no user is selected or when the shown user is chosen again.
      if (!(lstProfiles.SelectedItem is IUser user) || user.Id == identityId) return;
      identityId = user.Id;
      // The kind of content is kept but the filter is dropped, so a filtered view is recreated
      // with a null filter.
      Run(() => SetContent(content is FilteredListContent ? new FilteredListContent() : (IDetailedContent)new DetailedListContent(), null));
    }

    /// <summary>
    /// Only a true result from the profile page runs Initialize again, which shows the month view
    /// anew.
    /// </summary>
    private void OnFileReLogon(object sender, EventArgs e) =>
      Publish(new NavigateToStartupUserProfile(Authentication, false, result => { if (result == true) Run(() => Initialize(Connection)); }));

    private void OnFileExit(object sender, EventArgs e) => Close();

    /// <summary>
    /// The columns whose visibility flag is true, in the dictionary's order.
    /// </summary>
    private IEnumerable<TimeSheetColumn> VisibleColumns => content.TimeSheetColumns.Visibility.Where(c => c.Value).Select(c => c.Key);

    /// <summary>
    /// One line per shown entry, with its visible column values joined by semicolons in the current
    /// time format.
    /// </summary>
    private IEnumerable<string> ExportLines() =>
      content.TimeEntries.Select(t => string.Join(";", ClientFactory.TimeEntryExportService.ExportToLine(VisibleColumns, t, content.ViewingSystem)));

    /// <summary>
    /// Prints the export lines from top to bottom, one per font height. The queue is shared by all
    /// pages: each page draws until the bottom margin or the end of the queue, and asks for another
    /// page while lines remain.
    /// </summary>
    private void Print(bool preview) => Run(() => {
      var lines = new Queue<string>(ExportLines());
      var document = new PrintDocument();
      document.PrintPage += (s, pe) => {
        for (var y = pe.MarginBounds.Top; lines.Count > 0 && y < pe.MarginBounds.Bottom; y += Font.Height)
          pe.Graphics.DrawString(lines.Dequeue(), Font, System.Drawing.Brushes.Black, pe.MarginBounds.Left, y);
        pe.HasMorePages = lines.Count > 0;
      };
      // A preview shows the document in a modal dialog that is disposed afterwards; otherwise the
      // document is printed directly.
      if (preview) using (var dialog = new PrintPreviewDialog { Document = document }) dialog.ShowDialog(this);
      else document.Print();
    });

    private void OnFilePrint(object sender, EventArgs e) => Print(false);

    private void OnFilePrintPreview(object sender, EventArgs e) => Print(true);

    /// <summary>
    /// Writes the CSV bytes for the visible columns of all shown entries; callers differ only in
    /// the file dialog's filter text.
    /// </summary>
    private void Export(string filter) => Run(() => {
      using (var dialog = new SaveFileDialog { Filter = filter }) {
        // Nothing is written when the dialog is cancelled.
        if (dialog.ShowDialog(this) == DialogResult.OK) File.WriteAllBytes(dialog.FileName, ExportCsv(VisibleColumns, content.TimeEntries, content.ViewingSystem));
      }
    });

    /// <summary>What the export service makes of the entries as CSV: the header line File › Import reads, then a line per entry.</summary>
    private static byte[] ExportCsv(IEnumerable<TimeSheetColumn> columns, IEnumerable<ITimeEntry> entries, ViewingSystem viewingSystem) =>
      ((MemoryStream)ClientFactory.TimeEntryExportService.CreateClipboardData(columns, entries, viewingSystem, ClipboardCommand.Copy).GetData(DataFormats.CommaSeparatedValue)).ToArray();

    private void OnFileExcelExport(object sender, EventArgs e) => Export("Excel (CSV)|*.csv");

    private void OnExportToFile(object sender, EventArgs e) => Export("CSV|*.csv");

    /// <summary>
    /// Imports the chosen file and then reloads; a failed import throws before the reload is
    /// reached.
    /// </summary>
    private void OnImportFromFile(object sender, EventArgs e) => Run(() => {
      using (var dialog = new OpenFileDialog { Filter = "CSV|*.csv" }) {
        if (dialog.ShowDialog(this) != DialogResult.OK) return;
        // File.ReadAllLines reads the whole file, and every line, including the header, goes to
        // the import.
        ImportCsv(File.ReadAllLines(dialog.FileName));
        LoadTimeEntries();
      }
    });

    /// <summary>The rows the export service reads from the CSV, handed to the time entry service's import, which finds their projects and tasks by name.</summary>
    private static void ImportCsv(IEnumerable<string> lines) =>
      TimeEntryCall(ts => ts.ImportTimeEntries(Authentication, ClientFactory.TimeEntryExportDtoService.ImportData(lines)));

    /// <summary>
    /// These export pages open with today's date.
    /// </summary>
    private void OnSalaryExport(object sender, EventArgs e) => Publish(new NavigateToDatevExportLODAS(Authentication, DateTime.Today));

    private void OnExportToINSoftware(object sender, EventArgs e) => Publish(new NavigateToInSoftwareExport(Authentication, DateTime.Today));

    private void OnExportToDiamantSoftware(object sender, EventArgs e) => Publish(new NavigateToDiamantSoftwareExport(Authentication, DateTime.Today));

    /// <summary>The entry dialog; what it accepts is stored by the given save through the time entry service.</summary>
    private void EditEntry(ITimeEntry entry, TimeEntryContextEnumeration context, Action<TimeEntryDialog> save) {
      using (var dialog = new TimeEntryDialog(Connection, identityId, entry, context, false)) {
        // A cancelled dialog saves nothing and skips the reload.
        if (dialog.ShowDialog(this) != DialogResult.OK) return;
        save(dialog);
        LoadTimeEntries();
      }
    }

    /// <summary>
    /// Stores the dialog's entry as a single entry through the service; a fault throws through
    /// TimeEntryCall.
    /// </summary>
    private static void SaveEntry(TimeEntryDialog dialog) =>
      TimeEntryCall(ts => { ts.ValidateAndSaveTimeEntry(out var fault, Authentication, dialog.TimeEntry.ToTimeEntrySaveDto()); return fault; });

    /// <summary>The entry as a series on every weekday with the dialog's day parts; the series save books the days the work model makes working days.</summary>
    private static void SaveSeries(TimeEntryDialog dialog) {
      // The mapped series takes its dates from the entry and its times of day from the dialog,
      // overriding what the mapping produced.
      var series = Mapper.Map<ITimeEntrySeries, TimeEntrySeriesDto>(dialog.TimeEntry.ToTimeEntrySeries());
      (series.LogonDate, series.LogoffDate, series.LogonTimeOfDay, series.LogoffTimeOfDay) = (dialog.TimeEntry.LogonDate, dialog.TimeEntry.LogoffDate, dialog.LogonTimeOfDay, dialog.LogoffTimeOfDay);
      // The series is saved for the entry's own user only.
      TimeEntryCall(ts => { ts.ValidateAndSaveTimeEntrySeriesMultipleUsers(out var fault, Authentication, series, new[] { dialog.TimeEntry.UserId }); return fault; });
    }

    /// <summary>The chosen entry, as the dialog hands it back, copied on every weekday from its logon to its logoff date; the copies save leaves out the days the work model frees for entries other than work time, on-call service and absence.</summary>
    private static void SaveCopies(TimeEntryDialog dialog) {
      var copies = dialog.TimeEntry.ToTimeEntrySaveDto().ToTimeEntryCopiesDto();
      // Weekdays.All is set after the conversion, so every weekday is requested whatever the copy
      // DTO held before.
      copies.Weekdays = Weekdays.All;
      TimeEntryCall(ts => { ts.ValidateAndSaveTimeEntryCopies(out var fault, Authentication, copies); return fault; });
    }

    /// <summary>
    /// New entries are dated today and belong to the shown user, who is not necessarily the
    /// logged-on one.
    /// </summary>
    private ITimeEntry NewEntry() => Factory.TimeEntryService.CreateNewTimeEntry(Connection, identityId, DateTime.Today);

    /// <summary>
    /// The create and edit handlers differ only in the entry they start from, the dialog context
    /// and the save method they pass.
    /// </summary>
    private void OnEditCreateNewEntry(object sender, EventArgs e) => Run(() => EditEntry(NewEntry(), TimeEntryContextEnumeration.NewTimeEntry, SaveEntry));

    private void OnEditCreateNewEntrySeries(object sender, EventArgs e) => Run(() => EditEntry(NewEntry(), TimeEntryContextEnumeration.NewEntrySeries, SaveSeries));

    /// <summary>
    /// Copies start from the selected entry but open the dialog in the new-series context.
    /// </summary>
    private void OnEditCreateNewEntryCopies(object sender, EventArgs e) => Run(() => EditEntry(content.SelectedTimeEntry, TimeEntryContextEnumeration.NewEntrySeries, SaveCopies));

    private void OnEditEditEntry(object sender, EventArgs e) => Run(() => EditEntry(content.SelectedTimeEntry, TimeEntryContextEnumeration.EditTimeEntry, SaveEntry));

    /// <summary>
    /// Cut and copy are not followed by a reload, while paste is.
    /// </summary>
    private void OnEditCut(object sender, EventArgs e) => Run(content.Cut);

    private void OnEditCopy(object sender, EventArgs e) => Run(content.Copy);

    private void OnEditPaste(object sender, EventArgs e) => Run(() => { content.Paste(); LoadTimeEntries(); });

    private void OnEditDelete(object sender, EventArgs e) {
      var ids = content.SelectedTimeEntryIds;
      // With no selection nothing happens. One id asks the single-entry question and several ids
      // ask the plural one, and only Yes deletes.
      if (ids.Count == 0 || ApplicationHelper.ShowQuestion(this, Reader, ids.Count == 1 ? Resources.DeleteEntryQuestion : Resources.DeleteEntriesQuestion) != DialogResult.Yes) return;
      Run(() => TimeEntryFaultCall(ts => ts.DeleteTimeEntries(Authentication, ids)));
    }

    /// <summary>
    /// Selects every shown entry by setting the selection to all entry ids.
    /// </summary>
    private void OnEditSelectAll(object sender, EventArgs e) => content.SelectedTimeEntryIds = content.TimeEntryIds;

    /// <summary>
    /// Sets or clears one flag on the selected entries, then reloads through TimeEntryFaultCall.
    /// For example, OnEditMarkAsOpen passes Paid with set false, so UnmarkTimeEntries clears the
    /// paid flag.
    /// </summary>
    private void Mark(TimeEntryMarkAs markAs, bool set) => Run(() => TimeEntryFaultCall(ts => set
      ? ts.MarkTimeEntries(Authentication, content.SelectedTimeEntryIds, markAs)
      : ts.UnmarkTimeEntries(Authentication, content.SelectedTimeEntryIds, markAs)));

    private void OnEditMarkAsPaid(object sender, EventArgs e) => Mark(TimeEntryMarkAs.Paid, true);

    private void OnEditMarkAsOpen(object sender, EventArgs e) => Mark(TimeEntryMarkAs.Paid, false);

    private void OnEditMarkAsImportant(object sender, EventArgs e) => Mark(TimeEntryMarkAs.Important, true);

    private void OnEditMarkAsUnImportant(object sender, EventArgs e) => Mark(TimeEntryMarkAs.Important, false);

    private void OnEditMarkAsOnsite(object sender, EventArgs e) => Mark(TimeEntryMarkAs.Onsite, true);

    private void OnEditMarkAsOffsite(object sender, EventArgs e) => Mark(TimeEntryMarkAs.Onsite, false);

    private void OnMarkAsNotInvoiced(object sender, EventArgs e) => Mark(TimeEntryMarkAs.NotInvoiced, true);

    private void OnMarkAsInvoiced(object sender, EventArgs e) => Mark(TimeEntryMarkAs.NotInvoiced, false);

    private void OnAssignToCustomer(object sender, EventArgs e) {
      // Opens the customer assignment for the selected ids with Guid.Empty as the customer id; the
      // entries reload once publishing returns.
      Publish(new NavigateToAssignCustomer(content.SelectedTimeEntryIds, Guid.Empty));
      Run(LoadTimeEntries);
    }

    /// <summary>
    /// Re-reads the entries with the current filter and view check states.
    /// </summary>
    private void OnViewUpdateView(object sender, EventArgs e) => Run(LoadTimeEntries);

    /// <summary>
    /// Toggles one column. For example, item viewShowColumnsCustomer gives the suffix Customer,
    /// which OtherColumnNames maps to CustomerName, while viewShowColumnsStart gives Start, which
    /// is parsed as the enum name. A suffix that is neither makes Enum.Parse throw, and this
    /// handler is not wrapped in Run.
    /// </summary>
    private void OnViewShowColumn(object sender, EventArgs e) {
      var item = (ToolStripMenuItem)sender;
      var name = item.Name.Substring("viewShowColumns".Length);
      var columns = content.TimeSheetColumns;
      // The check mark and the column flag receive the same toggled value, so they stay in step.
      columns.Visibility[OtherColumnNames.TryGetValue(name, out var column) ? column : (TimeSheetColumn)Enum.Parse(typeof(TimeSheetColumn), name)] = item.Checked = !item.Checked;
      // The changed columns are assigned back through the content's TimeSheetColumns setter.
      content.TimeSheetColumns = columns;
    }

    private void OnViewChangeTimeFormatting(object sender, EventArgs e) {
      // The sender decides: viewTime60units checks itself and unchecks the 100-unit item, while
      // any other sender checks the 100-unit item.
      viewTime100units.Checked = !(viewTime60units.Checked = sender == viewTime60units);
      content.ViewingSystem = viewTime100units.Checked ? ViewingSystem.System100 : ViewingSystem.System60;
    }

    private void OnViewDisplayTimeEntryPopups(object sender, EventArgs e) => Run(() => {
      var settings = ClientFactory.TelviLiaProvider.LoadRegTpClientSettings();
      // Toggles the menu check and stores the new state in the client settings in the same step.
      settings.ShowTimeEntryPopups = viewDisplayTimeEntryPopups.Checked = !viewDisplayTimeEntryPopups.Checked;
      ClientFactory.TelviLiaProvider.SaveRegTpClientSettings(settings);
    });

    /// <summary>
    /// Flips a view item and reloads, because LoadTimeEntries reads these check states into the
    /// filter.
    /// </summary>
    private void Toggle(ToolStripMenuItem item) {
      item.Checked = !item.Checked;
      Run(LoadTimeEntries);
    }

    private void OnViewShowMissingDays(object sender, EventArgs e) => Toggle(viewShowMissingdays);

    private void OnViewShowChanges(object sender, EventArgs e) => Toggle(viewShowChanges);

    private void OnViewShowWeekdays(object sender, EventArgs e) => Toggle(viewShowWeekdays);

    private void OnViewShowBreaks(object sender, EventArgs e) => Toggle(viewShowBreaks);

    private void OnViewShowHolidays(object sender, EventArgs e) => Toggle(viewShowHolidays);

    private void OnViewShowWeekends(object sender, EventArgs e) => Toggle(viewShowWeekends);

    private void OnViewShowDataPreview(object sender, EventArgs e) => Toggle(viewShowDataPreview);

    /// <summary>
    /// The dialog receives the shown content's filter object itself, and on OK that same object is
    /// handed to a new filtered list.
    /// </summary>
    private void OnViewChangeReportFilter(object sender, EventArgs e) => Run(() => {
      var filter = content.TimeEntryFilter;
      using (var dialog = new ReportFilterDialog(filter, Authentication, identityId)) {
        if (dialog.ShowDialog(this) == DialogResult.OK) SetContent(new FilteredListContent(), filter);
      }
    });

    /// <summary>
    /// All saved filters from the service, searched with an empty filter search DTO.
    /// </summary>
    private List<TimeEntrySearchDto> Filters() {
      List<TimeEntrySearchDto> filters = null;
      TimeEntryCall(ts => { filters = ts.SearchTimeEntryFilters(out var fault, Authentication, new TimeEntryFilterSearchDto()).ToList(); return fault; });
      return filters;
    }

    /// <summary>
    /// Saves the shown filter by sending every stored filter plus this one as updates, with an
    /// empty second list, then reloads.
    /// </summary>
    private void OnViewSaveReportFilter(object sender, EventArgs e) => Run(() => {
      var filters = Filters();
      filters.Add(content.TimeEntryFilter);
      TimeEntryFaultCall(ts => ts.BatchFilterUpdate(Authentication, filters, new List<TimeEntrySearchDto>()));
    });

    /// <summary>
    /// Refills the filter list from the service right after publishing the organise page, with
    /// items displayed by DisplayName.
    /// </summary>
    private void OnViewOrganizeReportFilter(object sender, EventArgs e) => Run(() => {
      Publish(new NavigateToOrganizeReportFilter(Authentication));
      lstViewUseFilter.Items.Clear();
      lstViewUseFilter.Items.AddRange(Filters().Cast<object>().ToArray());
      lstViewUseFilter.ComboBox.DisplayMember = "DisplayName";
    });

    private void OnViewUseFilter(object sender, EventArgs e) {
      // Only a TimeEntrySearchDto selection switches to a filtered list.
      if (lstViewUseFilter.SelectedItem is TimeEntrySearchDto filter) Run(() => SetContent(new FilteredListContent(), filter));
    }

    /// <summary>
    /// Closing the filter returns to the month view with no filter.
    /// </summary>
    private void OnCloseFilterContent(object sender, EventArgs e) => Run(() => SetContent(new DetailedListContent(), null));

    private void OnChangeMarker(object sender, EventArgs e) {
      // The marker page receives the shown filter; the entries reload once publishing returns.
      Publish(new NavigateToChangeMarker(Authentication, content.TimeEntryFilter));
      Run(LoadTimeEntries);
    }

    /// <summary>
    /// Edits the profile of the shown user, who is not necessarily the logged-on one.
    /// </summary>
    private void OnModifyProfile(object sender, EventArgs e) => Publish(new NavigateToEditUserProfile(Authentication, identityId));

    /// <summary>
    /// Dialog-based extras go through ShowDialog, so the sheet reloads when they end with OK.
    /// </summary>
    private void OnExtrasEditTellaLinProfiles(object sender, EventArgs e) => Run(() => ShowDialog(new ChangeProfileDialog(Connection, identityId, DateTime.Today)));

    /// <summary>
    /// Pages opened by publishing do not trigger a reload here.
    /// </summary>
    private void OnExtrasEditTeams(object sender, EventArgs e) => Publish(new NavigateToTeamsView(Authentication));

    private void OnExtrasEditDepartments(object sender, EventArgs e) => Publish(new NavigateToDepartmentsView(Authentication));

    private void OnExtrasEditBranches(object sender, EventArgs e) => Publish(new NavigateToBranchesView(Authentication));

    private void OnExtrasEditCustomers(object sender, EventArgs e) => Publish(new NavigateToSelectCustomer(Guid.Empty));

    private void OnExtrasEditProjects(object sender, EventArgs e) => Run(() => ShowDialog(new ProjectListDialog(Connection)));

    private void OnExtrasEditCommonTasks(object sender, EventArgs e) => Publish(new NavigateToEditCommonTasks(Authentication));

    private void OnExtrasCustomFields(object sender, EventArgs e) => Publish(new NavigateToCustomFields(Authentication));

    private void OnExtrasDocumentStorage(object sender, EventArgs e) => Publish(new NavigateToDocumentStore(Authentication));

    private void OnDSGVODataDeletion(object sender, EventArgs e) => Publish(new NavigateToDSGVDataDeletion(Authentication));

    private void OnExtrasLockMonth(object sender, EventArgs e) => Run(() => ShowDialog(new SummaryLockingDialog(Connection, identityId)));

    private void OnAdminSetCoreTimes(object sender, EventArgs e) => Publish(new NavigateToAdminSetCoreTimes(Authentication));

    /// <summary>
    /// Builds the options dialog from three settings controls; ShowDialog disposes it and reloads
    /// on OK.
    /// </summary>
    private void OnExtrasOptions(object sender, EventArgs e) => Run(() => {
      var dialog = new OptionDialog("TelviLia");
      dialog.AddControl(new ClientSettingsControl());
      dialog.AddControl(new WebUpdateControl());
      dialog.AddControl(new UseProxyControl());
      ShowDialog(dialog);
    });

    /// <summary>
    /// Helper programs must lie in the executable's folder; a missing file makes Process.Start
    /// throw, and Run shows the error.
    /// </summary>
    private void OnAddOnsTpHolidayEditor(object sender, EventArgs e) => Run(() => Start("TellaLin.HolidayEditor.exe"));

    private void OnAddOnsMelneTix(object sender, EventArgs e) => Run(() => Start("TellaLin.Synchronize.exe"));

    private void OnSyncMobileDevices(object sender, EventArgs e) => ShowSyncDevices();

    /// <summary>The mobile devices connected for sync, offered at the pointer; the chosen one is shown for binding.</summary>
    private void OnConnectMobileDevices(object sender, EventArgs e) => Run(() => {
      string error = null;
      TpFault fault = null;
      var success = false;
      List<ConnectedDeviceDto> devices = null;
      // A fault or failed call throws a FaultException, which Run shows, before any menu is built.
      IoC.Kernel.Get<SyncServiceDelegate>()(s => success = StaticServiceCallHelper.SecuredWebCall(s as ICommunicationObject, out error, () => devices = s.GetUseableConnectedDevicesForSync(out fault, Authentication)));
      if (!StaticServiceCallHelper.EvaluateFault(fault, success, ref error)) throw new FaultException(error);
      var menu = new ContextMenuStrip();
      // One item per device, labelled with the device name and the profile's save-as name in
      // brackets. Choosing an item publishes the binding with the device's connection id, and
      // Value throws when that id is null.
      menu.Items.AddRange(devices.Select(d => (ToolStripItem)new ToolStripMenuItem(d.DeviceName + " (" + d.UserProfile.SaveAsName + ")", null,
        (s, a) => Publish(new NavigateToBindDeviceId(Authentication, d.DeviceConnectionId.Value)))).ToArray());
      menu.Show(Cursor.Position);
    });

    /// <summary>The mobile devices connected for sync, listed by their view model.</summary>
    private static void ShowSyncDevices()
    {
      // InitializePage runs before ShowDialog, because ShowDialog blocks until the window is
      // closed.
      var viewModel = IoC.Kernel.Get<TellaLin.TelviLia.Controls.ViewModels.SyncDeviceViewModel>();
      var window = new SyncDeviceWindow { DataContext = viewModel };
      viewModel.InitializePage(null);
      window.ShowDialog();
    }

    /// <summary>
    /// Terminal pages are opened by publishing; TerminalViewModel then moves on to the terminal
    /// overview.
    /// </summary>
    private void OnTerminalsEditClick(object sender, EventArgs e) => Publish(new NavigateToTerminal(Authentication));

    private void OnTransponderClick(object sender, EventArgs e) => Publish(new NavigateToTransponder(Authentication));

    private void OnTerminalsCheckInOutClick(object sender, EventArgs e) => Publish(new NavigateToCheckInOutProtocol(Authentication));

    /// <summary>Reads the terminals' bookings into the time entries on the terminal sync's view model; the list reloads when it is done.</summary>
    private void OnTerminalSyncClick(object sender, EventArgs e) {
      // InitializePage starts the asynchronous poll before ShowDialog blocks. On success the view
      // model publishes UpdateEntriesEvent, and Handle answers it by reloading the entries.
      var viewModel = IoC.Kernel.Get<TellaLin.TelviLia.Controls.ViewModels.TerminalSyncViewModel>();
      var window = new TerminalSyncWindow { DataContext = viewModel };
      viewModel.InitializePage(null);
      window.ShowDialog();
    }

    private void OnHelpAbout(object sender, EventArgs e) => Publish(new NavigateToInfoDialog());

    private void OnHelpCheckForUpdates(object sender, EventArgs e) => Publish(new NavigateToUpdateWindow(Authentication));

    /// <summary>
    /// The product line page starts from the line stored in the client settings.
    /// </summary>
    private void OnHelpProductLine(object sender, EventArgs e) => Publish(new NavigateToChooseProductLine(ClientFactory.TelviLiaProvider.LoadRegTpClientSettings().ProductLine));

    private void OnHelpRegisterTellaLin(object sender, EventArgs e) => Run(() => ShowDialog(new ApplicationLicenseDialog(Connection, identityId)));

    private void OnHelpBuyThisProduct(object sender, EventArgs e) => Publish(new NavigateToUpgradeOffer(Authentication));

    /// <summary>
    /// The user manual item and the visit handler open the same support address.
    /// </summary>
    private void OnHelpUserManual(object sender, EventArgs e) => Publish(new OpenWebsiteEvent(Reader.GetRegisteredString(this, Resources.TellaLinSupport)));

    private void OnHelpVisitTellaLin(object sender, EventArgs e) => Publish(new OpenWebsiteEvent(Reader.GetRegisteredString(this, Resources.TellaLinSupport)));

    private void OnDownloadQuicksupport(object sender, EventArgs e) => Publish(new OpenWebsiteEvent(Reader.GetRegisteredString(this, Resources.TellaLinConsulting)));
  }
}
