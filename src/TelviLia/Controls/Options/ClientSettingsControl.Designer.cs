namespace TellaLin.TelviLia.Controls.Options
{
   partial class ClientSettingsControl
   {
      /// <summary> 
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      /// <summary> 
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Component Designer generated code

      /// <summary> 
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         this.grpClientSettings = new System.Windows.Forms.GroupBox();
         this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
         this.chkAskUserOnClose = new System.Windows.Forms.CheckBox();
         this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
         this.lblStandardReport = new System.Windows.Forms.Label();
         this.cboReports = new System.Windows.Forms.ComboBox();
         this.grpClientSettings.SuspendLayout();
         this.tableLayoutPanel1.SuspendLayout();
         this.flowLayoutPanel1.SuspendLayout();
         this.SuspendLayout();
         // 
         // grpClientSettings
         // 
         this.grpClientSettings.Controls.Add(this.tableLayoutPanel1);
         this.grpClientSettings.Dock = System.Windows.Forms.DockStyle.Fill;
         this.grpClientSettings.Location = new System.Drawing.Point(0, 0);
         this.grpClientSettings.Name = "grpClientSettings";
         this.grpClientSettings.Size = new System.Drawing.Size(482, 204);
         this.grpClientSettings.TabIndex = 0;
         this.grpClientSettings.TabStop = false;
         this.grpClientSettings.Text = "Client Settings";
         // 
         // tableLayoutPanel1
         // 
         this.tableLayoutPanel1.ColumnCount = 1;
         this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
         this.tableLayoutPanel1.Controls.Add(this.chkAskUserOnClose, 0, 0);
         this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 1);
         this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
         this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 16);
         this.tableLayoutPanel1.Name = "tableLayoutPanel1";
         this.tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(9, 9, 0, 0);
         this.tableLayoutPanel1.RowCount = 3;
         this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tableLayoutPanel1.Size = new System.Drawing.Size(476, 185);
         this.tableLayoutPanel1.TabIndex = 0;
         // 
         // chkAskUserOnClose
         // 
         this.chkAskUserOnClose.AutoSize = true;
         this.chkAskUserOnClose.Location = new System.Drawing.Point(12, 12);
         this.chkAskUserOnClose.Name = "chkAskUserOnClose";
         this.chkAskUserOnClose.Size = new System.Drawing.Size(192, 17);
         this.chkAskUserOnClose.TabIndex = 2;
         this.chkAskUserOnClose.Text = "Ask user when closing TellaLin.";
         this.chkAskUserOnClose.UseVisualStyleBackColor = true;
         // 
         // flowLayoutPanel1
         // 
         this.flowLayoutPanel1.AutoSize = true;
         this.flowLayoutPanel1.Controls.Add(this.lblStandardReport);
         this.flowLayoutPanel1.Controls.Add(this.cboReports);
         this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
         this.flowLayoutPanel1.Location = new System.Drawing.Point(9, 32);
         this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
         this.flowLayoutPanel1.Name = "flowLayoutPanel1";
         this.flowLayoutPanel1.Size = new System.Drawing.Size(467, 27);
         this.flowLayoutPanel1.TabIndex = 3;
         // 
         // lblStandardReport
         // 
         this.lblStandardReport.AutoSize = true;
         this.lblStandardReport.Location = new System.Drawing.Point(3, 6);
         this.lblStandardReport.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
         this.lblStandardReport.Name = "lblStandardReport";
         this.lblStandardReport.Size = new System.Drawing.Size(138, 13);
         this.lblStandardReport.TabIndex = 0;
         this.lblStandardReport.Text = "Standard Report for Printing";
         // 
         // cboReports
         // 
         this.cboReports.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cboReports.FormattingEnabled = true;
         this.cboReports.Location = new System.Drawing.Point(147, 3);
         this.cboReports.Name = "cboReports";
         this.cboReports.Size = new System.Drawing.Size(203, 21);
         this.cboReports.Sorted = true;
         this.cboReports.TabIndex = 1;
         // 
         // ClientSettingsControl
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.grpClientSettings);
         this.Name = "ClientSettingsControl";
         this.OnOkEvent += new TellaLin.CommonDialogs.Core.OnOkDelegate(this.OnOk);
         this.Load += new System.EventHandler(this.OnLoad);
         this.grpClientSettings.ResumeLayout(false);
         this.tableLayoutPanel1.ResumeLayout(false);
         this.tableLayoutPanel1.PerformLayout();
         this.flowLayoutPanel1.ResumeLayout(false);
         this.flowLayoutPanel1.PerformLayout();
         this.ResumeLayout(false);

      }

      #endregion

      private System.Windows.Forms.GroupBox grpClientSettings;
      private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
      private System.Windows.Forms.CheckBox chkAskUserOnClose;
      private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
      private System.Windows.Forms.Label lblStandardReport;
      private System.Windows.Forms.ComboBox cboReports;

   }
}
