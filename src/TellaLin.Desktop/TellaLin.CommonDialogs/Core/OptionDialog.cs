/*
 * Hosts option pages as tabs of one dialog, each added through AddControl. OK first calls Ok() on
 * every page's control, then raises OnOkEvent, then sets DialogResult.OK, which closes a modal
 * dialog. Cancel closes the dialog through its own DialogResult and never calls Ok().
 */
namespace TellaLin.CommonDialogs.Core
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Dialog showing option controls as tab pages; OK runs the pages' OnOkEvent, then its own.
    /// </summary>
    public class OptionDialog : TellaLinForm
    {
        private readonly TabControl tabOptions = new TabControl();
        private readonly Button btnOk = new Button();
        private readonly Button btnCancel = new Button();

        public event OnOkDelegate OnOkEvent;

        public OptionDialog()
        {
            InitializeComponent();
        }

        public OptionDialog(string localizationSource)
            : base(localizationSource)
        {
            InitializeComponent();
        }

        public void AddControl(OptionControl control)
        {
            var page = new TabPage(control.Text) { Name = control.Name };
            control.Dock = DockStyle.Fill;
            page.Controls.Add(control);
            tabOptions.TabPages.Add(page);
        }

        private void OnOk(object sender, EventArgs e)
        {
            // Only direct children of each page are visited, which is where AddControl puts them.
            foreach (TabPage page in tabOptions.TabPages)
                foreach (Control control in page.Controls)
                    (control as OptionControl)?.Ok();
            if (OnOkEvent != null)
                OnOkEvent();
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            tabOptions.Name = "tabOptions";
            tabOptions.Dock = DockStyle.Fill;
            btnOk.Name = "btnOk";
            btnOk.Text = "OK";
            btnOk.Dock = DockStyle.Right;
            btnOk.Click += OnOk;
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "Cancel";
            btnCancel.Dock = DockStyle.Right;
            btnCancel.DialogResult = DialogResult.Cancel;
            var buttons = new Panel { Name = "pnlButtons", Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(btnOk);
            buttons.Controls.Add(btnCancel);
            Controls.Add(tabOptions);
            Controls.Add(buttons);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            Name = "OptionDialog";
            ResumeLayout(false);
        }
    }
}
