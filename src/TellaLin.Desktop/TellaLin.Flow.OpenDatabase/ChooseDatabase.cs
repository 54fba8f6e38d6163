/*
 * Implements a wizard step where the user picks where the data is stored and enters the connection
 * details. Two radio buttons switch between the Access panel and the SQL Server panel. When the
 * wizard advances, the visible choice is validated through the panel's IsValid, its fields are
 * copied into the connection object held in Tag, and reading NextControl then saves that same
 * object. On start, the default connection decides which option is checked and which panel is
 * filled. The TellaLinTC product line is restricted to Access.
 */
using System;
using System.Windows.Forms;
using PrilaVia.Windows;
using TellaLin.Business.Client;
using TellaLin.Enums.Core;
using TellaLin.Locale;
using TellaLin.Utils;

namespace TellaLin.Flow.OpenDatabase
{
    public class ChooseDatabase : AssistentControl
    {
        #region Controls

        private TableLayoutPanel tableLayoutPanel1;
        private GroupBox grpDatasource;
        private Label lblHinweis;
        private RadioButton btnAccess;
        private RadioButton btnSQLServer;
        private FlowLayoutPanel flowLayoutPanel1;
        private SqlDatabaseInputFields sqlDatabaseInputFields;
        private AccessDatabaseInputFields accessDatabaseInputFields;

        #endregion Controls



        public ChooseDatabase() : base("TpFlow")
        {
            // Besides building the layout, this wires DoNextStep to OnNextStep and DoInitControl
            // to ChooseDatabase_OnInitControl, so the wizard callbacks exist only after
            // construction.
            InitializeComponent();
        }

        /// <summary>
        /// Getting this property saves the connection as a side effect. It returns null, which ends
        /// the wizard.
        /// </summary>
        protected virtual AssistentControl NextControl
        {
            get
            {
                ClientFactory.TelviLiaProvider.SaveConnection((TellaLin.Module.Infrastructure.DatabaseProvider.ITellaLinConnection)Tag);
                return null;
            }
        }

        /// <summary>
        /// Prüft die gewählte Datenquelle und speichert die Verbindung.
        /// </summary>
        /// <returns>Neues Assistenten Control oder null falls man durch ist</returns>
        public AssistentControl OnNextStep()
        {
            // Null is only returned when a branch succeeds and NextControl is read. Any validation
            // failure or exception sets this control instead.
            AssistentControl newControl = null;
            string message = "";
            try
            {
                if (BtnAccess.Checked)
                {
                    if (ValidateAccess(ref message) == false)
                    {
                        // Returning this control keeps the wizard on the current step.
                        newControl = this;
                    }
                    else
                    {
                        AccessDatabaseInputFields.StoreInHash(Tag as TellaLin.Module.Infrastructure.DatabaseProvider.ITellaLinConnection);
                        // NextControl is only read after StoreInHash, so the connection it saves
                        // holds the values just entered.
                        newControl = NextControl;
                    }
                }
                else if (BtnSQLServer.Checked)
                {
                    if (ValidateSqlServer(ref message) == false)
                    {
                        newControl = this;
                    }
                    else
                    {
                        SqlDatabaseInputFields.StoreInHash(Tag as TellaLin.Module.Infrastructure.DatabaseProvider.ITellaLinConnection);
                        newControl = NextControl;
                    }
                }
            }
            catch (Exception)
            {
                // An exception thrown after validation passed, for example in StoreInHash or
                // SaveConnection, leaves message empty. The step then stays put without showing
                // any text.
                newControl = this;
            }

            // Nothing is shown when validation succeeds or when neither option is checked.
            if (!String.IsNullOrEmpty(message))
            {
                ApplicationHelper.ShowInformation(this, message);
            }

            return newControl;
        }

        /// <summary>
        /// Resolves to the current user's Personal (Documents) folder. It is recomputed on every
        /// read.
        /// </summary>
        public string ApplicationData => Environment.GetFolderPath(Environment.SpecialFolder.Personal);

        /// <summary>
        /// This Method can be overriden to further check input data.
        /// </summary>
        /// <param name="error">Message text with errors, or empty string if not</param>
        /// <returns>true if no errors occure</returns>
        protected virtual bool ValidateSqlServer(ref string error)
        {
            // The panel's IsValid connects and reads the version. On failure its ErrorMessage is
            // passed on, which may be null. In that case OnNextStep shows nothing but still stays
            // on this step.
            bool returnValue = SqlDatabaseInputFields.IsValid;
            if (!returnValue)
            {
                error = SqlDatabaseInputFields.ErrorMessage;
            }
            return returnValue;
        }

        /// <summary>
        /// This Method can be overriden to further check input data.
        /// </summary>
        /// <param name="error">Message text with errors, or empty string if not</param>
        /// <returns>true if no errors occure</returns>
        protected virtual bool ValidateAccess(ref string error)
        {
            // For Access, an empty path fails here with the NoDatabase resource text before any
            // connection attempt.
            bool returnValue = AccessDatabaseInputFields.IsValid;
            if (!returnValue)
            {
                error = AccessDatabaseInputFields.ErrorMessage;
            }
            return returnValue;
        }

