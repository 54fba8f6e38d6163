namespace TellaLin.Profiles.Controls.Options
{
    using Enums.Users;

    partial class TelnoRoOptionsControl
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Embedded ctor
        /// </summary>
        public TelnoRoOptionsControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Der ProfileSettings unterstützt das Optionskontrol
        /// </summary>
        /// <param name="profileSettings"></param>
        public TelnoRoOptionsControl(Dao.Settings.ITelnoRoettings profileSettings)
        {
            settings = profileSettings;
            InitializeComponent();
        }

        /// <summary>
        /// Übernehmen der evtl. von den SettingService initialisierten Werte
        /// </summary>
        private void OnLoad(object sender, System.EventArgs e)
        {
            cboDefaultRights.Items.Clear();
            cboDefaultRights.Items.Add(Reader.GetRegisteredString(this, UserRights.Nothing));
            cboDefaultRights.Items.Add(Reader.GetRegisteredString(this, UserRights.User));
            cboDefaultRights.Items.Add(Reader.GetRegisteredString(this, UserRights.DataAdministrator));
            cboDefaultRights.Items.Add(Reader.GetRegisteredString(this, UserRights.SystemAdministrator));
            cboDefaultRights.Items.Add(Reader.GetRegisteredString(this, UserRights.Supervisor));
            cboDefaultRights.Items.Add(Reader.GetRegisteredString(this, UserRights.Everything));
            cboDefaultRights.SelectedIndex = (int) settings.DefaultUserRights + 1;
        }

        /// <summary>
        /// Beim OK-Button die eingegebenen Werte in den Settings uebernehmen
        /// </summary>
        private void OnOk()
        {
            settings.DefaultUserRights = (UserRights) cboDefaultRights.SelectedIndex - 1;
        }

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
            base.Dispose(disposing);
        }

        #region component designer generated code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpOptions = new System.Windows.Forms.GroupBox();
            this.cboDefaultRights = new System.Windows.Forms.ComboBox();
            this.lblDefaultRights = new System.Windows.Forms.Label();
            this.grpOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpOptions
            // 
            this.grpOptions.Controls.Add(this.cboDefaultRights);
            this.grpOptions.Controls.Add(this.lblDefaultRights);
            this.grpOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpOptions.Location = new System.Drawing.Point(0, 0);
            this.grpOptions.Name = "grpOptions";
            this.grpOptions.Size = new System.Drawing.Size(482, 204);
            this.grpOptions.TabIndex = 0;
            this.grpOptions.TabStop = false;
            this.grpOptions.Text = "TellaLin Profile Options";
            // 
            // cboDefaultRights
            // 
            this.cboDefaultRights.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDefaultRights.FormattingEnabled = true;
            this.cboDefaultRights.Location = new System.Drawing.Point(241, 38);
            this.cboDefaultRights.Name = "cboDefaultRights";
            this.cboDefaultRights.Size = new System.Drawing.Size(121, 21);
            this.cboDefaultRights.TabIndex = 1;
            // 
            // lblDefaultRights
            // 
            this.lblDefaultRights.Location = new System.Drawing.Point(15, 28);
            this.lblDefaultRights.Name = "lblDefaultRights";
            this.lblDefaultRights.Size = new System.Drawing.Size(220, 38);
            this.lblDefaultRights.TabIndex = 0;
            this.lblDefaultRights.Text = "Default TellaLin Rights for new Users";
            this.lblDefaultRights.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TelnoRoOptionsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpOptions);
            this.Name = "TelnoRoOptionsControl";
            this.Load += OnLoad;
            this.OnOkEvent += OnOk;
            this.grpOptions.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox grpOptions;
        private System.Windows.Forms.Label lblDefaultRights;
        private System.Windows.Forms.ComboBox cboDefaultRights;
    }
}
