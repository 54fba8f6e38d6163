/*
 * Lists the application licenses stored behind the connection, adds a license from a holder name
 * and key, and removes the selected ones. OnLoad reads the licenses and the licensing state from
 * the licensing service, fills the list, and colours licenses that fail the validity check orange.
 * It then queues a question asking whether to delete those licenses. OnAdd and OnRemove call the
 * service and then run OnLoad again, so the list matches what is stored. The outdatedLicenses list
 * is shared across loads and set to null after the first question, which stops later loads from
 * collecting or asking again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Threading;

using TellaLin.Business;
using TellaLin.Business.Client;
using TellaLin.CommonDialogs.Core;
using TellaLin.Dao;
using TellaLin.Dao.Core;
using TellaLin.Dao.Licensing;
using TellaLin.Interfaces.LicensingService;
using TellaLin.Locale;
using TellaLin.Module.Infrastructure.LicensingService;
using TellaLin.UIDataModel.Settings;
using TellaLin.Utils;

namespace TellaLin.CommonDialogs {

	/// <summary>
	/// Interface für die Dialogbox für die Eingabe der Registriernummer der Applikation.
	/// </summary>
	public class ApplicationLicenseDialog : TellaLinForm {

		#region Fields

		/// <summary>
		/// Replaced on every OnLoad with the service result.
		/// </summary>
		List<IApplicationLicense> licenses;
		List<IApplicationLicense> outdatedLicenses = new List<IApplicationLicense>();

		/// <summary>
		/// Keeps its previous value, initially Full, when GetLicensingState throws. OnAdd relies on
		/// it: any state other than Demo registers the user and restarts the application.
		/// </summary>
		LicensingState currentLicensingState = LicensingState.Full;

		/// <summary>
		/// Set only by the connection constructor; the parameterless constructor leaves it at its
		/// default.
		/// </summary>
		private readonly Guid userId;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a new dialog.
		/// </summary>
		public ApplicationLicenseDialog()
			: base("TpCommonDialogs") {
			this.InitializeComponent();
		}

		public ApplicationLicenseDialog(ITellaLinConnection connection, Guid userIdParameter)
			: base(connection, "TpCommonDialogs") {
			this.InitializeComponent();
			userId = userIdParameter;
		}
		#endregion

		#region Methods

		#region EventHandlers

		void OnOk(object sender, EventArgs e) {
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		void OnCancel(object sender, EventArgs e) {
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		void OnLoad(object sender, EventArgs e) {
			// Outside the try, so a failure here escapes the Load handler.
			licenses = Factory.GetTpClientLicensingService(Factory.AllApplicationKeys).GetApplicationLicenses(this.Connection);
			try {
				int count;
				string info;
				// The count and info outputs are discarded; only the state is kept.
				currentLicensingState = Factory.GetTpClientLicensingService(Factory.AllApplicationKeys).GetLicensingState(this.Connection, userId, out count, out info);
			}
			catch (ApplicationLicenseException ex) {
				ApplicationHelper.ShowException(this, null, ex);
			}
			lstLicenses.Items.Clear();
			foreach (IApplicationLicense l in licenses) {
				ListViewItem li = lstLicenses.Items.Add(l.LicensedFor);
				// The entity Id is stored on the row so OnRemove can cast it back to a Guid.
				li.Tag = (l as IEntity).Id;
				li.SubItems.Add(l.LicenseCode);
				li.SubItems.Add(this.Reader.GetRegisteredString("ApplicationKeys", l.AppKey));
				li.SubItems.Add(l.CountKeys.ToString(CultureInfo.InvariantCulture));
				li.SubItems.Add(l.FreeKeys.ToString(CultureInfo.InvariantCulture));
				// DateTime.MaxValue marks a license without expiry, which is shown as the
				// localized Unlimited text.
				if (l.ValidUntil != DateTime.MaxValue)
					li.SubItems.Add(l.ValidUntil.ToShortDateString());
				else {
					li.SubItems.Add(this.Reader.GetRegisteredString(this, Resources.Unlimited));
				}
				if (!String.IsNullOrEmpty(l.ValidForVersion))
					li.SubItems.Add(l.ValidForVersion);
				else {
					li.SubItems.Add(this.Reader.GetRegisteredString(this, Resources.Unlimited));
				}
				int dummy;
				// Each license is checked by the service for its own AppKey, against its expiry
				// date and version.
				if (!Factory.GetTpClientLicensingService(l.AppKey).IsLicenseValid(this.Connection, l.ValidUntil, l.ValidForVersion, out dummy)) {
					if (outdatedLicenses != null) {
						outdatedLicenses.Add(l);
					}
					li.BackColor = Color.Orange;
				}
			}

			if (outdatedLicenses != null && outdatedLicenses.Count > 0) {
				// BeginInvoke runs the question after the Load handler returns, so the filled
				// dialog is visible when the user is asked.
				this.BeginInvoke(new Action(() => {
					if (ApplicationHelper.ShowQuestion(this, this.Reader, Resources.DeleteOutdated) == DialogResult.Yes) {
						foreach (IApplicationLicense outdated in outdatedLicenses) {
							Factory.GetTpClientLicensingService(outdated.AppKey).RemoveApplicationLicense(this.Connection, (outdated as IEntity).Id);
						}
						// Cleared before the reload is queued, so the reload neither collects
						// outdated licenses nor asks again.
						outdatedLicenses = null;
						Dispatcher.CurrentDispatcher.BeginInvoke(new Action<object, EventArgs>(OnLoad), new object[] { sender, e });
					}
					else
						outdatedLicenses = null;
				}));
			}
		}

		void OnAdd(object sender, EventArgs e) {
			try {
				// An empty field returns silently, but the finally block still reloads the list.
				if (String.IsNullOrEmpty(licenseKey.Text) || String.IsNullOrEmpty(licensedFor.Text)) return;
				Factory.GetTpClientLicensingService(Factory.AllApplicationKeys).AddApplicationLicense(
						  this.Connection, licensedFor.Text.Trim(), licenseKey.Text.Trim());

				// Outside Demo, the current user is registered for the application key from the
				// client settings, and the application is restarted.
				if (currentLicensingState != LicensingState.Demo) {
					IRegTpClientSettings rs = ClientFactory.TelviLiaProvider.LoadRegTpClientSettings();
					List<Guid> u = new List<Guid> { userId };
					Factory.GetTpClientLicensingService(rs.ApplicationKey).RegisterUsers(this.Connection, u);
					ApplicationHelper.ShowInformation(this, this.Reader, Resources.Restart);
					System.Windows.Forms.Application.Restart();
				}
			}
			catch (Exception x) {
				ApplicationHelper.ShowException(this, null, x);
			}
			finally {
				// Runs after a success, an early return or an exception, so the list always shows
				// the stored state.
				this.OnLoad(sender, e);
			}
		}

		void OnRemove(object sender, EventArgs e) {
			try {
				if (lstLicenses.SelectedItems.Count == 0)
					return;
				foreach (ListViewItem li in lstLicenses.SelectedItems) {
					Guid gui = (Guid)li.Tag;
					Factory.GetTpClientLicensingService(Factory.AllApplicationKeys).RemoveApplicationLicense(this.Connection, gui);
				}
				// If a removal throws, the remaining selected rows are skipped and no reload
				// happens.
				this.OnLoad(sender, e);
			}
			catch (Exception ex) {
				ApplicationHelper.ShowException(this, null, ex);
			}
		}

		#endregion

		#region Dispose

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components;

		private TableLayoutPanel mainLayout;
		private TableLayoutPanel commandPanel;
		public Button cmdOk;
		public Button cmdCancel;
		private CtrlState.ControlStateExtender controlState;
		private TableLayoutPanel tableLayoutPanel1;
		private Label lblLincensedFor;
		private TextBox licensedFor;
		private Label lblRegistrationCode;
		private TextBox licenseKey;
		private Button cmdAdd;
		public Button cmdRemove;
		private ListView lstLicenses;
		private ColumnHeader colLicensedFor;
		private ColumnHeader colLicenseKey;
		private ColumnHeader colLicenseQuantity;
		private ColumnHeader colLincenseFree;
		private ColumnHeader colLicenseValid;
		private ColumnHeader colLicensedVersion;
		private ColumnHeader colLicenseApp;

		/// <summary>
		/// Initializes the layout-Components.
		/// </summary>
		void InitializeComponent() {
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ApplicationLicenseDialog));
			this.mainLayout = new TableLayoutPanel();
			this.commandPanel = new TableLayoutPanel();
			this.cmdOk = new Button();
			this.cmdCancel = new Button();
			this.cmdRemove = new Button();
			this.tableLayoutPanel1 = new TableLayoutPanel();
			this.lblLincensedFor = new Label();
			this.licensedFor = new TextBox();
			this.lblRegistrationCode = new Label();
			this.licenseKey = new TextBox();
			this.cmdAdd = new Button();
			this.lstLicenses = new ListView();
			this.colLicensedFor = new ColumnHeader();
			this.colLicenseKey = new ColumnHeader();
			this.colLicenseApp = new ColumnHeader();
			this.colLicenseQuantity = new ColumnHeader();
			this.colLincenseFree = new ColumnHeader();
			this.colLicenseValid = new ColumnHeader();
			this.colLicensedVersion = new ColumnHeader();
			this.controlState = new CtrlState.ControlStateExtender();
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
			this.mainLayout.Location = new System.Drawing.Point(0, 0);
			this.mainLayout.Name = "mainLayout";
			this.mainLayout.RowCount = 2;
			this.mainLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this.mainLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 50F));
			this.mainLayout.Size = new System.Drawing.Size(637, 249);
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
			this.commandPanel.Controls.Add(this.cmdRemove, 0, 0);
			this.commandPanel.Dock = DockStyle.Fill;
			this.commandPanel.Location = new System.Drawing.Point(9, 208);
			this.commandPanel.Margin = new Padding(9);
			this.commandPanel.Name = "commandPanel";
			this.commandPanel.RowCount = 1;
			this.commandPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this.commandPanel.Size = new System.Drawing.Size(619, 32);
			this.commandPanel.TabIndex = 0;
			// 
			// cmdOk
			// 
			this.cmdOk.BackColor = SystemColors.Control;
			this.controlState.SetControlKey(this.cmdOk, "cmdOk");
			this.cmdOk.Cursor = Cursors.Default;
			this.cmdOk.ForeColor = SystemColors.ControlText;
			this.cmdOk.Location = new System.Drawing.Point(448, 3);
			this.cmdOk.Name = "cmdOk";
			this.cmdOk.RightToLeft = RightToLeft.No;
			this.cmdOk.Size = new System.Drawing.Size(81, 25);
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
			this.cmdCancel.Location = new System.Drawing.Point(535, 3);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.RightToLeft = RightToLeft.No;
			this.cmdCancel.Size = new System.Drawing.Size(81, 25);
			this.cmdCancel.TabIndex = 33;
			this.cmdCancel.Text = "&Cancel";
			this.cmdCancel.UseVisualStyleBackColor = false;
			this.cmdCancel.Click += new EventHandler(this.OnCancel);
			// 
			// cmdRemove
			// 
			this.cmdRemove.BackColor = SystemColors.Control;
			this.controlState.SetControlKey(this.cmdRemove, "cmdRemove");
			this.cmdRemove.Cursor = Cursors.Default;
			this.cmdRemove.ForeColor = SystemColors.ControlText;
			this.cmdRemove.Location = new System.Drawing.Point(3, 3);
			this.cmdRemove.Name = "cmdRemove";
			this.cmdRemove.RightToLeft = RightToLeft.No;
			this.cmdRemove.Size = new System.Drawing.Size(81, 25);
			this.cmdRemove.TabIndex = 32;
			this.cmdRemove.Text = "&Remove";
			this.cmdRemove.UseVisualStyleBackColor = false;
			this.cmdRemove.Click += new EventHandler(this.OnRemove);
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 32.92595F));
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 67.07405F));
			this.controlState.SetControlKey(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.lblLincensedFor, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.licensedFor, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.lblRegistrationCode, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.licenseKey, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.cmdAdd, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.lstLicenses, 0, 3);
			this.tableLayoutPanel1.Dock = DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 3);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 4;
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 32F));
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(631, 193);
			this.tableLayoutPanel1.TabIndex = 1;
			// 
			// lblLincensedFor
			// 
			this.lblLincensedFor.AutoSize = true;
			this.controlState.SetControlKey(this.lblLincensedFor, "label1");
			this.lblLincensedFor.Location = new System.Drawing.Point(3, 6);
			this.lblLincensedFor.Margin = new Padding(3, 6, 3, 0);
			this.lblLincensedFor.Name = "lblLincensedFor";
			this.lblLincensedFor.Size = new System.Drawing.Size(68, 13);
			this.lblLincensedFor.TabIndex = 2;
			this.lblLincensedFor.Text = "Licensed For";
			this.lblLincensedFor.TextAlign = ContentAlignment.BottomLeft;
			// 
			// licensedFor
			// 
			this.controlState.SetControlKey(this.licensedFor, "licensedFor");
			this.licensedFor.Dock = DockStyle.Fill;
			this.licensedFor.Location = new System.Drawing.Point(210, 3);
			this.licensedFor.Name = "licensedFor";
			this.licensedFor.Size = new System.Drawing.Size(418, 20);
			this.licensedFor.TabIndex = 1;
			// 
			// lblRegistrationCode
			// 
			this.lblRegistrationCode.AutoSize = true;
			this.controlState.SetControlKey(this.lblRegistrationCode, "lblRegistrationCode");
			this.lblRegistrationCode.Location = new System.Drawing.Point(3, 32);
			this.lblRegistrationCode.Margin = new Padding(3, 6, 3, 0);
			this.lblRegistrationCode.Name = "lblRegistrationCode";
			this.lblRegistrationCode.Size = new System.Drawing.Size(65, 13);
			this.lblRegistrationCode.TabIndex = 0;
			this.lblRegistrationCode.Text = "License Key";
			this.lblRegistrationCode.TextAlign = ContentAlignment.BottomLeft;
			// 
			// licenseKey
			// 
			this.controlState.SetControlKey(this.licenseKey, "textBox1");
			this.licenseKey.Dock = DockStyle.Fill;
			this.licenseKey.Location = new System.Drawing.Point(210, 29);
			this.licenseKey.Name = "licenseKey";
			this.licenseKey.Size = new System.Drawing.Size(418, 20);
			this.licenseKey.TabIndex = 1;
			// 
			// cmdAdd
			// 
			this.cmdAdd.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.controlState.SetControlKey(this.cmdAdd, "cmdAdd");
			this.cmdAdd.Location = new System.Drawing.Point(553, 55);
			this.cmdAdd.Name = "cmdAdd";
			this.cmdAdd.Size = new System.Drawing.Size(75, 23);
			this.cmdAdd.TabIndex = 3;
			this.cmdAdd.Text = "&Add";
			this.cmdAdd.UseVisualStyleBackColor = true;
			this.cmdAdd.Click += new EventHandler(this.OnAdd);
			// 
			// lstLicenses
			// 
			this.lstLicenses.Columns.AddRange(new ColumnHeader[] {
            this.colLicensedFor,
            this.colLicenseKey,
            this.colLicenseApp,
            this.colLicenseQuantity,
            this.colLincenseFree,
            this.colLicenseValid,
            this.colLicensedVersion});
			this.tableLayoutPanel1.SetColumnSpan(this.lstLicenses, 2);
			this.controlState.SetControlKey(this.lstLicenses, "lstLicenses");
			this.lstLicenses.Dock = DockStyle.Fill;
			this.lstLicenses.FullRowSelect = true;
			this.lstLicenses.GridLines = true;
			this.lstLicenses.HideSelection = false;
			this.lstLicenses.Location = new System.Drawing.Point(3, 87);
			this.lstLicenses.Name = "lstLicenses";
			this.lstLicenses.Size = new System.Drawing.Size(625, 103);
			this.lstLicenses.Sorting = SortOrder.Ascending;
			this.lstLicenses.TabIndex = 4;
			this.lstLicenses.UseCompatibleStateImageBehavior = false;
			this.lstLicenses.View = View.Details;
			// 
			// colLicensedFor
			// 
			this.colLicensedFor.Tag = "LicensedFor";
			this.colLicensedFor.Text = "Licensed For";
			this.colLicensedFor.Width = 133;
			// 
			// colLicenseKey
			// 
			this.colLicenseKey.Tag = "LicenseKey";
			this.colLicenseKey.Text = "License Key";
			this.colLicenseKey.Width = 152;
			// 
			// colLicenseApp
			// 
			this.colLicenseApp.Tag = "LicenseApp";
			this.colLicenseApp.Text = "App";
			this.colLicenseApp.Width = 140;
			// 
			// colLicenseQuantity
			// 
			this.colLicenseQuantity.Tag = "LicenseQuantity";
			this.colLicenseQuantity.Text = "Quantity";
			// 
			// colLincenseFree
			// 
			this.colLincenseFree.Tag = "LincenseFree";
			this.colLincenseFree.Text = "Free";
			// 
			// colLicenseValid
			// 
			this.colLicenseValid.Tag = "LicenseValid";
			this.colLicenseValid.Text = "Valid until";
			this.colLicenseValid.Width = 75;
			// 
			// colLicensedVersion
			// 
			this.colLicensedVersion.Tag = "LicensedVersion";
			this.colLicensedVersion.Text = "Tp-Version";
			this.colLicensedVersion.Width = 75;
			// 
			// controlState
			// 
			this.controlState.Section = "ApplicationLicenseDialog";
			//
			// ApplicationLicenseDialog
			//
			this.AcceptButton = this.cmdAdd;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(637, 249);
			this.controlState.SetControlKey(this, "LocalizedForm");
			this.Controls.Add(this.mainLayout);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new Size(440, 285);
			this.Name = "ApplicationLicenseDialog";
			this.Text = "Application Licenses";
			this.Load += new EventHandler(this.OnLoad);
			this.mainLayout.ResumeLayout(false);
			this.commandPanel.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion

		#endregion

		#endregion

		/// <summary>
		/// Keys passed to Reader to look up the localized texts for this dialog.
		/// </summary>
		enum Resources {
			Restart,
			Unlimited,
			DeleteOutdated
		}
	}
}