        #region Controls Events

        private void btnAccess_CheckedChanged(object sender, EventArgs e)
        {
            // The handler does not read Checked, so it runs for both checking and unchecking. It
            // sets both panels explicitly rather than toggling.
            AccessDatabaseInputFields.Visible = true;
            SqlDatabaseInputFields.Visible = false;
        }

        private void btnSQLServer_CheckedChanged(object sender, EventArgs e)
        {
            AccessDatabaseInputFields.Visible = false;
            SqlDatabaseInputFields.Visible = true;
        }

        private void btnWebService_CheckedChanged(object sender, EventArgs e)
        {
            AccessDatabaseInputFields.Visible = false;
            SqlDatabaseInputFields.Visible = false;
        }

        /// <summary>
        /// Preselects the panel from the default connection. The order matters: the TellaLinTC
        /// product line forces Access after the Access data is loaded and returns before any SQL
        /// Server settings are applied.
        /// </summary>
        private void ChooseDatabase_OnInitControl()
        {
            // The default connection's type drives the preselection below. Each type check is
            // independent, so only the branch matching its type applies.
            TellaLin.Module.Infrastructure.DatabaseProvider.ITellaLinConnection connection = ClientFactory.TelviLiaProvider.GetDefaultConnection();
            if (connection.TpDatabaseType == TellaLin.Module.Infrastructure.DatabaseProvider.TpDatabaseType.Access)
            {
                BtnAccess.Checked = true;
                AccessDatabaseInputFields.SetData(connection.DatabaseFile, connection.Password);
            }

            if (ClientFactory.TelviLiaProvider.LoadRegTpClientSettings().ProductLine == ProductLine.TellaLinTC)
            {
                BtnAccess.Checked = true;
                // Hiding the SQL Server option and the hint that recommends it leaves Access as
                // the only choice. The early return skips the SQL Server preload.
                BtnSQLServer.Visible = false;
                lblHinweis.Visible = false;
                return;
            }

            if (connection.TpDatabaseType == TellaLin.Module.Infrastructure.DatabaseProvider.TpDatabaseType.SQLServerIntegrated || connection.TpDatabaseType == TellaLin.Module.Infrastructure.DatabaseProvider.TpDatabaseType.SQLServerStandard)
            {
                BtnSQLServer.Checked = true;
                SqlDatabaseInputFields.SetData(connection.TrustedConnection, connection.DatabaseName, connection.ServerName, connection.UserName, connection.Password);
            }

            if (connection.TpDatabaseType == TellaLin.Module.Infrastructure.DatabaseProvider.TpDatabaseType.MariaDb || connection.TpDatabaseType == TellaLin.Module.Infrastructure.DatabaseProvider.TpDatabaseType.Sqlite)
            {
                BtnSQLServer.Checked = true;
                // MariaDb and Sqlite connections also use the SQL Server panel, through the
                // overload that takes the whole connection.
                SqlDatabaseInputFields.SetData(connection);
            }

            // A web service connection has no input panel here, so the wizard falls back to Access
            // with empty fields.
            if (connection.TpDatabaseType == TellaLin.Module.Infrastructure.DatabaseProvider.TpDatabaseType.TellaLinWebService)
            {
                BtnAccess.Checked = true;
            }
        }

        #endregion Controls




        #region Protected Properties

        protected RadioButton BtnAccess
        {
            get { return btnAccess; }
        }
        /// <summary>
        /// These protected accessors let a derived step override ValidateAccess, ValidateSqlServer
        /// or NextControl and still reach the panels and radio buttons.
        /// </summary>
        protected SqlDatabaseInputFields SqlDatabaseInputFields => sqlDatabaseInputFields;
        protected AccessDatabaseInputFields AccessDatabaseInputFields => accessDatabaseInputFields;

        protected RadioButton BtnSQLServer
        {
            get { return btnSQLServer; }
        }

        #endregion Protected Properties



