namespace TellaLin.CommonDialogs
{
    partial class UserProfileDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.TableLayoutPanel mainTable;
        private System.Windows.Forms.TableLayoutPanel commandPanel;
        public System.Windows.Forms.Button cmdCancel;
        public System.Windows.Forms.Button cmdOk;
        private System.Windows.Forms.TableLayoutPanel innerTable;
        private System.Windows.Forms.FlowLayoutPanel flowLeft;
        private System.Windows.Forms.GroupBox calculateHolidays;
        private CtrlState.ControlStateExtender controlState;
        private System.Windows.Forms.Button cmdWorkTimeModel;
        private TellaLin.CommonDialogs.Common.Controls.HolidaySelectionControl holidaySelection;
        private TellaLin.CommonDialogs.Common.Controls.UserDefaultsControl userDefaultsControl;
        private TellaLin.CommonDialogs.Common.Controls.WorktimeSettingsControl worktimeSettingsControl;
        private TellaLin.CommonDialogs.Common.Controls.UserWorkContractControl userWorkContractControl;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserProfileDialog));
            this.mainTable = new System.Windows.Forms.TableLayoutPanel();
            this.commandPanel = new System.Windows.Forms.TableLayoutPanel();
            this.cmdWorkTimeModel = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOk = new System.Windows.Forms.Button();
            this.innerTable = new System.Windows.Forms.TableLayoutPanel();
            this.flowLeft = new System.Windows.Forms.FlowLayoutPanel();
            this.userWorkContractControl = new TellaLin.CommonDialogs.Common.Controls.UserWorkContractControl();
            this.calculateHolidays = new System.Windows.Forms.GroupBox();
            this.holidaySelection = new TellaLin.CommonDialogs.Common.Controls.HolidaySelectionControl();
            this.worktimeSettingsControl = new TellaLin.CommonDialogs.Common.Controls.WorktimeSettingsControl();
            this.userDefaultsControl = new TellaLin.CommonDialogs.Common.Controls.UserDefaultsControl();
            this.controlState = new CtrlState.ControlStateExtender();
            this.mainTable.SuspendLayout();
            this.commandPanel.SuspendLayout();
            this.innerTable.SuspendLayout();
            this.flowLeft.SuspendLayout();
            this.calculateHolidays.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainTable
            // 
            this.mainTable.ColumnCount = 1;
            this.mainTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.controlState.SetControlKey(this.mainTable, "mainTable");
            this.mainTable.Controls.Add(this.commandPanel, 0, 1);
            this.mainTable.Controls.Add(this.innerTable, 0, 0);
            this.mainTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainTable.Location = new System.Drawing.Point(0, 0);
            this.mainTable.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.mainTable.Name = "mainTable";
            this.mainTable.RowCount = 2;
            this.mainTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.mainTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 77F));
            this.mainTable.Size = new System.Drawing.Size(1191, 557);
            this.mainTable.TabIndex = 0;
            // 
            // commandPanel
            // 
            this.commandPanel.ColumnCount = 3;
            this.commandPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.commandPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.commandPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.controlState.SetControlKey(this.commandPanel, "commandPanel");
            this.commandPanel.Controls.Add(this.cmdWorkTimeModel, 0, 0);
            this.commandPanel.Controls.Add(this.cmdCancel, 2, 0);
            this.commandPanel.Controls.Add(this.cmdOk, 1, 0);
            this.commandPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.commandPanel.Location = new System.Drawing.Point(14, 494);
            this.commandPanel.Margin = new System.Windows.Forms.Padding(14, 14, 14, 14);
            this.commandPanel.Name = "commandPanel";
            this.commandPanel.RowCount = 1;
            this.commandPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 49F));
            this.commandPanel.Size = new System.Drawing.Size(1163, 49);
            this.commandPanel.TabIndex = 0;
            // 
            // cmdWorkTimeModel
            // 
            this.cmdWorkTimeModel.AutoSize = true;
            this.controlState.SetControlKey(this.cmdWorkTimeModel, "cmdWorkTimeModel");
            this.cmdWorkTimeModel.Location = new System.Drawing.Point(4, 5);
            this.cmdWorkTimeModel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cmdWorkTimeModel.Name = "cmdWorkTimeModel";
            this.cmdWorkTimeModel.Size = new System.Drawing.Size(278, 39);
            this.cmdWorkTimeModel.TabIndex = 33;
            this.cmdWorkTimeModel.Text = "Working time model";
            this.cmdWorkTimeModel.UseVisualStyleBackColor = true;
            this.cmdWorkTimeModel.Click += new System.EventHandler(this.OnWorkingTimeModel);
            // 
            // cmdCancel
            // 
            this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
            this.controlState.SetControlKey(this.cmdCancel, "cmdCancel");
            this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCancel.Location = new System.Drawing.Point(1037, 5);
            this.cmdCancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCancel.Size = new System.Drawing.Size(122, 38);
            this.cmdCancel.TabIndex = 32;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.UseVisualStyleBackColor = false;
            this.cmdCancel.Click += new System.EventHandler(this.OnCancel);
            // 
            // cmdOk
            // 
            this.cmdOk.BackColor = System.Drawing.SystemColors.Control;
            this.controlState.SetControlKey(this.cmdOk, "cmdOk");
            this.cmdOk.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdOk.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdOk.Location = new System.Drawing.Point(907, 5);
            this.cmdOk.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdOk.Size = new System.Drawing.Size(122, 38);
            this.cmdOk.TabIndex = 31;
            this.cmdOk.Text = "&Ok";
            this.cmdOk.UseVisualStyleBackColor = false;
            this.cmdOk.Click += new System.EventHandler(this.OnOk);
            // 
            // innerTable
            // 
            this.innerTable.ColumnCount = 3;
            this.innerTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.innerTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.innerTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.controlState.SetControlKey(this.innerTable, "innerTable");
            this.innerTable.Controls.Add(this.flowLeft, 0, 0);
            this.innerTable.Controls.Add(this.worktimeSettingsControl, 1, 0);
            this.innerTable.Controls.Add(this.userDefaultsControl, 2, 0);
            this.innerTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.innerTable.Location = new System.Drawing.Point(0, 0);
            this.innerTable.Margin = new System.Windows.Forms.Padding(0);
            this.innerTable.Name = "innerTable";
            this.innerTable.RowCount = 1;
            this.innerTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.innerTable.Size = new System.Drawing.Size(1191, 480);
            this.innerTable.TabIndex = 1;
            // 
            // flowLeft
            // 
            this.controlState.SetControlKey(this.flowLeft, "flowLeft");
            this.flowLeft.Controls.Add(this.userWorkContractControl);
            this.flowLeft.Controls.Add(this.calculateHolidays);
            this.flowLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLeft.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLeft.Location = new System.Drawing.Point(14, 14);
            this.flowLeft.Margin = new System.Windows.Forms.Padding(14, 14, 14, 14);
            this.flowLeft.Name = "flowLeft";
            this.flowLeft.Size = new System.Drawing.Size(300, 452);
            this.flowLeft.TabIndex = 0;
            // 
            // userWorkContractControl
            // 
            this.controlState.SetControlKey(this.userWorkContractControl, "workContract");
            this.userWorkContractControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.userWorkContractControl.LocalizationSource = "TpCommonDialogs";
            this.userWorkContractControl.Location = new System.Drawing.Point(0, 5);
            this.userWorkContractControl.Margin = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.userWorkContractControl.Name = "userWorkContractControl";
            this.userWorkContractControl.Size = new System.Drawing.Size(300, 128);
            this.userWorkContractControl.TabIndex = 2;
            this.userWorkContractControl.TabStop = false;
            this.userWorkContractControl.OnEmployedClicked += new System.Action(this.OnEmployed);
            this.userWorkContractControl.OnSelfEmployedClicked += new System.Action(this.OnSelfEmployed);
            // 
            // calculateHolidays
            // 
            this.controlState.SetControlKey(this.calculateHolidays, "calculateHolidays");
            this.calculateHolidays.Controls.Add(this.holidaySelection);
            this.calculateHolidays.Location = new System.Drawing.Point(0, 138);
            this.calculateHolidays.Margin = new System.Windows.Forms.Padding(0);
            this.calculateHolidays.Name = "calculateHolidays";
            this.calculateHolidays.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.calculateHolidays.Size = new System.Drawing.Size(300, 128);
            this.calculateHolidays.TabIndex = 1;
            this.calculateHolidays.TabStop = false;
            this.calculateHolidays.Text = "Calculate Holidays for";
            // 
            // holidaySelection
            // 
            this.holidaySelection.AutoSize = true;
            this.controlState.SetControlKey(this.holidaySelection, "holidaySelection");
            this.holidaySelection.LocalizationSource = "TpCommonDialogs";
            this.holidaySelection.Location = new System.Drawing.Point(26, 31);
            this.holidaySelection.Margin = new System.Windows.Forms.Padding(9, 12, 9, 12);
            this.holidaySelection.Name = "holidaySelection";
            this.holidaySelection.SelectedCountryId = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.holidaySelection.SelectedRegionId = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.holidaySelection.Size = new System.Drawing.Size(402, 123);
            this.holidaySelection.TabIndex = 0;
            // 
            // worktimeSettingsControl
            // 
            this.worktimeSettingsControl.AutoSize = true;
            this.worktimeSettingsControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.worktimeSettingsControl.Connection = null;
            this.controlState.SetControlKey(this.worktimeSettingsControl, "HolidaySelectionControl");
            this.worktimeSettingsControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.worktimeSettingsControl.LocalizationSource = "TpCommonDialogs";
            this.worktimeSettingsControl.Location = new System.Drawing.Point(332, 14);
            this.worktimeSettingsControl.Margin = new System.Windows.Forms.Padding(4, 14, 4, 14);
            this.worktimeSettingsControl.Name = "worktimeSettingsControl";
            this.worktimeSettingsControl.ShowInformation = true;
            this.worktimeSettingsControl.Size = new System.Drawing.Size(423, 452);
            this.worktimeSettingsControl.TabIndex = 2;
            // 
            // userDefaultsControl
            // 
            this.userDefaultsControl.AutoSize = true;
            this.userDefaultsControl.Connection = null;
            this.controlState.SetControlKey(this.userDefaultsControl, "HolidaySelectionControl");
            this.userDefaultsControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.userDefaultsControl.LocalizationSource = "TpCommonDialogs";
            this.userDefaultsControl.Location = new System.Drawing.Point(763, 14);
            this.userDefaultsControl.Margin = new System.Windows.Forms.Padding(4, 14, 4, 14);
            this.userDefaultsControl.Name = "userDefaultsControl";
            this.userDefaultsControl.ShowInformation = true;
            this.userDefaultsControl.Size = new System.Drawing.Size(424, 452);
            this.userDefaultsControl.TabIndex = 1;
            // 
            // controlState
            // 
            this.controlState.Section = "UserProfileDialog";
            // 
            // UserProfileDialog
            // 
            this.AcceptButton = this.cmdOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(1191, 557);
            this.controlState.SetControlKey(this, "LocalizedForm");
            this.Controls.Add(this.mainTable);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.MinimumSize = new System.Drawing.Size(1213, 613);
            this.Name = "UserProfileDialog";
            this.Text = "User Profile";
            this.Load += new System.EventHandler(this.OnLoad);
            this.mainTable.ResumeLayout(false);
            this.commandPanel.ResumeLayout(false);
            this.commandPanel.PerformLayout();
            this.innerTable.ResumeLayout(false);
            this.innerTable.PerformLayout();
            this.flowLeft.ResumeLayout(false);
            this.calculateHolidays.ResumeLayout(false);
            this.calculateHolidays.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
