namespace TellaLin.TelviLia.Controls.ReportFilter {
    partial class DateSelection {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.DateTimePicker dteUntil;
        private System.Windows.Forms.Label lblUntil;
        private System.Windows.Forms.DateTimePicker dteSince;
        private System.Windows.Forms.GroupBox groupDate;
        private System.Windows.Forms.Label lblSince;
        private System.Windows.Forms.ComboBox cboTimeFrame;
        private System.Windows.Forms.Label lblTimeFrame;
        private CtrlState.ControlStateExtender controlState;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent() {
            this.dteUntil = new System.Windows.Forms.DateTimePicker();
            this.lblUntil = new System.Windows.Forms.Label();
            this.dteSince = new System.Windows.Forms.DateTimePicker();
            this.groupDate = new System.Windows.Forms.GroupBox();
            this.lblSince = new System.Windows.Forms.Label();
            this.cboTimeFrame = new System.Windows.Forms.ComboBox();
            this.lblTimeFrame = new System.Windows.Forms.Label();
            this.controlState = new CtrlState.ControlStateExtender();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.groupDate.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dteUntil
            // 
            this.controlState.SetControlKey(this.dteUntil, "dteUntil");
            this.dteUntil.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dteUntil.Location = new System.Drawing.Point(95, 66);
            this.dteUntil.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.dteUntil.Name = "dteUntil";
            this.dteUntil.Size = new System.Drawing.Size(123, 22);
            this.dteUntil.TabIndex = 3;
            // 
            // lblUntil
            // 
            this.lblUntil.AutoSize = true;
            this.controlState.SetControlKey(this.lblUntil, "lblUntil");
            this.lblUntil.Location = new System.Drawing.Point(4, 62);
            this.lblUntil.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblUntil.Name = "lblUntil";
            this.lblUntil.Size = new System.Drawing.Size(44, 17);
            this.lblUntil.TabIndex = 2;
            this.lblUntil.Text = "Until :";
            // 
            // dteSince
            // 
            this.controlState.SetControlKey(this.dteSince, "dteSince");
            this.dteSince.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dteSince.Location = new System.Drawing.Point(95, 36);
            this.dteSince.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.dteSince.Name = "dteSince";
            this.dteSince.Size = new System.Drawing.Size(123, 22);
            this.dteSince.TabIndex = 3;
            // 
            // groupDate
            // 
            this.groupDate.AutoSize = true;
            this.groupDate.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.controlState.SetControlKey(this.groupDate, "groupDate");
            this.groupDate.Controls.Add(this.tableLayoutPanel1);
            this.groupDate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupDate.Location = new System.Drawing.Point(0, 0);
            this.groupDate.Margin = new System.Windows.Forms.Padding(4);
            this.groupDate.Name = "groupDate";
            this.groupDate.Padding = new System.Windows.Forms.Padding(12);
            this.groupDate.Size = new System.Drawing.Size(291, 131);
            this.groupDate.TabIndex = 1;
            this.groupDate.TabStop = false;
            this.groupDate.Text = "Date Selection";
            // 
            // lblSince
            // 
            this.lblSince.AutoSize = true;
            this.controlState.SetControlKey(this.lblSince, "lblSince");
            this.lblSince.Location = new System.Drawing.Point(4, 32);
            this.lblSince.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblSince.Name = "lblSince";
            this.lblSince.Size = new System.Drawing.Size(51, 17);
            this.lblSince.TabIndex = 2;
            this.lblSince.Text = "Since :";
            // 
            // cboTimeFrame
            // 
            this.controlState.SetControlKey(this.cboTimeFrame, "cboTimeFrame");
            this.cboTimeFrame.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboTimeFrame.FormattingEnabled = true;
            this.cboTimeFrame.Location = new System.Drawing.Point(95, 4);
            this.cboTimeFrame.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cboTimeFrame.Name = "cboTimeFrame";
            this.cboTimeFrame.Size = new System.Drawing.Size(168, 24);
            this.cboTimeFrame.TabIndex = 1;
            this.cboTimeFrame.SelectedIndexChanged += new System.EventHandler(this.OnChangeTimeFrame);
            // 
            // lblTimeFrame
            // 
            this.lblTimeFrame.AutoSize = true;
            this.controlState.SetControlKey(this.lblTimeFrame, "lblTimeFrame");
            this.lblTimeFrame.Location = new System.Drawing.Point(4, 0);
            this.lblTimeFrame.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTimeFrame.Name = "lblTimeFrame";
            this.lblTimeFrame.Size = new System.Drawing.Size(83, 17);
            this.lblTimeFrame.TabIndex = 0;
            this.lblTimeFrame.Text = "Timeframe :";
            // 
            // controlState
            // 
            this.controlState.Section = "DateSelection";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.controlState.SetControlKey(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.lblTimeFrame, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.dteUntil, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.cboTimeFrame, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblUntil, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.dteSince, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblSince, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(12, 27);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(267, 92);
            this.tableLayoutPanel1.TabIndex = 4;
            // 
            // DateSelection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.controlState.SetControlKey(this, "DateSelection");
            this.Controls.Add(this.groupDate);
            this.Margin = new System.Windows.Forms.Padding(5);
            this.Name = "DateSelection";
            this.Size = new System.Drawing.Size(291, 131);
            this.groupDate.ResumeLayout(false);
            this.groupDate.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
