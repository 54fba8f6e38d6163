namespace TellaLin.TelviLia.Controls.Options
{
   partial class WebUpdateControl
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
         this.grpWebUpdateCheck = new System.Windows.Forms.GroupBox();
         this.panelUpdateCheck = new System.Windows.Forms.Panel();
         this.flowUpdateCheck = new System.Windows.Forms.FlowLayoutPanel();
         this.lblCheckFor = new System.Windows.Forms.Label();
         this.chkCheckFor = new System.Windows.Forms.ComboBox();
         this.lblTimeSpanBetween = new System.Windows.Forms.Label();
         this.numTimeSpan = new System.Windows.Forms.NumericUpDown();
         this.lblDays = new System.Windows.Forms.Label();
         this.lblLastUpdate = new System.Windows.Forms.Label();
         this.chkWebUpdateCheck = new System.Windows.Forms.CheckBox();
         this.controlState = new CtrlState.ControlStateExtender();
         this.grpWebUpdateCheck.SuspendLayout();
         this.panelUpdateCheck.SuspendLayout();
         this.flowUpdateCheck.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.numTimeSpan)).BeginInit();
         this.SuspendLayout();
         // 
         // grpWebUpdateCheck
         // 
         this.controlState.SetControlKey(this.grpWebUpdateCheck, "grpWebUpdateCheck");
         this.grpWebUpdateCheck.Controls.Add(this.panelUpdateCheck);
         this.grpWebUpdateCheck.Controls.Add(this.lblLastUpdate);
         this.grpWebUpdateCheck.Controls.Add(this.chkWebUpdateCheck);
         this.grpWebUpdateCheck.Dock = System.Windows.Forms.DockStyle.Fill;
         this.grpWebUpdateCheck.Location = new System.Drawing.Point(0, 0);
         this.grpWebUpdateCheck.Name = "grpWebUpdateCheck";
         this.grpWebUpdateCheck.Size = new System.Drawing.Size(482, 204);
         this.grpWebUpdateCheck.TabIndex = 1;
         this.grpWebUpdateCheck.TabStop = false;
         this.grpWebUpdateCheck.Text = "Web Update Check";
         // 
         // panelUpdateCheck
         // 
         this.controlState.SetControlKey(this.panelUpdateCheck, "panelUpdateCheck");
         this.panelUpdateCheck.Controls.Add(this.flowUpdateCheck);
         this.panelUpdateCheck.Location = new System.Drawing.Point(16, 52);
         this.panelUpdateCheck.Name = "panelUpdateCheck";
         this.panelUpdateCheck.Size = new System.Drawing.Size(463, 33);
         this.panelUpdateCheck.TabIndex = 8;
         // 
         // flowUpdateCheck
         // 
         this.controlState.SetControlKey(this.flowUpdateCheck, "flowUpdateCheck");
         this.flowUpdateCheck.Controls.Add(this.lblCheckFor);
         this.flowUpdateCheck.Controls.Add(this.chkCheckFor);
         this.flowUpdateCheck.Controls.Add(this.lblTimeSpanBetween);
         this.flowUpdateCheck.Controls.Add(this.numTimeSpan);
         this.flowUpdateCheck.Controls.Add(this.lblDays);
         this.flowUpdateCheck.Dock = System.Windows.Forms.DockStyle.Fill;
         this.flowUpdateCheck.Location = new System.Drawing.Point(0, 0);
         this.flowUpdateCheck.Name = "flowUpdateCheck";
         this.flowUpdateCheck.Size = new System.Drawing.Size(463, 33);
         this.flowUpdateCheck.TabIndex = 0;
         // 
         // lblCheckFor
         // 
         this.lblCheckFor.AutoSize = true;
         this.controlState.SetControlKey(this.lblCheckFor, "flowUpdateCheck");
         this.lblCheckFor.Location = new System.Drawing.Point(3, 6);
         this.lblCheckFor.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
         this.lblCheckFor.Name = "lblCheckFor";
         this.lblCheckFor.Size = new System.Drawing.Size(105, 13);
         this.lblCheckFor.TabIndex = 3;
         this.lblCheckFor.Text = "Automatic check for ";
         // 
         // chkCheckFor
         // 
         this.controlState.SetControlKey(this.chkCheckFor, "flowUpdateCheck");
         this.chkCheckFor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.chkCheckFor.FormattingEnabled = true;
         this.chkCheckFor.Location = new System.Drawing.Point(114, 3);
         this.chkCheckFor.Name = "chkCheckFor";
         this.chkCheckFor.Size = new System.Drawing.Size(176, 21);
         this.chkCheckFor.TabIndex = 4;
         // 
         // lblTimeSpanBetween
         // 
         this.lblTimeSpanBetween.AutoSize = true;
         this.controlState.SetControlKey(this.lblTimeSpanBetween, "flowUpdateCheck");
         this.lblTimeSpanBetween.Location = new System.Drawing.Point(296, 6);
         this.lblTimeSpanBetween.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
         this.lblTimeSpanBetween.Name = "lblTimeSpanBetween";
         this.lblTimeSpanBetween.Size = new System.Drawing.Size(33, 13);
         this.lblTimeSpanBetween.TabIndex = 3;
         this.lblTimeSpanBetween.Text = "every";
         // 
         // numTimeSpan
         // 
         this.controlState.SetControlKey(this.numTimeSpan, "flowUpdateCheck");
         this.numTimeSpan.Location = new System.Drawing.Point(335, 3);
         this.numTimeSpan.Name = "numTimeSpan";
         this.numTimeSpan.Size = new System.Drawing.Size(50, 20);
         this.numTimeSpan.TabIndex = 6;
         // 
         // lblDays
         // 
         this.lblDays.AutoSize = true;
         this.controlState.SetControlKey(this.lblDays, "flowUpdateCheck");
         this.lblDays.Location = new System.Drawing.Point(391, 6);
         this.lblDays.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
         this.lblDays.Name = "lblDays";
         this.lblDays.Size = new System.Drawing.Size(31, 13);
         this.lblDays.TabIndex = 7;
         this.lblDays.Text = "Days";
         // 
         // lblLastUpdate
         // 
         this.lblLastUpdate.AutoSize = true;
         this.controlState.SetControlKey(this.lblLastUpdate, "lblLastUpdate");
         this.lblLastUpdate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.lblLastUpdate.Location = new System.Drawing.Point(13, 178);
         this.lblLastUpdate.Name = "lblLastUpdate";
         this.lblLastUpdate.Size = new System.Drawing.Size(246, 13);
         this.lblLastUpdate.TabIndex = 2;
         this.lblLastUpdate.Text = "The last Web Update Check took place on the {0}";
         // 
         // chkWebUpdateCheck
         // 
         this.chkWebUpdateCheck.AutoSize = true;
         this.controlState.SetControlKey(this.chkWebUpdateCheck, "chkWebUpdateCheck");
         this.chkWebUpdateCheck.Location = new System.Drawing.Point(16, 29);
         this.chkWebUpdateCheck.Name = "chkWebUpdateCheck";
         this.chkWebUpdateCheck.Size = new System.Drawing.Size(207, 17);
         this.chkWebUpdateCheck.TabIndex = 1;
         this.chkWebUpdateCheck.Text = "Enable Automatic Web Update Check";
         this.chkWebUpdateCheck.UseVisualStyleBackColor = true;
         this.chkWebUpdateCheck.CheckedChanged += new System.EventHandler(this.OnRefresh);
         // 
         // controlState
         // 
         this.controlState.Section = "WebUpdateControl";
         // 
         // WebUpdateControl
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.controlState.SetControlKey(this, "OptionControl");
         this.Controls.Add(this.grpWebUpdateCheck);
         this.Name = "WebUpdateControl";
         this.OnOkEvent += new TellaLin.CommonDialogs.Core.OnOkDelegate(this.OnOk);
         this.Load += new System.EventHandler(this.OnLoad);
         this.grpWebUpdateCheck.ResumeLayout(false);
         this.grpWebUpdateCheck.PerformLayout();
         this.panelUpdateCheck.ResumeLayout(false);
         this.flowUpdateCheck.ResumeLayout(false);
         this.flowUpdateCheck.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.numTimeSpan)).EndInit();
         this.ResumeLayout(false);

      }

      #endregion

      private System.Windows.Forms.GroupBox grpWebUpdateCheck;
      private System.Windows.Forms.CheckBox chkWebUpdateCheck;
      private System.Windows.Forms.Label lblLastUpdate;
      private System.Windows.Forms.ComboBox chkCheckFor;
      private System.Windows.Forms.Label lblCheckFor;
      private System.Windows.Forms.NumericUpDown numTimeSpan;
      private System.Windows.Forms.Label lblTimeSpanBetween;
      private System.Windows.Forms.Panel panelUpdateCheck;
      private System.Windows.Forms.FlowLayoutPanel flowUpdateCheck;
      private System.Windows.Forms.Label lblDays;
      private CtrlState.ControlStateExtender controlState;


   }
}
