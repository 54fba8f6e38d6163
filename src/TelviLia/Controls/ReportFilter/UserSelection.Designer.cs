using System.Collections.Generic;
using TellaLin.Core.Services.UserGroupService.Dto;

namespace TellaLin.TelviLia.Controls.ReportFilter
{
    partial class UserSelection
    {
        private System.ComponentModel.IContainer components;
        private CtrlState.ControlStateExtender controlState;
        private System.Windows.Forms.BindingSource userBinding;
        private System.Windows.Forms.TableLayoutPanel reportSelectionPanel;
        private System.Windows.Forms.GroupBox groupUsers;
        private System.Windows.Forms.TextBox userFilter;
        private System.Windows.Forms.CheckedListBox lstUsers;
        private System.Windows.Forms.ComboBox cboUserGroups;
        private System.Windows.Forms.BindingSource userGroupBinding;
        private System.Windows.Forms.Button cmdAllMembers;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.reportSelectionPanel = new System.Windows.Forms.TableLayoutPanel();
            this.cmdAllMembers = new System.Windows.Forms.Button();
            this.userFilter = new System.Windows.Forms.TextBox();
            this.lstUsers = new System.Windows.Forms.CheckedListBox();
            this.cboUserGroups = new System.Windows.Forms.ComboBox();
            this.userGroupBinding = new System.Windows.Forms.BindingSource(this.components);
            this.groupUsers = new System.Windows.Forms.GroupBox();
            this.controlState = new CtrlState.ControlStateExtender();
            this.userBinding = new System.Windows.Forms.BindingSource(this.components);
            this.reportSelectionPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.userGroupBinding)).BeginInit();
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
            this.reportSelectionPanel.Controls.Add(this.cboUserGroups, 0, 0);
            this.reportSelectionPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.reportSelectionPanel.Location = new System.Drawing.Point(2, 15);
            this.reportSelectionPanel.Name = "reportSelectionPanel";
            this.reportSelectionPanel.RowCount = 4;
            this.reportSelectionPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.reportSelectionPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.reportSelectionPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.reportSelectionPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.reportSelectionPanel.Size = new System.Drawing.Size(179, 204);
            this.reportSelectionPanel.TabIndex = 0;
            // 
            // cmdAllMembers
            // 
            this.cmdAllMembers.AutoSize = true;
            this.cmdAllMembers.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.controlState.SetControlKey(this.cmdAllMembers, "button1");
            this.cmdAllMembers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmdAllMembers.Location = new System.Drawing.Point(2, 179);
            this.cmdAllMembers.Margin = new System.Windows.Forms.Padding(2);
            this.cmdAllMembers.Name = "cmdAllMembers";
            this.cmdAllMembers.Size = new System.Drawing.Size(175, 23);
            this.cmdAllMembers.TabIndex = 4;
            this.cmdAllMembers.Text = "All staff members";
            this.cmdAllMembers.UseVisualStyleBackColor = true;
            this.cmdAllMembers.Click += new System.EventHandler(this.OnSetAllMembers);
            // 
            // userFilter
            // 
            this.controlState.SetControlKey(this.userFilter, "userFilter");
            this.userFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.userFilter.Location = new System.Drawing.Point(2, 27);
            this.userFilter.Margin = new System.Windows.Forms.Padding(2);
            this.userFilter.Name = "userFilter";
            this.userFilter.Size = new System.Drawing.Size(175, 20);
            this.userFilter.TabIndex = 2;
            this.userFilter.TextChanged += new System.EventHandler(this.OnFilterUsers);
            // 
            // lstUsers
            // 
            this.lstUsers.CheckOnClick = true;
            this.controlState.SetControlKey(this.lstUsers, "lstUsers");
            this.lstUsers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstUsers.FormattingEnabled = true;
            this.lstUsers.Location = new System.Drawing.Point(2, 51);
            this.lstUsers.Margin = new System.Windows.Forms.Padding(2);
            this.lstUsers.Name = "lstUsers";
            this.lstUsers.Size = new System.Drawing.Size(175, 124);
            this.lstUsers.TabIndex = 3;
            // 
            // cboUserGroups
            // 
            this.cboUserGroups.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.cboUserGroups.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.controlState.SetControlKey(this.cboUserGroups, "cboUserGroups");
            this.cboUserGroups.DataSource = this.userGroupBinding;
            this.cboUserGroups.DisplayMember = "GroupName";
            this.cboUserGroups.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cboUserGroups.FormattingEnabled = true;
            this.cboUserGroups.Location = new System.Drawing.Point(2, 2);
            this.cboUserGroups.Margin = new System.Windows.Forms.Padding(2);
            this.cboUserGroups.Name = "cboUserGroups";
            this.cboUserGroups.Size = new System.Drawing.Size(175, 21);
            this.cboUserGroups.TabIndex = 0;
            this.cboUserGroups.SelectedIndexChanged += new System.EventHandler(this.OnSelectGroup);
            // 
            // userGroupBinding
            // 
            this.userGroupBinding.DataSource = typeof(List<UserGroupDto>);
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
            this.groupUsers.Padding = new System.Windows.Forms.Padding(2);
            this.groupUsers.Size = new System.Drawing.Size(183, 221);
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
            // UserSelection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.controlState.SetControlKey(this, "LocalizedControl");
            this.Controls.Add(this.groupUsers);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "UserSelection";
            this.Size = new System.Drawing.Size(183, 221);
            this.reportSelectionPanel.ResumeLayout(false);
            this.reportSelectionPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.userGroupBinding)).EndInit();
            this.groupUsers.ResumeLayout(false);
            this.groupUsers.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.userBinding)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
