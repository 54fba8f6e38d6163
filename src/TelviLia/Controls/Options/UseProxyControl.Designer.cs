namespace TellaLin.TelviLia.Controls.Options
{
   partial class UseProxyControl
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
         this.grpWebProxySettings = new System.Windows.Forms.GroupBox();
         this.panelProxySettings = new System.Windows.Forms.Panel();
         this.flowProxySettings = new System.Windows.Forms.FlowLayoutPanel();
         this.lblHost = new System.Windows.Forms.Label();
         this.txtHost = new System.Windows.Forms.MaskedTextBox();
         this.lblPort = new System.Windows.Forms.Label();
         this.txtPort = new System.Windows.Forms.MaskedTextBox();
         this.lblUser = new System.Windows.Forms.Label();
         this.txtUser = new System.Windows.Forms.TextBox();
         this.lblPassword = new System.Windows.Forms.Label();
         this.txtPassword = new System.Windows.Forms.TextBox();
         this.lblDomain = new System.Windows.Forms.Label();
         this.txtDomain = new System.Windows.Forms.TextBox();
         this.chkProxySettings = new System.Windows.Forms.CheckBox();
         this.controlState = new CtrlState.ControlStateExtender();
         this.grpWebProxySettings.SuspendLayout();
         this.panelProxySettings.SuspendLayout();
         this.flowProxySettings.SuspendLayout();
         this.SuspendLayout();
         // 
         // grpWebProxySettings
         // 
         this.controlState.SetControlKey(this.grpWebProxySettings, "grpWebUpdateCheck");
         this.grpWebProxySettings.Controls.Add(this.panelProxySettings);
         this.grpWebProxySettings.Controls.Add(this.chkProxySettings);
         this.grpWebProxySettings.Dock = System.Windows.Forms.DockStyle.Fill;
         this.grpWebProxySettings.Location = new System.Drawing.Point(0, 0);
         this.grpWebProxySettings.Name = "grpWebProxySettings";
         this.grpWebProxySettings.Size = new System.Drawing.Size(482, 204);
         this.grpWebProxySettings.TabIndex = 1;
         this.grpWebProxySettings.TabStop = false;
         this.grpWebProxySettings.Text = "Proxy Settings";
         // 
         // panelProxySettings
         // 
         this.controlState.SetControlKey(this.panelProxySettings, "panelProxySettings");
         this.panelProxySettings.Controls.Add(this.flowProxySettings);
         this.panelProxySettings.Location = new System.Drawing.Point(16, 52);
         this.panelProxySettings.Name = "panelProxySettings";
         this.panelProxySettings.Size = new System.Drawing.Size(463, 61);
         this.panelProxySettings.TabIndex = 9;
         // 
         // flowProxySettings
         // 
         this.controlState.SetControlKey(this.flowProxySettings, "flowProxySettings");
         this.flowProxySettings.Controls.Add(this.lblHost);
         this.flowProxySettings.Controls.Add(this.txtHost);
         this.flowProxySettings.Controls.Add(this.lblPort);
         this.flowProxySettings.Controls.Add(this.txtPort);
         this.flowProxySettings.Controls.Add(this.lblUser);
         this.flowProxySettings.Controls.Add(this.txtUser);
         this.flowProxySettings.Controls.Add(this.lblPassword);
         this.flowProxySettings.Controls.Add(this.txtPassword);
         this.flowProxySettings.Controls.Add(this.lblDomain);
         this.flowProxySettings.Controls.Add(this.txtDomain);
         this.flowProxySettings.Dock = System.Windows.Forms.DockStyle.Fill;
         this.flowProxySettings.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
         this.flowProxySettings.Location = new System.Drawing.Point(0, 0);
         this.flowProxySettings.Name = "flowProxySettings";
         this.flowProxySettings.Size = new System.Drawing.Size(463, 61);
         this.flowProxySettings.TabIndex = 0;
         // 
         // lblHost
         // 
         this.lblHost.AutoSize = true;
         this.controlState.SetControlKey(this.lblHost, "flowProxySettings");
         this.lblHost.Location = new System.Drawing.Point(3, 6);
         this.lblHost.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
         this.lblHost.Name = "lblHost";
         this.lblHost.Size = new System.Drawing.Size(29, 13);
         this.lblHost.TabIndex = 7;
         this.lblHost.Text = "Host";
         // 
         // txtHost
         // 
         this.controlState.SetControlKey(this.txtHost, "flowProxySettings");
         this.txtHost.Location = new System.Drawing.Point(3, 22);
         this.txtHost.Mask = "000/000/000/000";
         this.txtHost.Name = "txtHost";
         this.txtHost.Size = new System.Drawing.Size(100, 20);
         this.txtHost.TabIndex = 8;
         // 
         // lblPort
         // 
         this.lblPort.AutoSize = true;
         this.controlState.SetControlKey(this.lblPort, "flowProxySettings");
         this.lblPort.Location = new System.Drawing.Point(109, 6);
         this.lblPort.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
         this.lblPort.Name = "lblPort";
         this.lblPort.Size = new System.Drawing.Size(26, 13);
         this.lblPort.TabIndex = 7;
         this.lblPort.Text = "Port";
         // 
         // txtPort
         // 
         this.controlState.SetControlKey(this.txtPort, "flowProxySettings");
         this.txtPort.Location = new System.Drawing.Point(109, 22);
         this.txtPort.Mask = "9999";
         this.txtPort.Name = "txtPort";
         this.txtPort.Size = new System.Drawing.Size(31, 20);
         this.txtPort.TabIndex = 8;
         // 
         // lblUser
         // 
         this.lblUser.AutoSize = true;
         this.controlState.SetControlKey(this.lblUser, "flowProxySettings");
         this.lblUser.Location = new System.Drawing.Point(146, 6);
         this.lblUser.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
         this.lblUser.Name = "lblUser";
         this.lblUser.Size = new System.Drawing.Size(29, 13);
         this.lblUser.TabIndex = 7;
         this.lblUser.Text = "User";
         // 
         // txtUser
         // 
         this.controlState.SetControlKey(this.txtUser, "flowProxySettings");
         this.txtUser.Location = new System.Drawing.Point(146, 22);
         this.txtUser.Name = "txtUser";
         this.txtUser.Size = new System.Drawing.Size(100, 20);
         this.txtUser.TabIndex = 9;
         // 
         // lblPassword
         // 
         this.lblPassword.AutoSize = true;
         this.controlState.SetControlKey(this.lblPassword, "flowProxySettings");
         this.lblPassword.Location = new System.Drawing.Point(252, 6);
         this.lblPassword.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
         this.lblPassword.Name = "lblPassword";
         this.lblPassword.Size = new System.Drawing.Size(53, 13);
         this.lblPassword.TabIndex = 10;
         this.lblPassword.Text = "Password";
         // 
         // txtPassword
         // 
         this.controlState.SetControlKey(this.txtPassword, "flowProxySettings");
         this.txtPassword.Location = new System.Drawing.Point(252, 22);
         this.txtPassword.Name = "txtPassword";
         this.txtPassword.PasswordChar = '*';
         this.txtPassword.Size = new System.Drawing.Size(100, 20);
         this.txtPassword.TabIndex = 11;
         this.txtPassword.UseSystemPasswordChar = true;
         // 
         // lblDomain
         // 
         this.lblDomain.AutoSize = true;
         this.controlState.SetControlKey(this.lblDomain, "flowProxySettings");
         this.lblDomain.Location = new System.Drawing.Point(358, 6);
         this.lblDomain.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
         this.lblDomain.Name = "lblDomain";
         this.lblDomain.Size = new System.Drawing.Size(43, 13);
         this.lblDomain.TabIndex = 10;
         this.lblDomain.Text = "Domain";
         // 
         // txtDomain
         // 
         this.controlState.SetControlKey(this.txtDomain, "flowProxySettings");
         this.txtDomain.Location = new System.Drawing.Point(358, 22);
         this.txtDomain.Name = "txtDomain";
         this.txtDomain.Size = new System.Drawing.Size(100, 20);
         this.txtDomain.TabIndex = 11;
         // 
         // chkProxySettings
         // 
         this.chkProxySettings.AutoSize = true;
         this.controlState.SetControlKey(this.chkProxySettings, "flowUpdateCheck");
         this.chkProxySettings.Location = new System.Drawing.Point(16, 29);
         this.chkProxySettings.Name = "chkProxySettings";
         this.chkProxySettings.Size = new System.Drawing.Size(115, 17);
         this.chkProxySettings.TabIndex = 1;
         this.chkProxySettings.Text = "Use Proxy Settings";
         this.chkProxySettings.UseVisualStyleBackColor = true;
         this.chkProxySettings.CheckedChanged += new System.EventHandler(this.OnRefresh);
         // 
         // controlState
         // 
         this.controlState.Section = "UseProxyControl";
         // 
         // UseProxyControl
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.controlState.SetControlKey(this, "OptionControl");
         this.Controls.Add(this.grpWebProxySettings);
         this.Name = "UseProxyControl";
         this.OnOkEvent += new TellaLin.CommonDialogs.Core.OnOkDelegate(this.OnOk);
         this.Load += new System.EventHandler(this.OnLoad);
         this.grpWebProxySettings.ResumeLayout(false);
         this.grpWebProxySettings.PerformLayout();
         this.panelProxySettings.ResumeLayout(false);
         this.flowProxySettings.ResumeLayout(false);
         this.flowProxySettings.PerformLayout();
         this.ResumeLayout(false);

      }

      #endregion

      private System.Windows.Forms.GroupBox grpWebProxySettings;
      private System.Windows.Forms.CheckBox chkProxySettings;
      private System.Windows.Forms.Panel panelProxySettings;
      private System.Windows.Forms.FlowLayoutPanel flowProxySettings;
      private System.Windows.Forms.Label lblHost;
      private System.Windows.Forms.MaskedTextBox txtHost;
      private System.Windows.Forms.Label lblPort;
      private System.Windows.Forms.MaskedTextBox txtPort;
      private System.Windows.Forms.Label lblUser;
      private System.Windows.Forms.TextBox txtUser;
      private System.Windows.Forms.Label lblPassword;
      private System.Windows.Forms.TextBox txtPassword;
      private System.Windows.Forms.Label lblDomain;
      private System.Windows.Forms.TextBox txtDomain;
      private CtrlState.ControlStateExtender controlState;

   }
}
