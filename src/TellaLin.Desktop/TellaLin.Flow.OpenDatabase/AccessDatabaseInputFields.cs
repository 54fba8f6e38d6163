/*
 * A user control for choosing an Access .mdb file and an optional password, which writes them into
 * a connection object. The browse button opens the file dialog at the current path. IsValid
 * rejects an empty path itself and otherwise defers to the base check, which calls StoreInHash to
 * fill the connection. DbmsMustExists is stored in the dialog's CheckFileExists and also shows or
 * hides the password fields.
 */
using System;
using System.Windows.Forms;
using PrilaVia.Utils.IoC;
using static TellaLin.Business.Factory;

namespace TellaLin.Flow.OpenDatabase
{
    public class AccessDatabaseInputFields : DbmsConnection
    {
        #region Resources

        public enum Resources
        {
            NoDatabase,
            DatabaseDoesExist
        };

        #endregion

        private TextBox txtPassword;
        private Button cmdAuswahl;
        /// <summary>
        /// The text box is disabled, so the path changes only through the browse dialog, SetData or
        /// the Database setter.
        /// </summary>
        private TextBox txtDatabase;
        private Label lblSpeicherort;
        private Label lblPassword;
        private OpenFileDialog mdbOpenDialog;

        public AccessDatabaseInputFields()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Opens the dialog at the current path's folder and file name. If the Path methods reject
        /// the text, the error is logged and the dialog opens with its previous settings. Only an
        /// OK result replaces the path, so cancelling keeps the old one.
        /// </summary>
        private void cmdAuswahl_Click(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(Database))
            {
                try
                {
                    mdbOpenDialog.FileName = System.IO.Path.GetFileName(Database);
                    mdbOpenDialog.InitialDirectory = System.IO.Path.GetDirectoryName(Database);
                }
                catch (Exception ex)
                {
                    IoC.TechLogService.LogException(GetType(), ex);
                }
            }

            if (mdbOpenDialog.ShowDialog(this) == DialogResult.OK)
            {
                txtDatabase.Text = mdbOpenDialog.FileName;
            }
        }

        public override bool IsValid
        {
            get
            {
                bool result = false;
                // An empty path fails here with the localized NoDatabase message and creates no
                // connection. Otherwise the base check runs, and it calls StoreInHash below.
                if (txtDatabase.Text == "")
                {
                    ErrorMessage = Reader.GetRegisteredString(this, Resources.NoDatabase.ToString());
                }
                else
                {
                    result = base.IsValid;
                }
                return result;
            }
        }
 
        public override void StoreInHash(TellaLin.Module.Infrastructure.DatabaseProvider.ITellaLinConnection assistentVo)
        {
            assistentVo.DatabaseFile = txtDatabase.Text;
            assistentVo.Password = txtPassword.Text;
            assistentVo.TpDatabaseType = TellaLin.Module.Infrastructure.DatabaseProvider.TpDatabaseType.Access;
            // The version stays 0 unless the database must exist or the file is already on disk.
            // For a new file that does not exist yet, the version is 0, which the base check reads
            // as no database.
            assistentVo.PhysicalDatabaseVersion = 0d;
            if (DbmsMustExists || System.IO.File.Exists(assistentVo.DatabaseFile))
            {
                assistentVo.PhysicalDatabaseVersion = DatabaseProvider.GetDatabaseVersion(assistentVo);
            }
        }

        public void SetData(string mdbFile, string password)
        {
            txtDatabase.Text = mdbFile;
            txtPassword.Text = password;
            // Copies the path into the dialog as well, so it matches the text box.
            mdbOpenDialog.FileName = mdbFile;
        }

        public override bool DbmsMustExists
        {
            get
            {
                return mdbOpenDialog.CheckFileExists;
            }
            set
            {
                // The chained assignment sets both the dialog flag and the base field, which keeps
                // base.DbmsMustNotExists the inverse. The getter reads the dialog flag.
                base.DbmsMustExists = mdbOpenDialog.CheckFileExists = value;
                lblPassword.Visible = txtPassword.Visible = DbmsMustExists; //Falls existiert gibt es Passwortabfrage bei access Datenbanken
                if (!value)
                {
                    // Clears the hidden password, so StoreInHash does not copy a stale value into
                    // the connection.
                    txtPassword.Text = string.Empty;
                }
            }
        }

        public string Database
        {
            get { return txtDatabase.Text; }
            set { txtDatabase.Text = value; }
        }

        private void InitializeComponent()
        {
            txtPassword = new TextBox();
            cmdAuswahl = new Button();
            txtDatabase = new TextBox();
            lblSpeicherort = new Label();
            lblPassword = new Label();
            mdbOpenDialog = new OpenFileDialog();
            SuspendLayout();
            // 
            // txtPassword
            // 
            txtPassword.Location = new System.Drawing.Point(152, 24);
            txtPassword.Name = "txtPassword";
            txtPassword.PasswordChar = '*';
            txtPassword.Size = new System.Drawing.Size(144, 20);
            txtPassword.TabIndex = 9;
            // 
            // cmdAuswahl
            // 
            cmdAuswahl.BackColor = System.Drawing.SystemColors.Control;
            cmdAuswahl.Location = new System.Drawing.Point(392, 24);
            cmdAuswahl.Name = "cmdAuswahl";
            cmdAuswahl.Size = new System.Drawing.Size(72, 23);
            cmdAuswahl.TabIndex = 8;
            cmdAuswahl.Text = @"Auswahl";
            cmdAuswahl.UseVisualStyleBackColor = false;
            cmdAuswahl.Click += new EventHandler(cmdAuswahl_Click);
            // 
            // txtDatabase
            // 
            txtDatabase.Enabled = false;
            txtDatabase.Location = new System.Drawing.Point(152, 0);
            txtDatabase.Name = "txtDatabase";
            txtDatabase.Size = new System.Drawing.Size(312, 20);
            txtDatabase.TabIndex = 7;
            // 
            // lblSpeicherort
            // 
            lblSpeicherort.AutoSize = true;
            lblSpeicherort.Location = new System.Drawing.Point(0, 0);
            lblSpeicherort.Name = "lblSpeicherort";
            lblSpeicherort.Size = new System.Drawing.Size(135, 13);
            lblSpeicherort.TabIndex = 5;
            lblSpeicherort.Text = @"Speicherort der Datenbank";
            lblSpeicherort.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblPassword
            // 
            lblPassword.AutoSize = true;
            lblPassword.Location = new System.Drawing.Point(0, 24);
            lblPassword.Name = "lblPassword";
            lblPassword.Size = new System.Drawing.Size(123, 13);
            lblPassword.TabIndex = 6;
            lblPassword.Text = @"Kennwort, falls benötigt :";
            lblPassword.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mdbOpenDialog
            // 
            mdbOpenDialog.DefaultExt = @"*.mdb";
            mdbOpenDialog.Filter = @"Microsoft Access Datenbanken (*.mdb)|*.mdb";
            mdbOpenDialog.Title = @"Wählen der TellaLin Datenquelle";
            // 
            // AccessDatabaseInputFields
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(231)))));
            Controls.Add(txtPassword);
            Controls.Add(cmdAuswahl);
            Controls.Add(txtDatabase);
            Controls.Add(lblSpeicherort);
            Controls.Add(lblPassword);
            ErrorMessage = "The type initializer for 'TellaLin.Factory' threw an exception.";
            Name = @"AccessDatabaseInputFields";
            Size = new System.Drawing.Size(464, 48);
            ResumeLayout(false);
            PerformLayout();

        }
    }
}
