namespace TellaLin.CommonDialogs.Common.Controls
{
    partial class WorktimeSettingsControl
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.workingTime = new System.Windows.Forms.GroupBox();
            this.flow = new System.Windows.Forms.FlowLayoutPanel();
            this.panelEmployed = new System.Windows.Forms.Panel();
            this.lblHours02 = new System.Windows.Forms.Label();
            this.lblDays02 = new System.Windows.Forms.Label();
            this.txtWeeklyHours = new System.Windows.Forms.TextBox();
            this.txtWorkingDays = new System.Windows.Forms.TextBox();
            this.lblWeeklyHours = new System.Windows.Forms.Label();
            this.lblWorkingDays = new System.Windows.Forms.Label();
            this.cboCutMode = new System.Windows.Forms.ComboBox();
            this.chkRestrictMaxOvertime = new System.Windows.Forms.CheckBox();
            this.chkOvertimePaid = new System.Windows.Forms.CheckBox();
            this.lblHours01 = new System.Windows.Forms.Label();
            this.lblDays01 = new System.Windows.Forms.Label();
            this.txtMaximumOvertime = new System.Windows.Forms.TextBox();
            this.txtAnnualVacation = new System.Windows.Forms.TextBox();
            this.lblMaximumOvertime = new System.Windows.Forms.Label();
            this.lblAnnualVacation = new System.Windows.Forms.Label();
            this.panelSelfEmployed = new System.Windows.Forms.Panel();
            this.dteTimeEntryStartsAt = new System.Windows.Forms.DateTimePicker();
            this.lblPercent01 = new System.Windows.Forms.Label();
            this.txtChargingJourneyTime = new System.Windows.Forms.TextBox();
            this.lblDefaultBeginOfWork = new System.Windows.Forms.Label();
            this.lblChargingJourneyTime = new System.Windows.Forms.Label();
            this.grpWorktimeHint = new System.Windows.Forms.GroupBox();
            this.lblWorktimeHint = new System.Windows.Forms.Label();
            this.controlState = new CtrlState.ControlStateExtender();
            this.workingTime.SuspendLayout();
            this.flow.SuspendLayout();
            this.panelEmployed.SuspendLayout();
            this.panelSelfEmployed.SuspendLayout();
            this.grpWorktimeHint.SuspendLayout();
            this.SuspendLayout();
            // 
            // workingTime
            // 
            this.workingTime.AutoSize = true;
            this.workingTime.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.controlState.SetControlKey(this.workingTime, "workingTime");
            this.workingTime.Controls.Add(this.flow);
            this.workingTime.Controls.Add(this.grpWorktimeHint);
            this.workingTime.Dock = System.Windows.Forms.DockStyle.Fill;
            this.workingTime.Location = new System.Drawing.Point(0, 0);
            this.workingTime.Margin = new System.Windows.Forms.Padding(0, 9, 9, 9);
            this.workingTime.Name = "workingTime";
            this.workingTime.Size = new System.Drawing.Size(360, 389);
            this.workingTime.TabIndex = 2;
            this.workingTime.TabStop = false;
            this.workingTime.Text = "Working time";
            // 
            // flow
            // 
            this.flow.AutoSize = true;
            this.flow.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.controlState.SetControlKey(this.flow, "flow");
            this.flow.Controls.Add(this.panelEmployed);
            this.flow.Controls.Add(this.panelSelfEmployed);
            this.flow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flow.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flow.Location = new System.Drawing.Point(3, 16);
            this.flow.Name = "flow";
            this.flow.Size = new System.Drawing.Size(354, 304);
            this.flow.TabIndex = 8;
            // 
            // panelEmployed
            // 
            this.panelEmployed.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.controlState.SetControlKey(this.panelEmployed, "panelEmployed");
            this.panelEmployed.Controls.Add(this.lblHours02);
            this.panelEmployed.Controls.Add(this.lblDays02);
            this.panelEmployed.Controls.Add(this.txtWeeklyHours);
            this.panelEmployed.Controls.Add(this.txtWorkingDays);
            this.panelEmployed.Controls.Add(this.lblWeeklyHours);
            this.panelEmployed.Controls.Add(this.lblWorkingDays);
            this.panelEmployed.Controls.Add(this.cboCutMode);
            this.panelEmployed.Controls.Add(this.chkRestrictMaxOvertime);
            this.panelEmployed.Controls.Add(this.chkOvertimePaid);
            this.panelEmployed.Controls.Add(this.lblHours01);
            this.panelEmployed.Controls.Add(this.lblDays01);
            this.panelEmployed.Controls.Add(this.txtMaximumOvertime);
            this.panelEmployed.Controls.Add(this.txtAnnualVacation);
            this.panelEmployed.Controls.Add(this.lblMaximumOvertime);
            this.panelEmployed.Controls.Add(this.lblAnnualVacation);
            this.panelEmployed.Location = new System.Drawing.Point(3, 3);
            this.panelEmployed.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.panelEmployed.Name = "panelEmployed";
            this.panelEmployed.Size = new System.Drawing.Size(348, 146);
            this.panelEmployed.TabIndex = 1;
            // 
            // lblHours02
            // 
            this.lblHours02.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblHours02.AutoSize = true;
            this.controlState.SetControlKey(this.lblHours02, "lblHours02");
            this.lblHours02.Location = new System.Drawing.Point(238, 126);
            this.lblHours02.Name = "lblHours02";
            this.lblHours02.Size = new System.Drawing.Size(33, 13);
            this.lblHours02.TabIndex = 22;
            this.lblHours02.Text = "hours";
            // 
            // lblDays02
            // 
            this.lblDays02.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblDays02.AutoSize = true;
            this.controlState.SetControlKey(this.lblDays02, "lblDays02");
            this.lblDays02.Location = new System.Drawing.Point(238, 100);
            this.lblDays02.Name = "lblDays02";
            this.lblDays02.Size = new System.Drawing.Size(29, 13);
            this.lblDays02.TabIndex = 21;
            this.lblDays02.Text = "days";
            // 
            // txtWeeklyHours
            // 
            this.txtWeeklyHours.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.controlState.SetControlKey(this.txtWeeklyHours, "txtWeeklyHours");
            this.txtWeeklyHours.Enabled = false;
            this.txtWeeklyHours.Location = new System.Drawing.Point(196, 121);
            this.txtWeeklyHours.Name = "txtWeeklyHours";
            this.txtWeeklyHours.Size = new System.Drawing.Size(37, 20);
            this.txtWeeklyHours.TabIndex = 24;
            // 
            // txtWorkingDays
            // 
            this.txtWorkingDays.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.controlState.SetControlKey(this.txtWorkingDays, "txtWorkingDays");
            this.txtWorkingDays.Enabled = false;
            this.txtWorkingDays.Location = new System.Drawing.Point(196, 95);
            this.txtWorkingDays.Name = "txtWorkingDays";
            this.txtWorkingDays.Size = new System.Drawing.Size(37, 20);
            this.txtWorkingDays.TabIndex = 23;
            // 
            // lblWeeklyHours
            // 
            this.lblWeeklyHours.AutoSize = true;
            this.controlState.SetControlKey(this.lblWeeklyHours, "lblWeeklyHours");
            this.lblWeeklyHours.Location = new System.Drawing.Point(1, 126);
            this.lblWeeklyHours.Name = "lblWeeklyHours";
            this.lblWeeklyHours.Size = new System.Drawing.Size(110, 13);
            this.lblWeeklyHours.TabIndex = 19;
            this.lblWeeklyHours.Text = "Weekly hours to work";
            // 
            // lblWorkingDays
            // 
            this.lblWorkingDays.AutoSize = true;
            this.controlState.SetControlKey(this.lblWorkingDays, "lblWorkingDays");
            this.lblWorkingDays.Location = new System.Drawing.Point(1, 100);
            this.lblWorkingDays.Name = "lblWorkingDays";
            this.lblWorkingDays.Size = new System.Drawing.Size(119, 13);
            this.lblWorkingDays.TabIndex = 20;
            this.lblWorkingDays.Text = "Working days per week";
            // 
            // cboCutMode
            // 
            this.cboCutMode.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.controlState.SetControlKey(this.cboCutMode, "cboCutMode");
            this.cboCutMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCutMode.FormattingEnabled = true;
            this.cboCutMode.Location = new System.Drawing.Point(194, 26);
            this.cboCutMode.Name = "cboCutMode";
            this.cboCutMode.Size = new System.Drawing.Size(75, 21);
            this.cboCutMode.TabIndex = 9;
            // 
            // chkRestrictMaxOvertime
            // 
            this.chkRestrictMaxOvertime.AutoSize = true;
            this.controlState.SetControlKey(this.chkRestrictMaxOvertime, "chkRestrictMaxOvertime");
            this.chkRestrictMaxOvertime.Location = new System.Drawing.Point(4, 30);
            this.chkRestrictMaxOvertime.Name = "chkRestrictMaxOvertime";
            this.chkRestrictMaxOvertime.Size = new System.Drawing.Size(184, 17);
            this.chkRestrictMaxOvertime.TabIndex = 14;
            this.chkRestrictMaxOvertime.Text = "Restrict overtime to a maximum of";
            this.chkRestrictMaxOvertime.UseVisualStyleBackColor = true;
            this.chkRestrictMaxOvertime.CheckedChanged += new System.EventHandler(this.OnUpdate);
            // 
            // chkOvertimePaid
            // 
            this.chkOvertimePaid.AutoSize = true;
            this.controlState.SetControlKey(this.chkOvertimePaid, "chkOvertimePaid");
            this.chkOvertimePaid.Location = new System.Drawing.Point(26, 76);
            this.chkOvertimePaid.Name = "chkOvertimePaid";
            this.chkOvertimePaid.Size = new System.Drawing.Size(169, 17);
            this.chkOvertimePaid.TabIndex = 12;
            this.chkOvertimePaid.Text = "OvertimeSetting is getting paid";
            this.chkOvertimePaid.UseVisualStyleBackColor = true;
            // 
            // lblHours01
            // 
            this.lblHours01.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblHours01.AutoSize = true;
            this.controlState.SetControlKey(this.lblHours01, "lblHours01");
            this.lblHours01.Location = new System.Drawing.Point(236, 54);
            this.lblHours01.Name = "lblHours01";
            this.lblHours01.Size = new System.Drawing.Size(33, 13);
            this.lblHours01.TabIndex = 11;
            this.lblHours01.Text = "hours";
            // 
            // lblDays01
            // 
            this.lblDays01.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblDays01.AutoSize = true;
            this.controlState.SetControlKey(this.lblDays01, "lblDays01");
            this.lblDays01.Location = new System.Drawing.Point(236, 5);
            this.lblDays01.Name = "lblDays01";
            this.lblDays01.Size = new System.Drawing.Size(29, 13);
            this.lblDays01.TabIndex = 10;
            this.lblDays01.Text = "days";
            // 
            // txtMaximumOvertime
            // 
            this.txtMaximumOvertime.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.controlState.SetControlKey(this.txtMaximumOvertime, "txtMaximumOvertime");
            this.txtMaximumOvertime.Location = new System.Drawing.Point(195, 51);
            this.txtMaximumOvertime.Name = "txtMaximumOvertime";
            this.txtMaximumOvertime.Size = new System.Drawing.Size(37, 20);
            this.txtMaximumOvertime.TabIndex = 13;
            // 
            // txtAnnualVacation
            // 
            this.txtAnnualVacation.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.controlState.SetControlKey(this.txtAnnualVacation, "txtAnnualVacation");
            this.txtAnnualVacation.Location = new System.Drawing.Point(194, 0);
            this.txtAnnualVacation.Name = "txtAnnualVacation";
            this.txtAnnualVacation.Size = new System.Drawing.Size(37, 20);
            this.txtAnnualVacation.TabIndex = 8;
            // 
            // lblMaximumOvertime
            // 
            this.lblMaximumOvertime.AutoSize = true;
            this.controlState.SetControlKey(this.lblMaximumOvertime, "lblMaximumOvertime");
            this.lblMaximumOvertime.Location = new System.Drawing.Point(23, 54);
            this.lblMaximumOvertime.Name = "lblMaximumOvertime";
            this.lblMaximumOvertime.Size = new System.Drawing.Size(96, 13);
            this.lblMaximumOvertime.TabIndex = 6;
            this.lblMaximumOvertime.Text = "Maximum Overtime";
            // 
            // lblAnnualVacation
            // 
            this.lblAnnualVacation.AutoSize = true;
            this.controlState.SetControlKey(this.lblAnnualVacation, "lblAnnualVacation");
            this.lblAnnualVacation.Location = new System.Drawing.Point(0, 5);
            this.lblAnnualVacation.Name = "lblAnnualVacation";
            this.lblAnnualVacation.Size = new System.Drawing.Size(85, 13);
            this.lblAnnualVacation.TabIndex = 7;
            this.lblAnnualVacation.Text = "Annual Vacation";
            // 
            // panelSelfEmployed
            // 
            this.panelSelfEmployed.AutoSize = true;
            this.panelSelfEmployed.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.controlState.SetControlKey(this.panelSelfEmployed, "panel1");
            this.panelSelfEmployed.Controls.Add(this.dteTimeEntryStartsAt);
            this.panelSelfEmployed.Controls.Add(this.lblPercent01);
            this.panelSelfEmployed.Controls.Add(this.txtChargingJourneyTime);
            this.panelSelfEmployed.Controls.Add(this.lblDefaultBeginOfWork);
            this.panelSelfEmployed.Controls.Add(this.lblChargingJourneyTime);
            this.panelSelfEmployed.Location = new System.Drawing.Point(3, 152);
            this.panelSelfEmployed.Name = "panelSelfEmployed";
            this.panelSelfEmployed.Size = new System.Drawing.Size(348, 50);
            this.panelSelfEmployed.TabIndex = 2;
            // 
            // dteTimeEntryStartsAt
            // 
            this.dteTimeEntryStartsAt.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.controlState.SetControlKey(this.dteTimeEntryStartsAt, "dteTimeEntryStartsAt");
            this.dteTimeEntryStartsAt.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dteTimeEntryStartsAt.Location = new System.Drawing.Point(193, 27);
            this.dteTimeEntryStartsAt.Name = "dteTimeEntryStartsAt";
            this.dteTimeEntryStartsAt.ShowUpDown = true;
            this.dteTimeEntryStartsAt.Size = new System.Drawing.Size(78, 20);
            this.dteTimeEntryStartsAt.TabIndex = 16;
            // 
            // lblPercent01
            // 
            this.lblPercent01.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblPercent01.AutoSize = true;
            this.controlState.SetControlKey(this.lblPercent01, "lblPercent01");
            this.lblPercent01.Location = new System.Drawing.Point(236, 5);
            this.lblPercent01.Name = "lblPercent01";
            this.lblPercent01.Size = new System.Drawing.Size(15, 13);
            this.lblPercent01.TabIndex = 13;
            this.lblPercent01.Text = "%";
            // 
            // txtChargingJourneyTime
            // 
            this.txtChargingJourneyTime.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.controlState.SetControlKey(this.txtChargingJourneyTime, "txtChargingJourneyTime");
            this.txtChargingJourneyTime.Location = new System.Drawing.Point(194, 2);
            this.txtChargingJourneyTime.Name = "txtChargingJourneyTime";
            this.txtChargingJourneyTime.Size = new System.Drawing.Size(37, 20);
            this.txtChargingJourneyTime.TabIndex = 15;
            // 
            // lblDefaultBeginOfWork
            // 
            this.lblDefaultBeginOfWork.AutoSize = true;
            this.controlState.SetControlKey(this.lblDefaultBeginOfWork, "lblDefaultBeginOfWork");
            this.lblDefaultBeginOfWork.Location = new System.Drawing.Point(0, 33);
            this.lblDefaultBeginOfWork.Name = "lblDefaultBeginOfWork";
            this.lblDefaultBeginOfWork.Size = new System.Drawing.Size(144, 13);
            this.lblDefaultBeginOfWork.TabIndex = 8;
            this.lblDefaultBeginOfWork.Text = "Default begin of working time";
            // 
            // lblChargingJourneyTime
            // 
            this.lblChargingJourneyTime.AutoSize = true;
            this.controlState.SetControlKey(this.lblChargingJourneyTime, "lblChargingJourneyTime");
            this.lblChargingJourneyTime.Location = new System.Drawing.Point(0, 5);
            this.lblChargingJourneyTime.Name = "lblChargingJourneyTime";
            this.lblChargingJourneyTime.Size = new System.Drawing.Size(105, 13);
            this.lblChargingJourneyTime.TabIndex = 10;
            this.lblChargingJourneyTime.Text = "Charging jouney time";
            // 
            // grpWorktimeHint
            // 
            this.grpWorktimeHint.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.grpWorktimeHint.BackColor = System.Drawing.SystemColors.Info;
            this.controlState.SetControlKey(this.grpWorktimeHint, "grpWorktimeHint");
            this.grpWorktimeHint.Controls.Add(this.lblWorktimeHint);
            this.grpWorktimeHint.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.grpWorktimeHint.Location = new System.Drawing.Point(3, 320);
            this.grpWorktimeHint.Name = "grpWorktimeHint";
            this.grpWorktimeHint.Size = new System.Drawing.Size(354, 66);
            this.grpWorktimeHint.TabIndex = 7;
            this.grpWorktimeHint.TabStop = false;
            this.grpWorktimeHint.Text = "Information";
            // 
            // lblWorktimeHint
            // 
            this.controlState.SetControlKey(this.lblWorktimeHint, "lblWorktimeHint");
            this.lblWorktimeHint.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblWorktimeHint.Location = new System.Drawing.Point(3, 16);
            this.lblWorktimeHint.Name = "lblWorktimeHint";
            this.lblWorktimeHint.Size = new System.Drawing.Size(348, 47);
            this.lblWorktimeHint.TabIndex = 0;
            this.lblWorktimeHint.Text = "The working time rules will be applied to the current month and all future months.";
            this.lblWorktimeHint.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // controlState
            // 
            this.controlState.Section = "WorktimeSettingsControl";
            // 
            // WorktimeSettingsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.controlState.SetControlKey(this, "LocalizedControl");
            this.Controls.Add(this.workingTime);
            this.Name = "WorktimeSettingsControl";
            this.Size = new System.Drawing.Size(360, 389);
            this.workingTime.ResumeLayout(false);
            this.workingTime.PerformLayout();
            this.flow.ResumeLayout(false);
            this.flow.PerformLayout();
            this.panelEmployed.ResumeLayout(false);
            this.panelEmployed.PerformLayout();
            this.panelSelfEmployed.ResumeLayout(false);
            this.panelSelfEmployed.PerformLayout();
            this.grpWorktimeHint.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.GroupBox workingTime;
        private System.Windows.Forms.GroupBox grpWorktimeHint;
        private System.Windows.Forms.Label lblWorktimeHint;
        private CtrlState.ControlStateExtender controlState;
        private System.Windows.Forms.FlowLayoutPanel flow;
        private System.Windows.Forms.Panel panelEmployed;
        private System.Windows.Forms.ComboBox cboCutMode;
        private System.Windows.Forms.CheckBox chkRestrictMaxOvertime;
        private System.Windows.Forms.CheckBox chkOvertimePaid;
        private System.Windows.Forms.Label lblHours01;
        private System.Windows.Forms.Label lblDays01;
        private System.Windows.Forms.TextBox txtMaximumOvertime;
        private System.Windows.Forms.TextBox txtAnnualVacation;
        private System.Windows.Forms.Label lblMaximumOvertime;
        private System.Windows.Forms.Label lblAnnualVacation;
        private System.Windows.Forms.Panel panelSelfEmployed;
        private System.Windows.Forms.DateTimePicker dteTimeEntryStartsAt;
        private System.Windows.Forms.Label lblPercent01;
        private System.Windows.Forms.TextBox txtChargingJourneyTime;
        private System.Windows.Forms.Label lblDefaultBeginOfWork;
        private System.Windows.Forms.Label lblChargingJourneyTime;
        private System.Windows.Forms.Label lblHours02;
        private System.Windows.Forms.Label lblDays02;
        private System.Windows.Forms.TextBox txtWeeklyHours;
        private System.Windows.Forms.TextBox txtWorkingDays;
        private System.Windows.Forms.Label lblWeeklyHours;
        private System.Windows.Forms.Label lblWorkingDays;
    }
}
