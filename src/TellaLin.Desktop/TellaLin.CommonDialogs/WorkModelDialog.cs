/*
 * Lists work models, each shown by its ValidSince date in short date format, either for a user or
 * for a given list of models. New opens NewWorkModelDialog on the same Workmodels list and rebinds
 * the box afterwards. OK saves through WorkModelService only when a user was given; otherwise the
 * caller takes Workmodels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TellaLin.CommonDialogs.Core;
using TellaLin.Dao.Users;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Utils;
using static TellaLin.Business.Factory;

namespace TellaLin.CommonDialogs
{
    /// <summary>
    /// Lists the work models of a user by their start date; new ones are added with NewWorkModelDialog,
    /// OK saves them.
    /// </summary>
    public class WorkModelDialog : TellaLinForm
    {
        private readonly IUser user;
        private readonly ListBox lstWorkModels = new ListBox { Name = "lstWorkModels", Dock = DockStyle.Fill, FormatString = "d", DisplayMember = "ValidSince" };

        public WorkModelDialog()
            : base("TpCommonDialogs")
        {
            InitializeComponent();
        }

        public WorkModelDialog(ITellaLinConnection connection, IUser userParam)
            : base(connection, "TpCommonDialogs")
        {
            user = userParam;
            Workmodels = user.WorkModels;
            InitializeComponent();
            lstWorkModels.DataSource = Workmodels;
        }

        /// <summary>Edits the given models; the caller saves <see cref="Workmodels"/> on OK.</summary>
        public WorkModelDialog(ITellaLinConnection connection, List<IWorkModels> workModels)
            : base(connection, "TpCommonDialogs")
        {
            // Builds a new list of each entry's CurrentWorkModel, so changes to this list itself
            // do not reach workModels.
            Workmodels = workModels.Select(m => m.CurrentWorkModel).ToList();
            InitializeComponent();
            lstWorkModels.DataSource = Workmodels;
        }

        public List<IWorkModel> Workmodels { get; private set; }

        private void OnNew(object sender, EventArgs e)
        {
            using (var dialog = new NewWorkModelDialog(Connection, Workmodels))
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
            }
            // Setting DataSource to null and back makes the list box re-read Workmodels, since a
            // plain List raises no change notifications.
            lstWorkModels.DataSource = null;
            lstWorkModels.DataSource = Workmodels;
        }

        private void OnOk(object sender, EventArgs e)
        {
            try
            {
                if (user != null)
                    user.WorkModels = WorkModelService.SaveUserWorkModels(Connection, user.Id, Workmodels);
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                ApplicationHelper.ShowException(this, null, ex);
            }
        }

        private void InitializeComponent()
        {
            var buttons = new FlowLayoutPanel { Name = "pnlButtons", Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 32 };
            var cmdCancel = new Button { Name = "cmdCancel", Text = "Abbrechen", DialogResult = DialogResult.Cancel };
            var cmdOk = new Button { Name = "cmdOk", Text = "OK" };
            var cmdNew = new Button { Name = "cmdNew", Text = "Neu" };
            cmdOk.Click += OnOk;
            cmdNew.Click += OnNew;
            buttons.Controls.AddRange(new Control[] { cmdCancel, cmdOk, cmdNew });
            SuspendLayout();
            Controls.Add(lstWorkModels);
            Controls.Add(buttons);
            AcceptButton = cmdOk;
            CancelButton = cmdCancel;
            ClientSize = new System.Drawing.Size(300, 260);
            Name = "WorkModelDialog";
            Text = "Arbeitszeitmodelle";
            ResumeLayout(false);
        }
    }
}
