/*
 * Asks for the password of one user loaded from the database and accepts it only when the hash
 * from Md5Crypt.ComputeHash equals the user's stored Md5PassHash. On a match the hash goes into
 * the TpAuthentication object from the IoC kernel, and the client registry may keep the plain
 * password for "Remember Me". OnLoad runs first and can close the dialog with OK before it is
 * seen, when a remembered password already matches; otherwise OnOk checks what the user typed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using IxriTra;
using CtrlState;
using static TellaLin.Business.Factory;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.CommonDialogs.Core;
using TellaLin.Dao;
using TellaLin.Dao.Users;
using TellaLin.Enums.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Utils;
using TellaLin.Wpf.Common.UI.Configuration;

namespace TellaLin.CommonDialogs
{
    public class QueryPasswordDialog : TellaLinForm
    {
        private readonly IUser user;
        private readonly bool isWebService;
        /// <summary>
        /// Resolved from the IoC kernel in the connection constructor; every use checks it for null
        /// and then skips the remember-me handling.
        /// </summary>
        private readonly IClientRegistry clientRegistry;

        private IContainer components;
        private TableLayoutPanel mainLayout;
        private TableLayoutPanel commandPanel;
        public Button cmdOk;
        public Button cmdCancel;
        private ControlStateExtender controlState;
        private TableLayoutPanel tableLayoutPanel1;
        private Label lblUser;
        private Label lblPassword;
        private Label logonName;
        private MaskedTextBox password;
        private CheckBox chkRememberMe;

        public QueryPasswordDialog()
            : base("TpCommonDialogs")
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The parameterless constructor leaves user and clientRegistry null, so OnLoad returns
        /// early and only the design-time layout is shown.
        /// </summary>
        public QueryPasswordDialog(ITellaLinConnection connection, Guid userId)
            : base(connection, "TpCommonDialogs")
        {
            this.isWebService = (connection.TpDatabaseType == TpDatabaseType.TP50WebServiceDatabase);
            this.user = UserService.LoadUser(connection, userId);

            this.InitializeComponent();
            this.clientRegistry = IoC.Kernel.Get<IClientRegistry>();
        }

        private void OnOk(object sender, EventArgs e)
        {
            try
            {
                // Password ueberpruefen
                //
                string userInputPwdHash = Md5Crypt.ComputeHash(this.password.Text);
                // A wrong password keeps the dialog open, clears the box and refocuses it so the
                // user can retry.
                if (userInputPwdHash != this.user.Md5PassHash)
                {
                    ApplicationHelper.ShowInformation(this, this.Reader, Resources.PasswordDoesNotMatch);

                    this.password.Text = string.Empty;
                    this.password.Focus();
                    return;
                }

                // Save password hash in TpAuthentication
                // 
                TpAuthentication tpAuthentication = IoC.Kernel.Get<TpAuthentication>();
                // TpHashedPwd is set before closing, so a caller seeing DialogResult.OK finds the
                // hash already stored.
                tpAuthentication.TpHashedPwd = userInputPwdHash;

                if (this.clientRegistry != null)
                {
                    // Save password to registry if "Remember Me" checked
                    // 
                    if (this.chkRememberMe.Checked == true)
                    {
                        // The plain password is kept so the next OnLoad can hash and compare it.
                        this.clientRegistry.Password = this.password.Text;
                        this.clientRegistry.RememberUser = true;
                    }
                    // delete password from registry if "Remember Me" unchecked
                    // 
                    else
                    {
                        // Only the password is cleared; RememberUser keeps its current value.
                        this.clientRegistry.Password = string.Empty;
                    }
                }

                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                // Any exception is shown and leaves the dialog open with no DialogResult set.
                ApplicationHelper.ShowException(this, null, ex);
            }
        }

        private void OnCancel(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void OnLoad(object sender, EventArgs e)
        {
            if (this.user == null)
                return;

            // check "Remember Me" registry settings
            // 
            if (this.clientRegistry != null &&
                this.clientRegistry.RememberUser == true)
            {
                // check saved password 
                // 
                string userInputPwdHash = Md5Crypt.ComputeHash(this.clientRegistry.Password);
                // Example: with RememberUser true and a saved password whose hash equals
                // Md5PassHash, the dialog closes with OK during Load and never waits for input.
                if (userInputPwdHash == this.user.Md5PassHash)
                {
                    // Save password hash in TpAuthentication
                    // 
                    TpAuthentication tpAuthentication = IoC.Kernel.Get<TpAuthentication>();
                    tpAuthentication.TpHashedPwd = userInputPwdHash;

                    this.password.Text = this.clientRegistry.Password;

                    DialogResult = DialogResult.OK;
                    Close();
                    return;
                }
            }

            this.logonName.Text = this.user.LogonName;
            this.password.Focus();

            FlashWindow.Flash(this);
            this.BringToFront();
        }

        /// <summary>
        /// Returns true, if password has been assigned and if database is not
        /// of type WebService database
        /// </summary>
        public bool IsPasswordAssigned
        {
            get
            {
                // False for web service connections, when no user was loaded, or when the stored
                // hash is null or empty.
                return
                    !this.isWebService &&
                    (this.user != null) &&
                    !string.IsNullOrEmpty(this.user.Md5PassHash);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a two-row main table: the user, password and Remember Me grid stretches above a
        /// fixed 50-pixel button row. Enter runs OnOk through AcceptButton and Escape cancels
        /// through CancelButton; Load is wired to OnLoad here.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(QueryPasswordDialog));
            this.mainLayout = new TableLayoutPanel();
            this.commandPanel = new TableLayoutPanel();
            this.cmdOk = new Button();
            this.cmdCancel = new Button();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.lblUser = new Label();
            this.lblPassword = new Label();
            this.logonName = new Label();
            this.password = new MaskedTextBox();
            this.chkRememberMe = new CheckBox();
            this.controlState = new ControlStateExtender();
            this.mainLayout.SuspendLayout();
            this.commandPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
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
            this.mainLayout.Size = new Size(266, 132);
            this.mainLayout.TabIndex = 0;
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
            this.commandPanel.Location = new Point(9, 91);
            this.commandPanel.Margin = new Padding(9);
            this.commandPanel.Name = "commandPanel";
            this.commandPanel.RowCount = 1;
            this.commandPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.commandPanel.Size = new Size(248, 32);
            this.commandPanel.TabIndex = 0;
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
            this.cmdOk.TabIndex = 32;
            this.cmdOk.Text = "&Ok";
            this.cmdOk.UseVisualStyleBackColor = false;
            this.cmdOk.Click += new EventHandler(this.OnOk);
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
            this.cmdCancel.TabIndex = 33;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.UseVisualStyleBackColor = false;
            this.cmdCancel.Click += new EventHandler(this.OnCancel);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.76923F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 74.23077F));
            this.controlState.SetControlKey(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.lblUser, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblPassword, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.logonName, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.password, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.chkRememberMe, 1, 2);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(3, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.Size = new Size(260, 76);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // lblUser
            // 
            this.lblUser.Anchor = AnchorStyles.Left;
            this.lblUser.AutoSize = true;
            this.controlState.SetControlKey(this.lblUser, "lblUser");
            this.lblUser.Location = new Point(3, 6);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new Size(49, 13);
            this.lblUser.TabIndex = 4;
            this.lblUser.Text = "Benutzer";
            this.lblUser.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblPassword
            // 
            this.lblPassword.Anchor = AnchorStyles.Left;
            this.lblPassword.AutoSize = true;
            this.controlState.SetControlKey(this.lblPassword, "lblPassword");
            this.lblPassword.Location = new Point(3, 31);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new Size(53, 13);
            this.lblPassword.TabIndex = 2;
            this.lblPassword.Text = "Password";
            this.lblPassword.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // logonName
            // 
            this.logonName.Anchor = AnchorStyles.Left;
            this.controlState.SetControlKey(this.logonName, "label1");
            this.logonName.Location = new Point(69, 1);
            this.logonName.Name = "logonName";
            this.logonName.Size = new Size(188, 22);
            this.logonName.TabIndex = 3;
            this.logonName.Text = "User";
            this.logonName.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // password
            // 
            this.password.Anchor = AnchorStyles.Left;
            this.controlState.SetControlKey(this.password, "password");
            this.password.Location = new Point(69, 28);
            this.password.Name = "password";
            this.password.Size = new Size(182, 20);
            this.password.TabIndex = 6;
            this.password.UseSystemPasswordChar = true;
            // 
            // chkRememberMe
            // 
            this.chkRememberMe.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.chkRememberMe.AutoSize = true;
            this.controlState.SetControlKey(this.chkRememberMe, "chkRememberMe");
            this.chkRememberMe.Location = new Point(69, 56);
            this.chkRememberMe.Name = "chkRememberMe";
            this.chkRememberMe.Size = new Size(95, 17);
            this.chkRememberMe.TabIndex = 7;
            this.chkRememberMe.Text = "Remember Me";
            this.chkRememberMe.TextAlign = ContentAlignment.TopLeft;
            this.chkRememberMe.UseVisualStyleBackColor = true;
            // 
            // controlState
            // 
            this.controlState.Section = "QueryPasswordDialog";
            // 
            // QueryPasswordDialog
            // 
            this.AcceptButton = this.cmdOk;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new Size(266, 132);
            this.controlState.SetControlKey(this, "LocalizedForm");
            this.Controls.Add(this.mainLayout);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QueryPasswordDialog";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Password Protection";
            this.Load += new EventHandler(this.OnLoad);
            this.mainLayout.ResumeLayout(false);
            this.commandPanel.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Its member is passed to ApplicationHelper.ShowInformation as the message for a
        /// mismatched password.
        /// </summary>
        enum Resources
        {
            PasswordDoesNotMatch
        };
    }
}
