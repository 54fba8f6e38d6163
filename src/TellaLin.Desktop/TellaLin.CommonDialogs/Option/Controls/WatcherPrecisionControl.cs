/*
 * Shows an options page of radio buttons, one per log rounding step, each bound through
 * watcherBinding to a flag on a precision wrapper. Load swaps the design-time type source for a
 * wrapper over the given settings, and the base class's OK event then flushes pending edits into
 * it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TellaLin.CommonDialogs.Core;
using TellaLin.Dao.Settings;
using TellaLin.UIDataModel.Databinding;

namespace TellaLin.CommonDialogs.Option.Controls
{
	/// <summary>
	/// Dialog to set recording precision of watcher log.
	/// </summary>
	public class WatcherPrecisionControl : OptionControl
	{
		/// <summary>
		/// Null when built with the parameterless constructor; OnLoad casts it to NorneRexSettings,
		/// so any other implementation throws InvalidCastException there.
		/// </summary>
		private readonly INorneRexSettings settings;

		private System.ComponentModel.IContainer components;
		internal GroupBox Frame1;
		internal RadioButton chkVarianz_3;
		internal RadioButton chkVarianz_2;
		internal RadioButton chkVarianz_1;
		private BindingSource watcherBinding;
		internal RadioButton chkVarianz_5;
		internal RadioButton chkVarianz_4;
		/// <summary>
		/// Each radio button binds Checked to its own wrapper flag, one per rounding step.
		/// </summary>
		internal RadioButton chkVarianz_12m;
		internal RadioButton chkVarianz_6m;
		internal RadioButton chkVarianz_3m;

		public WatcherPrecisionControl() : base("TpCommonDialogs") 
		{
			InitializeComponent();
		}

		public WatcherPrecisionControl( INorneRexSettings settingsParameter) : base( "TpCommonDialogs")
		{
			InitializeComponent();
			// Setting this after InitializeComponent is harmless, since the wrapper is only
			// created in OnLoad.
			settings = settingsParameter;
		}

		private void OnLoad( object sender, EventArgs e )
		{
			// Without settings the binding keeps its design-time type source, so the radio buttons
			// show no stored value.
			if( this.settings != null )
				watcherBinding.DataSource = new NorneRexPrecisionWrapper( (NorneRexSettings)settings );
		}


		private void OnOk()
		{
			// EndEdit pushes pending radio button changes into the wrapper; without it a last
			// click may not reach the settings.
			if( settings != null )
				watcherBinding.EndEdit();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		/// <summary>
		/// OnOk and OnLoad are wired up here, so both handlers depend on every constructor calling
		/// this.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			Frame1 = new GroupBox();
			chkVarianz_5 = new RadioButton();
			watcherBinding = new BindingSource( components );
			chkVarianz_4 = new RadioButton();
			chkVarianz_3 = new RadioButton();
			chkVarianz_2 = new RadioButton();
			chkVarianz_1 = new RadioButton();
			chkVarianz_12m = new RadioButton();
			chkVarianz_6m = new RadioButton();
			chkVarianz_3m = new RadioButton();
			Frame1.SuspendLayout();
			( (System.ComponentModel.ISupportInitialize) watcherBinding ).BeginInit();
			SuspendLayout();
			//
			// Frame1
			//
			Frame1.BackColor = SystemColors.Control;
			Frame1.Controls.Add( chkVarianz_12m );
			Frame1.Controls.Add( chkVarianz_6m );
			Frame1.Controls.Add( chkVarianz_3m );
			Frame1.Controls.Add( chkVarianz_5 );
			Frame1.Controls.Add( chkVarianz_4 );
			Frame1.Controls.Add( chkVarianz_3 );
			Frame1.Controls.Add( chkVarianz_2 );
			Frame1.Controls.Add( chkVarianz_1 );
			Frame1.ForeColor = SystemColors.ControlText;
			Frame1.Location = new Point( 3, 3 );
			Frame1.Name = "Frame1";
			Frame1.RightToLeft = RightToLeft.No;
			Frame1.Size = new Size( 476, 198 );
			Frame1.TabIndex = 1;
			Frame1.TabStop = false;
			Frame1.Text = "Precision";
			//
			// chkVarianz_5
			//
			chkVarianz_5.BackColor = SystemColors.Control;
			chkVarianz_5.Cursor = Cursors.Default;
			chkVarianz_5.DataBindings.Add( new Binding( "Checked", watcherBinding, "IsRoundTo30Minutes", true ) );
			chkVarianz_5.ForeColor = SystemColors.ControlText;
			chkVarianz_5.Location = new Point( 15, 158 );
			chkVarianz_5.Name = "chkVarianz_5";
			chkVarianz_5.RightToLeft = RightToLeft.No;
			chkVarianz_5.Size = new Size( 185, 17 );
			chkVarianz_5.TabIndex = 12;
			chkVarianz_5.TabStop = true;
			chkVarianz_5.Text = "Round to 30 minutes";
			chkVarianz_5.UseVisualStyleBackColor = false;
			//
			// watcherBinding
			//
			watcherBinding.DataSource = typeof( NorneRexPrecisionWrapper );
			//
			// chkVarianz_4
			//
			chkVarianz_4.BackColor = SystemColors.Control;
			chkVarianz_4.Cursor = Cursors.Default;
			chkVarianz_4.DataBindings.Add( new Binding( "Checked", watcherBinding, "IsRoundToQuarter", true ) );
			chkVarianz_4.ForeColor = SystemColors.ControlText;
			chkVarianz_4.Location = new Point( 206, 126 );
			chkVarianz_4.Name = "chkVarianz_4";
			chkVarianz_4.RightToLeft = RightToLeft.No;
			chkVarianz_4.Size = new Size( 185, 17 );
			chkVarianz_4.TabIndex = 11;
			chkVarianz_4.TabStop = true;
			chkVarianz_4.Text = "Round to 15 minutes";
			chkVarianz_4.UseVisualStyleBackColor = false;
			//
			// chkVarianz_3
			//
			chkVarianz_3.BackColor = SystemColors.Control;
			chkVarianz_3.Cursor = Cursors.Default;
			chkVarianz_3.DataBindings.Add( new Binding( "Checked", watcherBinding, "IsRoundTo10Minutes", true ) );
			chkVarianz_3.ForeColor = SystemColors.ControlText;
			chkVarianz_3.Location = new Point( 206, 94 );
			chkVarianz_3.Name = "chkVarianz_3";
			chkVarianz_3.RightToLeft = RightToLeft.No;
			chkVarianz_3.Size = new Size( 185, 17 );
			chkVarianz_3.TabIndex = 10;
			chkVarianz_3.TabStop = true;
			chkVarianz_3.Text = "Round to 10 minutes";
			chkVarianz_3.UseVisualStyleBackColor = false;
			//
			// chkVarianz_2
			//
			chkVarianz_2.BackColor = SystemColors.Control;
			chkVarianz_2.Cursor = Cursors.Default;
			chkVarianz_2.DataBindings.Add( new Binding( "Checked", watcherBinding, "IsRoundTo5Minutes", true ) );
			chkVarianz_2.ForeColor = SystemColors.ControlText;
			chkVarianz_2.Location = new Point( 206, 62 );
			chkVarianz_2.Name = "chkVarianz_2";
			chkVarianz_2.RightToLeft = RightToLeft.No;
			chkVarianz_2.Size = new Size( 185, 17 );
			chkVarianz_2.TabIndex = 9;
			chkVarianz_2.TabStop = true;
			chkVarianz_2.Text = "Round to 5 minutes";
			chkVarianz_2.UseVisualStyleBackColor = false;
			//
			// chkVarianz_1
			//
			chkVarianz_1.BackColor = SystemColors.Control;
			chkVarianz_1.Cursor = Cursors.Default;
			chkVarianz_1.DataBindings.Add( new Binding( "Checked", watcherBinding, "IsRoundToMinute", true ) );
			chkVarianz_1.ForeColor = SystemColors.ControlText;
			chkVarianz_1.Location = new Point( 15, 28 );
			chkVarianz_1.Name = "chkVarianz_1";
			chkVarianz_1.RightToLeft = RightToLeft.No;
			chkVarianz_1.Size = new Size( 185, 17 );
			chkVarianz_1.TabIndex = 8;
			chkVarianz_1.TabStop = true;
			chkVarianz_1.Text = "Log exact to the minute";
			chkVarianz_1.UseVisualStyleBackColor = false;
			//
			// chkVarianz_12m
			//
			chkVarianz_12m.BackColor = SystemColors.Control;
			chkVarianz_12m.Cursor = Cursors.Default;
			chkVarianz_12m.DataBindings.Add( new Binding( "Checked", watcherBinding, "IsRoundTo12Minutes", true ) );
			chkVarianz_12m.ForeColor = SystemColors.ControlText;
			chkVarianz_12m.Location = new Point( 15, 126 );
			chkVarianz_12m.Name = "chkVarianz_12m";
			chkVarianz_12m.RightToLeft = RightToLeft.No;
			chkVarianz_12m.Size = new Size( 185, 17 );
			chkVarianz_12m.TabIndex = 15;
			chkVarianz_12m.TabStop = true;
			chkVarianz_12m.Text = "Round to 12 minutes";
			chkVarianz_12m.UseVisualStyleBackColor = false;
			//
			// chkVarianz_6m
			//
			chkVarianz_6m.BackColor = SystemColors.Control;
			chkVarianz_6m.Cursor = Cursors.Default;
			chkVarianz_6m.DataBindings.Add( new Binding( "Checked", watcherBinding, "IsRoundTo6Minutes", true ) );
			chkVarianz_6m.ForeColor = SystemColors.ControlText;
			chkVarianz_6m.Location = new Point( 15, 94 );
			chkVarianz_6m.Name = "chkVarianz_6m";
			chkVarianz_6m.RightToLeft = RightToLeft.No;
			chkVarianz_6m.Size = new Size( 185, 17 );
			chkVarianz_6m.TabIndex = 14;
			chkVarianz_6m.TabStop = true;
			chkVarianz_6m.Text = "Round to 6 minutes";
			chkVarianz_6m.UseVisualStyleBackColor = false;
			//
			// chkVarianz_3m
			//
			chkVarianz_3m.BackColor = SystemColors.Control;
			chkVarianz_3m.Cursor = Cursors.Default;
			chkVarianz_3m.DataBindings.Add( new Binding( "Checked", watcherBinding, "IsRoundTo3Minutes", true ) );
			chkVarianz_3m.ForeColor = SystemColors.ControlText;
			chkVarianz_3m.Location = new Point( 15, 62 );
			chkVarianz_3m.Name = "chkVarianz_3m";
			chkVarianz_3m.RightToLeft = RightToLeft.No;
			chkVarianz_3m.Size = new Size( 185, 17 );
			chkVarianz_3m.TabIndex = 13;
			chkVarianz_3m.TabStop = true;
			chkVarianz_3m.Text = "Round to 3 minutes";
			chkVarianz_3m.UseVisualStyleBackColor = false;
			//
			// WatcherPrecisionControl
			//
			AutoScaleDimensions = new SizeF( 6F, 13F );
			Controls.Add( Frame1 );
			Name = "WatcherPrecisionControl";
			OnOkEvent += new OnOkDelegate( OnOk );
			Load += new EventHandler( OnLoad );
			Frame1.ResumeLayout( false );
			( (System.ComponentModel.ISupportInitialize) watcherBinding ).EndInit();
			ResumeLayout( false );
		}
	}
}
