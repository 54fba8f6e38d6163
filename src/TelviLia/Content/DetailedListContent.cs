/*
 * A WinForms user control that shows one user's time entries for a calendar month in a grid, with
 * a month calendar, a summary panel and an analysis frame below it. Commands from the grid
 * (create, edit, cut, copy, paste, mark, assign) are passed on unchanged as this control's own
 * events, and state queries from the grid are answered by whatever handlers the owner attaches.
 * The calendar drives SelectedDate, and OnLoad forwards its range and day changes to the analysis
 * frame. Initialize has to set the user id before loading, because OnLoad and TimeEntryFilter both
 * read it. Paste sends clipboard entries to the server for the calendar's selected day and deletes
 * the originals after a cut.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.ServiceModel;
using System.Windows.Forms;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using Ninject;
using TellaLin.Dao.TimeEntries;
using TellaLin.Business.Client.Timesheet;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.TelviLia.Controls;
using TellaLin.TelviLia.Controls.Analysis;
using TellaLin.TelviLia.Controls.TimeSheet;
using TellaLin.UIDataModel.Grids;
using TellaLin.Wpf.Common.UI.Configuration;

namespace TellaLin.TelviLia.Content
{
	/// <summary>
	/// Stellt die Zeitenliste eines Zeitenkontos dar, zusammen mit einem Monatskalender,
	/// einer Zusammenfassung und verschiedenen Grafiken (AnalyseFrame).
	/// </summary>
	internal class DetailedListContent : UserControl, IDetailedContent
	{
		/// <summary>
		/// Resolves the service delegate from the IoC kernel each time TimeEntryService is read;
		/// nothing is cached here.
		/// </summary>
		private readonly Func<TimeEntryServiceDelegate> timeEntryService;
		/// <summary>
		/// Stays Guid.Empty until Initialize runs; the analysis frame and the download filter both
		/// use it.
		/// </summary>
		private Guid userId;

		private TableLayoutPanel tableLayoutPanel;
		private MonthCalendar calendar;
		private AnalyseFrame analyseFrame;
		private TimeSheetList timeSheet;
		private SummaryControl summaryControl;

		public DetailedListContent()
		{
			InitializeComponent();
			timeEntryService = () => IoC.Kernel.Get<TimeEntryServiceDelegate>();
		}

		public TimeEntryServiceDelegate TimeEntryService
		{
			get { return this.timeEntryService(); }
		}

		/// <summary>
		/// Call this before the control loads, because OnLoad hands the id to the analysis frame.
		/// </summary>
		public void Initialize(Guid identityIdParam)
		{
			this.userId = identityIdParam;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// In the designer only the layout exists, so the service wiring and event
			// subscriptions below are skipped.
			if (DesignMode) { return; }

			analyseFrame.Initialize(this.userId);
			this.calendar.SetDate(TimeHelper.Today);
			// The frame is subscribed only after SetDate, so changes made while setting up do not
			// reach it; the explicit raise below gives it its first range.
			DateDisplayRangeChanged += this.analyseFrame.OnDateRangeChanged;
			this.SelectedDateChanged += this.analyseFrame.OnSelectedDateChanged;

			DateTime start, end;
			this.GetDisplayRange(out start, out end);
			// Raises the range change by hand so the newly subscribed frame receives a starting
			// range; OnDisplayRangeChanged also resets SelectedDate to the range start.
			this.OnDisplayRangeChanged(calendar, new DateRangeEventArgs(start, end));
		}

		/// <summary>
		/// Zugriff auf die Anzeige-Spaltenliste
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TimeSheetColumns TimeSheetColumns
		{
			get { return this.timeSheet.Columns; }
			set { this.timeSheet.Columns = value; }
		}

		public void Copy()
		{
			this.timeSheet.Copy();
		}

		public System.Windows.IDataObject CopyAll()
		{
			return this.timeSheet.CopyAll();
		}

		public void Cut()
		{
			this.timeSheet.Cut();
		}

        public void Paste()
        {
            // Wenn in der Zwischenablage nicht wirklich etwas kopiert wurde, Methode verlassen
            if (!Clipboard.ContainsData(typeof(TimeEntryDto).FullName))
            {
                return;
            }

            // `as` gives null when the clipboard holds some other type under this format name, and
            // the method then does nothing.
            var entriesToCopy = Clipboard.GetData(typeof(TimeEntryDto).FullName) as List<TimeEntryDto>;
            if (entriesToCopy == null)
            {
                return;
            }

            TpAuthentication account = TellaLin.TelviLia.Controls.Core.TpClientServiceLocator.Authentication;
            string error = null;
            bool serviceCallSuccessful = false;
            TpFault fault = null;
            // The copies are placed on the calendar's SelectionStart day. Cast<TimeEntrySaveDto>
            // throws if any clipboard element is not really a save DTO. The fault result is
            // captured through the closure.
            this.TimeEntryService(ts => serviceCallSuccessful = StaticServiceCallHelper.SecuredWebCall(ts as ICommunicationObject, out error,
                () => fault = (ts.CopyTimeEntries(account, entriesToCopy.Cast<TimeEntrySaveDto>().ToList(), this.calendar.SelectionStart))));
            // EvaluateFault combines the returned fault, the call's success flag and the error
            // text. If the copy fails, a FaultException is thrown before any delete, so a cut
            // never removes originals that were not copied.
            if (!StaticServiceCallHelper.EvaluateFault(fault, serviceCallSuccessful, ref error))
            {
                throw new FaultException(error);
            }

            // Wenn es sich um eine Cut-Operation handelt, muss das Original gelöscht werden
            var cmd = Clipboard.GetData(typeof(TellaLin.Enums.Core.ClipboardCommand).FullName) as Nullable<TellaLin.Enums.Core.ClipboardCommand>;
            if (cmd == TellaLin.Enums.Core.ClipboardCommand.Cut && entriesToCopy != null)
            {
                this.TimeEntryService(ts => serviceCallSuccessful = StaticServiceCallHelper.SecuredWebCall(ts as ICommunicationObject, out error, () =>
                    {
                        // Deletes both the entry ids and their sibling ids and drops empty Guids.
                        // For example, entries A and B where only A has sibling S give [A, B, S].
                        var ids = entriesToCopy.Select(t => t.Id)
                            .Concat(entriesToCopy.Select(e => ((TimeEntrySaveDto)e).SiblingId))
                            .Where(id => id != Guid.Empty)
                            .ToList();
                        fault = ts.DeleteTimeEntries(account, ids);
                    }));
                if (!StaticServiceCallHelper.EvaluateFault(fault, serviceCallSuccessful, ref error))
                {
                    throw new FaultException(error);
                }
            }
        }

        public DateTime? LockedUpTo 
        {
            get { return this.timeSheet.LockedUpTo; }
            set { this.timeSheet.LockedUpTo = value; }
        }

		/// <summary>
		/// liefert den Anzeige-Zeitraum. Hier handelt es sich um den gesamten Monat
		/// </summary>
		public void GetDisplayRange(out DateTime startDisplayRange, out DateTime endDisplayRange)
		{
			// Any day of a 30-day month yields day 1 as the start and day 30 as the end.
			startDisplayRange = TimeHelper.FirstDateInMonth(SelectedDate);
			endDisplayRange = TimeHelper.LastDateInMonth(startDisplayRange);
		}

		/// <summary>
		/// setzt eine neue Zeitenliste in den Timesheet ein
		/// danach eine Neuberechnung der Grafik aktualisieren
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<ITimeEntry> TimeEntries
		{
			get { return this.timeSheet.TimeEntries; }
			set
			{
				this.timeSheet.TimeEntries = value;
				// The charts are refreshed after the grid gets the new list, so they are computed
				// from it.
				this.analyseFrame.RefreshContent();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<Guid> SelectedTimeEntryIds
		{
			get { return this.timeSheet.SelectedTimeEntryIds; }
			set { this.timeSheet.SelectedTimeEntryIds = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<ITimeEntry> SelectedTimeEntries
		{
			get { return this.timeSheet.SelectedTimeEntries; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ITimeEntry SelectedTimeEntry
		{
			get { return this.timeSheet.SelectedTimeEntry; }
			set { this.timeSheet.SelectedTimeEntry = value; }
		}

		public TellaLin.Enums.Settings.ViewingSystem ViewingSystem
		{
			get { return this.timeSheet.ViewingSystem; }
			set { this.timeSheet.ViewingSystem = value; }
		}

		public TimeSheetColumn SortColumn
		{
			get { return this.timeSheet.SortColumn; }
			set { this.timeSheet.SortColumn = value; }
		}

		public int SortOrder
		{
			get { return this.timeSheet.SortOrder; }
			set { this.timeSheet.SortOrder = value; }
		}

		/// <summary>
		/// Liefert das Filterkriterium zum Download der Zeiteinträge eines Zeitkontos.
		/// </summary>
		public TimeEntrySearchDto TimeEntryFilter
		{
			get
			{
				DateTime start, end;
				this.GetDisplayRange(out start, out end);
				// Downloads cover only this user and the whole displayed month, using its first
				// and last day as the logon and logoff bounds.
				return new TimeEntrySearchDto
				{
					FilteredUsers = new List<Guid> { userId },
					LogonTime = start,
					LogoffTime = end
				};
			}
		}

		/// <summary>
		/// Liefert die IDs der aktuellen Zeitenliste
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<Guid> TimeEntryIds
		{
			get { return this.timeSheet.TimeEntryIds; }
		}

		/// <summary>
		/// A plain auto-property: setting it neither moves the calendar nor raises an event. Only
		/// the handlers below keep it in step.
		/// </summary>
		public DateTime SelectedDate { get; set; }

		#region Event Handling

		private void OnDisplayRangeChanged(object sender, DateRangeEventArgs e)
		{
			// A change of the displayed month takes the range start as the selected date.
			this.SelectedDate = e.Start;
			if (DateDisplayRangeChanged != null)
			{
				DateDisplayRangeChanged(sender, e);
			}
		}

		private void OnSelectedDateChanged(object sender, DateRangeEventArgs e)
		{
			this.SelectedDate = e.Start;
           	if (SelectedDateChanged != null)
			{
				SelectedDateChanged(sender, e);
			}
		}

		private void OnSelectionChanged(object sender, EventArgs e)
		{
			// Only decorated entries expose IsActiveTimeEntry and LogonDate; with no selection, or
			// any other kind of entry, the calendar stays where it is.
			var te = this.timeSheet.SelectedTimeEntry as TimeEntryDecorator;
			if (te == null)
			{
				return;
			}

			// An entry that is still running is placed on today; otherwise its logon date is used.
			DateTime startDate = te.IsActiveTimeEntry ? TimeHelper.Today : te.LogonDate;
			OnSelectedDateChanged(this.calendar, new DateRangeEventArgs(startDate, startDate));
			// Selects exactly one day, which matches the calendar's MaxSelectionCount of 1.
			this.calendar.SelectionStart = this.calendar.SelectionEnd = startDate;
		}

		private void OnRulesChanged(object sender, EventArgs e)
		{
			if (this.RulesChangedEvent != null)
			{
				this.RulesChangedEvent(sender, e);
			}
		}

		public bool GetAccessState(object callingCtrl)
		{
			// With no subscriber the result is false. With several subscribers, the multicast
			// delegate returns the last handler's result.
			return AccessStateHandler != null && AccessStateHandler(callingCtrl);
		}

		public bool GetEditState(object callingCtrl)
		{
			return EditStateHandler != null && EditStateHandler(callingCtrl);
		}

		public bool GetPasteState(object callingCtrl)
		{
			return PasteStateHandler != null && PasteStateHandler(callingCtrl);
		}

		public bool GetEditItemState(object callingCtrl)
		{
			return EditItemStateHandler != null && EditItemStateHandler(callingCtrl);
		}

		private void OnCreateNewEntry(object sender, EventArgs e)
		{
			if (CreateNewEntry != null)
			{
				CreateNewEntry(sender, e);
			}
		}

		private void OnCreateNewEntrySeries(object sender, EventArgs e)
		{
			if (CreateNewEntrySeries != null)
			{
				CreateNewEntrySeries(sender, e);
			}
		}

		private void OnCreateNewEntryCopies(object sender, EventArgs e)
		{
			if (CreateNewEntryCopies != null)
			{
				CreateNewEntryCopies(sender, e);
			}
		}

		private void OnEditEntry(object sender, EventArgs e)
		{
			if (this.EditEntry != null)
			{
				this.EditEntry(sender, e);
			}
		}

		private void OnCopy(object sender, EventArgs e)
		{
			if (this.CopyEntries != null)
			{
				this.CopyEntries(sender, e);
			}
		}

		private void OnCut(object sender, EventArgs e)
		{
			if (this.CutEntries != null)
			{
				this.CutEntries(sender, e);
			}
		}

		private void OnPaste(object sender, EventArgs e)
		{
			if (this.PasteEntries != null)
			{
				this.PasteEntries(sender, e);
			}
		}

		private void OnDelete(object sender, EventArgs e)
		{
			if (this.DeleteEntries != null)
			{
				this.DeleteEntries(sender, e);
			}
		}

		private void OnSelectAll(object sender, EventArgs e)
		{
			if (SelectAll != null)
			{
				SelectAll(sender, e);
			}
		}

		private void OnMarkAsPaid(object sender, EventArgs e)
		{
			if (MarkAsPaid != null)
			{
				MarkAsPaid(sender, e);
			}
		}

		private void OnMarkAsOpen(object sender, EventArgs e)
		{
			if (MarkAsOpen != null)
			{
				MarkAsOpen(sender, e);
			}
		}

		private void OnMarkAsImportant(object sender, EventArgs e)
		{
			if (MarkAsImportant != null)
			{
				MarkAsImportant(sender, e);
			}
		}

		private void OnMarkAsUnimportant(object sender, EventArgs e)
		{
			if (MarkAsUnimportant != null)
			{
				MarkAsUnimportant(sender, e);
			}
		}

		private void OnMarkAsOnsite(object sender, EventArgs e)
		{
			if (MarkAsOnsite != null)
			{
				MarkAsOnsite(sender, e);
			}
		}

		private void OnMarkAsOffsite(object sender, EventArgs e)
		{
			if (MarkAsOffsite != null)
			{
				MarkAsOffsite(sender, e);
			}
		}

		private void OnMarkAsInvoiced(object sender, EventArgs e)
		{
			if (MarkAsInvoiced != null)
			{
				MarkAsInvoiced(sender, e);
			}
		}

		private void OnMarkAsNotInvoiced(object sender, EventArgs e)
		{
			if (MarkAsNotInvoiced != null)
			{
				MarkAsNotInvoiced(sender, e);
			}
		}

		public void ForceUpdate()
		{
		    // May be called from a worker thread; in that case the method re-invokes itself on the
		    // summary control's UI thread and returns.
		    if (this.summaryControl.InvokeRequired)
		    {
                this.summaryControl.Invoke(new Action(ForceUpdate));
                return;
		    }

            analyseFrame.ForceUpdate();
            var clientRegistry = IoC.Kernel.Get<IClientRegistry>();
            // In time-tracking-only mode the summary is always hidden.
            if (!clientRegistry.IsFlaggedForJustTimeTracking)
	        {
                // Die Zusammenfassung nur im derzeit aktuellen Monat einblenden
                var selectedMonth = TimeHelper.FirstDateInMonth(this.SelectedDate.Date);
                var currentMonth = TimeHelper.FirstDateInMonth(TimeHelper.Today);
                // Comparing the first days of the months means any selected day in the current
                // month shows the summary.
                if (selectedMonth == currentMonth)
                {
                    this.summaryControl.Visible = true;
                    summaryControl.RefreshContent();
                    return;
                }
	        }
	        // Reached for any other month, and in time-tracking-only mode.
	        this.summaryControl.Visible = false;
	    }

		private void OnAssignToCustomer(object sender, EventArgs e)
		{
			if (this.AssignToCustomer != null)
			{
				this.AssignToCustomer(sender, e);
			}
		}

		#endregion

		/// <summary>
		/// Each On* handler above raises its event only when it has subscribers, so an unhandled
		/// grid command does nothing.
		/// </summary>
		public event DateRangeEventHandler DateDisplayRangeChanged;
		public event DateRangeEventHandler SelectedDateChanged;
		public event EventHandler RulesChangedEvent;
		/// <summary>
		/// ControlState handlers return a bool that the Get*State methods pass back to the grid.
		/// </summary>
		public event ControlState AccessStateHandler;
		public event ControlState EditStateHandler;
		public event ControlState PasteStateHandler;
		public event ControlState EditItemStateHandler;
		public event EventHandler CreateNewEntry;
		public event EventHandler CreateNewEntrySeries;
		public event EventHandler CreateNewEntryCopies;
		public event EventHandler CopyEntries;
		public event EventHandler CutEntries;
		public event EventHandler PasteEntries;
		public event EventHandler EditEntry;
		public event EventHandler DeleteEntries;
		public event EventHandler SelectAll;
		public event EventHandler MarkAsPaid;
		public event EventHandler MarkAsOpen;
		public event EventHandler MarkAsImportant;
		public event EventHandler MarkAsUnimportant;
		public event EventHandler MarkAsOnsite;
		public event EventHandler MarkAsOffsite;
		public event EventHandler MarkAsInvoiced;
		public event EventHandler MarkAsNotInvoiced;
		public event EventHandler AssignToCustomer;

		/// <summary>
		/// Übernimmt den im Kalender ausgewählten Tag als ausgewähltes Datum.
		/// </summary>
		private void calendar_DateSelected(object sender, DateRangeEventArgs e)
		{
			// The calendar's single-day selection is passed on as a one-day range and becomes
			// SelectedDate.
			DateTime access = e.Start;
			this.OnSelectedDateChanged(this.calendar, new DateRangeEventArgs(access, access));
		}

		#region Component Designer generated code

		/// <summary>
		/// The grid fills the top row across all three columns. The bottom row holds the calendar
		/// in the auto-sized column, the summary in the stretching column and the analysis frame in
		/// the 444-pixel column. Every grid command is routed to its matching relay handler.
		/// </summary>
		private void InitializeComponent()
		{
			this.tableLayoutPanel = new TableLayoutPanel();
			this.timeSheet = new TimeSheetList();
			this.calendar = new MonthCalendar();
			this.analyseFrame = new AnalyseFrame();
			this.summaryControl = new SummaryControl();
			this.tableLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel
			// 
			this.tableLayoutPanel.ColumnCount = 3;
			this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
			this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 444F));
			this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
			this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
			this.tableLayoutPanel.Controls.Add(this.timeSheet, 0, 0);
			this.tableLayoutPanel.Controls.Add(this.calendar, 0, 1);
			this.tableLayoutPanel.Controls.Add(this.analyseFrame, 2, 1);
			this.tableLayoutPanel.Controls.Add(this.summaryControl, 1, 1);
			this.tableLayoutPanel.Dock = DockStyle.Fill;
			this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel.Name = "tableLayoutPanel";
			this.tableLayoutPanel.RowCount = 2;
			this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this.tableLayoutPanel.RowStyles.Add(new RowStyle());
			this.tableLayoutPanel.Size = new System.Drawing.Size(1009, 509);
			this.tableLayoutPanel.TabIndex = 0;
			// 
			// timeSheet
			// 
			this.tableLayoutPanel.SetColumnSpan(this.timeSheet, 3);
			this.timeSheet.Dock = DockStyle.Fill;
			this.timeSheet.LastIndex = -1;
			this.timeSheet.LocalizationSource = null;
			this.timeSheet.Location = new System.Drawing.Point(4, 5);
			this.timeSheet.LockedUpTo = null;
			this.timeSheet.Margin = new Padding(4, 5, 4, 5);
			this.timeSheet.Name = "timeSheet";
			this.timeSheet.Size = new System.Drawing.Size(1001, 331);
			this.timeSheet.SortColumn = default(TimeSheetColumn);
			this.timeSheet.SortOrder = 1;
			this.timeSheet.TabIndex = 2;
			this.timeSheet.ViewingSystem = TellaLin.Enums.Settings.ViewingSystem.Decimal;
			this.timeSheet.SelectionChanged += this.OnSelectionChanged;
			this.timeSheet.AccessStateHandler += this.GetAccessState;
			this.timeSheet.EditStateHandler += this.GetEditState;
			this.timeSheet.PasteStateHandler += this.GetPasteState;
			this.timeSheet.EditItemStateHandler += this.GetEditItemState;
			this.timeSheet.CreateNewEntry += this.OnCreateNewEntry;
			this.timeSheet.CreateNewEntrySeries += this.OnCreateNewEntrySeries;
			this.timeSheet.CreateNewEntryCopies += this.OnCreateNewEntryCopies;
			this.timeSheet.EditEntry += this.OnEditEntry;
			this.timeSheet.CutEntries += this.OnCut;
			this.timeSheet.CopyEntries += this.OnCopy;
			this.timeSheet.PasteEntries += this.OnPaste;
			this.timeSheet.DeleteEntries += this.OnDelete;
			this.timeSheet.SelectAll += this.OnSelectAll;
			this.timeSheet.AssignToCustomer += this.OnAssignToCustomer;
			this.timeSheet.MarkAsPaid += this.OnMarkAsPaid;
			this.timeSheet.MarkAsOpen += this.OnMarkAsOpen;
			this.timeSheet.MarkAsImportant += this.OnMarkAsImportant;
			this.timeSheet.MarkAsUnimportant += this.OnMarkAsUnimportant;
			this.timeSheet.MarkAsOnsite += this.OnMarkAsOnsite;
			this.timeSheet.MarkAsOffsite += this.OnMarkAsOffsite;
			this.timeSheet.MarkAsInvoiced += this.OnMarkAsInvoiced;
			this.timeSheet.MarkAsNotInvoiced += this.OnMarkAsNotInvoiced;
			// 
			// calendar
			// 
			this.calendar.Location = new System.Drawing.Point(3, 344);
			this.calendar.Margin = new Padding(3);
			this.calendar.MaxSelectionCount = 1;
			this.calendar.Name = "calendar";
			this.calendar.ShowWeekNumbers = true;
			this.calendar.TabIndex = 0;
			this.calendar.DateChanged += this.OnDisplayRangeChanged;
			this.calendar.DateSelected += this.calendar_DateSelected;
			// 
			// analyseFrame
			// 
			((TellaLin.Locale.LocalizedControl)this.analyseFrame).LocalizationSource = null;
			this.analyseFrame.Location = new System.Drawing.Point(566, 341);
			this.analyseFrame.Margin = new Padding(1, 0, 3, 1);
			this.analyseFrame.Name = "analyseFrame";
			this.analyseFrame.Size = new System.Drawing.Size(439, 162);
			this.analyseFrame.TabIndex = 1;
			this.analyseFrame.RulesChangedEvent += this.OnRulesChanged;
			// 
			// summaryControl
			// 
			this.summaryControl.Anchor = AnchorStyles.None;
			((TellaLin.Locale.LocalizedControl)this.summaryControl).LocalizationSource = null;
			this.summaryControl.Location = new System.Drawing.Point(229, 341);
			this.summaryControl.Margin = new Padding(1, 0, 3, 6);
			this.summaryControl.Name = "summaryControl";
			this.summaryControl.Size = new System.Drawing.Size(310, 162);
			this.summaryControl.TabIndex = 3;
			// 
			// DetailedListContent
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel);
			this.Name = "DetailedListContent";
			this.Size = new System.Drawing.Size(1009, 509);
			this.tableLayoutPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
