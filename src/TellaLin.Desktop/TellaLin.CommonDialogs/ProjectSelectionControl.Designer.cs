namespace TellaLin.CommonDialogs
{
    partial class ProjectSelectionControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectSelectionControl));
            this.cmdAddProject = new System.Windows.Forms.Button();
            this.cmdEditProject = new System.Windows.Forms.Button();
            this.cboProjects = new System.Windows.Forms.ComboBox();
            this.projectBinding = new System.Windows.Forms.BindingSource(this.components);
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.taskBinding = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.projectBinding)).BeginInit();
            this.tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.taskBinding)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdAddProject
            // 
            this.cmdAddProject.Image = ((System.Drawing.Image)(resources.GetObject("cmdAddProject.Image")));
            this.cmdAddProject.Location = new System.Drawing.Point(313, 3);
            this.cmdAddProject.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.cmdAddProject.Name = "cmdAddProject";
            this.cmdAddProject.Size = new System.Drawing.Size(21, 21);
            this.cmdAddProject.TabIndex = 37;
            this.cmdAddProject.TabStop = false;
            this.cmdAddProject.UseVisualStyleBackColor = true;
            this.cmdAddProject.Click += new System.EventHandler(this.OnAddProject);
            // 
            // cmdEditProject
            // 
            this.cmdEditProject.Image = ((System.Drawing.Image)(resources.GetObject("cmdEditProject.Image")));
            this.cmdEditProject.Location = new System.Drawing.Point(3, 3);
            this.cmdEditProject.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.cmdEditProject.Name = "cmdEditProject";
            this.cmdEditProject.Size = new System.Drawing.Size(21, 21);
            this.cmdEditProject.TabIndex = 36;
            this.cmdEditProject.TabStop = false;
            this.cmdEditProject.UseVisualStyleBackColor = true;
            this.cmdEditProject.Click += new System.EventHandler(this.OnEditProject);
            // 
            // cboProjects
            // 
            this.cboProjects.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cboProjects.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cboProjects.DataSource = this.projectBinding;
            this.cboProjects.DisplayMember = "ProjectName";
            this.cboProjects.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cboProjects.Location = new System.Drawing.Point(27, 3);
            this.cboProjects.Name = "cboProjects";
            this.cboProjects.Size = new System.Drawing.Size(283, 21);
            this.cboProjects.TabIndex = 35;
            this.cboProjects.SelectedIndexChanged += new System.EventHandler(this.OnProjectChanged);
            // 
            // projectBinding
            // 
            this.projectBinding.DataSource = typeof(System.Collections.Generic.List<TellaLin.Dao.Projects.IProject>);
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 3;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tableLayoutPanel.Controls.Add(this.cmdEditProject, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.cmdAddProject, 2, 0);
            this.tableLayoutPanel.Controls.Add(this.cboProjects, 1, 0);
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 1;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(337, 31);
            this.tableLayoutPanel.TabIndex = 38;
            // 
            // taskBinding
            // 
            this.taskBinding.DataSource = typeof(System.Collections.Generic.List<TellaLin.Dao.Projects.ITask>);
            // 
            // ProjectSelectionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "ProjectSelectionControl";
            this.Size = new System.Drawing.Size(337, 31);
            this.Load += new System.EventHandler(this.OnLoad);
            ((System.ComponentModel.ISupportInitialize)(this.projectBinding)).EndInit();
            this.tableLayoutPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.taskBinding)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button cmdAddProject;
        private System.Windows.Forms.Button cmdEditProject;
        private System.Windows.Forms.ComboBox cboProjects;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.BindingSource projectBinding;
        private System.Windows.Forms.BindingSource taskBinding;
    }
}
