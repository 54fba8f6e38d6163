/*
 * Maps an INorneRexSettings object to and from the option widgets. The constructor fills the
 * reminder, inactivity and recording mode combo boxes in a fixed order, and both OnLoad and OnOk
 * depend on those item indices: OnLoad turns stored values into selections, and the dialog's OK
 * event runs OnOk, which turns the selections back into settings values. Only the after-start
 * check box is data-bound; OnOk commits it through the binding source before deriving the mode
 * flags. When no settings object was passed in, both handlers return without doing anything.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using PrilaVia.Utils;
using TellaLin.CommonDialogs.Core;
using TellaLin.Dao;
using TellaLin.Dao.Core;
using TellaLin.Dao.Projects;
using TellaLin.Dao.Settings;
using TellaLin.Dao.Users;
using TellaLin.Enums.Settings;

namespace TellaLin.CommonDialogs.Option.Controls
{
	/// <summary> 
	/// Option page for the recording settings of the watcher.
	/// </summary>
	public partial class WatcherRecordingOptionControl : OptionControl
	{
		#region Class Fields
		/// <summary>
		/// Assigned only by the parameterized constructor; stays null with the parameterless one.
		/// </summary>
		private readonly INorneRexSettings settings;
		/// <summary>
		/// Inactivity durations are kept as fractional hours because they are compared with and
		/// written to AcceptedTimeOfInactivity; for example, 5 minutes becomes 5/60, about 0.0833.
		/// </summary>
		private static readonly double Minutes5;
		private static readonly double Minutes10;
		private static readonly double Minutes15;
		private static readonly double Minutes30;
		private static readonly double Hours6;
		#endregion

		#region Class Methods

		/// <summary>
		/// The Load event handler
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">Event arguments.</param>
		private void OnLoad( object sender, EventArgs e )
		{
			// The designer-only construction path has no settings, so there is nothing to show.
			if ( this.settings == null )
				return;

			this.watcherBinding.DataSource = this.settings;
			this.chkUseFixProject.Checked = this.settings.DefaultProjectMode == DefaultProjectMode.UseDefaultProject;

			if ( this.settings.RemaindUserAfterTimeSpanActivated )
			{
				// Only 15, 30 and 60 minutes have list entries. Any other stored value, such as
				// 45, or a deactivated reminder, shows index 0. OnOk then writes 0 minutes and
				// deactivated.
				switch ( this.settings.RemaindUserAfterMinutes )
				{
					case 15:
						this.chkReminder.SelectedIndex = 1;
						break;

					case 30:
						this.chkReminder.SelectedIndex = 2;
						break;

					case 60:
						this.chkReminder.SelectedIndex = 3;
						break;

					default:
						this.chkReminder.SelectedIndex = 0;
						break;
				}
			}
			else
				this.chkReminder.SelectedIndex = 0;

			// Exact double comparison works because the same static constants are what OnOk
			// stores. Any other value shows index 0, which OnOk saves as 0.
			if ( this.settings.AcceptedTimeOfInactivity == Minutes5 )
				this.chkAfterLocking.SelectedIndex = 1;
			else if ( this.settings.AcceptedTimeOfInactivity == Minutes10 )
				this.chkAfterLocking.SelectedIndex = 2;
			else if ( this.settings.AcceptedTimeOfInactivity == Minutes15 )
				this.chkAfterLocking.SelectedIndex = 3;
			else if ( this.settings.AcceptedTimeOfInactivity == Minutes30 )
				this.chkAfterLocking.SelectedIndex = 4;
			else if ( this.settings.AcceptedTimeOfInactivity == Hours6 )
				this.chkAfterLocking.SelectedIndex = 5;
			else
				this.chkAfterLocking.SelectedIndex = 0;

			// Indices 0 to 2 follow the constructor's item order (Complex, Simple, Orwell). Any
			// other mode leaves the current selection unchanged.
			RecordingMode mode = TellaLin.Dao.Settings.RecordingModeExtension.EvaluateRecordingMode( this.settings );

			switch ( mode )
			{
				case RecordingMode.Complex:
					this.chkRecordingMode.SelectedIndex = 0;
					break;

				case RecordingMode.Simple:
					this.chkRecordingMode.SelectedIndex = 1;
					break;

				case RecordingMode.Orwell:
					this.chkRecordingMode.SelectedIndex = 2;
					break;
			}

			// The task list shares the project selector's task binding, so it shows the tasks that
			// binding supplies.
			this.cboTasks.DataSource = this.projectSelection.TaskBinding;
			this.cboTasks.DisplayMember = "Description";
			// Take the task that equals the selected ID
			var selectedTask = this.cboTasks.Items
				.OfType<ITask>()
				.FirstOrDefault(t => t.Id == this.settings.DefaultTaskId);
			// If no task has the stored DefaultTaskId, the combo keeps whatever item the binding
			// selected.
			if ( selectedTask != null )
				this.cboTasks.SelectedItem = selectedTask;
		}

		/// <summary>
		/// The ok event of the option dialog.
		/// </summary>
		private void OnOk()
		{
			if ( this.settings != null )
			{
				// EndEdit must run first so the bound check box value reaches the settings before
				// AutomaticStartEndLogging is read and derived again below.
				this.watcherBinding.EndEdit();

				// Reverse of the OnLoad mapping. Index 0, or no selection (-1), turns the reminder
				// off.
				switch ( this.chkReminder.SelectedIndex )
				{
					case 1:
						this.settings.RemaindUserAfterMinutes = 15;
						this.settings.RemaindUserAfterTimeSpanActivated = true;
						break;

					case 2:
						this.settings.RemaindUserAfterMinutes = 30;
						this.settings.RemaindUserAfterTimeSpanActivated = true;
						break;

					case 3:
						this.settings.RemaindUserAfterMinutes = 60;
						this.settings.RemaindUserAfterTimeSpanActivated = true;
						break;

					default:
						this.settings.RemaindUserAfterMinutes = 0;
						this.settings.RemaindUserAfterTimeSpanActivated = false;
						break;
				}

				// These are separate checks, so with no selection (-1) the stored inactivity value
				// stays unchanged.
				if ( this.chkAfterLocking.SelectedIndex == 0 )
					this.settings.AcceptedTimeOfInactivity = 0;

				if ( this.chkAfterLocking.SelectedIndex == 1 )
					this.settings.AcceptedTimeOfInactivity = Minutes5;

				if ( this.chkAfterLocking.SelectedIndex == 2 )
					this.settings.AcceptedTimeOfInactivity = Minutes10;

				if ( this.chkAfterLocking.SelectedIndex == 3 )
					this.settings.AcceptedTimeOfInactivity = Minutes15;

				if ( this.chkAfterLocking.SelectedIndex == 4 )
					this.settings.AcceptedTimeOfInactivity = Minutes30;

				if ( this.chkAfterLocking.SelectedIndex == 5 )
					this.settings.AcceptedTimeOfInactivity = Hours6;

				RecordingMode mode;

				// Every index other than 0 and 1, including -1, is saved as Orwell.
				switch ( this.chkRecordingMode.SelectedIndex )
				{
					case 0:
						mode = RecordingMode.Complex;
						break;

					case 1:
						mode = RecordingMode.Simple;
						break;

					default:
						mode = RecordingMode.Orwell;
						break;
				}

				// The chosen mode decides these flags through its extension methods, not through
				// separate controls.
				this.settings.RecordBreakTimeAsSeparateEntries = mode.RecordBreakTimeAsSeparateEntries();
				this.settings.PreventManualStopRecording = mode.PreventManualStopRecording();
				// The mode decides the final value. The current setting, just committed by EndEdit
				// from the bound check box, is passed in as the fallback.
				this.settings.AutomaticStartEndLogging = mode.AutomaticStartEndLogging(this.settings.AutomaticStartEndLogging);

				// When the box is unchecked, only the mode is changed, and the stored default
				// project and task ids stay as they were.
				if ( this.chkUseFixProject.Checked )
				{
					this.settings.DefaultProjectMode = DefaultProjectMode.UseDefaultProject;
					this.settings.DefaultProjectId = this.projectSelection.SelectedProject.Id;
					// With no task selected, Guid.Empty is stored as the default task.
					this.settings.DefaultTaskId = this.cboTasks.SelectedItem != null ? ((ITask)this.cboTasks.SelectedItem).Id : Guid.Empty;
				}
				else
					this.settings.DefaultProjectMode = DefaultProjectMode.ManualSelection;
			}
		}
		public bool UseFixedProject(object sender)
		{
			// The sender argument is ignored; the result is just the check box state.
			return this.chkUseFixProject.Checked;
		}

		private void OnRecordingModeChanged(object sender, EventArgs e)
		{
			// Runs on every selection change, including the programmatic one in OnLoad. This hides
			// the after-start option for Orwell (index 2).
			this.chkAfterStart.Visible = this.chkRecordingMode.SelectedIndex != 2;
		}

        private void UpdateControlState(Object sender, EventArgs e)
        {
            // Toggling the fixed-project check box makes the state extender apply its rules again.
            this.controlState.Refresh();
        }
		#endregion

		#region Instance Constructor / Destructor
		/// <summary>
		/// Constructor
		/// </summary>
		public WatcherRecordingOptionControl() : base( "TpCommonDialogs" )
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public WatcherRecordingOptionControl( ITellaLinConnection connectionParameter, IUser user, INorneRexSettings settingsParameter )
			: base( "TpCommonDialogs" )
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Both values must be set before projectSelection.Initialize below, which reads them.
			this.settings = settingsParameter;
			this.Connection = connectionParameter;

			//
			// Combo boxes
			//

			this.chkReminder.Items.Add( base.Reader.GetRegisteredString( this, "List_DoNotRemind" ) );
			this.chkReminder.Items.Add( base.Reader.GetRegisteredString( this, "List_Remind15Minutes" ) );
			this.chkReminder.Items.Add( base.Reader.GetRegisteredString( this, "List_Remind30Minutes" ) );
			this.chkReminder.Items.Add( base.Reader.GetRegisteredString( this, "List_Remind60Minutes" ) );

			// Item order here defines the indices that OnLoad and OnOk map, so inserting or
			// reordering entries means updating both.
			this.chkAfterLocking.Items.Add( base.Reader.GetRegisteredString( this, "List_LockDirectClose" ) );
			this.chkAfterLocking.Items.Add( base.Reader.GetRegisteredString( this, "List_LockWait5Minutes" ) );
			this.chkAfterLocking.Items.Add( base.Reader.GetRegisteredString( this, "List_LockWait10Minutes" ) );
			this.chkAfterLocking.Items.Add( base.Reader.GetRegisteredString( this, "List_LockWait15Minutes" ) );
			this.chkAfterLocking.Items.Add( base.Reader.GetRegisteredString( this, "List_LockWait30Minutes" ) );
			this.chkAfterLocking.Items.Add( base.Reader.GetRegisteredString( this, "List_LockWait6Hours" ) );

			// Index 0 is Complex, 1 is Simple and 2 is Orwell; OnRecordingModeChanged also
			// hard-codes 2.
			this.chkRecordingMode.Items.Add( base.Reader.GetRegisteredString( this, "List_RecordingModeComplex" ) );
			this.chkRecordingMode.Items.Add( base.Reader.GetRegisteredString( this, "List_RecordingModeSimple" ) );
			this.chkRecordingMode.Items.Add( base.Reader.GetRegisteredString( this, "List_RecordingModeOrwell" ) );

			// Preselects the stored default project and task, and supplies the TaskBinding that
			// OnLoad uses later.
			this.projectSelection.Initialize(this.Connection, user, this.settings.DefaultProjectId, true, settingsParameter.DefaultTaskId);

			// Runs after InitializeComponent, so every control already has its key registered with
			// the extender.
			this.controlState.Initialize(this);
		}

        protected ITellaLinConnection Connection { get; set; }
		#endregion

		#region Class Constructor / Destructor
		/// <summary>
		/// Computes the inactivity constants once, as TotalHours, before any instance converts or
		/// compares them.
		/// </summary>
		static WatcherRecordingOptionControl()
		{
			TimeSpan fiveMinutes = TimeSpan.FromMinutes( 5 );
			Minutes5 = fiveMinutes.TotalHours;

			TimeSpan tenMinutes = TimeSpan.FromMinutes( 10 );
			Minutes10 = tenMinutes.TotalHours;

			TimeSpan fifteenMinutes = TimeSpan.FromMinutes( 15 );
			Minutes15 = fifteenMinutes.TotalHours;

			TimeSpan thirtyMinutes = TimeSpan.FromMinutes( 30 );
			Minutes30 = thirtyMinutes.TotalHours;

			// Converted through TimeHelper rather than TimeSpan.FromMinutes, but stored as
			// TotalHours just like the other constants.
			Hours6 = TimeHelper.ToTimeSpan( 6 ).TotalHours;
		}
		#endregion
	}
}
