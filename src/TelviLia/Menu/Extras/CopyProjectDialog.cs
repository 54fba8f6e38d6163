/*
 * Shows a small form that asks for a new project id and a description, then has the project
 * service copy the project given to the constructor. When the copy succeeds the form closes with
 * OK. When it fails, the exception is shown and the form stays open for another try.
 */
using System;
using System.Windows.Forms;
using TellaLin.Business;
using TellaLin.CommonDialogs.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Utils;

namespace TellaLin.TelviLia.Menu.Extras
{
    /// <summary>
    /// Copies a project with its tasks under a new project id and description.
    /// </summary>
    public class CopyProjectDialog : TellaLinForm
    {
        /// <summary>
        /// The project being copied, fixed for the whole life of the dialog.
        /// </summary>
        private readonly Guid projectId;
        private readonly TextBox txtProjectId = new TextBox { Name = "txtProjectId", Dock = DockStyle.Top };
        private readonly TextBox txtDescription = new TextBox { Name = "txtDescription", Dock = DockStyle.Top };

        public CopyProjectDialog(ITellaLinConnection connection, Guid projectIdParam)
            : base(connection, "TelviLia")
        {
            projectId = projectIdParam;
            var cmdOk = new Button { Name = "cmdOk", Text = "OK", Dock = DockStyle.Bottom };
            cmdOk.Click += OnOk;
            // Top-docked controls are stacked with the last one added at the top, so adding them
            // in reverse order gives: Projekt label, id box, Beschreibung label, description box.
            Controls.Add(txtDescription);
            Controls.Add(new Label { Name = "lblDescription", Dock = DockStyle.Top, Text = "Beschreibung" });
            Controls.Add(txtProjectId);
            Controls.Add(new Label { Name = "lblProjectId", Dock = DockStyle.Top, Text = "Projekt" });
            Controls.Add(cmdOk);
            // Enter runs OnOk just like a click.
            AcceptButton = cmdOk;
            Name = "CopyProjectDialog";
            Text = "Projekt kopieren";
        }

        private void OnOk(object sender, EventArgs e)
        {
            try
            {
                // Both texts go to the service exactly as typed, with no trimming and no empty
                // check, so any rule on them surfaces as an exception caught below.
                Factory.ProjectService.CopyProject(Connection, projectId, txtProjectId.Text, txtDescription.Text, null, null);
                // DialogResult becomes OK only after CopyProject has returned, so the caller sees
                // OK only for a completed copy.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // The dialog is not closed here, so the user can correct the input and press OK
                // again.
                ApplicationHelper.ShowException(this, null, ex);
            }
        }
    }
}
