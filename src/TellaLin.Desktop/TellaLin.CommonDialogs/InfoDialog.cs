/*
 * Shows a fixed-size about box centred on its parent, with product name and version on one line
 * and the company on the next, taken from the running application.
 */
using System.Drawing;
using System.Windows.Forms;
using TellaLin.CommonDialogs.Core;

namespace TellaLin.CommonDialogs
{
    /// <summary>
    /// Shows the program's name, version and company.
    /// </summary>
    public class InfoDialog : TellaLinForm
    {
        public InfoDialog()
        {
            var cmdOk = new Button { Name = "cmdOk", Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(new Label { Name = "lblInfo", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter,
                Text = Application.ProductName + " " + Application.ProductVersion + "\n" + Application.CompanyName });
            // It is added after the fill label, so it is docked first and keeps the bottom strip;
            // its DialogResult closes the dialog, and AcceptButton lets Enter press it.
            Controls.Add(cmdOk);
            AcceptButton = cmdOk;
            ClientSize = new Size(300, 120);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            Name = "InfoDialog";
            Text = "Info";
        }
    }
}
