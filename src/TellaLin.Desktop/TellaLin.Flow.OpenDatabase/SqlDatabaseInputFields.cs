/*
 * Collects connection settings for one of three database engines and writes them into an
 * ITellaLinConnection. The engine box drives OnStateChanged, which enables only the fields that
 * engine uses. IsValid reports the first missing field as a localized ErrorMessage before
 * deferring to the base check. StoreInHash then copies the fields for the chosen engine.
 */
using System.Windows.Forms;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Flow.OpenDatabase
{
    /// <summary>
    /// Input panel of a database server (Microsoft SQL Server, MariaDB) or an SQLite file; the chosen
    /// engine is the connection's type.
    /// </summary>
    public class SqlDatabaseInputFields : DbmsConnection
    {
        /// <summary>
        /// The member names double as localization keys: IsValid passes e.g. "NoServer" to
        /// Reader.GetRegisteredString, so renaming a member changes its key.
        /// </summary>
        public enum Resources
        {
            NoServer,
            NoDatabase,
            NoUser
        }

        /// <summary>
        /// Must follow the order of the combo box items, since SelectedIndex indexes this array: 0
        /// SQL Server, 1 MariaDB, 2 SQLite.
        /// </summary>
        private static readonly TpDatabaseType[] DatabaseTypes = { TpDatabaseType.SqlServer, TpDatabaseType.MariaDb, TpDatabaseType.Sqlite };

        private ComboBox cboDatabaseType;
        private TextBox txtServer;
        private TextBox txtDatabase;
        private CheckBox chkTrusted;
        private TextBox txtUser;
        private TextBox txtPassword;

        public SqlDatabaseInputFields()
        {
            InitializeComponent();
        }

        public TpDatabaseType DatabaseType
        {
            get { return DatabaseTypes[cboDatabaseType.SelectedIndex]; }
            set { cboDatabaseType.SelectedIndex = System.Array.IndexOf(DatabaseTypes, value); }
        }

        /// <summary>
        /// Server, database and (unless trusted) user must be given; an SQLite file needs only the database.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                Resources? missing = null;
                // Checks run in order and the first gap wins, e.g. SQL Server with server and
                // database given, the box unticked and the user blank gives NoUser.
                if (DatabaseType != TpDatabaseType.Sqlite && txtServer.Text.Trim() == "")
                    missing = Resources.NoServer;
                else if (txtDatabase.Text.Trim() == "")
                    missing = Resources.NoDatabase;
                else if (DatabaseType != TpDatabaseType.Sqlite && !chkTrusted.Checked && txtUser.Text.Trim() == "")
                    missing = Resources.NoUser;
                if (missing == null)
                    return base.IsValid;
                ErrorMessage = Reader.GetRegisteredString(this, missing.ToString());
                return false;
            }
        }

        public override void StoreInHash(ITellaLinConnection assistentVo)
        {
            assistentVo.TpDatabaseType = DatabaseType;
            assistentVo.PhysicalDatabaseVersion = 0d;
            if (DatabaseType == TpDatabaseType.Sqlite)
            {
                assistentVo.DatabaseFile = txtDatabase.Text;
                return;
            }
            assistentVo.ServerName = txtServer.Text;
            assistentVo.DatabaseName = txtDatabase.Text;
            // Trusted applies only to SQL Server, so a box still ticked after switching to MariaDB
            // is not stored as trusted.
            assistentVo.TrustedConnection = DatabaseType == TpDatabaseType.SqlServer && chkTrusted.Checked;
            assistentVo.UserName = txtUser.Text;
            assistentVo.Password = txtPassword.Text;
        }

        public void SetData(bool trustedConnection, string databaseName, string serverName, string userName, string password)
        {
            DatabaseType = TpDatabaseType.SqlServer;
            chkTrusted.Checked = trustedConnection;
            txtDatabase.Text = databaseName;
            txtServer.Text = serverName;
            txtUser.Text = userName;
            txtPassword.Text = password;
        }

        /// <summary>
        /// Shows a MariaDB or SQLite connection.
        /// </summary>
        public void SetData(ITellaLinConnection connection)
        {
            SetData(false, connection.DatabaseName, connection.ServerName, connection.UserName, connection.Password);
            // The real engine is set after the five-argument overload has forced SQL Server. For
            // SQLite, the file path then replaces the database name in the database box.
            DatabaseType = connection.TpDatabaseType;
            if (connection.TpDatabaseType == TpDatabaseType.Sqlite)
                txtDatabase.Text = connection.DatabaseFile;
        }

        private void OnStateChanged(object sender, System.EventArgs e)
        {
            var server = DatabaseType != TpDatabaseType.Sqlite;
            txtServer.Enabled = server;
            chkTrusted.Enabled = DatabaseType == TpDatabaseType.SqlServer;
            // User and password stay enabled for MariaDB and for SQL Server without Windows
            // authentication, and are disabled for SQLite.
            txtUser.Enabled = txtPassword.Enabled = server && !(chkTrusted.Enabled && chkTrusted.Checked);
        }

        /// <summary>
        /// Row i sits at y = i * 24 with its label 3 px lower, e.g. txtDatabase at 48 and
        /// lblDatabase at 51. Handlers are hooked before SelectedIndex = 0, so the initial enabled
        /// state gets set.
        /// </summary>
        private void InitializeComponent()
        {
            cboDatabaseType = new ComboBox { Name = "cboDatabaseType", DropDownStyle = ComboBoxStyle.DropDownList };
            txtServer = new TextBox { Name = "txtServer" };
            txtDatabase = new TextBox { Name = "txtDatabase" };
            chkTrusted = new CheckBox { Name = "chkTrusted", Text = "Windows-Authentifizierung", AutoSize = true };
            txtUser = new TextBox { Name = "txtUser" };
            txtPassword = new TextBox { Name = "txtPassword", PasswordChar = '*' };
            cboDatabaseType.Items.AddRange(new object[] { "Microsoft SQL Server", "MariaDB", "SQLite" });
            SuspendLayout();
            var labels = new[] { "Datenbanksystem", "Server", "Datenbank", "", "Benutzer", "Kennwort" };
            var inputs = new Control[] { cboDatabaseType, txtServer, txtDatabase, chkTrusted, txtUser, txtPassword };
            for (var i = 0; i < inputs.Length; i++)
            {
                Controls.Add(new Label { Name = "lbl" + inputs[i].Name.Substring(3), Text = labels[i], AutoSize = true, Location = new System.Drawing.Point(0, i * 24 + 3) });
                inputs[i].Location = new System.Drawing.Point(152, i * 24);
                inputs[i].Size = new System.Drawing.Size(296, 20);
                inputs[i].TabIndex = i;
                Controls.Add(inputs[i]);
            }
            cboDatabaseType.SelectedIndexChanged += OnStateChanged;
            chkTrusted.CheckedChanged += OnStateChanged;
            cboDatabaseType.SelectedIndex = 0;
            Name = "SqlDatabaseInputFields";
            Size = new System.Drawing.Size(451, 144);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
