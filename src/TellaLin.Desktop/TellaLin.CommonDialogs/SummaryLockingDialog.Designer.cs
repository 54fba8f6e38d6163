namespace TellaLin.CommonDialogs
{
    partial class SummaryLockingDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SummaryLockingDialog));
            this.controlState = new CtrlState.ControlStateExtender();
            this.mainTable = new System.Windows.Forms.TableLayoutPanel();
            this.grpLocking = new System.Windows.Forms.GroupBox();
            this.cboLockUpTo = new System.Windows.Forms.ComboBox();
            this.lockBinding = new System.Windows.Forms.BindingSource(this.components);
            this.grpWorktimeHint = new System.Windows.Forms.GroupBox();
            this.lblLockingHint = new System.Windows.Forms.Label();
            this.lblLockingInfo = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.commandPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.cmdUnlock = new System.Windows.Forms.Button();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOk = new System.Windows.Forms.Button();
            mainTable.SuspendLayout();
            grpLocking.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.lockBinding).BeginInit();
            grpWorktimeHint.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            commandPanel.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // controlState
            // 
            this.controlState.Section = "SummaryLockingDialog";
            // 
            // mainTable
            // 
            this.mainTable.ColumnCount = 1;
            this.mainTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.controlState.SetControlKey(this.mainTable, "mainTable");
            this.mainTable.Controls.Add(this.grpLocking, 0, 0);
            this.mainTable.Controls.Add(this.tableLayoutPanel1, 0, 1);
            this.mainTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainTable.Location = new System.Drawing.Point(0, 0);
            this.mainTable.Name = "mainTable";
            this.mainTable.RowCount = 2;
            this.mainTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.mainTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.mainTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.mainTable.Size = new System.Drawing.Size(384, 199);
            this.mainTable.TabIndex = 0;
            // 
            // grpLocking
            // 
            this.controlState.SetControlKey(this.grpLocking, "grpLocking");
            this.grpLocking.Controls.Add(this.cboLockUpTo);
            this.grpLocking.Controls.Add(this.grpWorktimeHint);
            this.grpLocking.Controls.Add(this.lblLockingInfo);
            this.grpLocking.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpLocking.Location = new System.Drawing.Point(9, 9);
            this.grpLocking.Margin = new System.Windows.Forms.Padding(9);
            this.grpLocking.Name = "grpLocking";
            this.grpLocking.Size = new System.Drawing.Size(366, 131);
            this.grpLocking.TabIndex = 0;
            this.grpLocking.TabStop = false;
            this.grpLocking.Text = "Timesheet locking";
            // 
            // cboLockUpTo
            // 
            this.cboLockUpTo.CausesValidation = false;
            this.controlState.SetControlKey(this.cboLockUpTo, "cboLockUpTo");
            this.cboLockUpTo.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.lockBinding, "Date", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "Y"));
            this.cboLockUpTo.DataSource = this.lockBinding;
            this.cboLockUpTo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLockUpTo.FormatString = "Y";
            this.cboLockUpTo.FormattingEnabled = true;
            this.cboLockUpTo.Location = new System.Drawing.Point(213, 22);
            this.cboLockUpTo.Name = "cboLockUpTo";
            this.cboLockUpTo.Size = new System.Drawing.Size(145, 21);
            this.cboLockUpTo.TabIndex = 9;
            // 
            // lockBinding
            // 
            this.lockBinding.DataSource = typeof(System.Collections.Generic.List<System.DateTime>);
            // 
            // grpWorktimeHint
            // 
            this.grpWorktimeHint.BackColor = System.Drawing.SystemColors.Info;
            this.controlState.SetControlKey(this.grpWorktimeHint, "grpDefaultHint");
            this.grpWorktimeHint.Controls.Add(this.lblLockingHint);
            this.grpWorktimeHint.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.grpWorktimeHint.Location = new System.Drawing.Point(3, 62);
            this.grpWorktimeHint.Name = "grpWorktimeHint";
            this.grpWorktimeHint.Size = new System.Drawing.Size(360, 66);
            this.grpWorktimeHint.TabIndex = 8;
            this.grpWorktimeHint.TabStop = false;
            this.grpWorktimeHint.Text = "Information";
            // 
            // lblLockingHint
            // 
            this.controlState.SetControlKey(this.lblLockingHint, "lblDefaultHint");
            this.lblLockingHint.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblLockingHint.Location = new System.Drawing.Point(3, 16);
            this.lblLockingHint.Name = "lblLockingHint";
            this.lblLockingHint.Size = new System.Drawing.Size(354, 47);
            this.lblLockingHint.TabIndex = 0;
            this.lblLockingHint.Text = "You can lock the timesheet up to a specified month to prevent the user from modify" +
                "ing the timesheet data. ";
            this.lblLockingHint.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblLockingInfo
            // 
            this.lblLockingInfo.AutoSize = true;
            this.controlState.SetControlKey(this.lblLockingInfo, "lblLockingInfo");
            this.lblLockingInfo.Location = new System.Drawing.Point(15, 26);
            this.lblLockingInfo.Name = "lblLockingInfo";
            this.lblLockingInfo.Size = new System.Drawing.Size(192, 13);
            this.lblLockingInfo.TabIndex = 0;
            this.lblLockingInfo.Text = "The timesheet data will be locked up to";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.controlState.SetControlKey(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.commandPanel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 152);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(378, 44);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // commandPanel
            // 
            this.controlState.SetControlKey(this.commandPanel, "commandPanel");
            this.commandPanel.Controls.Add(this.cmdUnlock);
            this.commandPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.commandPanel.Location = new System.Drawing.Point(6, 6);
            this.commandPanel.Margin = new System.Windows.Forms.Padding(6);
            this.commandPanel.Name = "commandPanel";
            this.commandPanel.Size = new System.Drawing.Size(177, 32);
            this.commandPanel.TabIndex = 2;
            // 
            // cmdUnlock
            // 
            this.cmdUnlock.BackColor = System.Drawing.SystemColors.Control;
            this.controlState.SetControlKey(this.cmdUnlock, "cmdUnlock");
            this.cmdUnlock.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdUnlock.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdUnlock.Location = new System.Drawing.Point(3, 3);
            this.cmdUnlock.Name = "cmdUnlock";
            this.cmdUnlock.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdUnlock.Size = new System.Drawing.Size(120, 25);
            this.cmdUnlock.TabIndex = 33;
            this.cmdUnlock.Text = "&Unlock Timesheet";
            this.cmdUnlock.UseVisualStyleBackColor = false;
            this.cmdUnlock.Click += new System.EventHandler(this.OnUnlockTimeSheet);
            // 
            // flowLayoutPanel1
            // 
            this.controlState.SetControlKey(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.cmdCancel);
            this.flowLayoutPanel1.Controls.Add(this.cmdOk);
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(195, 6);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(6);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(177, 32);
            this.flowLayoutPanel1.TabIndex = 3;
            // 
            // cmdCancel
            // 
            this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
            this.controlState.SetControlKey(this.cmdCancel, "cmdCancel");
            this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCancel.Location = new System.Drawing.Point(93, 3);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCancel.Size = new System.Drawing.Size(81, 25);
            this.cmdCancel.TabIndex = 34;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.UseVisualStyleBackColor = false;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdOk
            // 
            this.cmdOk.BackColor = System.Drawing.SystemColors.Control;
            this.controlState.SetControlKey(this.cmdOk, "cmdOk");
            this.cmdOk.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdOk.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdOk.Location = new System.Drawing.Point(6, 3);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdOk.Size = new System.Drawing.Size(81, 25);
            this.cmdOk.TabIndex = 33;
            this.cmdOk.Text = "&Ok";
            this.cmdOk.UseVisualStyleBackColor = false;
            this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
            // 
            // SummaryLockingDialog
            // 
            this.AcceptButton = this.cmdOk;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(384, 199);
            this.controlState.SetControlKey(this, "SummaryLocking");
            this.Controls.Add(this.mainTable);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(400, 235);
            this.Name = "SummaryLockingDialog";
            this.Text = "Monthly based timesheet locking";
            this.Load += new System.EventHandler(this.OnLoad);
            this.mainTable.ResumeLayout(false);
            this.grpLocking.ResumeLayout(false);
            this.grpLocking.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lockBinding)).EndInit();
            this.grpWorktimeHint.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.commandPanel.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private CtrlState.ControlStateExtender controlState;
        private System.Windows.Forms.TableLayoutPanel mainTable;
        private System.Windows.Forms.GroupBox grpLocking;
        private System.Windows.Forms.Label lblLockingInfo;
        private System.Windows.Forms.GroupBox grpWorktimeHint;
        private System.Windows.Forms.Label lblLockingHint;
        private System.Windows.Forms.BindingSource lockBinding;
        private System.Windows.Forms.ComboBox cboLockUpTo;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel commandPanel;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        public System.Windows.Forms.Button cmdOk;
        public System.Windows.Forms.Button cmdCancel;
        public System.Windows.Forms.Button cmdUnlock;
    }
}
