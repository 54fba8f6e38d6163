/*
 * Loads an existing active project by id, or creates one when the id is Guid.Empty, and shows its
 * name for editing. On OK it saves the project through ProjectService. The returned object
 * replaces EditProject, so the caller reads the stored result after DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TellaLin.CommonDialogs.Core;
using TellaLin.Dao.Projects;
using TellaLin.Enums.Projects;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Utils;
using static TellaLin.Business.Factory;

namespace TellaLin.CommonDialogs
{
    /// <summary>
    /// Edits the name of a project, or creates one for Guid.Empty; OK saves it as EditProject.
    /// </summary>
    public class ProjectEntryDialog : TellaLinForm
    {
        private readonly TextBox txtName = new TextBox { Name = "txtName", Dock = DockStyle.Top };

        public enum Resources
        {
            NoProjectName
        }

        public ProjectEntryDialog()
            : base("TpCommonDialogs")
        {
            InitializeComponent();
        }

        public ProjectEntryDialog(ITellaLinConnection connection, Guid projectId)
            : base(connection, "TpCommonDialogs")
        {
            InitializeComponent();
            EditProject = projectId == Guid.Empty ? ProjectService.CreateProject(connection) : ProjectService.LoadProject(connection, projectId, TaskLifeCycle.Active);
            txtName.Text = EditProject.ProjectName;
        }

        public IProject EditProject { get; private set; }

        private void OnOk(object sender, EventArgs e)
        {
            // A blank or whitespace-only name shows the NoProjectName message and keeps the dialog
            // open.
            if (txtName.Text.Trim() == string.Empty)
            {
                ApplicationHelper.ShowInformation(this, Reader, Resources.NoProjectName);
                return;
            }
            try
            {
                EditProject.ProjectName = txtName.Text.Trim();
                // The trimmed name is stored, e.g. "  Alpha " is saved as "Alpha".
                EditProject = ProjectService.SaveProject(Connection, EditProject, null, null);
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // On failure the dialog stays open with no DialogResult, so the user can retry or
                // cancel.
                ApplicationHelper.ShowException(this, null, ex);
            }
        }

        /// <summary>
        /// RightToLeft flow puts the first-added Cancel button at the right edge, with OK to its
        /// left.
        /// </summary>
        private void InitializeComponent()
        {
            var buttons = new FlowLayoutPanel { Name = "pnlButtons", Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 32 };
            var cmdCancel = new Button { Name = "cmdCancel", Text = "Abbrechen", DialogResult = DialogResult.Cancel };
            var cmdOk = new Button { Name = "cmdOk", Text = "OK" };
            cmdOk.Click += OnOk;
            buttons.Controls.AddRange(new Control[] { cmdCancel, cmdOk });
            SuspendLayout();
            Controls.Add(txtName);
            Controls.Add(new Label { Name = "lblName", Text = "Projektname", Dock = DockStyle.Top });
            Controls.Add(buttons);
            AcceptButton = cmdOk;
            CancelButton = cmdCancel;
            ClientSize = new System.Drawing.Size(320, 90);
            Name = "ProjectEntryDialog";
            Text = "Projekt";
            ResumeLayout(false);
        }
    }
}
