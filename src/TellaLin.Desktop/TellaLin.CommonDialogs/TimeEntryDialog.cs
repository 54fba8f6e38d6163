/*
 * Runs a modal Windows Forms dialog that creates or edits one time entry for a user. The
 * constructor loads the user, sets up project and task selection, trims seconds from the culture's
 * time pattern and fills the start and end choices. On Load the entry is cloned and set as the
 * data source of a BindingSource that the designer has bound to the pickers, text boxes and radio
 * buttons. OnOk pushes pending edits, copies project and task, adjusts, rounds and fixes the
 * times, validates, checks for overlaps and closes with OK or Cancel. The public predicates and
 * the CheckedChanged handler work with the control state extender to decide which controls are
 * usable.
 */
using PrilaVia.Utils;

using static TellaLin.Business.Factory;

using TellaLin.CommonDialogs.Core;

using TellaLin.Dao;

using TellaLin.Dao.Core;

using TellaLin.Dao.Projects;

using TellaLin.Dao.Settings;

using TellaLin.Dao.TimeEntries;

using TellaLin.Dao.Users;

using TellaLin.Enums.Core;

using TellaLin.Enums.TimeEntries;


using TellaLin.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace TellaLin.CommonDialogs
{
  /// <summary>
  /// Connection and Reader are inherited from TellaLinForm and must be set before the services and
  /// localized strings below are used.
  /// </summary>
  public class TimeEntryDialog : TellaLinForm
  {
    /// <summary>
    /// timeEntry is not readonly because Load replaces it with a clone and OnOk may replace it with
    /// the adjusted series entry.
    /// </summary>
    private ITimeEntry timeEntry;private readonly IUser user;private readonly TimeEntryContextEnumeration context;private readonly ITpClientSettings clientSettings;private readonly bool onlyViewing;

    /// <summary>
    /// Keys for localized strings fetched through Reader.GetRegisteredString; OnOk passes
    /// NoProjectSelected by its string name, while the other keys are passed as enum values.
    /// </summary>
    private enum Resource
    {
      NoProjectSelected,
      EntryOverlappingQuestion,
      MorningStart,
      MiddayStart,
      MiddayEnd,
      EveningEnd,
      AlreadyDeleted,
    }

    /// <summary>
    ///   Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;
    public System.Windows.Forms.GroupBox frmSpecials;
    public RadioButton chkHoliday;
    public System.Windows.Forms.RadioButton chkTakeOvertime;
    public System.Windows.Forms.RadioButton chkDrivingTime;
    public System.Windows.Forms.RadioButton chkWorktime;
    public System.Windows.Forms.RadioButton chkLeave;
    public System.Windows.Forms.RadioButton chkSickness;
    public System.Windows.Forms.Button cmdCancel;
    public System.Windows.Forms.GroupBox frmCommon;
    /// <summary>
    /// The 100 text boxes sit at the same locations as the From, To and Break pickers and are bound
    /// to the LogonTime100, LogoffTime100 and BreakTime100 properties of the same entry, so both
    /// forms of each time edit one record.
    /// </summary>
    public System.Windows.Forms.TextBox txtTo100;
    public System.Windows.Forms.TextBox txtFrom100;
    public System.Windows.Forms.Label lblDateTo;
    public System.Windows.Forms.Label lblBreakTime;
    public System.Windows.Forms.Label lblEntryDate;
    public System.Windows.Forms.Label lblFrom;
    public System.Windows.Forms.Label lblTo;
    public System.Windows.Forms.Label lblProject;
    public System.Windows.Forms.GroupBox frmTasks;
    public System.Windows.Forms.ComboBox cboTasks;
    public System.Windows.Forms.TextBox txtTaskDescription;
    public System.Windows.Forms.Button cmdOK;
    private System.Windows.Forms.DateTimePicker objDate;
    private System.Windows.Forms.DateTimePicker objDateTo;
    private System.Windows.Forms.DateTimePicker objFrom;
    private System.Windows.Forms.DateTimePicker objTo;
    public System.Windows.Forms.TextBox txtBreak100;
    private System.Windows.Forms.DateTimePicker objBreak;
    private System.Windows.Forms.BindingSource timeEntryBinding;
    private ProjectSelectionControl projectSelection;
    private CtrlState.ControlStateExtender controlState;
    public System.Windows.Forms.Label lblDescription;
    /// <summary>
    /// The start and end combos sit over the From and To pickers and are read only for an entry
    /// series, through LogonTimeOfDay and LogoffTimeOfDay.
    /// </summary>
    private ComboBox cboEndTime;
    private ComboBox cboStartTime;


    /// <summary>
    /// Only builds the controls; connection, user, context and settings keep their default values.
    /// </summary>
    public TimeEntryDialog() {

      InitializeComponent();
    }

    public TimeEntryDialog(ITellaLinConnection connectionParameter, Guid userParameter, ITimeEntry editEntryParameter, TimeEntryContextEnumeration contextParameter, bool onlyViewingParameter)
      : base("WelvaTro") {

      // Connection is assigned first because LoadUser reads it on the next line.
      Connection = connectionParameter;
      user = UserService.LoadUser(Connection, userParameter);
      timeEntry = editEntryParameter;
      context = contextParameter;
      onlyViewing = onlyViewingParameter;

      // The settings object is created locally with the 60 viewing system, and IsViewingSystem60
      // and IsViewingSystem100 read from it.
      clientSettings = new TpClientSettingsStub();
      clientSettings.ViewingSystem = TellaLin.Enums.Settings.ViewingSystem.ViewingSystem60;

      // InitializeComponent must run before any control is touched, since it creates
      // projectSelection, the combos, the pickers and controlState.
      InitializeComponent();

      // The last argument preselects the entry's task. In the NewTimeEntry context the fourth
      // argument is false.
      projectSelection.Initialize(Connection, user, (TimeEntry != null ? TimeEntry.ProjectId : Guid.Empty), contextParameter != TimeEntryContextEnumeration.NewTimeEntry, TimeEntry != null ? TimeEntry.TaskId : Guid.Empty);
      // The task list follows whatever TaskBinding the project selection exposes, and
      // FindStringExact in Load compares against this Description text.
      cboTasks.DataSource = projectSelection.TaskBinding;
      cboTasks.DisplayMember = "Description";

      // The short time pattern has its seconds part removed so the pickers show hours and minutes
      // only. For example, "HH:mm:ss" becomes "HH:mm:", with the separator left in place.
      var timePattern = Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortTimePattern;
      var ss = timePattern.IndexOf("SS", StringComparison.InvariantCultureIgnoreCase);
      // A pattern with no seconds part is used unchanged, and only the first "ss" match is
      // removed.
      if(ss > -1) {

        timePattern = timePattern.Remove(ss, 2);
      }

      // Only From and To take the culture pattern; the Break picker keeps the fixed "HH:mm" format
      // set in InitializeComponent.
      objFrom.CustomFormat = timePattern;
      objTo.CustomFormat = timePattern;

      cboStartTime.Items.Clear();
      cboStartTime.Items.Add(Reader.GetRegisteredString(this, Resource.MorningStart));
      cboStartTime.Items.Add(Reader.GetRegisteredString(this, Resource.MiddayStart));
      // The defaults are morning for the start and, at index 1, evening for the end, so a new
      // series runs a full day unless the user changes them.
      cboStartTime.SelectedIndex = 0;

      cboEndTime.Items.Clear();
      cboEndTime.Items.Add(Reader.GetRegisteredString(this, Resource.MiddayEnd));
      cboEndTime.Items.Add(Reader.GetRegisteredString(this, Resource.EveningEnd));
      cboEndTime.SelectedIndex = 1;

      // Called last, after every control has been created and given its key in
      // InitializeComponent.
      controlState.Initialize(this);
    }

    /// <summary>
    /// After OK the caller reads the edited clone, or the entry returned by the series adjustment,
    /// from here rather than from the object it passed in.
    /// </summary>
    public ITimeEntry TimeEntry {

      get { return timeEntry; }
      private set { timeEntry = value; }
    }

    /// <summary>The start and end chosen for each day of an entry series (morning or midday, midday or evening).</summary>
    public TimeOfDay LogonTimeOfDay => cboStartTime.SelectedIndex == 0 ? TimeOfDay.Morning : TimeOfDay.Midday;
    /// <summary>
    /// Both properties read the combo index at the moment of the call, so OnOk sees the user's
    /// current choice.
    /// </summary>
    public TimeOfDay LogoffTimeOfDay => cboEndTime.SelectedIndex == 0 ? TimeOfDay.Midday : TimeOfDay.Evening;

    private void TimeEntry_Load(object sender, EventArgs e) {

      try {

        // The entry is cloned before it is bound, so edits made in the dialog do not reach the
        // caller's object unless OK succeeds and the caller reads TimeEntry. A null entry is
        // checked next for the two edit contexts.
        TimeEntry = ObjectHelper.LazyClone<TimeEntryStub, ITimeEntry>(TimeEntry);
        // In an edit context a null entry means the record no longer exists, so the dialog cancels
        // itself before any binding.
        if(context == TimeEntryContextEnumeration.EditActiveEntry || context == TimeEntryContextEnumeration.EditArchivedEntry) {
          if(TimeEntry == null) {

            ApplicationHelper.ShowInformation(this, Reader, Resource.AlreadyDeleted);
            DialogResult = DialogResult.Cancel;
            Close();
            return;
          }
        }

        // Setting the data source pushes the clone's values into every bound control.
        timeEntryBinding.DataSource = TimeEntry;
        // The task combo is matched by its exact display text. If no task has that name the combo
        // keeps its current selection.
        if(!string.IsNullOrEmpty(timeEntry.TaskName)) {

          var taskIndex = cboTasks.FindStringExact(timeEntry.TaskName);
          if(taskIndex >= 0) {

            cboTasks.SelectedIndex = taskIndex;
          }
        }

        // On any exception during loading the dialog shows it and closes without showing a bound
        // entry.
        projectSelection.Focus();
      } catch(Exception exception) {

        ApplicationHelper.ShowException(this, "Loading TimeEntry: ", exception);
        Close();
      }
    }

    /// <summary>
    /// cmdOK has no DialogResult of its own, so the dialog closes only where this handler sets
    /// DialogResult and calls Close; every early return leaves it open.
    /// </summary>
    private void OnOk(object sender, EventArgs e) {

      try {

        // EndEdit pushes pending control values into the bound entry before it is read below.
        timeEntryBinding.EndEdit();

        // The project is not data bound, so a missing selection is caught here and the dialog
        // stays open.
        if(projectSelection.SelectedProject == null) {

          MessageBox.Show(this, this.Reader.GetRegisteredString(this, Resource.NoProjectSelected.ToString()), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
          return;
        }

        IProject selectedProject = projectSelection.SelectedProject;
        // Project name and id are copied from the selection control onto the entry, as no binding
        // carries them.
        TimeEntry.ProjectName = selectedProject.ProjectName;
        TimeEntry.ProjectId = selectedProject.ProjectId;

        // With no task chosen, the task name and id are cleared so that no stale task from the
        // loaded entry is kept.
        var task = (ITask)cboTasks.SelectedItem;
        if(task != null) {

          TimeEntry.TaskDescription = task.Description;
          TimeEntry.TaskId = task.Id;
        } else {

          TimeEntry.TaskDescription = string.Empty;
          TimeEntry.TaskId = Guid.Empty;
        }

        // For an entry series the logon and logoff are taken from the start and end choices. Index
        // 0 of the start list is morning and index 0 of the end list is midday, matching the order
        // the constructor adds the items.
        if(context == TimeEntryContextEnumeration.NewEntrySeries) {
          // The returned entry replaces TimeEntry, so the rounding, validation and the caller all
          // use it.
          TimeEntry = TimeEntryService.AdjustLogonLogoffWithDayTimeInformation(Connection, TimeEntry, LogonTimeOfDay, LogoffTimeOfDay);
        }

        // Logon, logoff and break are rounded before the date fix-up and validation, so those
        // steps and the overlap check all see the stored values rather than the raw picker values.
        TimeEntry.LogonTime = TimeHelper.Round(TimeEntry.LogonTime, 1);
        TimeEntry.LogoffTime = TimeHelper.Round(TimeEntry.LogoffTime, 1);
        TimeEntry.BreakTime = TimeHelper.Round(TimeEntry.BreakTime, 1);

        if(context != TimeEntryContextEnumeration.NewEntrySeries && !TypeHelper.IsEmpty(TimeEntry.LogoffTime)) {

          // The To picker carries its own date part, so a logoff on another day than the logon is
          // moved back onto the logon date with its time of day kept. An entry series is skipped
          // because its times come from the morning, midday and evening choices.
          if(TimeEntry.LogonTime.Date != TimeEntry.LogoffTime.Date) {

            // For example, a logon on day D at 08:00 with a logoff on day D+2 at 17:00 becomes a
            // logoff on day D at 17:00.
            TimeEntry.LogoffTime = TimeEntry.LogonTime.Date.Add(TimeEntry.LogoffTime.TimeOfDay);
          }
        }

        // A logoff whose 100-based time reads 0 is taken as midnight at the end of the day, so the
        // logoff date moves to the day after the logon date instead of leaving a zero-length or
        // negative span.
        if(context != TimeEntryContextEnumeration.NewEntrySeries && TimeEntry.LogoffTime != DateTime.MinValue && TimeEntry.LogoffTime100 == 0) {

          TimeEntry.SetLogoffDate(TimeEntry.LogonDate.AddDays(1));
        }

        // Validation runs against the entry after rounding and date fix-up. Any failure it throws
        // is caught below and shown, and the dialog stays open for correction.
        TimeEntryService.ValidateTimeEntry(Connection, timeEntry, context == TimeEntryContextEnumeration.NewEntrySeries);

        // On an overlap, Yes accepts the entry despite the overlap, No closes the dialog
        // discarding it, and Cancel keeps the dialog open for editing.
        if(TimeEntryService.CheckTimeEntryOverlapping(Connection, timeEntry, out _)) {
          switch(MessageBox.Show(Reader.GetRegisteredString(this, Resource.EntryOverlappingQuestion), ApplicationHelper.GetProductLabel(ProductLine.TellaLin), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question)) {
            case DialogResult.Cancel:
              // Returning leaves DialogResult unset, so the dialog stays open with the entry
              // unchanged.
              return;
            case DialogResult.Yes:
              DialogResult = DialogResult.OK;
              Close();
              break;
            case DialogResult.No:
              DialogResult = DialogResult.Cancel;
              Close();
              break;
          }
        } else {

          DialogResult = DialogResult.OK;
          Close();
        }
      } catch(Exception exception) {

        ApplicationHelper.ShowException(this, null, exception);
      }
    }

    /// <summary>
    /// The methods below are state predicates taking a sender argument, the shape they need in
    /// order to be queried by the control state extender.
    /// </summary>
    public bool IsWorktime(object sender) {

      // Driving time counts as worktime here just as normal worktime does.
      return chkWorktime.Checked || chkDrivingTime.Checked;
    }

    /// <summary>
    /// Reads the settings created in the constructor, so the result is fixed for the dialog's
    /// lifetime.
    /// </summary>
    public bool IsViewingSystem60(object sender) {
      return clientSettings.IsViewingSystem60;
    }

    public bool IsViewingSystem100(object sender) {

      return clientSettings.IsViewingSystem100;
    }

    /// <summary>
    /// True in every context except editing an active entry, including a new entry or series and an
    /// archived entry.
    /// </summary>
    public bool IsNotActiveTimeEntry(object sender) {

      return context != TimeEntryContextEnumeration.EditActiveEntry;
    }

    /// <summary>
    /// True only in the NewEntrySeries context, whatever the name suggests about editing.
    /// </summary>
    public bool EditEntrySeries(object sender) {

      return context == TimeEntryContextEnumeration.NewEntrySeries;
    }

    public bool IsNotEditEntrySeries(object sender) {

      return context != TimeEntryContextEnumeration.NewEntrySeries;
    }

    /// <summary>
    /// Any change of the entry type re-evaluates which controls are enabled or visible. This is
    /// skipped in design mode.
    /// </summary>
    private void OnCheckedChanged(object sender, EventArgs e) {
      // Wired to all six entry type radio buttons, and it fires for both the button being
      // unchecked and the one being checked, so one click refreshes twice.
      if(!DesignMode) {

        controlState.Refresh();
      }
    }

    public bool IsNotOnlyViewing(object sender) {

      // onlyViewing is read only here; OnOk does not consult it.
      return !onlyViewing;
    }


    /// <summary>
    ///   Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing) {
      // components owns the BindingSource, which InitializeComponent created with this container,
      // so disposing it disposes the binding too.
      if(disposing && components != null) {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    ///   Required method for Designer support - do not modify
    ///   the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      this.frmSpecials = new System.Windows.Forms.GroupBox();
      this.chkHoliday = new System.Windows.Forms.RadioButton();
      this.timeEntryBinding = new System.Windows.Forms.BindingSource(this.components);
      this.chkTakeOvertime = new System.Windows.Forms.RadioButton();
      this.chkDrivingTime = new System.Windows.Forms.RadioButton();
      this.chkWorktime = new System.Windows.Forms.RadioButton();
      this.chkLeave = new System.Windows.Forms.RadioButton();
      this.chkSickness = new System.Windows.Forms.RadioButton();
      this.cmdCancel = new System.Windows.Forms.Button();
      this.frmCommon = new System.Windows.Forms.GroupBox();
      this.projectSelection = new TellaLin.CommonDialogs.ProjectSelectionControl();
      this.objFrom = new System.Windows.Forms.DateTimePicker();
      this.objDateTo = new System.Windows.Forms.DateTimePicker();
      this.objDate = new System.Windows.Forms.DateTimePicker();
      this.txtFrom100 = new System.Windows.Forms.TextBox();
      this.lblDateTo = new System.Windows.Forms.Label();
      this.lblBreakTime = new System.Windows.Forms.Label();
      this.lblEntryDate = new System.Windows.Forms.Label();
      this.lblFrom = new System.Windows.Forms.Label();
      this.lblTo = new System.Windows.Forms.Label();
      this.lblProject = new System.Windows.Forms.Label();
      this.objTo = new System.Windows.Forms.DateTimePicker();
      this.txtTo100 = new System.Windows.Forms.TextBox();
      this.objBreak = new System.Windows.Forms.DateTimePicker();
      this.txtBreak100 = new System.Windows.Forms.TextBox();
      this.frmTasks = new System.Windows.Forms.GroupBox();
      this.lblDescription = new System.Windows.Forms.Label();
      this.cboTasks = new System.Windows.Forms.ComboBox();
      this.txtTaskDescription = new System.Windows.Forms.TextBox();
      this.cmdOK = new System.Windows.Forms.Button();
      this.controlState = new CtrlState.ControlStateExtender();
      this.cboStartTime = new System.Windows.Forms.ComboBox();
      this.cboEndTime = new System.Windows.Forms.ComboBox();
      this.frmSpecials.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.timeEntryBinding)).BeginInit();
      this.frmCommon.SuspendLayout();
      this.frmTasks.SuspendLayout();
      this.SuspendLayout();
      // 
      // frmSpecials
      // 
      this.frmSpecials.BackColor = System.Drawing.SystemColors.Control;
      this.controlState.SetControlKey(this.frmSpecials, "frmSpecials");
      this.frmSpecials.Controls.Add(this.chkHoliday);
      this.frmSpecials.Controls.Add(this.chkTakeOvertime);
      this.frmSpecials.Controls.Add(this.chkDrivingTime);
      this.frmSpecials.Controls.Add(this.chkWorktime);
      this.frmSpecials.Controls.Add(this.chkLeave);
      this.frmSpecials.Controls.Add(this.chkSickness);
      this.frmSpecials.ForeColor = System.Drawing.SystemColors.WindowText;
      this.frmSpecials.Location = new System.Drawing.Point(8, 312);
      this.frmSpecials.Name = "frmSpecials";
      this.frmSpecials.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.frmSpecials.Size = new System.Drawing.Size(351, 73);
      this.frmSpecials.TabIndex = 3;
      this.frmSpecials.TabStop = false;
      this.frmSpecials.Text = "Using";
      // 
      // chkHoliday
      // 
      this.chkHoliday.BackColor = System.Drawing.SystemColors.Control;
      this.controlState.SetControlKey(this.chkHoliday, "chkHoliday");
      this.chkHoliday.Cursor = System.Windows.Forms.Cursors.Default;
      this.chkHoliday.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.timeEntryBinding, "IsBankHoliday", true));
      this.chkHoliday.ForeColor = System.Drawing.SystemColors.ControlText;
      this.chkHoliday.Location = new System.Drawing.Point(192, 33);
      this.chkHoliday.Name = "chkHoliday";
      this.chkHoliday.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.chkHoliday.Size = new System.Drawing.Size(153, 17);
      this.chkHoliday.TabIndex = 14;
      this.chkHoliday.TabStop = true;
      this.chkHoliday.Text = "Bank / Factory Holiday";
      this.chkHoliday.UseVisualStyleBackColor = false;
      this.chkHoliday.CheckedChanged += new System.EventHandler(this.OnCheckedChanged);
      // 
      // timeEntryBinding
      // 
      this.timeEntryBinding.DataSource = typeof(TellaLin.Dao.TimeEntries.TimeEntryStub);
      // 
      // chkTakeOvertime
      // 
      this.chkTakeOvertime.BackColor = System.Drawing.SystemColors.Control;
      this.controlState.SetControlKey(this.chkTakeOvertime, "chkTakeOvertime");
      this.chkTakeOvertime.Cursor = System.Windows.Forms.Cursors.Default;
      this.chkTakeOvertime.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.timeEntryBinding, "IsTakeOvertime", true));
      this.chkTakeOvertime.ForeColor = System.Drawing.SystemColors.ControlText;
      this.chkTakeOvertime.Location = new System.Drawing.Point(192, 50);
      this.chkTakeOvertime.Name = "chkTakeOvertime";
      this.chkTakeOvertime.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.chkTakeOvertime.Size = new System.Drawing.Size(153, 17);
      this.chkTakeOvertime.TabIndex = 13;
      this.chkTakeOvertime.TabStop = true;
      this.chkTakeOvertime.Text = "Take OvertimeSetting";
      this.chkTakeOvertime.UseVisualStyleBackColor = false;
      this.chkTakeOvertime.CheckedChanged += new System.EventHandler(this.OnCheckedChanged);
      // 
      // chkDrivingTime
      // 
      this.chkDrivingTime.BackColor = System.Drawing.SystemColors.Control;
      this.controlState.SetControlKey(this.chkDrivingTime, "chkDrivingTime");
      this.chkDrivingTime.Cursor = System.Windows.Forms.Cursors.Default;
      this.chkDrivingTime.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.timeEntryBinding, "IsDrivingTime", true));
      this.chkDrivingTime.ForeColor = System.Drawing.SystemColors.ControlText;
      this.chkDrivingTime.Location = new System.Drawing.Point(8, 48);
      this.chkDrivingTime.Name = "chkDrivingTime";
      this.chkDrivingTime.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.chkDrivingTime.Size = new System.Drawing.Size(136, 17);
      this.chkDrivingTime.TabIndex = 11;
      this.chkDrivingTime.TabStop = true;
      this.chkDrivingTime.Text = "Driving Time";
      this.chkDrivingTime.UseVisualStyleBackColor = false;
      this.chkDrivingTime.CheckedChanged += new System.EventHandler(this.OnCheckedChanged);
      // 
      // chkWorktime
      // 
      this.chkWorktime.BackColor = System.Drawing.SystemColors.Control;
      this.controlState.SetControlKey(this.chkWorktime, "chkWorktime");
      this.chkWorktime.Cursor = System.Windows.Forms.Cursors.Default;
      this.chkWorktime.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.timeEntryBinding, "IsWorkTime", true));
      this.chkWorktime.ForeColor = System.Drawing.SystemColors.ControlText;
      this.chkWorktime.Location = new System.Drawing.Point(8, 16);
      this.chkWorktime.Name = "chkWorktime";
      this.chkWorktime.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.chkWorktime.Size = new System.Drawing.Size(129, 17);
      this.chkWorktime.TabIndex = 9;
      this.chkWorktime.TabStop = true;
      this.chkWorktime.Text = "Worktime";
      this.chkWorktime.UseVisualStyleBackColor = false;
      this.chkWorktime.CheckedChanged += new System.EventHandler(this.OnCheckedChanged);
      // 
      // chkLeave
      // 
      this.chkLeave.BackColor = System.Drawing.SystemColors.Control;
      this.controlState.SetControlKey(this.chkLeave, "chkLeave");
      this.chkLeave.Cursor = System.Windows.Forms.Cursors.Default;
      this.chkLeave.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.timeEntryBinding, "IsLeave", true));
      this.chkLeave.ForeColor = System.Drawing.SystemColors.ControlText;
      this.chkLeave.Location = new System.Drawing.Point(192, 16);
      this.chkLeave.Name = "chkLeave";
      this.chkLeave.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.chkLeave.Size = new System.Drawing.Size(153, 17);
      this.chkLeave.TabIndex = 12;
      this.chkLeave.TabStop = true;
      this.chkLeave.Text = "Leave";
      this.chkLeave.UseVisualStyleBackColor = false;
      this.chkLeave.CheckedChanged += new System.EventHandler(this.OnCheckedChanged);
      // 
      // chkSickness
      // 
      this.chkSickness.BackColor = System.Drawing.SystemColors.Control;
      this.controlState.SetControlKey(this.chkSickness, "chkSickness");
      this.chkSickness.Cursor = System.Windows.Forms.Cursors.Default;
      this.chkSickness.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.timeEntryBinding, "IsSickness", true));
      this.chkSickness.ForeColor = System.Drawing.SystemColors.ControlText;
      this.chkSickness.Location = new System.Drawing.Point(8, 32);
      this.chkSickness.Name = "chkSickness";
      this.chkSickness.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.chkSickness.Size = new System.Drawing.Size(136, 17);
      this.chkSickness.TabIndex = 10;
      this.chkSickness.TabStop = true;
      this.chkSickness.Text = "Sickness";
      this.chkSickness.UseVisualStyleBackColor = false;
      this.chkSickness.CheckedChanged += new System.EventHandler(this.OnCheckedChanged);
      // 
      // cmdCancel
      // 
      this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
      this.controlState.SetControlKey(this.cmdCancel, "cmdCancel");
      this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
      this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
      this.cmdCancel.Location = new System.Drawing.Point(278, 391);
      this.cmdCancel.Name = "cmdCancel";
      this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.cmdCancel.Size = new System.Drawing.Size(81, 25);
      this.cmdCancel.TabIndex = 16;
      this.cmdCancel.Text = "&Cancel";
      this.cmdCancel.UseVisualStyleBackColor = false;
      // 
      // frmCommon
      // 
      this.frmCommon.BackColor = System.Drawing.SystemColors.Control;
      this.controlState.SetControlKey(this.frmCommon, "frmCommon");
      this.frmCommon.Controls.Add(this.cboEndTime);
      this.frmCommon.Controls.Add(this.cboStartTime);
      this.frmCommon.Controls.Add(this.projectSelection);
      this.frmCommon.Controls.Add(this.objFrom);
      this.frmCommon.Controls.Add(this.objDateTo);
      this.frmCommon.Controls.Add(this.objDate);
      this.frmCommon.Controls.Add(this.txtFrom100);
      this.frmCommon.Controls.Add(this.lblDateTo);
      this.frmCommon.Controls.Add(this.lblBreakTime);
      this.frmCommon.Controls.Add(this.lblEntryDate);
      this.frmCommon.Controls.Add(this.lblFrom);
      this.frmCommon.Controls.Add(this.lblTo);
      this.frmCommon.Controls.Add(this.lblProject);
      this.frmCommon.Controls.Add(this.objTo);
      this.frmCommon.Controls.Add(this.txtTo100);
      this.frmCommon.Controls.Add(this.objBreak);
      this.frmCommon.Controls.Add(this.txtBreak100);
      this.frmCommon.ForeColor = System.Drawing.SystemColors.WindowText;
      this.frmCommon.Location = new System.Drawing.Point(8, 8);
      this.frmCommon.Name = "frmCommon";
      this.frmCommon.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.frmCommon.Size = new System.Drawing.Size(351, 144);
      this.frmCommon.TabIndex = 1;
      this.frmCommon.TabStop = false;
      this.frmCommon.Text = "Common";
      // 
      // projectSelection
      // 
      this.projectSelection.BackColor = System.Drawing.Color.Transparent;
      this.controlState.SetControlKey(this.projectSelection, "projectSelection");
      this.projectSelection.Location = new System.Drawing.Point(58, 14);
      this.projectSelection.Name = "projectSelection";
      this.projectSelection.Size = new System.Drawing.Size(287, 31);
      this.projectSelection.TabIndex = 1;
      // 
      // objFrom
      // 
      this.controlState.SetControlKey(this.objFrom, "objFrom");
      this.objFrom.CustomFormat = "HH:mm";
      this.objFrom.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.timeEntryBinding, "LogonTime", true));
      this.objFrom.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
      this.objFrom.Location = new System.Drawing.Point(224, 48);
      this.objFrom.Name = "objFrom";
      this.objFrom.ShowUpDown = true;
      this.objFrom.Size = new System.Drawing.Size(88, 20);
      this.objFrom.TabIndex = 4;
      // 
      // objDateTo
      // 
      this.controlState.SetControlKey(this.objDateTo, "objDateTo");
      this.objDateTo.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.timeEntryBinding, "LogoffDate", true));
      this.objDateTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
      this.objDateTo.Location = new System.Drawing.Point(88, 80);
      this.objDateTo.Name = "objDateTo";
      this.objDateTo.Size = new System.Drawing.Size(96, 20);
      this.objDateTo.TabIndex = 3;
      // 
      // objDate
      // 
      this.controlState.SetControlKey(this.objDate, "objDate");
      this.objDate.CustomFormat = "";
      this.objDate.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.timeEntryBinding, "LogonDate", true));
      this.objDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
      this.objDate.Location = new System.Drawing.Point(88, 48);
      this.objDate.Name = "objDate";
      this.objDate.Size = new System.Drawing.Size(96, 20);
      this.objDate.TabIndex = 2;
      // 
      // txtFrom100
      // 
      this.txtFrom100.AcceptsReturn = true;
      this.txtFrom100.BackColor = System.Drawing.SystemColors.Window;
      this.controlState.SetControlKey(this.txtFrom100, "txtFrom100");
      this.txtFrom100.Cursor = System.Windows.Forms.Cursors.IBeam;
      this.txtFrom100.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.timeEntryBinding, "LogonTime100", true));
      this.txtFrom100.ForeColor = System.Drawing.SystemColors.WindowText;
      this.txtFrom100.Location = new System.Drawing.Point(224, 48);
      this.txtFrom100.MaxLength = 0;
      this.txtFrom100.Name = "txtFrom100";
      this.txtFrom100.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.txtFrom100.Size = new System.Drawing.Size(88, 20);
      this.txtFrom100.TabIndex = 4;
      // 
      // lblDateTo
      // 
      this.lblDateTo.BackColor = System.Drawing.SystemColors.Control;
      this.controlState.SetControlKey(this.lblDateTo, "lblDateTo");
      this.lblDateTo.Cursor = System.Windows.Forms.Cursors.Default;
      this.lblDateTo.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblDateTo.Location = new System.Drawing.Point(8, 84);
      this.lblDateTo.Name = "lblDateTo";
      this.lblDateTo.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.lblDateTo.Size = new System.Drawing.Size(81, 17);
      this.lblDateTo.TabIndex = 28;
      this.lblDateTo.Text = "Until";
      // 
      // lblBreakTime
      // 
      this.lblBreakTime.BackColor = System.Drawing.SystemColors.Control;
      this.controlState.SetControlKey(this.lblBreakTime, "lblBreakTime");
      this.lblBreakTime.Cursor = System.Windows.Forms.Cursors.Default;
      this.lblBreakTime.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblBreakTime.Location = new System.Drawing.Point(136, 116);
      this.lblBreakTime.Name = "lblBreakTime";
      this.lblBreakTime.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.lblBreakTime.Size = new System.Drawing.Size(80, 17);
      this.lblBreakTime.TabIndex = 27;
      this.lblBreakTime.Text = "Break Time";
      this.lblBreakTime.TextAlign = System.Drawing.ContentAlignment.TopRight;
      // 
      // lblEntryDate
      // 
      this.lblEntryDate.BackColor = System.Drawing.SystemColors.Control;
      this.controlState.SetControlKey(this.lblEntryDate, "lblEntryDate");
      this.lblEntryDate.Cursor = System.Windows.Forms.Cursors.Default;
      this.lblEntryDate.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblEntryDate.Location = new System.Drawing.Point(8, 52);
      this.lblEntryDate.Name = "lblEntryDate";
      this.lblEntryDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.lblEntryDate.Size = new System.Drawing.Size(81, 17);
      this.lblEntryDate.TabIndex = 26;
      this.lblEntryDate.Text = "Entry Date";
      // 
      // lblFrom
      // 
      this.lblFrom.BackColor = System.Drawing.SystemColors.Control;
      this.controlState.SetControlKey(this.lblFrom, "lblFrom");
      this.lblFrom.Cursor = System.Windows.Forms.Cursors.Default;
      this.lblFrom.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblFrom.Location = new System.Drawing.Point(184, 52);
      this.lblFrom.Name = "lblFrom";
      this.lblFrom.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.lblFrom.Size = new System.Drawing.Size(33, 17);
      this.lblFrom.TabIndex = 25;
      this.lblFrom.Text = "From";
      this.lblFrom.TextAlign = System.Drawing.ContentAlignment.TopRight;
      // 
      // lblTo
      // 
      this.lblTo.BackColor = System.Drawing.SystemColors.Control;
      this.controlState.SetControlKey(this.lblTo, "lblTo");
      this.lblTo.Cursor = System.Windows.Forms.Cursors.Default;
      this.lblTo.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblTo.Location = new System.Drawing.Point(184, 84);
      this.lblTo.Name = "lblTo";
      this.lblTo.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.lblTo.Size = new System.Drawing.Size(33, 17);
      this.lblTo.TabIndex = 24;
      this.lblTo.Text = "To";
      this.lblTo.TextAlign = System.Drawing.ContentAlignment.TopRight;
      // 
      // lblProject
      // 
      this.lblProject.BackColor = System.Drawing.SystemColors.Control;
      this.controlState.SetControlKey(this.lblProject, "lblProject");
      this.lblProject.Cursor = System.Windows.Forms.Cursors.Default;
      this.lblProject.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblProject.Location = new System.Drawing.Point(8, 19);
      this.lblProject.Name = "lblProject";
      this.lblProject.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.lblProject.Size = new System.Drawing.Size(81, 17);
      this.lblProject.TabIndex = 23;
      this.lblProject.Text = "Project";
      this.lblProject.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // objTo
      // 
      this.controlState.SetControlKey(this.objTo, "objTo");
      this.objTo.CustomFormat = "HH:mm";
      this.objTo.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.timeEntryBinding, "LogoffTime", true));
      this.objTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
      this.objTo.Location = new System.Drawing.Point(224, 80);
      this.objTo.Name = "objTo";
      this.objTo.ShowUpDown = true;
      this.objTo.Size = new System.Drawing.Size(88, 20);
      this.objTo.TabIndex = 5;
      // 
      // txtTo100
      // 
      this.txtTo100.AcceptsReturn = true;
      this.txtTo100.BackColor = System.Drawing.SystemColors.Window;
      this.controlState.SetControlKey(this.txtTo100, "txtTo100");
      this.txtTo100.Cursor = System.Windows.Forms.Cursors.IBeam;
      this.txtTo100.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.timeEntryBinding, "LogoffTime100", true));
      this.txtTo100.ForeColor = System.Drawing.SystemColors.WindowText;
      this.txtTo100.Location = new System.Drawing.Point(224, 80);
      this.txtTo100.MaxLength = 0;
      this.txtTo100.Name = "txtTo100";
      this.txtTo100.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.txtTo100.Size = new System.Drawing.Size(88, 20);
      this.txtTo100.TabIndex = 6;
      // 
      // objBreak
      // 
      this.controlState.SetControlKey(this.objBreak, "objBreak");
      this.objBreak.CustomFormat = "HH:mm";
      this.objBreak.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.timeEntryBinding, "BreakTime", true));
      this.objBreak.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
      this.objBreak.Location = new System.Drawing.Point(224, 112);
      this.objBreak.Name = "objBreak";
      this.objBreak.ShowUpDown = true;
      this.objBreak.Size = new System.Drawing.Size(88, 20);
      this.objBreak.TabIndex = 6;
      this.objBreak.Value = new System.DateTime(2006, 7, 5, 0, 0, 0, 0);
      // 
      // txtBreak100
      // 
      this.txtBreak100.AcceptsReturn = true;
      this.txtBreak100.BackColor = System.Drawing.SystemColors.Window;
      this.controlState.SetControlKey(this.txtBreak100, "txtBreak100");
      this.txtBreak100.Cursor = System.Windows.Forms.Cursors.IBeam;
      this.txtBreak100.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.timeEntryBinding, "BreakTime100", true));
      this.txtBreak100.ForeColor = System.Drawing.SystemColors.WindowText;
      this.txtBreak100.Location = new System.Drawing.Point(224, 112);
      this.txtBreak100.MaxLength = 0;
      this.txtBreak100.Name = "txtBreak100";
      this.txtBreak100.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.txtBreak100.Size = new System.Drawing.Size(88, 20);
      this.txtBreak100.TabIndex = 8;
      // 
      // frmTasks
      // 
      this.frmTasks.BackColor = System.Drawing.SystemColors.Control;
      this.controlState.SetControlKey(this.frmTasks, "frmTasks");
      this.frmTasks.Controls.Add(this.lblDescription);
      this.frmTasks.Controls.Add(this.cboTasks);
      this.frmTasks.Controls.Add(this.txtTaskDescription);
      this.frmTasks.ForeColor = System.Drawing.SystemColors.WindowText;
      this.frmTasks.Location = new System.Drawing.Point(8, 160);
      this.frmTasks.Name = "frmTasks";
      this.frmTasks.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.frmTasks.Size = new System.Drawing.Size(351, 146);
      this.frmTasks.TabIndex = 2;
      this.frmTasks.TabStop = false;
      this.frmTasks.Text = "Task";
      // 
      // lblDescription
      // 
      this.lblDescription.BackColor = System.Drawing.SystemColors.Control;
      this.controlState.SetControlKey(this.lblDescription, "lblDescription");
      this.lblDescription.Cursor = System.Windows.Forms.Cursors.Default;
      this.lblDescription.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblDescription.Location = new System.Drawing.Point(8, 49);
      this.lblDescription.Name = "lblDescription";
      this.lblDescription.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.lblDescription.Size = new System.Drawing.Size(136, 17);
      this.lblDescription.TabIndex = 29;
      this.lblDescription.Text = "Description";
      // 
      // cboTasks
      // 
      this.cboTasks.BackColor = System.Drawing.SystemColors.Window;
      this.controlState.SetControlKey(this.cboTasks, "cboTasks");
      this.cboTasks.Cursor = System.Windows.Forms.Cursors.Default;
      this.cboTasks.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboTasks.ForeColor = System.Drawing.SystemColors.WindowText;
      this.cboTasks.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.cboTasks.Location = new System.Drawing.Point(8, 16);
      this.cboTasks.Name = "cboTasks";
      this.cboTasks.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.cboTasks.Size = new System.Drawing.Size(337, 21);
      this.cboTasks.TabIndex = 7;
      // 
      // txtTaskDescription
      // 
      this.txtTaskDescription.AcceptsReturn = true;
      this.txtTaskDescription.BackColor = System.Drawing.SystemColors.Window;
      this.controlState.SetControlKey(this.txtTaskDescription, "txtTaskDescription");
      this.txtTaskDescription.Cursor = System.Windows.Forms.Cursors.IBeam;
      this.txtTaskDescription.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.timeEntryBinding, "Description", true));
      this.txtTaskDescription.ForeColor = System.Drawing.SystemColors.WindowText;
      this.txtTaskDescription.Location = new System.Drawing.Point(8, 69);
      this.txtTaskDescription.MaxLength = 0;
      this.txtTaskDescription.Multiline = true;
      this.txtTaskDescription.Name = "txtTaskDescription";
      this.txtTaskDescription.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.txtTaskDescription.Size = new System.Drawing.Size(337, 71);
      this.txtTaskDescription.TabIndex = 8;
      // 
      // cmdOK
      // 
      this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
      this.controlState.SetControlKey(this.cmdOK, "cmdOK");
      this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
      this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
      this.cmdOK.Location = new System.Drawing.Point(191, 391);
      this.cmdOK.Name = "cmdOK";
      this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.cmdOK.Size = new System.Drawing.Size(81, 25);
      this.cmdOK.TabIndex = 15;
      this.cmdOK.Text = "&Ok";
      this.cmdOK.UseVisualStyleBackColor = false;
      this.cmdOK.Click += new System.EventHandler(this.OnOk);
      // 
      // controlState
      // 
      this.controlState.Section = "TimeEntryDialog";
      // 
      // cboStartTime
      // 
      this.controlState.SetControlKey(this.cboStartTime, "cboStartTime");
      this.cboStartTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboStartTime.FormattingEnabled = true;
      this.cboStartTime.Location = new System.Drawing.Point(224, 47);
      this.cboStartTime.Name = "cboStartTime";
      this.cboStartTime.Size = new System.Drawing.Size(88, 21);
      this.cboStartTime.TabIndex = 29;
      // 
      // cboEndTime
      // 
      this.controlState.SetControlKey(this.cboEndTime, "cboEndTime");
      this.cboEndTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboEndTime.FormattingEnabled = true;
      this.cboEndTime.Location = new System.Drawing.Point(224, 79);
      this.cboEndTime.Name = "cboEndTime";
      this.cboEndTime.Size = new System.Drawing.Size(88, 21);
      this.cboEndTime.TabIndex = 30;
      // 
      // TimeEntryDialog
      // 
      this.AcceptButton = this.cmdOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.CancelButton = this.cmdCancel;
      this.ClientSize = new System.Drawing.Size(365, 428);
      this.controlState.SetControlKey(this, "LocalizedForm");
      this.Controls.Add(this.cmdCancel);
      this.Controls.Add(this.frmCommon);
      this.Controls.Add(this.frmTasks);
      this.Controls.Add(this.cmdOK);
      this.Controls.Add(this.frmSpecials);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "TimeEntryDialog";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Time Entry";
      this.Load += new System.EventHandler(this.TimeEntry_Load);
      this.frmSpecials.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.timeEntryBinding)).EndInit();
      this.frmCommon.ResumeLayout(false);
      this.frmCommon.PerformLayout();
      this.frmTasks.ResumeLayout(false);
      this.frmTasks.PerformLayout();
      this.ResumeLayout(false);

    }
    #endregion
  }
}
