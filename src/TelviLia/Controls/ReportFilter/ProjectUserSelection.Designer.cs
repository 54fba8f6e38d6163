namespace TellaLin.TelviLia.Controls.ReportFilter
{
    partial class ProjectUserSelection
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.reportSelectionPanel = new System.Windows.Forms.TableLayoutPanel();
            this.cmdAllMembers = new System.Windows.Forms.Button();
            this.userFilter = new System.Windows.Forms.TextBox();
            this.lstUsers = new System.Windows.Forms.CheckedListBox();
            this.groupUsers = new System.Windows.Forms.GroupBox();
            this.controlState = new CtrlState.ControlStateExtender();
            this.userBinding = new System.Windows.Forms.BindingSource(this.components);
            this.reportSelectionPanel.SuspendLayout();
            this.groupUsers.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.userBinding)).BeginInit();
            this.SuspendLayout();
            // 
            // reportSelectionPanel
            // 
            this.reportSelectionPanel.AutoSize = true;
            this.reportSelectionPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.reportSelectionPanel.ColumnCount = 1;
            this.reportSelectionPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.controlState.SetControlKey(this.reportSelectionPanel, "reportSelectionPanel");
            this.reportSelectionPanel.Controls.Add(this.cmdAllMembers, 0, 3);
            this.reportSelectionPanel.Controls.Add(this.userFilter, 0, 1);
            this.reportSelectionPanel.Controls.Add(this.lstUsers, 0, 2);
            this.reportSelectionPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.reportSelectionPanel.Location = new System.Drawing.Point(3, 16);
            this.reportSelectionPanel.Name = "reportSelectionPanel";
            this.reportSelectionPanel.RowCount = 4;
            this.reportSelectionPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.reportSelectionPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.reportSelectionPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.reportSelectionPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.reportSelectionPanel.Size = new System.Drawing.Size(180, 228);
            this.reportSelectionPanel.TabIndex = 0;
            // 
            // cmdAllMembers
            // 
            this.controlState.SetControlKey(this.cmdAllMembers, "button1");
            this.cmdAllMembers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmdAllMembers.Location = new System.Drawing.Point(3, 203);
            this.cmdAllMembers.Name = "cmdAllMembers";
            this.cmdAllMembers.Size = new System.Drawing.Size(174, 22);
            this.cmdAllMembers.TabIndex = 4;
            this.cmdAllMembers.Text = "All staff members";
            this.cmdAllMembers.UseVisualStyleBackColor = true;
            this.cmdAllMembers.Click += new System.EventHandler(this.OnSetAllMembers);
            // 
            // userFilter
            // 
            this.controlState.SetControlKey(this.userFilter, "userFilter");
            this.userFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.userFilter.Location = new System.Drawing.Point(3, 3);
            this.userFilter.Name = "userFilter";
            this.userFilter.Size = new System.Drawing.Size(174, 20);
            this.userFilter.TabIndex = 2;
            this.userFilter.TextChanged += new System.EventHandler(this.OnFilterUsers);
            // 
            // lstUsers
            // 
            this.lstUsers.CheckOnClick = true;
            this.controlState.SetControlKey(this.lstUsers, "lstUsers");
            this.lstUsers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstUsers.FormattingEnabled = true;
            this.lstUsers.Location = new System.Drawing.Point(3, 29);
            this.lstUsers.Name = "lstUsers";
            this.lstUsers.Size = new System.Drawing.Size(174, 168);
            this.lstUsers.TabIndex = 3;
            // 
            // groupUsers
            // 
            this.groupUsers.AutoSize = true;
            this.groupUsers.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.controlState.SetControlKey(this.groupUsers, "groupUsers");
            this.groupUsers.Controls.Add(this.reportSelectionPanel);
            this.groupUsers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupUsers.Location = new System.Drawing.Point(0, 0);
            this.groupUsers.Name = "groupUsers";
            this.groupUsers.Size = new System.Drawing.Size(186, 247);
            this.groupUsers.TabIndex = 4;
            this.groupUsers.TabStop = false;
            this.groupUsers.Text = "Filter Users";
            // 
            // controlState
            // 
            this.controlState.Section = "UserSelection";
            // 
            // userBinding
            // 
            this.userBinding.DataSource = typeof(FilteredUserList);
            // 
            // ProjectUserSelection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.controlState.SetControlKey(this, "LocalizedControl");
            this.Controls.Add(this.groupUsers);
            this.Name = "ProjectUserSelection";
            this.Size = new System.Drawing.Size(186, 247);
            this.reportSelectionPanel.ResumeLayout(false);
            this.reportSelectionPanel.PerformLayout();
            this.groupUsers.ResumeLayout(false);
            this.groupUsers.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.userBinding)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private CtrlState.ControlStateExtender controlState;
        private System.Windows.Forms.BindingSource userBinding;
        private System.Windows.Forms.TableLayoutPanel reportSelectionPanel;
        private System.Windows.Forms.GroupBox groupUsers;
        private System.Windows.Forms.TextBox userFilter;
        private System.Windows.Forms.CheckedListBox lstUsers;
        private System.Windows.Forms.Button cmdAllMembers;
    }
}
