/*
 * Collects a user name and password for a connection, prefilling the name from
 * TelviLiaProvider.GetLogonName. OnOk requires both fields, writes them into the connection and
 * calls DatabaseProvider.IsDatabaseAvailable; the dialog closes with OK unless that call throws,
 * in which case the error is shown and the dialog stays open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CtrlState;
using static TellaLin.Business.Factory;
using TellaLin.CommonDialogs.Core;
using TellaLin.Dao;
using TellaLin.Utils;
using static TellaLin.Business.Client.ClientFactory;

namespace TellaLin.CommonDialogs
{
    public class QueryWebServicePasswordDialog : TellaLinForm
    {
        private IContainer components;
        private Label lblPassword;
        private ControlStateExtender controlState;
        private TableLayoutPanel tableLayoutPanel1;
        private Label lblUser;
        private MaskedTextBox password;
        public Button cmdOk;
        private TableLayoutPanel mainLayout;
        private TableLayoutPanel commandPanel;
        public Button cmdCancel;
        private TextBox user;

        public QueryWebServicePasswordDialog()
            : base("TpCommonDialogs")
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Connection is set before InitializeComponent, and the user text after it, because the
        /// text box exists only once InitializeComponent has run.
        /// </summary>
        public QueryWebServicePasswordDialog(ITellaLinConnection connection)
            : base("TpCommonDialogs")
        {
            this.Connection = connection;
            this.InitializeComponent();
            this.user.Text = TelviLiaProvider.GetLogonName();
            this.password.Focus();
        }

        private void OnOk(object sender, EventArgs e)
        {
            try
            {
                Resources hint = Resources.None;
                if (string.IsNullOrEmpty(this.user.Text))
                {
                    hint = Resources.NoWebServiceUser;
                }
                else if (string.IsNullOrEmpty(this.password.Text))
                {
                    hint = Resources.NoWebServiceUserPwd;
                }

                // Example: an empty user name sets NoWebServiceUser and the password is not
                // checked; only when both are filled does hint stay None.
                if (hint != Resources.None)
                {
                    ApplicationHelper.ShowInformation(this, this.Reader, hint);
                    return;
                }

                // The values are written into the connection before the availability test, so they
                // stay there even if the test throws.
                this.Connection.UserName = this.user.Text;
                this.Connection.UserPassword = this.password.Text;

                // test the availability of the database
                //
                DatabaseProvider.IsDatabaseAvailable(this.Connection);

                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                ApplicationHelper.ShowException(this, null, ex);
            }
        }

        void OnCancel(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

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
            this.lblPassword = new Label();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.lblUser = new Label();
            this.password = new MaskedTextBox();
            this.cmdOk = new Button();
            this.mainLayout = new TableLayoutPanel();
            this.commandPanel = new TableLayoutPanel();
            this.cmdCancel = new Button();
            this.controlState = new ControlStateExtender();
            this.user = new TextBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.mainLayout.SuspendLayout();
            this.commandPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblPassword
            // 
            this.lblPassword.Anchor = AnchorStyles.Left;
            this.lblPassword.AutoSize = true;
            this.controlState.SetControlKey(this.lblPassword, "lblPassword");
            this.lblPassword.Location = new Point(3, 35);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new Size(53, 13);
            this.lblPassword.TabIndex = 2;
            this.lblPassword.Text = "Password";
            this.lblPassword.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.76923F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 74.23077F));
            this.controlState.SetControlKey(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.lblUser, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblPassword, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.password, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.user, 1, 0);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(3, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new Size(260, 56);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // lblUser
            // 
            this.lblUser.Anchor = AnchorStyles.Left;
            this.lblUser.AutoSize = true;
            this.controlState.SetControlKey(this.lblUser, "lblUser");
            this.lblUser.Location = new Point(3, 7);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new Size(49, 13);
            this.lblUser.TabIndex = 4;
            this.lblUser.Text = "Benutzer";
            this.lblUser.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // password
            // 
            this.password.Anchor = AnchorStyles.Left;
            this.controlState.SetControlKey(this.password, "password");
            this.password.Location = new Point(69, 32);
            this.password.Name = "password";
            this.password.Size = new Size(182, 20);
            this.password.TabIndex = 1;
            this.password.UseSystemPasswordChar = true;
            // 
            // cmdOk
            // 
            this.cmdOk.BackColor = SystemColors.Control;
            this.controlState.SetControlKey(this.cmdOk, "cmdOk");
            this.cmdOk.Cursor = Cursors.Default;
            this.cmdOk.ForeColor = SystemColors.ControlText;
            this.cmdOk.Location = new Point(77, 3);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.RightToLeft = RightToLeft.No;
            this.cmdOk.Size = new Size(81, 25);
            this.cmdOk.TabIndex = 2;
            this.cmdOk.Text = "&Ok";
            this.cmdOk.UseVisualStyleBackColor = false;
            this.cmdOk.Click += new EventHandler(this.OnOk);
            // 
            // mainLayout
            // 
            this.mainLayout.ColumnCount = 1;
            this.mainLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.controlState.SetControlKey(this.mainLayout, "mainLayout");
            this.mainLayout.Controls.Add(this.commandPanel, 0, 1);
            this.mainLayout.Controls.Add(this.tableLayoutPanel1, 0, 0);
            this.mainLayout.Dock = DockStyle.Fill;
            this.mainLayout.Location = new Point(0, 0);
            this.mainLayout.Name = "mainLayout";
            this.mainLayout.RowCount = 2;
            this.mainLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.mainLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 50F));
            this.mainLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.mainLayout.Size = new Size(266, 112);
            this.mainLayout.TabIndex = 1;
            // 
            // commandPanel
            // 
            this.commandPanel.ColumnCount = 3;
            this.commandPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.commandPanel.ColumnStyles.Add(new ColumnStyle());
            this.commandPanel.ColumnStyles.Add(new ColumnStyle());
            this.controlState.SetControlKey(this.commandPanel, "commandPanel");
            this.commandPanel.Controls.Add(this.cmdOk, 1, 0);
            this.commandPanel.Controls.Add(this.cmdCancel, 2, 0);
            this.commandPanel.Dock = DockStyle.Fill;
            this.commandPanel.Location = new Point(9, 71);
            this.commandPanel.Margin = new Padding(9);
            this.commandPanel.Name = "commandPanel";
            this.commandPanel.RowCount = 1;
            this.commandPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.commandPanel.Size = new Size(248, 32);
            this.commandPanel.TabIndex = 0;
            // 
            // cmdCancel
            // 
            this.cmdCancel.BackColor = SystemColors.Control;
            this.controlState.SetControlKey(this.cmdCancel, "cmdCancel");
            this.cmdCancel.Cursor = Cursors.Default;
            this.cmdCancel.DialogResult = DialogResult.Cancel;
            this.cmdCancel.ForeColor = SystemColors.ControlText;
            this.cmdCancel.Location = new Point(164, 3);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.RightToLeft = RightToLeft.No;
            this.cmdCancel.Size = new Size(81, 25);
            this.cmdCancel.TabIndex = 3;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.UseVisualStyleBackColor = false;
            this.cmdCancel.Click += new EventHandler(this.OnCancel);
            // 
            // controlState
            // 
            this.controlState.Section = "QueryWebServicePasswordDialog";
            // 
            // user
            // 
            this.user.Anchor = AnchorStyles.Left;
            this.controlState.SetControlKey(this.user, "user");
            this.user.Location = new Point(69, 4);
            this.user.Name = "user";
            this.user.Size = new Size(182, 20);
            this.user.TabIndex = 0;
            // 
            // QueryWebServicePasswordDialog
            // 
            this.AcceptButton = this.cmdOk;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new Size(266, 112);
            this.controlState.SetControlKey(this, "TellaLinForm");
            this.Controls.Add(this.mainLayout);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "QueryWebServicePasswordDialog";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Password Protection";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.mainLayout.ResumeLayout(false);
            this.commandPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// None marks no problem; the other members are passed to ApplicationHelper.ShowInformation
        /// as the message.
        /// </summary>
        enum Resources
        {
            None,
            NoWebServiceUser,
            NoWebServiceUserPwd,
        }
    }
}
