/*
 * Builds the main window's menus, toolbars and status bar, wiring each item's Click to a handler
 * and registering a key with controlState.
 */
#region

using System;
using TellaLin.CommonDialogs.Core;
using TellaLin.MVVM.EventAggregation;
using TellaLin.Wpf.Common.UI.Events;
using Keys = System.Windows.Forms.Keys;

#endregion

namespace TellaLin.TelviLia {
  /// <summary>
  /// Main Datafox client window
  /// </summary>
  public partial class MainForm : TellaLinForm, IHandleMessage<UpdateEntriesEvent>, IHandleMessage<RefreshUserDropDownEvent> {
    #region Methods

    /// <summary>
    /// Layout is suspended until every item is added, and many menu and toolbar items share one
    /// handler, such as OnViewShowColumn for each column item.
    /// </summary>
    private void InitializeComponent() {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
        this.tpMenuStrip = new System.Windows.Forms.MenuStrip();
        this.menuFile = new System.Windows.Forms.ToolStripMenuItem();
        this.fileReLogon = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
        this.filePrint = new System.Windows.Forms.ToolStripMenuItem();
        this.filePrintPreview = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripExport = new System.Windows.Forms.ToolStripSeparator();
        this.fileExport = new System.Windows.Forms.ToolStripMenuItem();
        this.fileOperatingExport = new System.Windows.Forms.ToolStripMenuItem();
        this.fileExportINSoftware = new System.Windows.Forms.ToolStripMenuItem();
        this.fileExportDiamantSoftware = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
        this.fileImportCSV = new System.Windows.Forms.ToolStripMenuItem();
        this.fileExportCSV = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
        this.fileExportToExcel = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
        this.fileExit = new System.Windows.Forms.ToolStripMenuItem();
        this.menuEdit = new System.Windows.Forms.ToolStripMenuItem();
        this.editCreateNewEntry = new System.Windows.Forms.ToolStripMenuItem();
        this.editCreateNewSeries = new System.Windows.Forms.ToolStripMenuItem();
        this.editCreateNewCopies = new System.Windows.Forms.ToolStripMenuItem();
        this.editEditEntry = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
        this.editCut = new System.Windows.Forms.ToolStripMenuItem();
        this.editCopy = new System.Windows.Forms.ToolStripMenuItem();
        this.editPaste = new System.Windows.Forms.ToolStripMenuItem();
        this.editDelete = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
        this.editSelectAll = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripSeparator();
        this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripMenuItem();
        this.markPaid = new System.Windows.Forms.ToolStripMenuItem();
        this.markImportant = new System.Windows.Forms.ToolStripMenuItem();
        this.markOnsite = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripMenuItem();
        this.unmarkPaid = new System.Windows.Forms.ToolStripMenuItem();
        this.unmarkImportant = new System.Windows.Forms.ToolStripMenuItem();
        this.unmarkOnsite = new System.Windows.Forms.ToolStripMenuItem();
        this.menuView = new System.Windows.Forms.ToolStripMenuItem();
        this.viewUpdateView = new System.Windows.Forms.ToolStripMenuItem();
        this.viewShowColumns = new System.Windows.Forms.ToolStripMenuItem();
        this.viewShowColumnsDate = new System.Windows.Forms.ToolStripMenuItem();
        this.viewShowColumnsDay = new System.Windows.Forms.ToolStripMenuItem();
        this.viewShowColumnsPaid = new System.Windows.Forms.ToolStripMenuItem();
        this.viewShowColumnsCustomer = new System.Windows.Forms.ToolStripMenuItem();
        this.viewShowColumnsCustomerRefNr = new System.Windows.Forms.ToolStripMenuItem();
        this.viewShowColumnsDescription = new System.Windows.Forms.ToolStripMenuItem();
        this.viewShowColumnsProjectDescription = new System.Windows.Forms.ToolStripMenuItem();
        this.viewShowColumnsTask = new System.Windows.Forms.ToolStripMenuItem();
        this.viewShowColumnsStart = new System.Windows.Forms.ToolStripMenuItem();
        this.viewShowColumnsEnd = new System.Windows.Forms.ToolStripMenuItem();
        this.viewShowColumnsWorking = new System.Windows.Forms.ToolStripMenuItem();
        this.viewShowColumnsBreak = new System.Windows.Forms.ToolStripMenuItem();
        this.viewShowColumnsLeave = new System.Windows.Forms.ToolStripMenuItem();
        this.viewShowColumnsOnCallService = new System.Windows.Forms.ToolStripMenuItem();
        this.viewShowColumnsCutTime = new System.Windows.Forms.ToolStripMenuItem();
        this.viewShowColumnsOvertime = new System.Windows.Forms.ToolStripMenuItem();
        this.viewShowColumnsSick = new System.Windows.Forms.ToolStripMenuItem();
        this.viewShowColumnsJourney = new System.Windows.Forms.ToolStripMenuItem();
        this.viewShowColumnsIsImportant = new System.Windows.Forms.ToolStripMenuItem();
        this.viewShowColumnsOnSite = new System.Windows.Forms.ToolStripMenuItem();
        this.viewShowColumnsNotInvoiced = new System.Windows.Forms.ToolStripMenuItem();
        this.viewShowColumnsLogonOrigin = new System.Windows.Forms.ToolStripMenuItem();
        this.viewShowColumnsLogonGeoAddress = new System.Windows.Forms.ToolStripMenuItem();
        this.viewShowColumnsLogoffOrigin = new System.Windows.Forms.ToolStripMenuItem();
        this.viewShowColumnsLogoffGeoAddress = new System.Windows.Forms.ToolStripMenuItem();
        this.viewShowColumnsCreated = new System.Windows.Forms.ToolStripMenuItem();
        this.viewShowColumnsCreatedBy = new System.Windows.Forms.ToolStripMenuItem();
        this.viewShowColumnsLastUpdate = new System.Windows.Forms.ToolStripMenuItem();
        this.viewShowColumnsLastUpdateBy = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripSeparator();
        this.viewTimeFormatting = new System.Windows.Forms.ToolStripMenuItem();
        this.viewTime60units = new System.Windows.Forms.ToolStripMenuItem();
        this.viewTime100units = new System.Windows.Forms.ToolStripMenuItem();
        this.viewDisplayTimeEntryPopups = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
        this.viewShowMissingdays = new System.Windows.Forms.ToolStripMenuItem();
        this.viewShowChanges = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
        this.viewShowWeekdays = new System.Windows.Forms.ToolStripMenuItem();
        this.viewShowBreaks = new System.Windows.Forms.ToolStripMenuItem();
        this.viewShowHolidays = new System.Windows.Forms.ToolStripMenuItem();
        this.viewShowWeekends = new System.Windows.Forms.ToolStripMenuItem();
        this.viewShowDataPreview = new System.Windows.Forms.ToolStripMenuItem();
        this.menuFilter = new System.Windows.Forms.ToolStripMenuItem();
        this.viewChangeReportFilter = new System.Windows.Forms.ToolStripMenuItem();
        this.viewSaveReportFilter = new System.Windows.Forms.ToolStripMenuItem();
        this.viewOrganizeReportFilter = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripMenuItem15 = new System.Windows.Forms.ToolStripSeparator();
        this.viewChangeMarker = new System.Windows.Forms.ToolStripMenuItem();
        this.menuReports = new System.Windows.Forms.ToolStripMenuItem();
        this.menuStaticData = new System.Windows.Forms.ToolStripMenuItem();
        this.extrasEditProfileTpONE = new System.Windows.Forms.ToolStripMenuItem();
        this.extrasEditProfiles = new System.Windows.Forms.ToolStripMenuItem();
        this.profileSeparator = new System.Windows.Forms.ToolStripSeparator();
        this.extrasEditTeams = new System.Windows.Forms.ToolStripMenuItem();
        this.extrasEditDepartments = new System.Windows.Forms.ToolStripMenuItem();
        this.extrasEditBranches = new System.Windows.Forms.ToolStripMenuItem();
        this.groupSeparator = new System.Windows.Forms.ToolStripSeparator();
        this.extrasEditProjects = new System.Windows.Forms.ToolStripMenuItem();
        this.extrasEditCommonTasks = new System.Windows.Forms.ToolStripMenuItem();
        this.customerSeparator = new System.Windows.Forms.ToolStripSeparator();
        this.extrasEditCustomers = new System.Windows.Forms.ToolStripMenuItem();
        this.menuTerminals = new System.Windows.Forms.ToolStripMenuItem();
        this.terminalsReadUpdate = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
        this.terminalsEdit = new System.Windows.Forms.ToolStripMenuItem();
        this.terminalsTransponder = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripSeparator();
        this.terminalsCheckInOut = new System.Windows.Forms.ToolStripMenuItem();
        this.menuExtras = new System.Windows.Forms.ToolStripMenuItem();
        this.extrasLockMonths = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
        this.addOnTpHolidayEditor = new System.Windows.Forms.ToolStripMenuItem();
        this.menuExtrasSynchronization = new System.Windows.Forms.ToolStripMenuItem();
        this.menuExtrasDSGVODataDeletion = new System.Windows.Forms.ToolStripMenuItem();
        this.menuExtrasAdminSetCoreTimes = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
        this.menuExtrasCustomFields = new System.Windows.Forms.ToolStripMenuItem();
        this.menuExtrasDocStorage = new System.Windows.Forms.ToolStripMenuItem();
        this.menuExtrasOptions = new System.Windows.Forms.ToolStripMenuItem();
        this.menuLicenses = new System.Windows.Forms.ToolStripMenuItem();
        this.helpRegisterTellaLin = new System.Windows.Forms.ToolStripMenuItem();
        this.menuMobileSync = new System.Windows.Forms.ToolStripMenuItem();
        this.syncMobileDevices = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
        this.syncConnectMobile = new System.Windows.Forms.ToolStripMenuItem();
        this.menuHelp = new System.Windows.Forms.ToolStripMenuItem();
        this.helpAbout = new System.Windows.Forms.ToolStripMenuItem();
        this.helpCheckForUpdates = new System.Windows.Forms.ToolStripMenuItem();
        this.helpProductLine = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripMenuItem18 = new System.Windows.Forms.ToolStripSeparator();
        this.helpSupport = new System.Windows.Forms.ToolStripMenuItem();
        this.helpTeamViewer = new System.Windows.Forms.ToolStripMenuItem();
        this.helpUserManual = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
        this.helpBuyThisProduct = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripMenuItem14 = new System.Windows.Forms.ToolStripSeparator();
        this.toolStripMenuItem16 = new System.Windows.Forms.ToolStripSeparator();
        this.statusStrip = new System.Windows.Forms.StatusStrip();
        this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
        this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
        this.stdToolStrip = new System.Windows.Forms.ToolStrip();
        this.filePrintToolStrip = new System.Windows.Forms.ToolStripButton();
        this.filePrintPreviewToolStrip = new System.Windows.Forms.ToolStripButton();
        this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
        this.fileExportToExcelToolStrip = new System.Windows.Forms.ToolStripButton();
        this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
        this.editCutToolStrip = new System.Windows.Forms.ToolStripButton();
        this.editCopyToolStrip = new System.Windows.Forms.ToolStripButton();
        this.editPasteToolStrip = new System.Windows.Forms.ToolStripButton();
        this.editDeleteToolStrip = new System.Windows.Forms.ToolStripButton();
        this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
        this.editCreateNewToolStrip = new System.Windows.Forms.ToolStripButton();
        this.editEditEntryToolStrip = new System.Windows.Forms.ToolStripButton();
        this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
        this.lstGroups = new System.Windows.Forms.ToolStripComboBox();
        this.lstProfiles = new System.Windows.Forms.ToolStripComboBox();
        this.profileModifyProfilesToolStrip = new System.Windows.Forms.ToolStripButton();
        this.extrasToolStrip = new System.Windows.Forms.ToolStrip();
        this.extrasEditProjectsToolStrip = new System.Windows.Forms.ToolStripButton();
        this.extrasEditCommonTasksToolStrip = new System.Windows.Forms.ToolStripButton();
        this.extrasTpHolidayEditorToolStrip = new System.Windows.Forms.ToolStripButton();
        this.extrasSynchronizationToolStrip = new System.Windows.Forms.ToolStripButton();
        this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
        this.viewChangeReportFilterToolStrip = new System.Windows.Forms.ToolStripButton();
        this.lstViewUseFilter = new System.Windows.Forms.ToolStripComboBox();
        this.viewSaveReportFilterToolStrip = new System.Windows.Forms.ToolStripButton();
        this.viewOrganizeReportFilterToolStrip = new System.Windows.Forms.ToolStripButton();
        this.viewChangeMarkerToolStripButton = new System.Windows.Forms.ToolStripButton();
        this.viewCloseReportFilterToolStrip = new System.Windows.Forms.ToolStripButton();
        this.controlState = new CtrlState.ControlStateExtender();
        this.tpMenuStrip.SuspendLayout();
        this.statusStrip.SuspendLayout();
        this.toolStripContainer.TopToolStripPanel.SuspendLayout();
        this.toolStripContainer.SuspendLayout();
        this.stdToolStrip.SuspendLayout();
        this.extrasToolStrip.SuspendLayout();
        this.SuspendLayout();
        // 
        // tpMenuStrip
        // 
        this.controlState.SetControlKey(this.tpMenuStrip, "menuStrip");
        this.tpMenuStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
        this.tpMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuFile,
            this.menuEdit,
            this.menuView,
            this.menuFilter,
            this.menuReports,
            this.menuStaticData,
            this.menuTerminals,
            this.menuExtras,
            this.menuLicenses,
            this.menuMobileSync,
            this.menuHelp});
        this.tpMenuStrip.Location = new System.Drawing.Point(0, 0);
        this.tpMenuStrip.Name = "tpMenuStrip";
        this.tpMenuStrip.Padding = new System.Windows.Forms.Padding(4, 2, 0, 2);
        this.tpMenuStrip.Size = new System.Drawing.Size(1008, 24);
        this.tpMenuStrip.TabIndex = 0;
        // 
        // menuFile
        // 
        this.controlState.SetControlKey(this.menuFile, "menuFile");
        this.menuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileReLogon,
            this.toolStripMenuItem1,
            this.filePrint,
            this.filePrintPreview,
            this.toolStripExport,
            this.fileExport,
            this.fileOperatingExport,
            this.toolStripSeparator8,
            this.fileImportCSV,
            this.fileExportCSV,
            this.toolStripSeparator1,
            this.fileExportToExcel,
            this.toolStripSeparator3,
            this.fileExit});
        this.menuFile.Name = "menuFile";
        this.menuFile.Size = new System.Drawing.Size(37, 20);
        this.menuFile.Text = "&File";
        // 
        // fileReLogon
        // 
        this.controlState.SetControlKey(this.fileReLogon, "fileReLogon");
        this.fileReLogon.Name = "fileReLogon";
        this.fileReLogon.Size = new System.Drawing.Size(225, 22);
        this.fileReLogon.Text = "Re Logon ...";
        this.fileReLogon.Click += new System.EventHandler(this.OnFileReLogon);
        // 
        // toolStripMenuItem1
        // 
        this.controlState.SetControlKey(this.toolStripMenuItem1, "toolStripMenuItem1");
        this.toolStripMenuItem1.Name = "toolStripMenuItem1";
        this.toolStripMenuItem1.Size = new System.Drawing.Size(222, 6);
        // 
        // filePrint
        // 
        this.controlState.SetControlKey(this.filePrint, "filePrint");
        this.filePrint.Image = global::TellaLin.TelviLia.Properties.Resources.PrintHS;
        this.filePrint.Name = "filePrint";
        this.filePrint.ShortcutKeys = Keys.Control | Keys.P;
        this.filePrint.Size = new System.Drawing.Size(225, 22);
        this.filePrint.Text = "P&rint ...";
        this.filePrint.Click += new System.EventHandler(this.OnFilePrint);
        // 
        // filePrintPreview
        // 
        this.controlState.SetControlKey(this.filePrintPreview, "filePrintPreview");
        this.filePrintPreview.Image = global::TellaLin.TelviLia.Properties.Resources.PrintPreviewHS;
        this.filePrintPreview.Name = "filePrintPreview";
        this.filePrintPreview.Size = new System.Drawing.Size(225, 22);
        this.filePrintPreview.Text = "Print &Preview ...";
        this.filePrintPreview.Click += new System.EventHandler(this.OnFilePrintPreview);
        // 
        // toolStripExport
        // 
        this.controlState.SetControlKey(this.toolStripExport, "toolStripExport");
        this.toolStripExport.Name = "toolStripExport";
        this.toolStripExport.Size = new System.Drawing.Size(222, 6);
        // 
        // fileExport
        // 
        this.controlState.SetControlKey(this.fileExport, "fileExport");
        this.fileExport.Name = "fileExport";
        this.fileExport.Size = new System.Drawing.Size(225, 22);
        this.fileExport.Text = "Export &payroll data ...";
        this.fileExport.Click += new System.EventHandler(this.OnSalaryExport);
        // 
        // fileOperatingExport
        // 
        this.controlState.SetControlKey(this.fileOperatingExport, "fileOperatingExport");
        this.fileOperatingExport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileExportINSoftware,
            this.fileExportDiamantSoftware});
        this.fileOperatingExport.Name = "fileOperatingExport";
        this.fileOperatingExport.Size = new System.Drawing.Size(225, 22);
        this.fileOperatingExport.Text = "Export &operating data ...";
        // 
        // fileExportINSoftware
        // 
        this.controlState.SetControlKey(this.fileExportINSoftware, "fileExportINSoftware");
        this.fileExportINSoftware.Name = "fileExportINSoftware";
        this.fileExportINSoftware.Size = new System.Drawing.Size(231, 22);
        this.fileExportINSoftware.Text = "Export to IN-Software ...";
        this.fileExportINSoftware.Click += new System.EventHandler(this.OnExportToINSoftware);
        // 
        // fileExportDiamantSoftware
        // 
        this.controlState.SetControlKey(this.fileExportDiamantSoftware, "fileExportDiamantSoftware");
        this.fileExportDiamantSoftware.Name = "fileExportDiamantSoftware";
        this.fileExportDiamantSoftware.Size = new System.Drawing.Size(231, 22);
        this.fileExportDiamantSoftware.Text = "Export to Diamant Software ...";
        this.fileExportDiamantSoftware.Click += new System.EventHandler(this.OnExportToDiamantSoftware);
        // 
        // toolStripSeparator8
        // 
        this.controlState.SetControlKey(this.toolStripSeparator8, "toolStripSeparator8");
        this.toolStripSeparator8.Name = "toolStripSeparator8";
        this.toolStripSeparator8.Size = new System.Drawing.Size(222, 6);
        // 
        // fileImportCSV
        // 
        this.controlState.SetControlKey(this.fileImportCSV, "fileImportCSV");
        this.fileImportCSV.Name = "fileImportCSV";
        this.fileImportCSV.Size = new System.Drawing.Size(225, 22);
        this.fileImportCSV.Text = "&Import time entries ...";
        this.fileImportCSV.Click += new System.EventHandler(this.OnImportFromFile);
        // 
        // fileExportCSV
        // 
        this.controlState.SetControlKey(this.fileExportCSV, "fileExportCSV");
        this.fileExportCSV.Name = "fileExportCSV";
        this.fileExportCSV.Size = new System.Drawing.Size(225, 22);
        this.fileExportCSV.Text = "Export to CSV ...";
        this.fileExportCSV.Click += new System.EventHandler(this.OnExportToFile);
        // 
        // toolStripSeparator1
        // 
        this.controlState.SetControlKey(this.toolStripSeparator1, "toolStripSeparator1");
        this.toolStripSeparator1.Name = "toolStripSeparator1";
        this.toolStripSeparator1.Size = new System.Drawing.Size(222, 6);
        // 
        // fileExportToExcel
        // 
        this.controlState.SetControlKey(this.fileExportToExcel, "fileExportToExcel");
        this.fileExportToExcel.Image = global::TellaLin.TelviLia.Properties.Resources.Export;
        this.fileExportToExcel.Name = "fileExportToExcel";
        this.fileExportToExcel.Size = new System.Drawing.Size(225, 22);
        this.fileExportToExcel.Text = "Analyze with Microsoft Excel";
        this.fileExportToExcel.Click += new System.EventHandler(this.OnFileExcelExport);
        // 
        // toolStripSeparator3
        // 
        this.controlState.SetControlKey(this.toolStripSeparator3, "toolStripSeparator3");
        this.toolStripSeparator3.Name = "toolStripSeparator3";
        this.toolStripSeparator3.Size = new System.Drawing.Size(222, 6);
        // 
        // fileExit
        // 
        this.controlState.SetControlKey(this.fileExit, "fileExit");
        this.fileExit.Name = "fileExit";
        this.fileExit.ShortcutKeys = Keys.Alt | Keys.F4;
        this.fileExit.Size = new System.Drawing.Size(225, 22);
        this.fileExit.Text = "&Exit";
        this.fileExit.Click += new System.EventHandler(this.OnFileExit);
        // 
        // menuEdit
        // 
        this.controlState.SetControlKey(this.menuEdit, "menuEdit");
        this.menuEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editCreateNewEntry,
            this.editCreateNewSeries,
            this.editCreateNewCopies,
            this.editEditEntry,
            this.toolStripMenuItem4,
            this.editCut,
            this.editCopy,
            this.editPaste,
            this.editDelete,
            this.toolStripMenuItem5,
            this.editSelectAll,
            this.toolStripMenuItem11,
            this.toolStripMenuItem8,
            this.toolStripMenuItem7});
        this.menuEdit.Name = "menuEdit";
        this.menuEdit.Size = new System.Drawing.Size(39, 20);
        this.menuEdit.Text = "&Edit";
        // 
        // editCreateNewEntry
        // 
        this.controlState.SetControlKey(this.editCreateNewEntry, "editCreateNewEntry");
        this.editCreateNewEntry.Image = global::TellaLin.TelviLia.Properties.Resources.NewEntry;
        this.editCreateNewEntry.Name = "editCreateNewEntry";
        this.editCreateNewEntry.ShortcutKeys = Keys.Alt | Keys.N;
        this.editCreateNewEntry.Size = new System.Drawing.Size(232, 22);
        this.editCreateNewEntry.Text = "&Create new Entry";
        this.editCreateNewEntry.Click += new System.EventHandler(this.OnEditCreateNewEntry);
        // 
        // editCreateNewSeries
        // 
        this.controlState.SetControlKey(this.editCreateNewSeries, "editCreateNewSeries");
        this.editCreateNewSeries.Name = "editCreateNewSeries";
        this.editCreateNewSeries.ShortcutKeys = Keys.Alt | Keys.S;
        this.editCreateNewSeries.Size = new System.Drawing.Size(232, 22);
        this.editCreateNewSeries.Text = "Create new Entry &Series";
        this.editCreateNewSeries.Click += new System.EventHandler(this.OnEditCreateNewEntrySeries);
        // 
        // editCreateNewCopies
        // 
        this.controlState.SetControlKey(this.editCreateNewCopies, "editCreateNewCopies");
        this.editCreateNewCopies.Name = "editCreateNewCopies";
        this.editCreateNewCopies.Size = new System.Drawing.Size(232, 22);
        this.editCreateNewCopies.Text = "Create new Entry &Copies";
        this.editCreateNewCopies.Click += new System.EventHandler(this.OnEditCreateNewEntryCopies);
        // 
        // editEditEntry
        // 
        this.controlState.SetControlKey(this.editEditEntry, "editEditEntry");
        this.editEditEntry.Image = global::TellaLin.TelviLia.Properties.Resources.ModifyEntry;
        this.editEditEntry.Name = "editEditEntry";
        this.editEditEntry.ShortcutKeys = Keys.Alt | Keys.E;
        this.editEditEntry.Size = new System.Drawing.Size(232, 22);
        this.editEditEntry.Text = "&Edit Entry ...";
        this.editEditEntry.Click += new System.EventHandler(this.OnEditEditEntry);
        // 
        // toolStripMenuItem4
        // 
        this.controlState.SetControlKey(this.toolStripMenuItem4, "toolStripMenuItem4");
        this.toolStripMenuItem4.Name = "toolStripMenuItem4";
        this.toolStripMenuItem4.Size = new System.Drawing.Size(229, 6);
        // 
        // editCut
        // 
        this.controlState.SetControlKey(this.editCut, "editCut");
        this.editCut.Image = global::TellaLin.TelviLia.Properties.Resources.CutHS;
        this.editCut.Name = "editCut";
        this.editCut.ShortcutKeys = Keys.Control | Keys.X;
        this.editCut.Size = new System.Drawing.Size(232, 22);
        this.editCut.Text = "Cut";
        this.editCut.Click += new System.EventHandler(this.OnEditCut);
        // 
        // editCopy
        // 
        this.controlState.SetControlKey(this.editCopy, "editCopy");
        this.editCopy.Image = global::TellaLin.TelviLia.Properties.Resources.CopyHS;
        this.editCopy.Name = "editCopy";
        this.editCopy.ShortcutKeys = Keys.Control | Keys.C;
        this.editCopy.Size = new System.Drawing.Size(232, 22);
        this.editCopy.Text = "Copy";
        this.editCopy.Click += new System.EventHandler(this.OnEditCopy);
        // 
        // editPaste
        // 
        this.controlState.SetControlKey(this.editPaste, "editPaste");
        this.editPaste.Image = global::TellaLin.TelviLia.Properties.Resources.PasteHS1;
        this.editPaste.Name = "editPaste";
        this.editPaste.ShortcutKeys = Keys.Control | Keys.V;
        this.editPaste.Size = new System.Drawing.Size(232, 22);
        this.editPaste.Text = "Paste";
        this.editPaste.Click += new System.EventHandler(this.OnEditPaste);
        // 
        // editDelete
        // 
        this.controlState.SetControlKey(this.editDelete, "editDelete");
        this.editDelete.Image = global::TellaLin.TelviLia.Properties.Resources.DeleteEntry;
        this.editDelete.Name = "editDelete";
        this.editDelete.ShortcutKeys = Keys.Delete;
        this.editDelete.Size = new System.Drawing.Size(232, 22);
        this.editDelete.Text = "Delete";
        this.editDelete.Click += new System.EventHandler(this.OnEditDelete);
        // 
        // toolStripMenuItem5
        // 
        this.controlState.SetControlKey(this.toolStripMenuItem5, "toolStripMenuItem5");
        this.toolStripMenuItem5.Name = "toolStripMenuItem5";
        this.toolStripMenuItem5.Size = new System.Drawing.Size(229, 6);
        // 
        // editSelectAll
        // 
        this.controlState.SetControlKey(this.editSelectAll, "editSelectAll");
        this.editSelectAll.Name = "editSelectAll";
        this.editSelectAll.ShortcutKeys = Keys.Control | Keys.A;
        this.editSelectAll.Size = new System.Drawing.Size(232, 22);
        this.editSelectAll.Text = "Select &All";
        this.editSelectAll.Click += new System.EventHandler(this.OnEditSelectAll);
        // 
        // toolStripMenuItem11
        // 
        this.controlState.SetControlKey(this.toolStripMenuItem11, "toolStripMenuItem11");
        this.toolStripMenuItem11.Name = "toolStripMenuItem11";
        this.toolStripMenuItem11.Size = new System.Drawing.Size(229, 6);
        // 
        // toolStripMenuItem8
        // 
        this.controlState.SetControlKey(this.toolStripMenuItem8, "editMark");
        this.toolStripMenuItem8.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.markPaid,
            this.markImportant,
            this.markOnsite});
        this.toolStripMenuItem8.Name = "toolStripMenuItem8";
        this.toolStripMenuItem8.Size = new System.Drawing.Size(232, 22);
        this.toolStripMenuItem8.Text = "Mark entries as ";
        // 
        // markPaid
        // 
        this.controlState.SetControlKey(this.markPaid, "editMarkAsPaid");
        this.markPaid.Name = "markPaid";
        this.markPaid.Size = new System.Drawing.Size(127, 22);
        this.markPaid.Text = "paid";
        this.markPaid.Click += new System.EventHandler(this.OnEditMarkAsPaid);
        // 
        // markImportant
        // 
        this.controlState.SetControlKey(this.markImportant, "editMarkAsImportant");
        this.markImportant.Name = "markImportant";
        this.markImportant.Size = new System.Drawing.Size(127, 22);
        this.markImportant.Text = "important";
        this.markImportant.Click += new System.EventHandler(this.OnEditMarkAsImportant);
        // 
        // markOnsite
        // 
        this.controlState.SetControlKey(this.markOnsite, "editMarkAsOnsite");
        this.markOnsite.Name = "markOnsite";
        this.markOnsite.Size = new System.Drawing.Size(127, 22);
        this.markOnsite.Text = "onsite";
        this.markOnsite.Click += new System.EventHandler(this.OnEditMarkAsOnsite);
        // 
        // toolStripMenuItem7
        // 
        this.controlState.SetControlKey(this.toolStripMenuItem7, "editUnmark");
        this.toolStripMenuItem7.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.unmarkPaid,
            this.unmarkImportant,
            this.unmarkOnsite});
        this.toolStripMenuItem7.Name = "toolStripMenuItem7";
        this.toolStripMenuItem7.Size = new System.Drawing.Size(232, 22);
        this.toolStripMenuItem7.Text = "Unmark entries as";
        // 
        // unmarkPaid
        // 
        this.controlState.SetControlKey(this.unmarkPaid, "editUnmarkAsPaid");
        this.unmarkPaid.Name = "unmarkPaid";
        this.unmarkPaid.Size = new System.Drawing.Size(127, 22);
        this.unmarkPaid.Text = "paid";
        this.unmarkPaid.Click += new System.EventHandler(this.OnEditMarkAsOpen);
        // 
        // unmarkImportant
        // 
        this.controlState.SetControlKey(this.unmarkImportant, "editUnmarkAsImportant");
        this.unmarkImportant.Name = "unmarkImportant";
        this.unmarkImportant.Size = new System.Drawing.Size(127, 22);
        this.unmarkImportant.Text = "important";
        this.unmarkImportant.Click += new System.EventHandler(this.OnEditMarkAsUnImportant);
        // 
        // unmarkOnsite
        // 
        this.controlState.SetControlKey(this.unmarkOnsite, "editUnmarkAsOnsite");
        this.unmarkOnsite.Name = "unmarkOnsite";
        this.unmarkOnsite.Size = new System.Drawing.Size(127, 22);
        this.unmarkOnsite.Text = "onsite";
        this.unmarkOnsite.Click += new System.EventHandler(this.OnEditMarkAsOffsite);
        // 
        // menuView
        // 
        this.controlState.SetControlKey(this.menuView, "menuView");
        this.menuView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewUpdateView,
            this.viewShowColumns,
            this.toolStripMenuItem12,
            this.viewTimeFormatting,
            this.viewDisplayTimeEntryPopups,
            this.toolStripSeparator6,
            this.viewShowMissingdays,
            this.viewShowChanges,
            this.toolStripSeparator7,
            this.viewShowWeekdays,
            this.viewShowBreaks,
            this.viewShowHolidays,
            this.viewShowWeekends,
            this.viewShowDataPreview});
        this.menuView.Name = "menuView";
        this.menuView.Size = new System.Drawing.Size(44, 20);
        this.menuView.Text = "&View";
        // 
        // viewUpdateView
        // 
        this.controlState.SetControlKey(this.viewUpdateView, "viewUpdateView");
        this.viewUpdateView.Name = "viewUpdateView";
        this.viewUpdateView.ShortcutKeys = Keys.F5;
        this.viewUpdateView.Size = new System.Drawing.Size(223, 22);
        this.viewUpdateView.Text = "&Update View";
        this.viewUpdateView.Click += new System.EventHandler(this.OnViewUpdateView);
        // 
        // viewShowColumns
        // 
        this.controlState.SetControlKey(this.viewShowColumns, "viewShowColumns");
        this.viewShowColumns.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewShowColumnsDate,
            this.viewShowColumnsDay,
            this.viewShowColumnsPaid,
            this.viewShowColumnsCustomer,
            this.viewShowColumnsCustomerRefNr,
            this.viewShowColumnsDescription,
            this.viewShowColumnsProjectDescription,
            this.viewShowColumnsTask,
            this.viewShowColumnsStart,
            this.viewShowColumnsEnd,
            this.viewShowColumnsWorking,
            this.viewShowColumnsBreak,
            this.viewShowColumnsLeave,
            this.viewShowColumnsOnCallService,
            this.viewShowColumnsCutTime,
            this.viewShowColumnsOvertime,
            this.viewShowColumnsSick,
            this.viewShowColumnsJourney,
            this.viewShowColumnsIsImportant,
            this.viewShowColumnsOnSite,
            this.viewShowColumnsNotInvoiced,
            this.viewShowColumnsLogonOrigin,
            this.viewShowColumnsLogonGeoAddress,
            this.viewShowColumnsLogoffOrigin,
            this.viewShowColumnsLogoffGeoAddress,
            this.viewShowColumnsCreated,
            this.viewShowColumnsCreatedBy,
            this.viewShowColumnsLastUpdate,
            this.viewShowColumnsLastUpdateBy});
        this.viewShowColumns.Name = "viewShowColumns";
        this.viewShowColumns.Size = new System.Drawing.Size(223, 22);
        this.viewShowColumns.Text = "Show TimeSheetColumn";
        // 
        // viewShowColumnsDate
        // 
        this.controlState.SetControlKey(this.viewShowColumnsDate, "viewShowColumnsDate");
        this.viewShowColumnsDate.Name = "viewShowColumnsDate";
        this.viewShowColumnsDate.Size = new System.Drawing.Size(168, 22);
        this.viewShowColumnsDate.Text = "Date";
        this.viewShowColumnsDate.Click += new System.EventHandler(this.OnViewShowColumn);
        // 
        // viewShowColumnsDay
        // 
        this.controlState.SetControlKey(this.viewShowColumnsDay, "viewShowColumnsDay");
        this.viewShowColumnsDay.Name = "viewShowColumnsDay";
        this.viewShowColumnsDay.Size = new System.Drawing.Size(168, 22);
        this.viewShowColumnsDay.Text = "Day";
        this.viewShowColumnsDay.Click += new System.EventHandler(this.OnViewShowColumn);
        // 
        // viewShowColumnsPaid
        // 
        this.controlState.SetControlKey(this.viewShowColumnsPaid, "viewShowColumnsPaid");
        this.viewShowColumnsPaid.Name = "viewShowColumnsPaid";
        this.viewShowColumnsPaid.Size = new System.Drawing.Size(168, 22);
        this.viewShowColumnsPaid.Text = "Paid";
        this.viewShowColumnsPaid.Click += new System.EventHandler(this.OnViewShowColumn);
        // 
        // viewShowColumnsCustomer
        // 
        this.controlState.SetControlKey(this.viewShowColumnsCustomer, "viewShowColumnsCustomer");
        this.viewShowColumnsCustomer.Name = "viewShowColumnsCustomer";
        this.viewShowColumnsCustomer.Size = new System.Drawing.Size(168, 22);
        this.viewShowColumnsCustomer.Text = "Customer";
        this.viewShowColumnsCustomer.Click += new System.EventHandler(this.OnViewShowColumn);
        // 
        // viewShowColumnsCustomerRefNr
        // 
        this.controlState.SetControlKey(this.viewShowColumnsCustomerRefNr, "viewShowColumnsCustomerRefNr");
        this.viewShowColumnsCustomerRefNr.Name = "viewShowColumnsCustomerRefNr";
        this.viewShowColumnsCustomerRefNr.Size = new System.Drawing.Size(168, 22);
        this.viewShowColumnsCustomerRefNr.Text = "Customer Ref. Nr.";
        this.viewShowColumnsCustomerRefNr.Click += new System.EventHandler(this.OnViewShowColumn);
        // 
        // viewShowColumnsDescription
        // 
        this.controlState.SetControlKey(this.viewShowColumnsDescription, "viewShowColumnsDescription");
        this.viewShowColumnsDescription.Name = "viewShowColumnsDescription";
        this.viewShowColumnsDescription.Size = new System.Drawing.Size(168, 22);
        this.viewShowColumnsDescription.Text = "Description";
        this.viewShowColumnsDescription.Click += new System.EventHandler(this.OnViewShowColumn);
        // 
        // viewShowColumnsProjectDescription
        // 
        this.controlState.SetControlKey(this.viewShowColumnsProjectDescription, "viewShowColumnsProjectDescription");
        this.viewShowColumnsProjectDescription.Name = "viewShowColumnsProjectDescription";
        this.viewShowColumnsProjectDescription.Size = new System.Drawing.Size(168, 22);
        this.viewShowColumnsProjectDescription.Text = "Project";
        this.viewShowColumnsProjectDescription.Click += new System.EventHandler(this.OnViewShowColumn);
        // 
        // viewShowColumnsTask
        // 
        this.controlState.SetControlKey(this.viewShowColumnsTask, "viewShowColumnsTask");
        this.viewShowColumnsTask.Name = "viewShowColumnsTask";
        this.viewShowColumnsTask.Size = new System.Drawing.Size(168, 22);
        this.viewShowColumnsTask.Text = "Task";
        this.viewShowColumnsTask.Click += new System.EventHandler(this.OnViewShowColumn);
        // 
        // viewShowColumnsStart
        // 
        this.controlState.SetControlKey(this.viewShowColumnsStart, "viewShowColumnsStart");
        this.viewShowColumnsStart.Name = "viewShowColumnsStart";
        this.viewShowColumnsStart.Size = new System.Drawing.Size(168, 22);
        this.viewShowColumnsStart.Text = "Start";
        this.viewShowColumnsStart.Click += new System.EventHandler(this.OnViewShowColumn);
        // 
        // viewShowColumnsEnd
        // 
        this.controlState.SetControlKey(this.viewShowColumnsEnd, "viewShowColumnsEnd");
        this.viewShowColumnsEnd.Name = "viewShowColumnsEnd";
        this.viewShowColumnsEnd.Size = new System.Drawing.Size(168, 22);
        this.viewShowColumnsEnd.Text = "End";
        this.viewShowColumnsEnd.Click += new System.EventHandler(this.OnViewShowColumn);
        // 
        // viewShowColumnsWorking
        // 
        this.controlState.SetControlKey(this.viewShowColumnsWorking, "viewShowColumnsWorking");
        this.viewShowColumnsWorking.Name = "viewShowColumnsWorking";
        this.viewShowColumnsWorking.Size = new System.Drawing.Size(168, 22);
        this.viewShowColumnsWorking.Text = "Working time";
        this.viewShowColumnsWorking.Click += new System.EventHandler(this.OnViewShowColumn);
        // 
        // viewShowColumnsBreak
        // 
        this.controlState.SetControlKey(this.viewShowColumnsBreak, "viewShowColumnsBreak");
        this.viewShowColumnsBreak.Name = "viewShowColumnsBreak";
        this.viewShowColumnsBreak.Size = new System.Drawing.Size(168, 22);
        this.viewShowColumnsBreak.Text = "Break";
        this.viewShowColumnsBreak.Click += new System.EventHandler(this.OnViewShowColumn);
        // 
        // viewShowColumnsLeave
        // 
        this.controlState.SetControlKey(this.viewShowColumnsLeave, "viewShowColumnsLeave");
        this.viewShowColumnsLeave.Name = "viewShowColumnsLeave";
        this.viewShowColumnsLeave.Size = new System.Drawing.Size(168, 22);
        this.viewShowColumnsLeave.Text = "Leave";
        this.viewShowColumnsLeave.Click += new System.EventHandler(this.OnViewShowColumn);
        // 
        // viewShowColumnsOnCallService
        // 
        this.controlState.SetControlKey(this.viewShowColumnsOnCallService, "viewShowColumnsOnCallService");
        this.viewShowColumnsOnCallService.Name = "viewShowColumnsOnCallService";
        this.viewShowColumnsOnCallService.Size = new System.Drawing.Size(168, 22);
        this.viewShowColumnsOnCallService.Text = "On call service";
        this.viewShowColumnsOnCallService.Click += new System.EventHandler(this.OnViewShowColumn);
        // 
        // viewShowColumnsCutTime
        // 
        this.controlState.SetControlKey(this.viewShowColumnsCutTime, "viewShowColumnsCutTime");
        this.viewShowColumnsCutTime.Name = "viewShowColumnsCutTime";
        this.viewShowColumnsCutTime.Size = new System.Drawing.Size(168, 22);
        this.viewShowColumnsCutTime.Text = "Cut Time";
        this.viewShowColumnsCutTime.Click += new System.EventHandler(this.OnViewShowColumn);
        // 
        // viewShowColumnsOvertime
        // 
        this.controlState.SetControlKey(this.viewShowColumnsOvertime, "viewShowColumnsOvertime");
        this.viewShowColumnsOvertime.Name = "viewShowColumnsOvertime";
        this.viewShowColumnsOvertime.Size = new System.Drawing.Size(168, 22);
        this.viewShowColumnsOvertime.Text = "OvertimeSetting";
        this.viewShowColumnsOvertime.Click += new System.EventHandler(this.OnViewShowColumn);
        // 
        // viewShowColumnsSick
        // 
        this.controlState.SetControlKey(this.viewShowColumnsSick, "viewShowColumnsSick");
        this.viewShowColumnsSick.Name = "viewShowColumnsSick";
        this.viewShowColumnsSick.Size = new System.Drawing.Size(168, 22);
        this.viewShowColumnsSick.Text = "Sick";
        this.viewShowColumnsSick.Click += new System.EventHandler(this.OnViewShowColumn);
        // 
        // viewShowColumnsJourney
        // 
        this.controlState.SetControlKey(this.viewShowColumnsJourney, "viewShowColumnsJourney");
        this.viewShowColumnsJourney.Name = "viewShowColumnsJourney";
        this.viewShowColumnsJourney.Size = new System.Drawing.Size(168, 22);
        this.viewShowColumnsJourney.Text = "Journey";
        this.viewShowColumnsJourney.Click += new System.EventHandler(this.OnViewShowColumn);
        // 
        // viewShowColumnsIsImportant
        // 
        this.controlState.SetControlKey(this.viewShowColumnsIsImportant, "viewShowColumnsIsImportant");
        this.viewShowColumnsIsImportant.Name = "viewShowColumnsIsImportant";
        this.viewShowColumnsIsImportant.Size = new System.Drawing.Size(168, 22);
        this.viewShowColumnsIsImportant.Text = "Is Important";
        this.viewShowColumnsIsImportant.Click += new System.EventHandler(this.OnViewShowColumn);
        // 
        // viewShowColumnsOnSite
        // 
        this.controlState.SetControlKey(this.viewShowColumnsOnSite, "viewShowColumnsOnSite");
        this.viewShowColumnsOnSite.Name = "viewShowColumnsOnSite";
        this.viewShowColumnsOnSite.Size = new System.Drawing.Size(168, 22);
        this.viewShowColumnsOnSite.Text = "Is onsite";
        this.viewShowColumnsOnSite.Click += new System.EventHandler(this.OnViewShowColumn);
        // 
        // viewShowColumnsNotInvoiced
        // 
        this.controlState.SetControlKey(this.viewShowColumnsNotInvoiced, "viewShowColumnsNotInvoiced");
        this.viewShowColumnsNotInvoiced.Name = "viewShowColumnsNotInvoiced";
        this.viewShowColumnsNotInvoiced.Size = new System.Drawing.Size(168, 22);
        this.viewShowColumnsNotInvoiced.Text = "Is not invoiced";
        this.viewShowColumnsNotInvoiced.Click += new System.EventHandler(this.OnViewShowColumn);
        // 
        // viewShowColumnsLogonOrigin
        // 
        this.controlState.SetControlKey(this.viewShowColumnsLogonOrigin, "viewShowColumnsLogonOrigin");
        this.viewShowColumnsLogonOrigin.Name = "viewShowColumnsLogonOrigin";
        this.viewShowColumnsLogonOrigin.Size = new System.Drawing.Size(168, 22);
        this.viewShowColumnsLogonOrigin.Text = "Logged on at";
        this.viewShowColumnsLogonOrigin.Click += new System.EventHandler(this.OnViewShowColumn);
        // 
        // viewShowColumnsLogonGeoAddress
        // 
        this.controlState.SetControlKey(this.viewShowColumnsLogonGeoAddress, "viewShowColumnsLogonGeoAddress");
        this.viewShowColumnsLogonGeoAddress.Name = "viewShowColumnsLogonGeoAddress";
        this.viewShowColumnsLogonGeoAddress.Size = new System.Drawing.Size(168, 22);
        this.viewShowColumnsLogonGeoAddress.Text = "Logon GPS";
        this.viewShowColumnsLogonGeoAddress.Click += new System.EventHandler(this.OnViewShowColumn);
        // 
        // viewShowColumnsLogoffOrigin
        // 
        this.controlState.SetControlKey(this.viewShowColumnsLogoffOrigin, "viewShowColumnsLogoffOrigin");
        this.viewShowColumnsLogoffOrigin.Name = "viewShowColumnsLogoffOrigin";
        this.viewShowColumnsLogoffOrigin.Size = new System.Drawing.Size(168, 22);
        this.viewShowColumnsLogoffOrigin.Text = "Logged off at";
        this.viewShowColumnsLogoffOrigin.Click += new System.EventHandler(this.OnViewShowColumn);
        // 
        // viewShowColumnsLogoffGeoAddress
        // 
        this.controlState.SetControlKey(this.viewShowColumnsLogoffGeoAddress, "viewShowColumnsLogoffGeoAddress");
        this.viewShowColumnsLogoffGeoAddress.Name = "viewShowColumnsLogoffGeoAddress";
        this.viewShowColumnsLogoffGeoAddress.Size = new System.Drawing.Size(168, 22);
        this.viewShowColumnsLogoffGeoAddress.Text = "Logoff GPS";
        this.viewShowColumnsLogoffGeoAddress.Click += new System.EventHandler(this.OnViewShowColumn);
        // 
        // viewShowColumnsCreated
        // 
        this.controlState.SetControlKey(this.viewShowColumnsCreated, "viewShowColumnsCreated");
        this.viewShowColumnsCreated.Name = "viewShowColumnsCreated";
        this.viewShowColumnsCreated.Size = new System.Drawing.Size(168, 22);
        this.viewShowColumnsCreated.Text = "Created";
        this.viewShowColumnsCreated.Click += new System.EventHandler(this.OnViewShowColumn);
        // 
        // viewShowColumnsCreatedBy
        // 
        this.controlState.SetControlKey(this.viewShowColumnsCreatedBy, "viewShowColumnsCreatedBy");
        this.viewShowColumnsCreatedBy.Name = "viewShowColumnsCreatedBy";
        this.viewShowColumnsCreatedBy.Size = new System.Drawing.Size(168, 22);
        this.viewShowColumnsCreatedBy.Text = "Created By";
        this.viewShowColumnsCreatedBy.Click += new System.EventHandler(this.OnViewShowColumn);
        // 
        // viewShowColumnsLastUpdate
        // 
        this.controlState.SetControlKey(this.viewShowColumnsLastUpdate, "viewShowColumnsLastUpdate");
        this.viewShowColumnsLastUpdate.Name = "viewShowColumnsLastUpdate";
        this.viewShowColumnsLastUpdate.Size = new System.Drawing.Size(168, 22);
        this.viewShowColumnsLastUpdate.Text = "Last Update";
        this.viewShowColumnsLastUpdate.Click += new System.EventHandler(this.OnViewShowColumn);
        // 
        // viewShowColumnsLastUpdateBy
        // 
        this.controlState.SetControlKey(this.viewShowColumnsLastUpdateBy, "viewShowColumnsLastUpdateBy");
        this.viewShowColumnsLastUpdateBy.Name = "viewShowColumnsLastUpdateBy";
        this.viewShowColumnsLastUpdateBy.Size = new System.Drawing.Size(168, 22);
        this.viewShowColumnsLastUpdateBy.Text = "Last Update By";
        this.viewShowColumnsLastUpdateBy.Click += new System.EventHandler(this.OnViewShowColumn);
        // 
        // toolStripMenuItem12
        // 
        this.controlState.SetControlKey(this.toolStripMenuItem12, "toolStripMenuItem12");
        this.toolStripMenuItem12.Name = "toolStripMenuItem12";
        this.toolStripMenuItem12.Size = new System.Drawing.Size(220, 6);
        // 
        // viewTimeFormatting
        // 
        this.controlState.SetControlKey(this.viewTimeFormatting, "viewTimeFormatting");
        this.viewTimeFormatting.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewTime60units,
            this.viewTime100units});
        this.viewTimeFormatting.Name = "viewTimeFormatting";
        this.viewTimeFormatting.Size = new System.Drawing.Size(223, 22);
        this.viewTimeFormatting.Text = "Time Formatting";
        // 
        // viewTime60units
        // 
        this.controlState.SetControlKey(this.viewTime60units, "viewTime60units");
        this.viewTime60units.Name = "viewTime60units";
        this.viewTime60units.Size = new System.Drawing.Size(121, 22);
        this.viewTime60units.Text = "60 units";
        this.viewTime60units.Click += new System.EventHandler(this.OnViewChangeTimeFormatting);
        // 
        // viewTime100units
        // 
        this.controlState.SetControlKey(this.viewTime100units, "unitsToolStripMenuItem1");
        this.viewTime100units.Name = "viewTime100units";
        this.viewTime100units.Size = new System.Drawing.Size(121, 22);
        this.viewTime100units.Text = "100 units";
        this.viewTime100units.Click += new System.EventHandler(this.OnViewChangeTimeFormatting);
        // 
        // viewDisplayTimeEntryPopups
        // 
        this.controlState.SetControlKey(this.viewDisplayTimeEntryPopups, "viewDisplayTimeEntryPopups");
        this.viewDisplayTimeEntryPopups.Name = "viewDisplayTimeEntryPopups";
        this.viewDisplayTimeEntryPopups.Size = new System.Drawing.Size(223, 22);
        this.viewDisplayTimeEntryPopups.Text = "Display Time Entry Popups";
        this.viewDisplayTimeEntryPopups.Click += new System.EventHandler(this.OnViewDisplayTimeEntryPopups);
        // 
        // toolStripSeparator6
        // 
        this.controlState.SetControlKey(this.toolStripSeparator6, "toolStripSeparator6");
        this.toolStripSeparator6.Name = "toolStripSeparator6";
        this.toolStripSeparator6.Size = new System.Drawing.Size(220, 6);
        // 
        // viewShowMissingdays
        // 
        this.controlState.SetControlKey(this.viewShowMissingdays, "viewShowMissingdays");
        this.viewShowMissingdays.Name = "viewShowMissingdays";
        this.viewShowMissingdays.Size = new System.Drawing.Size(223, 22);
        this.viewShowMissingdays.Text = "Highlight &missing Workdays";
        this.viewShowMissingdays.Click += new System.EventHandler(this.OnViewShowMissingDays);
        // 
        // viewShowChanges
        // 
        this.controlState.SetControlKey(this.viewShowChanges, "viewShowChanges");
        this.viewShowChanges.Name = "viewShowChanges";
        this.viewShowChanges.Size = new System.Drawing.Size(223, 22);
        this.viewShowChanges.Text = "Highlight &Changes";
        this.viewShowChanges.Click += new System.EventHandler(this.OnViewShowChanges);
        // 
        // toolStripSeparator7
        // 
        this.controlState.SetControlKey(this.toolStripSeparator7, "toolStripSeparator7");
        this.toolStripSeparator7.Name = "toolStripSeparator7";
        this.toolStripSeparator7.Size = new System.Drawing.Size(220, 6);
        // 
        // viewShowWeekdays
        // 
        this.controlState.SetControlKey(this.viewShowWeekdays, "viewShowWeekdays");
        this.viewShowWeekdays.Name = "viewShowWeekdays";
        this.viewShowWeekdays.Size = new System.Drawing.Size(223, 22);
        this.viewShowWeekdays.Text = "Show Week&days";
        this.viewShowWeekdays.Click += new System.EventHandler(this.OnViewShowWeekdays);
        // 
        // viewShowBreaks
        // 
        this.controlState.SetControlKey(this.viewShowBreaks, "viewShowBreaks");
        this.viewShowBreaks.Name = "viewShowBreaks";
        this.viewShowBreaks.Size = new System.Drawing.Size(223, 22);
        this.viewShowBreaks.Text = "Show &Breaks";
        this.viewShowBreaks.Click += new System.EventHandler(this.OnViewShowBreaks);
        // 
        // viewShowHolidays
        // 
        this.controlState.SetControlKey(this.viewShowHolidays, "viewShowHolidays");
        this.viewShowHolidays.Name = "viewShowHolidays";
        this.viewShowHolidays.Size = new System.Drawing.Size(223, 22);
        this.viewShowHolidays.Text = "Show &Holidays";
        this.viewShowHolidays.Click += new System.EventHandler(this.OnViewShowHolidays);
        // 
        // viewShowWeekends
        // 
        this.controlState.SetControlKey(this.viewShowWeekends, "viewShowWeekends");
        this.viewShowWeekends.Name = "viewShowWeekends";
        this.viewShowWeekends.Size = new System.Drawing.Size(223, 22);
        this.viewShowWeekends.Text = "Show &Weekends";
        this.viewShowWeekends.Click += new System.EventHandler(this.OnViewShowWeekends);
        // 
        // viewShowDataPreview
        // 
        this.controlState.SetControlKey(this.viewShowDataPreview, "viewShowDataPreview");
        this.viewShowDataPreview.Name = "viewShowDataPreview";
        this.viewShowDataPreview.Size = new System.Drawing.Size(223, 22);
        this.viewShowDataPreview.Text = "Show &Data preview";
        this.viewShowDataPreview.Click += new System.EventHandler(this.OnViewShowDataPreview);
        // 
        // menuFilter
        // 
        this.controlState.SetControlKey(this.menuFilter, "menuFilter");
        this.menuFilter.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewChangeReportFilter,
            this.viewSaveReportFilter,
            this.viewOrganizeReportFilter,
            this.toolStripMenuItem15,
            this.viewChangeMarker});
        this.menuFilter.Name = "menuFilter";
        this.menuFilter.Size = new System.Drawing.Size(45, 20);
        this.menuFilter.Text = "F&ilter";
        // 
        // viewChangeReportFilter
        // 
        this.controlState.SetControlKey(this.viewChangeReportFilter, "viewChangeReportFilter");
        this.viewChangeReportFilter.Image = global::TellaLin.TelviLia.Properties.Resources.FilterEntry;
        this.viewChangeReportFilter.Name = "viewChangeReportFilter";
        this.viewChangeReportFilter.Size = new System.Drawing.Size(194, 22);
        this.viewChangeReportFilter.Text = "Change Report Filter ...";
        this.viewChangeReportFilter.Click += new System.EventHandler(this.OnViewChangeReportFilter);
        // 
        // viewSaveReportFilter
        // 
        this.controlState.SetControlKey(this.viewSaveReportFilter, "viewSaveReportFilter");
        this.viewSaveReportFilter.Image = global::TellaLin.TelviLia.Properties.Resources.saveHS;
        this.viewSaveReportFilter.Name = "viewSaveReportFilter";
        this.viewSaveReportFilter.Size = new System.Drawing.Size(194, 22);
        this.viewSaveReportFilter.Text = "&Save Filter ...";
        this.viewSaveReportFilter.Click += new System.EventHandler(this.OnViewSaveReportFilter);
        // 
        // viewOrganizeReportFilter
        // 
        this.controlState.SetControlKey(this.viewOrganizeReportFilter, "viewOrganizeReportFilter");
        this.viewOrganizeReportFilter.Image = global::TellaLin.TelviLia.Properties.Resources.OrganizerHS;
        this.viewOrganizeReportFilter.Name = "viewOrganizeReportFilter";
        this.viewOrganizeReportFilter.Size = new System.Drawing.Size(194, 22);
        this.viewOrganizeReportFilter.Text = "&Organize Filter ...";
        this.viewOrganizeReportFilter.Click += new System.EventHandler(this.OnViewOrganizeReportFilter);
        // 
        // toolStripMenuItem15
        // 
        this.controlState.SetControlKey(this.toolStripMenuItem15, "toolStripMenuItem15");
        this.toolStripMenuItem15.Name = "toolStripMenuItem15";
        this.toolStripMenuItem15.Size = new System.Drawing.Size(191, 6);
        // 
        // viewChangeMarker
        // 
        this.controlState.SetControlKey(this.viewChangeMarker, "viewChangeMarker");
        this.viewChangeMarker.Image = global::TellaLin.TelviLia.Properties.Resources.apply_icon;
        this.viewChangeMarker.Name = "viewChangeMarker";
        this.viewChangeMarker.Size = new System.Drawing.Size(194, 22);
        this.viewChangeMarker.Text = "Change &Marker ...";
        this.viewChangeMarker.Click += new System.EventHandler(this.OnChangeMarker);
        // 
        // menuReports
        // 
        this.controlState.SetControlKey(this.menuReports, "menuReports");
        this.menuReports.Name = "menuReports";
        this.menuReports.Size = new System.Drawing.Size(59, 20);
        this.menuReports.Text = "&Reports";
        // 
        // menuStaticData
        // 
        this.controlState.SetControlKey(this.menuStaticData, "menuStaticData");
        this.menuStaticData.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.extrasEditProfileTpONE,
            this.extrasEditProfiles,
            this.profileSeparator,
            this.extrasEditTeams,
            this.extrasEditDepartments,
            this.extrasEditBranches,
            this.groupSeparator,
            this.extrasEditProjects,
            this.extrasEditCommonTasks,
            this.customerSeparator,
            this.extrasEditCustomers});
        this.menuStaticData.Name = "menuStaticData";
        this.menuStaticData.Size = new System.Drawing.Size(74, 20);
        this.menuStaticData.Text = "Static &data";
        // 
        // extrasEditProfileTpONE
        // 
        this.controlState.SetControlKey(this.extrasEditProfileTpONE, "extrasEditProfileTpONE");
        this.extrasEditProfileTpONE.Image = global::TellaLin.TelviLia.Properties.Resources.UserAccounts;
        this.extrasEditProfileTpONE.Name = "extrasEditProfileTpONE";
        this.extrasEditProfileTpONE.Size = new System.Drawing.Size(190, 22);
        this.extrasEditProfileTpONE.Text = "Edit &Profile ...";
        this.extrasEditProfileTpONE.Click += new System.EventHandler(this.OnModifyProfile);
        // 
        // extrasEditProfiles
        // 
        this.controlState.SetControlKey(this.extrasEditProfiles, "extrasEditProfiles");
        this.extrasEditProfiles.Image = global::TellaLin.TelviLia.Properties.Resources.UserAccounts;
        this.extrasEditProfiles.Name = "extrasEditProfiles";
        this.extrasEditProfiles.Size = new System.Drawing.Size(190, 22);
        this.extrasEditProfiles.Text = "Edit &Profile ...";
        this.extrasEditProfiles.Click += new System.EventHandler(this.OnExtrasEditTellaLinProfiles);
        // 
        // profileSeparator
        // 
        this.controlState.SetControlKey(this.profileSeparator, "profileSeparator");
        this.profileSeparator.Name = "profileSeparator";
        this.profileSeparator.Size = new System.Drawing.Size(187, 6);
        // 
        // extrasEditTeams
        // 
        this.controlState.SetControlKey(this.extrasEditTeams, "extrasEditTeams");
        this.extrasEditTeams.Image = global::TellaLin.TelviLia.Properties.Resources.team16;
        this.extrasEditTeams.Name = "extrasEditTeams";
        this.extrasEditTeams.Size = new System.Drawing.Size(190, 22);
        this.extrasEditTeams.Text = "Edit &Teams ...";
        this.extrasEditTeams.Click += new System.EventHandler(this.OnExtrasEditTeams);
        // 
        // extrasEditDepartments
        // 
        this.controlState.SetControlKey(this.extrasEditDepartments, "extrasEditDepartments");
        this.extrasEditDepartments.Image = global::TellaLin.TelviLia.Properties.Resources.cardfile;
        this.extrasEditDepartments.Name = "extrasEditDepartments";
        this.extrasEditDepartments.Size = new System.Drawing.Size(190, 22);
        this.extrasEditDepartments.Text = "Edit &Departments ...";
        this.extrasEditDepartments.Click += new System.EventHandler(this.OnExtrasEditDepartments);
        // 
        // extrasEditBranches
        // 
        this.controlState.SetControlKey(this.extrasEditBranches, "extrasEditBranches");
        this.extrasEditBranches.Image = global::TellaLin.TelviLia.Properties.Resources.company;
        this.extrasEditBranches.Name = "extrasEditBranches";
        this.extrasEditBranches.Size = new System.Drawing.Size(190, 22);
        this.extrasEditBranches.Text = "Edit &Branches ...";
        this.extrasEditBranches.Click += new System.EventHandler(this.OnExtrasEditBranches);
        // 
        // groupSeparator
        // 
        this.controlState.SetControlKey(this.groupSeparator, "groupSeparator");
        this.groupSeparator.Name = "groupSeparator";
        this.groupSeparator.Size = new System.Drawing.Size(187, 6);
        // 
        // extrasEditProjects
        // 
        this.controlState.SetControlKey(this.extrasEditProjects, "extrasEditProjects");
        this.extrasEditProjects.Image = global::TellaLin.TelviLia.Properties.Resources.ProjectList1;
        this.extrasEditProjects.Name = "extrasEditProjects";
        this.extrasEditProjects.Size = new System.Drawing.Size(190, 22);
        this.extrasEditProjects.Text = "Edit Projects ...";
        this.extrasEditProjects.Click += new System.EventHandler(this.OnExtrasEditProjects);
        // 
        // extrasEditCommonTasks
        // 
        this.controlState.SetControlKey(this.extrasEditCommonTasks, "extrasEditCommonTasks");
        this.extrasEditCommonTasks.Image = global::TellaLin.TelviLia.Properties.Resources.ServiceIcon16;
        this.extrasEditCommonTasks.Name = "extrasEditCommonTasks";
        this.extrasEditCommonTasks.Size = new System.Drawing.Size(190, 22);
        this.extrasEditCommonTasks.Text = "Edit Common Tasks ...";
        this.extrasEditCommonTasks.Click += new System.EventHandler(this.OnExtrasEditCommonTasks);
        // 
        // customerSeparator
        // 
        this.controlState.SetControlKey(this.customerSeparator, "customerSeparator");
        this.customerSeparator.Name = "customerSeparator";
        this.customerSeparator.Size = new System.Drawing.Size(187, 6);
        // 
        // extrasEditCustomers
        // 
        this.controlState.SetControlKey(this.extrasEditCustomers, "extrasEditCustomers");
        this.extrasEditCustomers.Image = ((System.Drawing.Image)(resources.GetObject("extrasEditCustomers.Image")));
        this.extrasEditCustomers.Name = "extrasEditCustomers";
        this.extrasEditCustomers.Size = new System.Drawing.Size(190, 22);
        this.extrasEditCustomers.Text = "Edit Customers ...";
        this.extrasEditCustomers.Click += new System.EventHandler(this.OnExtrasEditCustomers);
        // 
        // menuTerminals
        // 
        this.controlState.SetControlKey(this.menuTerminals, "menuTerminals");
        this.menuTerminals.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.terminalsReadUpdate,
            this.toolStripMenuItem9,
            this.terminalsEdit,
            this.terminalsTransponder,
            this.toolStripMenuItem10,
            this.terminalsCheckInOut});
        this.menuTerminals.Name = "menuTerminals";
        this.menuTerminals.Size = new System.Drawing.Size(69, 20);
        this.menuTerminals.Text = "Terminals";
        // 
        // terminalsReadUpdate
        // 
        this.controlState.SetControlKey(this.terminalsReadUpdate, "terminalsReadUpdate");
        this.terminalsReadUpdate.Name = "terminalsReadUpdate";
        this.terminalsReadUpdate.ShortcutKeys = Keys.Control | Keys.F5;
        this.terminalsReadUpdate.Size = new System.Drawing.Size(220, 22);
        this.terminalsReadUpdate.Text = "Read / update data";
        this.terminalsReadUpdate.Click += new System.EventHandler(this.OnTerminalSyncClick);
        // 
        // toolStripMenuItem9
        // 
        this.controlState.SetControlKey(this.toolStripMenuItem9, "toolStripMenuItem9");
        this.toolStripMenuItem9.Name = "toolStripMenuItem9";
        this.toolStripMenuItem9.Size = new System.Drawing.Size(217, 6);
        // 
        // terminalsEdit
        // 
        this.controlState.SetControlKey(this.terminalsEdit, "terminalsEdit");
        this.terminalsEdit.Name = "terminalsEdit";
        this.terminalsEdit.Size = new System.Drawing.Size(220, 22);
        this.terminalsEdit.Text = "Terminals ...";
        this.terminalsEdit.Click += new System.EventHandler(this.OnTerminalsEditClick);
        // 
        // terminalsTransponder
        // 
        this.controlState.SetControlKey(this.terminalsTransponder, "terminalsTransponder");
        this.terminalsTransponder.Name = "terminalsTransponder";
        this.terminalsTransponder.Size = new System.Drawing.Size(220, 22);
        this.terminalsTransponder.Text = "Transponder ..";
        this.terminalsTransponder.Click += new System.EventHandler(this.OnTransponderClick);
        // 
        // toolStripMenuItem10
        // 
        this.controlState.SetControlKey(this.toolStripMenuItem10, "toolStripMenuItem10");
        this.toolStripMenuItem10.Name = "toolStripMenuItem10";
        this.toolStripMenuItem10.Size = new System.Drawing.Size(217, 6);
        // 
        // terminalsCheckInOut
        // 
        this.controlState.SetControlKey(this.terminalsCheckInOut, "terminalsCheckInOut");
        this.terminalsCheckInOut.Name = "terminalsCheckInOut";
        this.terminalsCheckInOut.Size = new System.Drawing.Size(220, 22);
        this.terminalsCheckInOut.Text = "Check in / out logging";
        this.terminalsCheckInOut.Click += new System.EventHandler(this.OnTerminalsCheckInOutClick);
        // 
        // menuExtras
        // 
        this.controlState.SetControlKey(this.menuExtras, "menuExtras");
        this.menuExtras.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.extrasLockMonths,
            this.toolStripMenuItem3,
            this.addOnTpHolidayEditor,
            this.menuExtrasSynchronization,
            this.menuExtrasDSGVODataDeletion,
            this.menuExtrasAdminSetCoreTimes,
            this.toolStripMenuItem6,
            this.menuExtrasCustomFields,
            this.menuExtrasDocStorage,
            this.menuExtrasOptions});
        this.menuExtras.Name = "menuExtras";
        this.menuExtras.Size = new System.Drawing.Size(50, 20);
        this.menuExtras.Text = "&Extras";
        // 
        // extrasLockMonths
        // 
        this.controlState.SetControlKey(this.extrasLockMonths, "extrasLockMonths");
        this.extrasLockMonths.Image = global::TellaLin.TelviLia.Properties.Resources.calendar_view_month_icon;
        this.extrasLockMonths.Name = "extrasLockMonths";
        this.extrasLockMonths.Size = new System.Drawing.Size(231, 22);
        this.extrasLockMonths.Text = "Lock Months ...";
        this.extrasLockMonths.Click += new System.EventHandler(this.OnExtrasLockMonth);
        // 
        // toolStripMenuItem3
        // 
        this.controlState.SetControlKey(this.toolStripMenuItem3, "toolStripMenuItem3");
        this.toolStripMenuItem3.Name = "toolStripMenuItem3";
        this.toolStripMenuItem3.Size = new System.Drawing.Size(228, 6);
        // 
        // addOnTpHolidayEditor
        // 
        this.controlState.SetControlKey(this.addOnTpHolidayEditor, "addOnTpHolidayEditor");
        this.addOnTpHolidayEditor.Image = global::TellaLin.TelviLia.Properties.Resources.HolidayEditor_S;
        this.addOnTpHolidayEditor.Name = "addOnTpHolidayEditor";
        this.addOnTpHolidayEditor.Size = new System.Drawing.Size(231, 22);
        this.addOnTpHolidayEditor.Text = "&Tp Holiday Editor ...";
        this.addOnTpHolidayEditor.Click += new System.EventHandler(this.OnAddOnsTpHolidayEditor);
        // 
        // menuExtrasSynchronization
        // 
        this.controlState.SetControlKey(this.menuExtrasSynchronization, "extrasSynchronization");
        this.menuExtrasSynchronization.Image = global::TellaLin.TelviLia.Properties.Resources.Synchronize1;
        this.menuExtrasSynchronization.Name = "menuExtrasSynchronization";
        this.menuExtrasSynchronization.Size = new System.Drawing.Size(231, 22);
        this.menuExtrasSynchronization.Text = "&Synchronization ...";
        this.menuExtrasSynchronization.Click += new System.EventHandler(this.OnAddOnsMelneTix);
        // 
        // menuExtrasDSGVODataDeletion
        // 
        this.controlState.SetControlKey(this.menuExtrasDSGVODataDeletion, "extrasDSGVODataDeletion");
        this.menuExtrasDSGVODataDeletion.Name = "menuExtrasDSGVODataDeletion";
        this.menuExtrasDSGVODataDeletion.Size = new System.Drawing.Size(231, 22);
        this.menuExtrasDSGVODataDeletion.Text = "GDPR data deletion process ...";
        this.menuExtrasDSGVODataDeletion.Click += new System.EventHandler(this.OnDSGVODataDeletion);
        // 
        // menuExtrasAdminSetCoreTimes
        // 
        this.controlState.SetControlKey(this.menuExtrasAdminSetCoreTimes, "extrasAdminSetCoreTimes");
        this.menuExtrasAdminSetCoreTimes.Name = "menuExtrasAdminSetCoreTimes";
        this.menuExtrasAdminSetCoreTimes.Size = new System.Drawing.Size(231, 22);
        this.menuExtrasAdminSetCoreTimes.Text = "Set &core times ...";
        this.menuExtrasAdminSetCoreTimes.Click += new System.EventHandler(this.OnAdminSetCoreTimes);
        // 
        // toolStripMenuItem6
        // 
        this.controlState.SetControlKey(this.toolStripMenuItem6, "toolStripMenuItem6");
        this.toolStripMenuItem6.Name = "toolStripMenuItem6";
        this.toolStripMenuItem6.Size = new System.Drawing.Size(228, 6);
        // 
        // menuExtrasCustomFields
        // 
        this.controlState.SetControlKey(this.menuExtrasCustomFields, "extrasCustomFields");
        this.menuExtrasCustomFields.Name = "menuExtrasCustomFields";
        this.menuExtrasCustomFields.Size = new System.Drawing.Size(231, 22);
        this.menuExtrasCustomFields.Text = "&Extra fields ...";
        this.menuExtrasCustomFields.Click += new System.EventHandler(this.OnExtrasCustomFields);
        // 
        // menuExtrasDocStorage
        // 
        this.controlState.SetControlKey(this.menuExtrasDocStorage, "extrasDocStorage");
        this.menuExtrasDocStorage.Name = "menuExtrasDocStorage";
        this.menuExtrasDocStorage.Size = new System.Drawing.Size(231, 22);
        this.menuExtrasDocStorage.Text = "Document storage ...";
        this.menuExtrasDocStorage.Click += new System.EventHandler(this.OnExtrasDocumentStorage);
        // 
        // menuExtrasOptions
        // 
        this.controlState.SetControlKey(this.menuExtrasOptions, "menuExtrasOptions");
        this.menuExtrasOptions.Name = "menuExtrasOptions";
        this.menuExtrasOptions.Size = new System.Drawing.Size(231, 22);
        this.menuExtrasOptions.Text = "&Options ...";
        this.menuExtrasOptions.Click += new System.EventHandler(this.OnExtrasOptions);
        // 
        // menuLicenses
        // 
        this.controlState.SetControlKey(this.menuLicenses, "menuLicenses");
        this.menuLicenses.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpRegisterTellaLin});
        this.menuLicenses.Name = "menuLicenses";
        this.menuLicenses.Size = new System.Drawing.Size(63, 20);
        this.menuLicenses.Text = "Licenses";
        // 
        // helpRegisterTellaLin
        // 
        this.controlState.SetControlKey(this.helpRegisterTellaLin, "helpRegisterTellaLin");
        this.helpRegisterTellaLin.Name = "helpRegisterTellaLin";
        this.helpRegisterTellaLin.Size = new System.Drawing.Size(226, 22);
        this.helpRegisterTellaLin.Text = "&Enter License Informations ...";
        this.helpRegisterTellaLin.Click += new System.EventHandler(this.OnHelpRegisterTellaLin);
        // 
        // menuMobileSync
        // 
        this.controlState.SetControlKey(this.menuMobileSync, "menuMobileSync");
        this.menuMobileSync.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.syncMobileDevices,
            this.toolStripMenuItem2,
            this.syncConnectMobile});
        this.menuMobileSync.Name = "menuMobileSync";
        this.menuMobileSync.Size = new System.Drawing.Size(84, 20);
        this.menuMobileSync.Text = "Mobile Sync";
        // 
        // syncMobileDevices
        // 
        this.controlState.SetControlKey(this.syncMobileDevices, "syncMobileDevices");
        this.syncMobileDevices.Name = "syncMobileDevices";
        this.syncMobileDevices.Size = new System.Drawing.Size(222, 22);
        this.syncMobileDevices.Text = "&Sync mobile devices ...";
        this.syncMobileDevices.Click += new System.EventHandler(this.OnSyncMobileDevices);
        // 
        // toolStripMenuItem2
        // 
        this.controlState.SetControlKey(this.toolStripMenuItem2, "toolStripMenuItem2");
        this.toolStripMenuItem2.Name = "toolStripMenuItem2";
        this.toolStripMenuItem2.Size = new System.Drawing.Size(219, 6);
        // 
        // syncConnectMobile
        // 
        this.controlState.SetControlKey(this.syncConnectMobile, "syncConnectMobile");
        this.syncConnectMobile.Name = "syncConnectMobile";
        this.syncConnectMobile.Size = new System.Drawing.Size(222, 22);
        this.syncConnectMobile.Text = "Connect with mobile device";
        this.syncConnectMobile.Click += new System.EventHandler(this.OnConnectMobileDevices);
        // 
        // menuHelp
        // 
        this.controlState.SetControlKey(this.menuHelp, "menuHelp");
        this.menuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpAbout,
            this.helpCheckForUpdates,
            this.helpProductLine,
            this.toolStripMenuItem18,
            this.helpSupport,
            this.helpTeamViewer,
            this.helpUserManual,
            this.toolStripSeparator11,
            this.helpBuyThisProduct});
        this.menuHelp.Name = "menuHelp";
        this.menuHelp.Size = new System.Drawing.Size(44, 20);
        this.menuHelp.Text = "Help";
        // 
        // helpAbout
        // 
        this.controlState.SetControlKey(this.helpAbout, "helpAbout");
        this.helpAbout.Name = "helpAbout";
        this.helpAbout.Size = new System.Drawing.Size(243, 22);
        this.helpAbout.Text = "&About ...";
        this.helpAbout.Click += new System.EventHandler(this.OnHelpAbout);
        // 
        // helpCheckForUpdates
        // 
        this.controlState.SetControlKey(this.helpCheckForUpdates, "helpCheckForUpdates");
        this.helpCheckForUpdates.Name = "helpCheckForUpdates";
        this.helpCheckForUpdates.Size = new System.Drawing.Size(243, 22);
        this.helpCheckForUpdates.Text = "Check for &Updates ...";
        this.helpCheckForUpdates.Click += new System.EventHandler(this.OnHelpCheckForUpdates);
        // 
        // helpProductLine
        // 
        this.controlState.SetControlKey(this.helpProductLine, "helpProductLine");
        this.helpProductLine.Name = "helpProductLine";
        this.helpProductLine.Size = new System.Drawing.Size(243, 22);
        this.helpProductLine.Text = "Choose &Product-Line ...";
        this.helpProductLine.Click += new System.EventHandler(this.OnHelpProductLine);
        // 
        // toolStripMenuItem18
        // 
        this.controlState.SetControlKey(this.toolStripMenuItem18, "toolStripMenuItem18");
        this.toolStripMenuItem18.Name = "toolStripMenuItem18";
        this.toolStripMenuItem18.Size = new System.Drawing.Size(240, 6);
        // 
        // helpSupport
        // 
        this.controlState.SetControlKey(this.helpSupport, "helpSupport");
        this.helpSupport.Name = "helpSupport";
        this.helpSupport.Size = new System.Drawing.Size(243, 22);
        this.helpSupport.Text = "TellaLin &Support";
        this.helpSupport.Click += new System.EventHandler(this.OnHelpVisitTellaLin);
        // 
        // helpTeamViewer
        // 
        this.controlState.SetControlKey(this.helpTeamViewer, "helpTeamViewer");
        this.helpTeamViewer.Name = "helpTeamViewer";
        this.helpTeamViewer.Size = new System.Drawing.Size(243, 22);
        this.helpTeamViewer.Text = "&Consulting for time recording ...";
        this.helpTeamViewer.Click += new System.EventHandler(this.OnDownloadQuicksupport);
        // 
        // helpUserManual
        // 
        this.controlState.SetControlKey(this.helpUserManual, "helpUserManual");
        this.helpUserManual.Name = "helpUserManual";
        this.helpUserManual.Size = new System.Drawing.Size(243, 22);
        this.helpUserManual.Text = "&User Manual ...";
        this.helpUserManual.Click += new System.EventHandler(this.OnHelpUserManual);
        // 
        // toolStripSeparator11
        // 
        this.controlState.SetControlKey(this.toolStripSeparator11, "toolStripSeparator11");
        this.toolStripSeparator11.Name = "toolStripSeparator11";
        this.toolStripSeparator11.Size = new System.Drawing.Size(240, 6);
        // 
        // helpBuyThisProduct
        // 
        this.controlState.SetControlKey(this.helpBuyThisProduct, "helpBuyThisProduct");
        this.helpBuyThisProduct.Name = "helpBuyThisProduct";
        this.helpBuyThisProduct.Size = new System.Drawing.Size(243, 22);
        this.helpBuyThisProduct.Text = "&Buy this product ...";
        this.helpBuyThisProduct.Click += new System.EventHandler(this.OnHelpBuyThisProduct);
        // 
        // toolStripMenuItem14
        // 
        this.controlState.SetControlKey(this.toolStripMenuItem14, "toolStripMenuItem14");
        this.toolStripMenuItem14.Name = "toolStripMenuItem14";
        this.toolStripMenuItem14.Size = new System.Drawing.Size(273, 6);
        // 
        // toolStripMenuItem16
        // 
        this.controlState.SetControlKey(this.toolStripMenuItem16, "toolStripMenuItem16");
        this.toolStripMenuItem16.Name = "toolStripMenuItem16";
        this.toolStripMenuItem16.Size = new System.Drawing.Size(227, 6);
        // 
        // statusStrip
        // 
        this.controlState.SetControlKey(this.statusStrip, "statusStrip");
        this.statusStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
        this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel});
        this.statusStrip.Location = new System.Drawing.Point(0, 484);
        this.statusStrip.Name = "statusStrip";
        this.statusStrip.Size = new System.Drawing.Size(1008, 22);
        this.statusStrip.TabIndex = 2;
        // 
        // statusLabel
        // 
        this.controlState.SetControlKey(this.statusLabel, "statusLabel");
        this.statusLabel.Name = "statusLabel";
        this.statusLabel.Size = new System.Drawing.Size(0, 17);
        // 
        // toolStripContainer
        // 
        // 
        // toolStripContainer.BottomToolStripPanel
        // 
        this.controlState.SetControlKey(this.toolStripContainer.BottomToolStripPanel, "BottomToolStripPanel");
        // 
        // toolStripContainer.ContentPanel
        // 
        this.controlState.SetControlKey(this.toolStripContainer.ContentPanel, "ContentPanel");
        this.toolStripContainer.ContentPanel.Size = new System.Drawing.Size(1008, 406);
        this.controlState.SetControlKey(this.toolStripContainer, "toolStripContainer");
        this.toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
        // 
        // toolStripContainer.LeftToolStripPanel
        // 
        this.controlState.SetControlKey(this.toolStripContainer.LeftToolStripPanel, "LeftToolStripPanel");
        this.toolStripContainer.Location = new System.Drawing.Point(0, 24);
        this.toolStripContainer.Name = "toolStripContainer";
        // 
        // toolStripContainer.RightToolStripPanel
        // 
        this.controlState.SetControlKey(this.toolStripContainer.RightToolStripPanel, "RightToolStripPanel");
        this.toolStripContainer.Size = new System.Drawing.Size(1008, 460);
        this.toolStripContainer.TabIndex = 3;
        // 
        // toolStripContainer.TopToolStripPanel
        // 
        this.toolStripContainer.TopToolStripPanel.CausesValidation = false;
        this.controlState.SetControlKey(this.toolStripContainer.TopToolStripPanel, "");
        this.toolStripContainer.TopToolStripPanel.Controls.Add(this.stdToolStrip);
        this.toolStripContainer.TopToolStripPanel.Controls.Add(this.extrasToolStrip);
        this.toolStripContainer.TopToolStripPanel.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
        // 
        // stdToolStrip
        // 
        this.stdToolStrip.AllowMerge = false;
        this.controlState.SetControlKey(this.stdToolStrip, "stdToolStrip");
        this.stdToolStrip.Dock = System.Windows.Forms.DockStyle.None;
        this.stdToolStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
        this.stdToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.filePrintToolStrip,
            this.filePrintPreviewToolStrip,
            this.toolStripSeparator5,
            this.fileExportToExcelToolStrip,
            this.toolStripSeparator2,
            this.editCutToolStrip,
            this.editCopyToolStrip,
            this.editPasteToolStrip,
            this.editDeleteToolStrip,
            this.toolStripSeparator4,
            this.editCreateNewToolStrip,
            this.editEditEntryToolStrip,
            this.toolStripSeparator10,
            this.lstGroups,
            this.lstProfiles,
            this.profileModifyProfilesToolStrip});
        this.stdToolStrip.Location = new System.Drawing.Point(3, 0);
        this.stdToolStrip.Name = "stdToolStrip";
        this.stdToolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
        this.stdToolStrip.Size = new System.Drawing.Size(680, 27);
        this.stdToolStrip.TabIndex = 0;
        // 
        // filePrintToolStrip
        // 
        this.controlState.SetControlKey(this.filePrintToolStrip, "filePrintToolStrip");
        this.filePrintToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.filePrintToolStrip.Image = global::TellaLin.TelviLia.Properties.Resources.PrintHS;
        this.filePrintToolStrip.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.filePrintToolStrip.Name = "filePrintToolStrip";
        this.filePrintToolStrip.Size = new System.Drawing.Size(24, 24);
        this.filePrintToolStrip.Text = "Print";
        this.filePrintToolStrip.Click += new System.EventHandler(this.OnFilePrint);
        // 
        // filePrintPreviewToolStrip
        // 
        this.controlState.SetControlKey(this.filePrintPreviewToolStrip, "filePrintPreviewToolStrip");
        this.filePrintPreviewToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.filePrintPreviewToolStrip.Image = global::TellaLin.TelviLia.Properties.Resources.PrintPreviewHS;
        this.filePrintPreviewToolStrip.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.filePrintPreviewToolStrip.Name = "filePrintPreviewToolStrip";
        this.filePrintPreviewToolStrip.Size = new System.Drawing.Size(24, 24);
        this.filePrintPreviewToolStrip.Text = "Print Preview";
        this.filePrintPreviewToolStrip.Click += new System.EventHandler(this.OnFilePrintPreview);
        // 
        // toolStripSeparator5
        // 
        this.controlState.SetControlKey(this.toolStripSeparator5, "toolStripSeparator5");
        this.toolStripSeparator5.Name = "toolStripSeparator5";
        this.toolStripSeparator5.Size = new System.Drawing.Size(6, 27);
        // 
        // fileExportToExcelToolStrip
        // 
        this.controlState.SetControlKey(this.fileExportToExcelToolStrip, "fileExportToExcelToolStrip");
        this.fileExportToExcelToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.fileExportToExcelToolStrip.Image = global::TellaLin.TelviLia.Properties.Resources.Export;
        this.fileExportToExcelToolStrip.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.fileExportToExcelToolStrip.Name = "fileExportToExcelToolStrip";
        this.fileExportToExcelToolStrip.Size = new System.Drawing.Size(24, 24);
        this.fileExportToExcelToolStrip.Text = "Analyze with Microsoft Excel";
        this.fileExportToExcelToolStrip.Click += new System.EventHandler(this.OnFileExcelExport);
        // 
        // toolStripSeparator2
        // 
        this.controlState.SetControlKey(this.toolStripSeparator2, "toolStripSeparator2");
        this.toolStripSeparator2.Name = "toolStripSeparator2";
        this.toolStripSeparator2.Size = new System.Drawing.Size(6, 27);
        // 
        // editCutToolStrip
        // 
        this.controlState.SetControlKey(this.editCutToolStrip, "editCutToolStrip");
        this.editCutToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.editCutToolStrip.Image = global::TellaLin.TelviLia.Properties.Resources.CutHS;
        this.editCutToolStrip.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.editCutToolStrip.Name = "editCutToolStrip";
        this.editCutToolStrip.Size = new System.Drawing.Size(24, 24);
        this.editCutToolStrip.Text = "Cut";
        this.editCutToolStrip.Click += new System.EventHandler(this.OnEditCut);
        // 
        // editCopyToolStrip
        // 
        this.controlState.SetControlKey(this.editCopyToolStrip, "editCopyToolStrip");
        this.editCopyToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.editCopyToolStrip.Image = global::TellaLin.TelviLia.Properties.Resources.CopyHS;
        this.editCopyToolStrip.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.editCopyToolStrip.Name = "editCopyToolStrip";
        this.editCopyToolStrip.Size = new System.Drawing.Size(24, 24);
        this.editCopyToolStrip.Text = "Copy";
        this.editCopyToolStrip.Click += new System.EventHandler(this.OnEditCopy);
        // 
        // editPasteToolStrip
        // 
        this.controlState.SetControlKey(this.editPasteToolStrip, "editPasteToolStrip");
        this.editPasteToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.editPasteToolStrip.Image = global::TellaLin.TelviLia.Properties.Resources.PasteHS;
        this.editPasteToolStrip.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.editPasteToolStrip.Name = "editPasteToolStrip";
        this.editPasteToolStrip.Size = new System.Drawing.Size(24, 24);
        this.editPasteToolStrip.Text = "toolStripButton1";
        this.editPasteToolStrip.Click += new System.EventHandler(this.OnEditPaste);
        // 
        // editDeleteToolStrip
        // 
        this.controlState.SetControlKey(this.editDeleteToolStrip, "editDeleteToolStrip");
        this.editDeleteToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.editDeleteToolStrip.Image = ((System.Drawing.Image)(resources.GetObject("editDeleteToolStrip.Image")));
        this.editDeleteToolStrip.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.editDeleteToolStrip.Name = "editDeleteToolStrip";
        this.editDeleteToolStrip.Size = new System.Drawing.Size(24, 24);
        this.editDeleteToolStrip.Text = "Delete";
        this.editDeleteToolStrip.Click += new System.EventHandler(this.OnEditDelete);
        // 
        // toolStripSeparator4
        // 
        this.controlState.SetControlKey(this.toolStripSeparator4, "toolStripSeparator4");
        this.toolStripSeparator4.Name = "toolStripSeparator4";
        this.toolStripSeparator4.Size = new System.Drawing.Size(6, 27);
        // 
        // editCreateNewToolStrip
        // 
        this.controlState.SetControlKey(this.editCreateNewToolStrip, "editCreateNewToolStrip");
        this.editCreateNewToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.editCreateNewToolStrip.Image = global::TellaLin.TelviLia.Properties.Resources.NewEntry;
        this.editCreateNewToolStrip.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.editCreateNewToolStrip.Name = "editCreateNewToolStrip";
        this.editCreateNewToolStrip.Size = new System.Drawing.Size(24, 24);
        this.editCreateNewToolStrip.Text = "Create new Entry";
        this.editCreateNewToolStrip.Click += new System.EventHandler(this.OnEditCreateNewEntry);
        // 
        // editEditEntryToolStrip
        // 
        this.controlState.SetControlKey(this.editEditEntryToolStrip, "editEditEntryToolStrip");
        this.editEditEntryToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.editEditEntryToolStrip.Image = global::TellaLin.TelviLia.Properties.Resources.ModifyEntry;
        this.editEditEntryToolStrip.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.editEditEntryToolStrip.Name = "editEditEntryToolStrip";
        this.editEditEntryToolStrip.Size = new System.Drawing.Size(24, 24);
        this.editEditEntryToolStrip.Text = "Edit Entry";
        this.editEditEntryToolStrip.Click += new System.EventHandler(this.OnEditEditEntry);
        // 
        // toolStripSeparator10
        // 
        this.controlState.SetControlKey(this.toolStripSeparator10, "toolStripSeparator10");
        this.toolStripSeparator10.Name = "toolStripSeparator10";
        this.toolStripSeparator10.Size = new System.Drawing.Size(6, 27);
        // 
        // lstGroups
        // 
        this.lstGroups.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
        this.lstGroups.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
        this.controlState.SetControlKey(this.lstGroups, "lstGroups");
        this.lstGroups.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.lstGroups.Name = "lstGroups";
        this.lstGroups.Size = new System.Drawing.Size(200, 27);
        this.lstGroups.SelectedIndexChanged += new System.EventHandler(this.OnSelectGroup);
        // 
        // lstProfiles
        // 
        this.lstProfiles.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
        this.lstProfiles.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
        this.controlState.SetControlKey(this.lstProfiles, "lstProfiles");
        this.lstProfiles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.lstProfiles.Name = "lstProfiles";
        this.lstProfiles.Size = new System.Drawing.Size(200, 27);
        this.lstProfiles.SelectedIndexChanged += new System.EventHandler(this.OnChangeIdentity);
        // 
        // profileModifyProfilesToolStrip
        // 
        this.controlState.SetControlKey(this.profileModifyProfilesToolStrip, "profileModifyProfilesToolStrip");
        this.profileModifyProfilesToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.profileModifyProfilesToolStrip.Image = global::TellaLin.TelviLia.Properties.Resources.UserAccounts;
        this.profileModifyProfilesToolStrip.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.profileModifyProfilesToolStrip.Name = "profileModifyProfilesToolStrip";
        this.profileModifyProfilesToolStrip.Size = new System.Drawing.Size(24, 24);
        this.profileModifyProfilesToolStrip.Text = "Change current Profile";
        this.profileModifyProfilesToolStrip.Click += new System.EventHandler(this.OnModifyProfile);
        // 
        // extrasToolStrip
        // 
        this.extrasToolStrip.AllowMerge = false;
        this.controlState.SetControlKey(this.extrasToolStrip, "extrasToolStrip");
        this.extrasToolStrip.Dock = System.Windows.Forms.DockStyle.None;
        this.extrasToolStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
        this.extrasToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.extrasEditProjectsToolStrip,
            this.extrasEditCommonTasksToolStrip,
            this.extrasTpHolidayEditorToolStrip,
            this.extrasSynchronizationToolStrip,
            this.toolStripSeparator9,
            this.viewChangeReportFilterToolStrip,
            this.lstViewUseFilter,
            this.viewSaveReportFilterToolStrip,
            this.viewOrganizeReportFilterToolStrip,
            this.viewChangeMarkerToolStripButton,
            this.viewCloseReportFilterToolStrip});
        this.extrasToolStrip.Location = new System.Drawing.Point(3, 27);
        this.extrasToolStrip.Name = "extrasToolStrip";
        this.extrasToolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
        this.extrasToolStrip.Size = new System.Drawing.Size(436, 27);
        this.extrasToolStrip.TabIndex = 3;
        // 
        // extrasEditProjectsToolStrip
        // 
        this.controlState.SetControlKey(this.extrasEditProjectsToolStrip, "extrasEditProjectsToolStrip");
        this.extrasEditProjectsToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.extrasEditProjectsToolStrip.Image = global::TellaLin.TelviLia.Properties.Resources.ProjectList1;
        this.extrasEditProjectsToolStrip.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.extrasEditProjectsToolStrip.Name = "extrasEditProjectsToolStrip";
        this.extrasEditProjectsToolStrip.Size = new System.Drawing.Size(24, 24);
        this.extrasEditProjectsToolStrip.Text = "toolStripButton1";
        this.extrasEditProjectsToolStrip.Click += new System.EventHandler(this.OnExtrasEditProjects);
        // 
        // extrasEditCommonTasksToolStrip
        // 
        this.controlState.SetControlKey(this.extrasEditCommonTasksToolStrip, "extrasEditCommonTasksToolStrip");
        this.extrasEditCommonTasksToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.extrasEditCommonTasksToolStrip.Image = global::TellaLin.TelviLia.Properties.Resources.ServiceIcon16;
        this.extrasEditCommonTasksToolStrip.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.extrasEditCommonTasksToolStrip.Name = "extrasEditCommonTasksToolStrip";
        this.extrasEditCommonTasksToolStrip.Size = new System.Drawing.Size(24, 24);
        this.extrasEditCommonTasksToolStrip.Text = "Edit Common Tasks";
        this.extrasEditCommonTasksToolStrip.Click += new System.EventHandler(this.OnExtrasEditCommonTasks);
        // 
        // extrasTpHolidayEditorToolStrip
        // 
        this.controlState.SetControlKey(this.extrasTpHolidayEditorToolStrip, "extrasTpHolidayEditorToolStrip");
        this.extrasTpHolidayEditorToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.extrasTpHolidayEditorToolStrip.Image = global::TellaLin.TelviLia.Properties.Resources.HolidayEditor_S;
        this.extrasTpHolidayEditorToolStrip.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.extrasTpHolidayEditorToolStrip.Name = "extrasTpHolidayEditorToolStrip";
        this.extrasTpHolidayEditorToolStrip.Size = new System.Drawing.Size(24, 24);
        this.extrasTpHolidayEditorToolStrip.Text = "toolStripButton3";
        this.extrasTpHolidayEditorToolStrip.Click += new System.EventHandler(this.OnAddOnsTpHolidayEditor);
        // 
        // extrasSynchronizationToolStrip
        // 
        this.controlState.SetControlKey(this.extrasSynchronizationToolStrip, "extrasSynchronizationToolStrip");
        this.extrasSynchronizationToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.extrasSynchronizationToolStrip.Image = global::TellaLin.TelviLia.Properties.Resources.Synchronize1;
        this.extrasSynchronizationToolStrip.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.extrasSynchronizationToolStrip.Name = "extrasSynchronizationToolStrip";
        this.extrasSynchronizationToolStrip.Size = new System.Drawing.Size(24, 24);
        this.extrasSynchronizationToolStrip.Text = "toolStripButton1";
        this.extrasSynchronizationToolStrip.Click += new System.EventHandler(this.OnAddOnsMelneTix);
        // 
        // toolStripSeparator9
        // 
        this.controlState.SetControlKey(this.toolStripSeparator9, "toolStripSeparator9");
        this.toolStripSeparator9.Name = "toolStripSeparator9";
        this.toolStripSeparator9.Size = new System.Drawing.Size(6, 27);
        // 
        // viewChangeReportFilterToolStrip
        // 
        this.controlState.SetControlKey(this.viewChangeReportFilterToolStrip, "viewChangeReportFilterToolStrip");
        this.viewChangeReportFilterToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.viewChangeReportFilterToolStrip.Image = global::TellaLin.TelviLia.Properties.Resources.FilterEntry;
        this.viewChangeReportFilterToolStrip.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.viewChangeReportFilterToolStrip.Name = "viewChangeReportFilterToolStrip";
        this.viewChangeReportFilterToolStrip.Size = new System.Drawing.Size(24, 24);
        this.viewChangeReportFilterToolStrip.Text = "Change Report Filter ...";
        this.viewChangeReportFilterToolStrip.Click += new System.EventHandler(this.OnViewChangeReportFilter);
        // 
        // lstViewUseFilter
        // 
        this.controlState.SetControlKey(this.lstViewUseFilter, "lstViewUseFilter");
        this.lstViewUseFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.lstViewUseFilter.DropDownWidth = 200;
        this.lstViewUseFilter.Name = "lstViewUseFilter";
        this.lstViewUseFilter.Size = new System.Drawing.Size(200, 27);
        this.lstViewUseFilter.SelectedIndexChanged += new System.EventHandler(this.OnViewUseFilter);
        // 
        // viewSaveReportFilterToolStrip
        // 
        this.controlState.SetControlKey(this.viewSaveReportFilterToolStrip, "viewSaveReportFilterToolStrip");
        this.viewSaveReportFilterToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.viewSaveReportFilterToolStrip.Image = global::TellaLin.TelviLia.Properties.Resources.saveHS;
        this.viewSaveReportFilterToolStrip.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.viewSaveReportFilterToolStrip.Name = "viewSaveReportFilterToolStrip";
        this.viewSaveReportFilterToolStrip.Size = new System.Drawing.Size(24, 24);
        this.viewSaveReportFilterToolStrip.Text = "Save Filter ...";
        this.viewSaveReportFilterToolStrip.Click += new System.EventHandler(this.OnViewSaveReportFilter);
        // 
        // viewOrganizeReportFilterToolStrip
        // 
        this.controlState.SetControlKey(this.viewOrganizeReportFilterToolStrip, "viewOrganizeReportFilterToolStrip");
        this.viewOrganizeReportFilterToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.viewOrganizeReportFilterToolStrip.Image = global::TellaLin.TelviLia.Properties.Resources.OrganizerHS;
        this.viewOrganizeReportFilterToolStrip.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.viewOrganizeReportFilterToolStrip.Name = "viewOrganizeReportFilterToolStrip";
        this.viewOrganizeReportFilterToolStrip.Size = new System.Drawing.Size(24, 24);
        this.viewOrganizeReportFilterToolStrip.Text = "Organize Filter ...";
        this.viewOrganizeReportFilterToolStrip.Click += new System.EventHandler(this.OnViewOrganizeReportFilter);
        // 
        // viewChangeMarkerToolStripButton
        // 
        this.controlState.SetControlKey(this.viewChangeMarkerToolStripButton, "viewChangeMarkerToolStripButton");
        this.viewChangeMarkerToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.viewChangeMarkerToolStripButton.Image = global::TellaLin.TelviLia.Properties.Resources.apply_icon;
        this.viewChangeMarkerToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.viewChangeMarkerToolStripButton.Name = "viewChangeMarkerToolStripButton";
        this.viewChangeMarkerToolStripButton.Size = new System.Drawing.Size(24, 24);
        this.viewChangeMarkerToolStripButton.Text = "Change Marker";
        this.viewChangeMarkerToolStripButton.Click += new System.EventHandler(this.OnChangeMarker);
        // 
        // viewCloseReportFilterToolStrip
        // 
        this.controlState.SetControlKey(this.viewCloseReportFilterToolStrip, "viewCloseReportFilterToolStrip");
        this.viewCloseReportFilterToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.viewCloseReportFilterToolStrip.Image = global::TellaLin.TelviLia.Properties.Resources.DeleteHS;
        this.viewCloseReportFilterToolStrip.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.viewCloseReportFilterToolStrip.Name = "viewCloseReportFilterToolStrip";
        this.viewCloseReportFilterToolStrip.Size = new System.Drawing.Size(24, 24);
        this.viewCloseReportFilterToolStrip.Text = "No Filter";
        this.viewCloseReportFilterToolStrip.Click += new System.EventHandler(this.OnCloseFilterContent);
        // 
        // MainForm
        // 
        this.controlState.Section = "MainForm";
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(1008, 506);
        this.controlState.SetControlKey(this, "LocalizedForm");
        this.Controls.Add(this.toolStripContainer);
        this.Controls.Add(this.statusStrip);
        this.Controls.Add(this.tpMenuStrip);
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        this.MainMenuStrip = this.tpMenuStrip;
        this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        this.MinimumSize = new System.Drawing.Size(632, 361);
        this.Name = "MainForm";
        this.Text = "TellaLin";
        this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnClosing);
        this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnClosed);
        this.Load += new System.EventHandler(this.OnLoad);
        this.tpMenuStrip.ResumeLayout(false);
        this.tpMenuStrip.PerformLayout();
        this.statusStrip.ResumeLayout(false);
        this.statusStrip.PerformLayout();
        this.toolStripContainer.TopToolStripPanel.ResumeLayout(false);
        this.toolStripContainer.TopToolStripPanel.PerformLayout();
        this.toolStripContainer.ResumeLayout(false);
        this.toolStripContainer.PerformLayout();
        this.stdToolStrip.ResumeLayout(false);
        this.stdToolStrip.PerformLayout();
        this.extrasToolStrip.ResumeLayout(false);
        this.extrasToolStrip.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();

    }
    #endregion

  }
}
