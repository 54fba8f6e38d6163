namespace TellaLin.HolidayEditor {
	partial class DistrictForm : TellaLin.CommonDialogs.Core.TellaLinForm {
		private System.Windows.Forms.TextBox districtName;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Label lblLand;
        private System.Windows.Forms.Label lblCulture;
        private System.Windows.Forms.ComboBox cboCulture;
        private System.ComponentModel.Container components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		#region Windows Form Designer generated code
		private void InitializeComponent() {
            this.lblLand = new System.Windows.Forms.Label();
            this.districtName = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.lblCulture = new System.Windows.Forms.Label();
            this.cboCulture = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // lblLand
            // 
            this.lblLand.Location = new System.Drawing.Point(8, 16);
            this.lblLand.Name = "lblLand";
            this.lblLand.Size = new System.Drawing.Size(80, 16);
            this.lblLand.TabIndex = 0;
            this.lblLand.Text = "Ländername";
            // 
            // districtName
            // 
            this.districtName.Location = new System.Drawing.Point(88, 12);
            this.districtName.Name = "districtName";
            this.districtName.Size = new System.Drawing.Size(216, 20);
            this.districtName.TabIndex = 0;
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(216, 72);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(88, 24);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(120, 72);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(88, 24);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Abbruch";
            this.cancelButton.Click += new System.EventHandler(this.OnCancel);
            // 
            // lblCulture
            // 
            this.lblCulture.Location = new System.Drawing.Point(8, 41);
            this.lblCulture.Name = "lblCulture";
            this.lblCulture.Size = new System.Drawing.Size(80, 16);
            this.lblCulture.TabIndex = 0;
            this.lblCulture.Text = "Culture";
            // 
            // cboCulture
            // 
            this.cboCulture.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCulture.FormattingEnabled = true;
            this.cboCulture.Location = new System.Drawing.Point(88, 38);
            this.cboCulture.Name = "cboCulture";
            this.cboCulture.Size = new System.Drawing.Size(216, 21);
            this.cboCulture.Sorted = true;
            this.cboCulture.TabIndex = 3;
            // 
            // DistrictForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(314, 108);
            this.Controls.Add(this.cboCulture);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.lblCulture);
            this.Controls.Add(this.districtName);
            this.Controls.Add(this.lblLand);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "DistrictForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Land";
            this.Load += new System.EventHandler(this.DistrictForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
