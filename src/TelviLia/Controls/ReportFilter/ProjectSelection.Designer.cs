using System;
using CtrlState;

namespace TellaLin.TelviLia.Controls.ReportFilter
{
    partial class ProjectSelection
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                try
                {
                    foreach (var vm in commonTasks)
                        vm.Dispose();

                    commonTasks = null;

                    foreach (var vm in projects)
                        vm.Dispose();

                    projects = null;
                }
                catch (Exception)
                {
                }
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.reportSelectionPanel = new System.Windows.Forms.TableLayoutPanel();
            this.taskFilter = new System.Windows.Forms.TextBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.chkSelectTasks = new System.Windows.Forms.CheckBox();
            this.reportFlowPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.chkSelectProjects = new System.Windows.Forms.CheckBox();
            this.lstProjects = new System.Windows.Forms.CheckedListBox();
            this.projectFilter = new System.Windows.Forms.TextBox();
            this.lstTasks = new System.Windows.Forms.CheckedListBox();
            this.cboProjectState = new System.Windows.Forms.ComboBox();
            this.taskBinding = new System.Windows.Forms.BindingSource(this.components);
            this.groupProjects = new System.Windows.Forms.GroupBox();
            this.controlState = new CtrlState.ControlStateExtender();
            this.projectBinding = new System.Windows.Forms.BindingSource(this.components);
            this.reportSelectionPanel.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.reportFlowPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.taskBinding)).BeginInit();
            this.groupProjects.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.projectBinding)).BeginInit();
            this.SuspendLayout();
            // 
            // reportSelectionPanel
            // 
            this.reportSelectionPanel.AutoSize = true;
            this.reportSelectionPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.reportSelectionPanel.ColumnCount = 1;
            this.reportSelectionPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.controlState.SetControlKey(this.reportSelectionPanel, "reportSelectionPanel");
            this.reportSelectionPanel.Controls.Add(this.taskFilter, 0, 5);
            this.reportSelectionPanel.Controls.Add(this.flowLayoutPanel1, 0, 4);
            this.reportSelectionPanel.Controls.Add(this.reportFlowPanel, 0, 0);
            this.reportSelectionPanel.Controls.Add(this.lstProjects, 0, 3);
            this.reportSelectionPanel.Controls.Add(this.projectFilter, 0, 2);
            this.reportSelectionPanel.Controls.Add(this.lstTasks, 0, 6);
            this.reportSelectionPanel.Controls.Add(this.cboProjectState, 0, 1);
            this.reportSelectionPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.reportSelectionPanel.Location = new System.Drawing.Point(3, 16);
            this.reportSelectionPanel.Name = "reportSelectionPanel";
            this.reportSelectionPanel.RowCount = 7;
            this.reportSelectionPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.reportSelectionPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.reportSelectionPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.reportSelectionPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.reportSelectionPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.reportSelectionPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.reportSelectionPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.reportSelectionPanel.Size = new System.Drawing.Size(182, 472);
            this.reportSelectionPanel.TabIndex = 0;
            // 
            // taskFilter
            // 
            this.controlState.SetControlKey(this.taskFilter, "taskFilter");
            this.taskFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.taskFilter.Location = new System.Drawing.Point(3, 296);
            this.taskFilter.Name = "taskFilter";
            this.taskFilter.Size = new System.Drawing.Size(176, 20);
            this.taskFilter.TabIndex = 4;
            this.taskFilter.TextChanged += new System.EventHandler(this.OnFilterTasks);
            // 
            // flowLayoutPanel1
            // 
            this.controlState.SetControlKey(this.flowLayoutPanel1, "reportFlowPanel");
            this.flowLayoutPanel1.Controls.Add(this.chkSelectTasks);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 268);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(176, 22);
            this.flowLayoutPanel1.TabIndex = 2;
            // 
            // chkSelectTasks
            // 
            this.chkSelectTasks.AutoSize = true;
            this.controlState.SetControlKey(this.chkSelectTasks, "chkSelectTasks");
            this.chkSelectTasks.Location = new System.Drawing.Point(3, 3);
            this.chkSelectTasks.Name = "chkSelectTasks";
            this.chkSelectTasks.Size = new System.Drawing.Size(88, 17);
            this.chkSelectTasks.TabIndex = 3;
            this.chkSelectTasks.Text = "Select Tasks";
            this.chkSelectTasks.UseVisualStyleBackColor = true;
            this.chkSelectTasks.CheckedChanged += new System.EventHandler(this.OnFilterTaskChanged);
            // 
            // reportFlowPanel
            // 
            this.controlState.SetControlKey(this.reportFlowPanel, "reportFlowPanel");
            this.reportFlowPanel.Controls.Add(this.chkSelectProjects);
            this.reportFlowPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.reportFlowPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.reportFlowPanel.Location = new System.Drawing.Point(3, 3);
            this.reportFlowPanel.Name = "reportFlowPanel";
            this.reportFlowPanel.Size = new System.Drawing.Size(176, 22);
            this.reportFlowPanel.TabIndex = 0;
            // 
            // chkSelectProjects
            // 
            this.chkSelectProjects.AutoSize = true;
            this.controlState.SetControlKey(this.chkSelectProjects, "chkSelectProjects");
            this.chkSelectProjects.Location = new System.Drawing.Point(3, 3);
            this.chkSelectProjects.Name = "chkSelectProjects";
            this.chkSelectProjects.Size = new System.Drawing.Size(97, 17);
            this.chkSelectProjects.TabIndex = 0;
            this.chkSelectProjects.Text = "Select Projects";
            this.chkSelectProjects.UseVisualStyleBackColor = true;
            this.chkSelectProjects.CheckedChanged += new System.EventHandler(this.OnFilterProjectsChanged);
            // 
            // lstProjects
            // 
            this.lstProjects.CheckOnClick = true;
            this.controlState.SetControlKey(this.lstProjects, "lstProjects");
            this.lstProjects.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstProjects.FormattingEnabled = true;
            this.lstProjects.Location = new System.Drawing.Point(3, 84);
            this.lstProjects.Name = "lstProjects";
            this.lstProjects.Size = new System.Drawing.Size(176, 178);
            this.lstProjects.TabIndex = 2;
            this.lstProjects.SelectedValueChanged += new System.EventHandler(this.OnSelectedValueChanged);
            // 
            // projectFilter
            // 
            this.controlState.SetControlKey(this.projectFilter, "projectFilter");
            this.projectFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.projectFilter.Location = new System.Drawing.Point(3, 58);
            this.projectFilter.Name = "projectFilter";
            this.projectFilter.Size = new System.Drawing.Size(176, 20);
            this.projectFilter.TabIndex = 1;
            this.projectFilter.TextChanged += new System.EventHandler(this.OnFilterProjects);
            // 
            // lstTasks
            // 
            this.lstTasks.CheckOnClick = true;
            this.controlState.SetControlKey(this.lstTasks, "lstTasks");
            this.lstTasks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstTasks.FormattingEnabled = true;
            this.lstTasks.Location = new System.Drawing.Point(3, 322);
            this.lstTasks.Name = "lstTasks";
            this.lstTasks.Size = new System.Drawing.Size(176, 147);
            this.lstTasks.TabIndex = 3;
            // 
            // cboProjectState
            // 
            this.controlState.SetControlKey(this.cboProjectState, "cboProjectState");
            this.cboProjectState.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cboProjectState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboProjectState.FormattingEnabled = true;
            this.cboProjectState.Location = new System.Drawing.Point(3, 31);
            this.cboProjectState.Name = "cboProjectState";
            this.cboProjectState.Size = new System.Drawing.Size(176, 21);
            this.cboProjectState.TabIndex = 5;
            this.cboProjectState.SelectedIndexChanged += new System.EventHandler(this.OnChangeProjectLifeCycle);
            // 
            // taskBinding
            // 
            this.taskBinding.DataSource = typeof(System.Collections.Generic.List<TellaLin.Wpf.Common.UI.Entities.TaskItem>);
            // 
            // groupProjects
            // 
            this.groupProjects.AutoSize = true;
            this.groupProjects.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.controlState.SetControlKey(this.groupProjects, "groupProjects");
            this.groupProjects.Controls.Add(this.reportSelectionPanel);
            this.groupProjects.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupProjects.Location = new System.Drawing.Point(0, 0);
            this.groupProjects.Name = "groupProjects";
            this.groupProjects.Size = new System.Drawing.Size(188, 491);
            this.groupProjects.TabIndex = 0;
            this.groupProjects.TabStop = false;
            this.groupProjects.Text = "Filter Projects";
            // 
            // controlState
            // 
            this.controlState.Section = "ProjectSelection";
            // 
            // projectBinding
            // 
            this.projectBinding.DataSource = typeof(TellaLin.TelviLia.Controls.ReportFilter.FilteredProjectList);
            // 
            // ProjectSelection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.controlState.SetControlKey(this, "LocalizedControl");
            this.Controls.Add(this.groupProjects);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "ProjectSelection";
            this.Size = new System.Drawing.Size(188, 491);
            this.reportSelectionPanel.ResumeLayout(false);
            this.reportSelectionPanel.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.reportFlowPanel.ResumeLayout(false);
            this.reportFlowPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.taskBinding)).EndInit();
            this.groupProjects.ResumeLayout(false);
            this.groupProjects.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.projectBinding)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel reportSelectionPanel;
        private System.Windows.Forms.FlowLayoutPanel reportFlowPanel;
        private System.Windows.Forms.GroupBox groupProjects;
        private ControlStateExtender controlState;
        private System.Windows.Forms.BindingSource projectBinding;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.BindingSource taskBinding;
        private System.Windows.Forms.CheckBox chkSelectTasks;
        private System.Windows.Forms.CheckBox chkSelectProjects;
        private System.Windows.Forms.CheckedListBox lstProjects;
        private System.Windows.Forms.TextBox projectFilter;
        private System.Windows.Forms.CheckedListBox lstTasks;
        private System.Windows.Forms.TextBox taskFilter;
        private System.Windows.Forms.ComboBox cboProjectState;
    }
}
