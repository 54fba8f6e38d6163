#pragma warning disable 1591

namespace TellaLin.CommonDialogs.Option.Controls
{
	partial class WatcherRecordingOptionControl
	{

		//UserControl1-Formularanzeige setzt zum Bereinigen von Ressourcen unter anderem Dispose() auf
		//die Auflistung ein.
		[System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {

            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


		//Für Windows-Formularanzeige erforderlich

		private System.ComponentModel.IContainer components;
		internal System.Windows.Forms.GroupBox Frame1;
		internal System.Windows.Forms.Label chkProjectReminder;
		internal System.Windows.Forms.CheckBox chkAfterStart;
        private System.Windows.Forms.BindingSource watcherBinding;
        private System.Windows.Forms.ComboBox chkReminder;
        private System.Windows.Forms.ComboBox chkAfterLocking;
        private System.Windows.Forms.Label chkTimeOfInactivity;
        private System.Windows.Forms.Label lblRecording;
        private System.Windows.Forms.ComboBox chkRecordingMode;
        internal System.Windows.Forms.CheckBox chkUseFixProject;
        private ProjectSelectionControl projectSelection;
        public System.Windows.Forms.ComboBox cboTasks;
        private CtrlState.ControlStateExtender controlState;

		//HINWEIS: Die folgende Prozedur ist für den Windows-Formularanzeige erforderlich.
		//Die START ZEILE kann mit dem aktuellen Unicode-Editor geändert werden.
		//UserControl1-Formularanzeige muss so geändert werden.

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Frame1 = new System.Windows.Forms.GroupBox();
            this.cboTasks = new System.Windows.Forms.ComboBox();
            this.projectSelection = new TellaLin.CommonDialogs.ProjectSelectionControl();
            this.chkUseFixProject = new System.Windows.Forms.CheckBox();
            this.watcherBinding = new System.Windows.Forms.BindingSource(this.components);
            this.lblRecording = new System.Windows.Forms.Label();
            this.chkRecordingMode = new System.Windows.Forms.ComboBox();
            this.chkTimeOfInactivity = new System.Windows.Forms.Label();
            this.chkAfterLocking = new System.Windows.Forms.ComboBox();
            this.chkReminder = new System.Windows.Forms.ComboBox();
            this.chkProjectReminder = new System.Windows.Forms.Label();
            this.chkAfterStart = new System.Windows.Forms.CheckBox();
            this.controlState = new CtrlState.ControlStateExtender();
            this.Frame1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.watcherBinding)).BeginInit();
            this.SuspendLayout();
            // 
            // Frame1
            // 
            this.Frame1.BackColor = System.Drawing.SystemColors.Control;
            this.controlState.SetControlKey(this.Frame1, "Frame1");
            this.Frame1.Controls.Add(this.cboTasks);
            this.Frame1.Controls.Add(this.projectSelection);
            this.Frame1.Controls.Add(this.chkUseFixProject);
            this.Frame1.Controls.Add(this.lblRecording);
            this.Frame1.Controls.Add(this.chkRecordingMode);
            this.Frame1.Controls.Add(this.chkTimeOfInactivity);
            this.Frame1.Controls.Add(this.chkAfterLocking);
            this.Frame1.Controls.Add(this.chkReminder);
            this.Frame1.Controls.Add(this.chkProjectReminder);
            this.Frame1.Controls.Add(this.chkAfterStart);
            this.Frame1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Frame1.Location = new System.Drawing.Point(3, 3);
            this.Frame1.Name = "Frame1";
            this.Frame1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.Frame1.Size = new System.Drawing.Size(476, 198);
            this.Frame1.TabIndex = 1;
            this.Frame1.TabStop = false;
            this.Frame1.Text = "Recording";
            // 
            // cboTasks
            // 
            this.cboTasks.BackColor = System.Drawing.SystemColors.Window;
            this.controlState.SetControlKey(this.cboTasks, "cboTasks");
            this.cboTasks.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboTasks.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboTasks.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboTasks.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cboTasks.Location = new System.Drawing.Point(268, 110);
            this.cboTasks.Name = "cboTasks";
            this.cboTasks.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboTasks.Size = new System.Drawing.Size(198, 21);
            this.cboTasks.TabIndex = 12;
            // 
            // projectSelection
            // 
            this.controlState.SetControlKey(this.projectSelection, "projectSelection");
            this.projectSelection.Location = new System.Drawing.Point(241, 82);
            this.projectSelection.Name = "projectSelection";
            this.projectSelection.Size = new System.Drawing.Size(228, 31);
            this.projectSelection.TabIndex = 11;
            // 
            // chkUseFixProject
            // 
            this.chkUseFixProject.BackColor = System.Drawing.SystemColors.Control;
            this.controlState.SetControlKey(this.chkUseFixProject, "chkUseFixProject");
            this.chkUseFixProject.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkUseFixProject.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkUseFixProject.Location = new System.Drawing.Point(15, 84);
            this.chkUseFixProject.Name = "chkUseFixProject";
            this.chkUseFixProject.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkUseFixProject.Size = new System.Drawing.Size(220, 47);
            this.chkUseFixProject.TabIndex = 10;
            this.chkUseFixProject.Text = "Use a defined project for first time recording of a day";
            this.chkUseFixProject.UseVisualStyleBackColor = false;
            this.chkUseFixProject.CheckedChanged += new System.EventHandler(this.UpdateControlState);
            // 
            // watcherBinding
            // 
            this.watcherBinding.DataSource = typeof(TellaLin.Dao.Settings.INorneRexSettings);
            // 
            // lblRecording
            // 
            this.lblRecording.AutoSize = true;
            this.controlState.SetControlKey(this.lblRecording, "lblRecording");
            this.lblRecording.Location = new System.Drawing.Point(12, 34);
            this.lblRecording.Name = "lblRecording";
            this.lblRecording.Size = new System.Drawing.Size(86, 13);
            this.lblRecording.TabIndex = 9;
            this.lblRecording.Text = "Recording Mode";
            // 
            // chkRecordingMode
            // 
            this.controlState.SetControlKey(this.chkRecordingMode, "chkRecordingMode");
            this.chkRecordingMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.chkRecordingMode.FormattingEnabled = true;
            this.chkRecordingMode.Location = new System.Drawing.Point(171, 31);
            this.chkRecordingMode.Name = "chkRecordingMode";
            this.chkRecordingMode.Size = new System.Drawing.Size(295, 21);
            this.chkRecordingMode.TabIndex = 8;
            this.chkRecordingMode.SelectedIndexChanged += new System.EventHandler(this.OnRecordingModeChanged);
            // 
            // chkTimeOfInactivity
            // 
            this.chkTimeOfInactivity.AutoSize = true;
            this.controlState.SetControlKey(this.chkTimeOfInactivity, "chkTimeOfInactivity");
            this.chkTimeOfInactivity.Location = new System.Drawing.Point(12, 174);
            this.chkTimeOfInactivity.Name = "chkTimeOfInactivity";
            this.chkTimeOfInactivity.Size = new System.Drawing.Size(110, 13);
            this.chkTimeOfInactivity.TabIndex = 7;
            this.chkTimeOfInactivity.Text = "After locking windows";
            // 
            // chkAfterLocking
            // 
            this.controlState.SetControlKey(this.chkAfterLocking, "chkAfterLocking");
            this.chkAfterLocking.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.chkAfterLocking.FormattingEnabled = true;
            this.chkAfterLocking.Location = new System.Drawing.Point(268, 171);
            this.chkAfterLocking.Name = "chkAfterLocking";
            this.chkAfterLocking.Size = new System.Drawing.Size(198, 21);
            this.chkAfterLocking.TabIndex = 6;
            // 
            // chkReminder
            // 
            this.controlState.SetControlKey(this.chkReminder, "chkReminder");
            this.chkReminder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.chkReminder.FormattingEnabled = true;
            this.chkReminder.Location = new System.Drawing.Point(268, 144);
            this.chkReminder.Name = "chkReminder";
            this.chkReminder.Size = new System.Drawing.Size(198, 21);
            this.chkReminder.TabIndex = 4;
            // 
            // chkProjectReminder
            // 
            this.chkProjectReminder.BackColor = System.Drawing.SystemColors.Control;
            this.controlState.SetControlKey(this.chkProjectReminder, "chkProjectReminder");
            this.chkProjectReminder.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkProjectReminder.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkProjectReminder.Location = new System.Drawing.Point(12, 149);
            this.chkProjectReminder.Name = "chkProjectReminder";
            this.chkProjectReminder.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkProjectReminder.Size = new System.Drawing.Size(253, 16);
            this.chkProjectReminder.TabIndex = 3;
            this.chkProjectReminder.Text = "Automatic check if the current project is up to date.";
            // 
            // chkAfterStart
            // 
            this.chkAfterStart.BackColor = System.Drawing.SystemColors.Control;
            this.controlState.SetControlKey(this.chkAfterStart, "chkAfterStart");
            this.chkAfterStart.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkAfterStart.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.watcherBinding, "AutomaticStartEndLogging", true));
            this.chkAfterStart.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkAfterStart.Location = new System.Drawing.Point(15, 58);
            this.chkAfterStart.Name = "chkAfterStart";
            this.chkAfterStart.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkAfterStart.Size = new System.Drawing.Size(455, 20);
            this.chkAfterStart.TabIndex = 2;
            this.chkAfterStart.Text = "Show task dialog after windows logon.";
            this.chkAfterStart.UseVisualStyleBackColor = false;
            // 
            // controlState
            // 
            this.controlState.Section = "WatcherRecordingOptions";
            // 
            // WatcherRecordingOptionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.controlState.SetControlKey(this, "OptionControl");
            this.Controls.Add(this.Frame1);
            this.Name = "WatcherRecordingOptionControl";
            this.OnOkEvent += new TellaLin.CommonDialogs.Core.OnOkDelegate(this.OnOk);
            this.Load += new System.EventHandler(this.OnLoad);
            this.Frame1.ResumeLayout(false);
            this.Frame1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.watcherBinding)).EndInit();
            this.ResumeLayout(false);
        }
	}
#pragma warning restore 1591
}