        #region Auto Generated
        /// <summary>
        /// Both panels start with DbmsMustExists true. The Access panel therefore shows its
        /// password field, and validation requires a readable version above 0. Access is checked
        /// initially and the SQL panel starts hidden, until ChooseDatabase_OnInitControl changes
        /// them.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.grpDatasource = new System.Windows.Forms.GroupBox();
            this.lblHinweis = new System.Windows.Forms.Label();
            this.btnAccess = new System.Windows.Forms.RadioButton();
            this.btnSQLServer = new System.Windows.Forms.RadioButton();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.sqlDatabaseInputFields = new TellaLin.Flow.OpenDatabase.SqlDatabaseInputFields();
            this.accessDatabaseInputFields = new TellaLin.Flow.OpenDatabase.AccessDatabaseInputFields();
            this.tableLayoutPanel1.SuspendLayout();
            this.grpDatasource.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.grpDatasource, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(476, 419);
            this.tableLayoutPanel1.TabIndex = 3;
            // 
            // grpDatasource
            // 
            this.grpDatasource.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(231)))));
            this.grpDatasource.Controls.Add(this.lblHinweis);
            this.grpDatasource.Controls.Add(this.btnAccess);
            this.grpDatasource.Controls.Add(this.btnSQLServer);
            this.grpDatasource.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpDatasource.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.grpDatasource.Location = new System.Drawing.Point(2, 2);
            this.grpDatasource.Margin = new System.Windows.Forms.Padding(2);
            this.grpDatasource.Name = "grpDatasource";
            this.grpDatasource.Padding = new System.Windows.Forms.Padding(2);
            this.grpDatasource.Size = new System.Drawing.Size(472, 96);
            this.grpDatasource.TabIndex = 1;
            this.grpDatasource.TabStop = false;
            this.grpDatasource.Text = "Datenspeicherung in ";
            // 
            // lblHinweis
            // 
            this.lblHinweis.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblHinweis.BackColor = System.Drawing.SystemColors.Control;
            this.lblHinweis.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblHinweis.Location = new System.Drawing.Point(230, 15);
            this.lblHinweis.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblHinweis.Name = "lblHinweis";
            this.lblHinweis.Size = new System.Drawing.Size(224, 71);
            this.lblHinweis.TabIndex = 1;
            this.lblHinweis.Text = "Wenn TellaLin im Netzwerk genutzt werden soll, ist die Verwendung eines Microsof" +
    "t SQL Servers zu empfehlen.";
            this.lblHinweis.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnAccess
            // 
            this.btnAccess.AutoSize = true;
            this.btnAccess.Checked = true;
            this.btnAccess.Location = new System.Drawing.Point(18, 20);
            this.btnAccess.Margin = new System.Windows.Forms.Padding(2);
            this.btnAccess.Name = "btnAccess";
            this.btnAccess.Size = new System.Drawing.Size(138, 17);
            this.btnAccess.TabIndex = 0;
            this.btnAccess.TabStop = true;
            this.btnAccess.Text = "TellaLin Datenbank ";
            this.btnAccess.CheckedChanged += new System.EventHandler(this.btnAccess_CheckedChanged);
            // 
            // btnSQLServer
            // 
            this.btnSQLServer.AutoSize = true;
            this.btnSQLServer.Location = new System.Drawing.Point(18, 42);
            this.btnSQLServer.Margin = new System.Windows.Forms.Padding(2);
            this.btnSQLServer.Name = "btnSQLServer";
            this.btnSQLServer.Size = new System.Drawing.Size(126, 17);
            this.btnSQLServer.TabIndex = 0;
            this.btnSQLServer.Text = "Microsoft SQL Server";
            this.btnSQLServer.CheckedChanged += new System.EventHandler(this.btnSQLServer_CheckedChanged);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.sqlDatabaseInputFields);
            this.flowLayoutPanel1.Controls.Add(this.accessDatabaseInputFields);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(2, 102);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(2);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(472, 315);
            this.flowLayoutPanel1.TabIndex = 5;
            // 
            // sqlDatabaseInputFields
            // 
            this.sqlDatabaseInputFields.AutoSize = true;
            this.sqlDatabaseInputFields.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(231)))));
            this.sqlDatabaseInputFields.DbmsMustExists = true;
            this.sqlDatabaseInputFields.DbmsMustNotExists = false;
            this.sqlDatabaseInputFields.ErrorMessage = null;
            this.sqlDatabaseInputFields.LocalizationSource = "TpFlow";
            this.sqlDatabaseInputFields.Location = new System.Drawing.Point(3, 3);
            this.sqlDatabaseInputFields.Name = "sqlDatabaseInputFields";
            this.sqlDatabaseInputFields.Size = new System.Drawing.Size(451, 120);
            this.sqlDatabaseInputFields.TabIndex = 4;
            this.sqlDatabaseInputFields.Visible = false;
            // 
            // accessDatabaseInputFields
            // 
            this.accessDatabaseInputFields.AutoSize = true;
            this.accessDatabaseInputFields.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(231)))));
            this.accessDatabaseInputFields.Database = "";
            this.accessDatabaseInputFields.DbmsMustExists = true;
            this.accessDatabaseInputFields.DbmsMustNotExists = false;
            this.accessDatabaseInputFields.ErrorMessage = null;
            this.accessDatabaseInputFields.LocalizationSource = "TpFlow";
            this.accessDatabaseInputFields.Location = new System.Drawing.Point(3, 129);
            this.accessDatabaseInputFields.Name = "accessDatabaseInputFields";
            this.accessDatabaseInputFields.Size = new System.Drawing.Size(467, 50);
            this.accessDatabaseInputFields.TabIndex = 5;
            // 
            // ChooseDatabase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.tableLayoutPanel1);
            this.LocalizationSource = "OpenDatabase";
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "ChooseDatabase";
            this.Size = new System.Drawing.Size(476, 419);
            this.StepName = "Datenbank Quelle auswählen";
            this.DoNextStep += new PrilaVia.Windows.NextStepDelegate(this.OnNextStep);
            this.DoInitControl += new System.Action(this.ChooseDatabase_OnInitControl);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.grpDatasource.ResumeLayout(false);
            this.grpDatasource.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion Auto Generated}
    }
}
