namespace TellaLin.HolidayEditor {
	partial class CountryListDialog : TellaLin.Locale.LocalizedForm {
		private System.Collections.Generic.List<PrilaVia.Model.PublicHolidays.Country> countries;
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TableLayoutPanel mainLayout;
		private System.Windows.Forms.TableLayoutPanel commandPanel;
		public System.Windows.Forms.Button cmdOk;
		public System.Windows.Forms.Button cmdCancel;
		private CtrlState.ControlStateExtender controlState;
		private System.Windows.Forms.GroupBox groupCountries;
		private System.Windows.Forms.ListBox lstCountries;
		private System.Windows.Forms.BindingSource countryBinding;
		/// <summary>
		/// Bereinigung aller verwendeten Ressourcen.
		/// </summary>
		/// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CountryListDialog));
			this.mainLayout = new System.Windows.Forms.TableLayoutPanel();
			this.commandPanel = new System.Windows.Forms.TableLayoutPanel();
			this.cmdOk = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.groupCountries = new System.Windows.Forms.GroupBox();
			this.lstCountries = new System.Windows.Forms.ListBox();
			this.controlState = new CtrlState.ControlStateExtender();
			this.countryBinding = new System.Windows.Forms.BindingSource(this.components);
			this.mainLayout.SuspendLayout();
			this.commandPanel.SuspendLayout();
			this.groupCountries.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.countryBinding)).BeginInit();
			this.SuspendLayout();
			// 
			// mainLayout
			// 
			this.mainLayout.ColumnCount = 1;
			this.mainLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.controlState.SetControlKey(this.mainLayout, "mainLayout");
			this.mainLayout.Controls.Add(this.commandPanel, 0, 1);
			this.mainLayout.Controls.Add(this.groupCountries, 0, 0);
			this.mainLayout.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mainLayout.Location = new System.Drawing.Point(0, 0);
			this.mainLayout.Name = "mainLayout";
			this.mainLayout.RowCount = 2;
			this.mainLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.mainLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
			this.mainLayout.Size = new System.Drawing.Size(424, 249);
			this.mainLayout.TabIndex = 0;
			// 
			// commandPanel
			// 
			this.commandPanel.ColumnCount = 3;
			this.commandPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.commandPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.commandPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.controlState.SetControlKey(this.commandPanel, "commandPanel");
			this.commandPanel.Controls.Add(this.cmdOk, 1, 0);
			this.commandPanel.Controls.Add(this.cmdCancel, 2, 0);
			this.commandPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.commandPanel.Location = new System.Drawing.Point(9, 208);
			this.commandPanel.Margin = new System.Windows.Forms.Padding(9);
			this.commandPanel.Name = "commandPanel";
			this.commandPanel.RowCount = 1;
			this.commandPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.commandPanel.Size = new System.Drawing.Size(406, 32);
			this.commandPanel.TabIndex = 0;
			// 
			// cmdOk
			// 
			this.cmdOk.BackColor = System.Drawing.SystemColors.Control;
			this.controlState.SetControlKey(this.cmdOk, "cmdOk");
			this.cmdOk.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdOk.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdOk.Location = new System.Drawing.Point(235, 3);
			this.cmdOk.Name = "cmdOk";
			this.cmdOk.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdOk.Size = new System.Drawing.Size(81, 25);
			this.cmdOk.TabIndex = 32;
			this.cmdOk.Text = "&Ok";
			this.cmdOk.UseVisualStyleBackColor = false;
			this.cmdOk.Click += new System.EventHandler(this.OnOk);
			// 
			// cmdCancel
			// 
			this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
			this.controlState.SetControlKey(this.cmdCancel, "cmdCancel");
			this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdCancel.Location = new System.Drawing.Point(322, 3);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdCancel.Size = new System.Drawing.Size(81, 25);
			this.cmdCancel.TabIndex = 33;
			this.cmdCancel.Text = "&Cancel";
			this.cmdCancel.UseVisualStyleBackColor = false;
			this.cmdCancel.Click += new System.EventHandler(this.OnCancel);
			// 
			// groupCountries
			// 
			this.controlState.SetControlKey(this.groupCountries, "groupCountries");
			this.groupCountries.Controls.Add(this.lstCountries);
			this.groupCountries.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupCountries.Location = new System.Drawing.Point(9, 9);
			this.groupCountries.Margin = new System.Windows.Forms.Padding(9);
			this.groupCountries.Name = "groupCountries";
			this.groupCountries.Size = new System.Drawing.Size(406, 181);
			this.groupCountries.TabIndex = 1;
			this.groupCountries.TabStop = false;
			this.groupCountries.Text = "Countries";
			// 
			// lstCountries
			// 
			this.controlState.SetControlKey(this.lstCountries, "lstCountries");
			this.lstCountries.DataSource = this.countryBinding;
			this.lstCountries.DisplayMember = "Name";
			this.lstCountries.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstCountries.FormattingEnabled = true;
			this.lstCountries.Location = new System.Drawing.Point(3, 16);
			this.lstCountries.Name = "lstCountries";
			this.lstCountries.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.lstCountries.Size = new System.Drawing.Size(400, 160);
			this.lstCountries.TabIndex = 0;
			// 
			// controlState
			// 
			this.controlState.Section = "UserProfileDialog";
			// 
			// countryBinding
			// 
			this.countryBinding.AllowNew = false;
			this.countryBinding.DataSource = typeof(System.Collections.Generic.List<PrilaVia.Model.PublicHolidays.Country>);
			// 
			// CountryListDialog
			// 
			this.AcceptButton = this.cmdOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(424, 249);
			this.controlState.SetControlKey(this, "LocalizedForm");
			this.Controls.Add(this.mainLayout);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "CountryListDialog";
			this.Text = "Countries";
			this.Load += new System.EventHandler(this.OnLoad);
			this.mainLayout.ResumeLayout(false);
			this.commandPanel.ResumeLayout(false);
			this.groupCountries.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.countryBinding)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

	}
}
