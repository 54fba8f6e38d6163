using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using TellaLin.Business;
using TellaLin.CommonDialogs;
using TellaLin.Profiles.Properties;

namespace TellaLin.Profiles
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components;

        #region Windows Form Designer generated code
        private ToolStripMenuItem menuFile;
        private ToolStripMenuItem fileReLogon;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem fileExit;
        private ToolStripMenuItem menuHelp;
        private System.Windows.Forms.ToolStripMenuItem helpAbout;
        private ToolStripContainer toolStripContainer;
        private ToolStripMenuItem menuEdit;
        private ToolStripMenuItem menuEditAdd;
        private ToolStripMenuItem menuEditEdit;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem menuEditWatcherSettings;
        private ToolStripMenuItem menuEditLockMonths;
        private ToolStripMenuItem menuExtras;
        private ToolStripMenuItem menuExtrasOptions;
        private ToolStripMenuItem menuExtrasLicenses;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripMenuItem menuEditAddLicense;
        private ToolStripMenuItem menuEditRemoveLicense;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.statusStrip = new System.Windows.Forms.StatusStrip();
			this.menuStrip = new System.Windows.Forms.MenuStrip();
			this.menuFile = new System.Windows.Forms.ToolStripMenuItem();
			this.fileReLogon = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this.fileExit = new System.Windows.Forms.ToolStripMenuItem();
			this.menuEdit = new System.Windows.Forms.ToolStripMenuItem();
			this.menuEditAdd = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.menuEditEdit = new System.Windows.Forms.ToolStripMenuItem();
			this.menuEditWatcherSettings = new System.Windows.Forms.ToolStripMenuItem();
			this.menuEditLockMonths = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
			this.menuEditAddLicense = new System.Windows.Forms.ToolStripMenuItem();
			this.menuEditRemoveLicense = new System.Windows.Forms.ToolStripMenuItem();
			this.menuExtras = new System.Windows.Forms.ToolStripMenuItem();
			this.menuExtrasOptions = new System.Windows.Forms.ToolStripMenuItem();
			this.menuExtrasLicenses = new System.Windows.Forms.ToolStripMenuItem();
			this.menuHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.helpAbout = new System.Windows.Forms.ToolStripMenuItem();
			this.controlState = new CtrlState.ControlStateExtender();
			this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
			this.toolStrip2 = new System.Windows.Forms.ToolStrip();
			this.contentProfiles = new System.Windows.Forms.ToolStripButton();
			this.contentLicenses = new System.Windows.Forms.ToolStripButton();
			this.menuStrip.SuspendLayout();
			this.toolStripContainer.TopToolStripPanel.SuspendLayout();
			this.toolStripContainer.SuspendLayout();
			this.toolStrip2.SuspendLayout();
			this.SuspendLayout();
			// 
			// statusStrip
			// 
			this.controlState.SetControlKey(this.statusStrip, "statusStrip");
			this.statusStrip.Location = new System.Drawing.Point(0, 314);
			this.statusStrip.Name = "statusStrip";
			this.statusStrip.Size = new System.Drawing.Size(611, 22);
			this.statusStrip.TabIndex = 4;
			// 
			// menuStrip
			// 
			this.controlState.SetControlKey(this.menuStrip, "menuStrip");
			this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuFile,
            this.menuEdit,
            this.menuExtras,
            this.menuHelp});
			this.menuStrip.Location = new System.Drawing.Point(0, 0);
			this.menuStrip.Name = "menuStrip";
			this.menuStrip.Size = new System.Drawing.Size(611, 24);
			this.menuStrip.TabIndex = 3;
			// 
			// menuFile
			// 
			this.controlState.SetControlKey(this.menuFile, "menuFile");
			this.menuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileReLogon,
            this.toolStripMenuItem2,
            this.fileExit});
			this.menuFile.Name = "menuFile";
			this.menuFile.Size = new System.Drawing.Size(37, 20);
			this.menuFile.Text = "&File";
			// 
			// fileReLogon
			// 
			this.controlState.SetControlKey(this.fileReLogon, "fileReLogon");
			this.fileReLogon.Name = "fileReLogon";
			this.fileReLogon.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.O | System.Windows.Forms.Keys.Control)));
			this.fileReLogon.Size = new System.Drawing.Size(179, 22);
			this.fileReLogon.Text = "Re Logon ...";
			this.fileReLogon.Click += new System.EventHandler(this.OnReLogon);
			// 
			// toolStripMenuItem2
			// 
			this.controlState.SetControlKey(this.toolStripMenuItem2, "toolStripMenuItem2");
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new System.Drawing.Size(176, 6);
			// 
			// fileExit
			// 
			this.controlState.SetControlKey(this.fileExit, "fileExit");
			this.fileExit.Name = "fileExit";
			this.fileExit.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F4 | System.Windows.Forms.Keys.Alt)));
			this.fileExit.Size = new System.Drawing.Size(179, 22);
			this.fileExit.Text = "&Exit";
			this.fileExit.Click += new System.EventHandler(this.OnFileExit);
			// 
			// menuEdit
			// 
			this.controlState.SetControlKey(this.menuEdit, "menuEdit");
			this.menuEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuEditAdd,
            this.toolStripSeparator3,
            this.menuEditEdit,
            this.menuEditWatcherSettings,
            this.menuEditLockMonths,
            this.toolStripSeparator8,
            this.menuEditAddLicense,
            this.menuEditRemoveLicense});
			this.menuEdit.Name = "menuEdit";
			this.menuEdit.Size = new System.Drawing.Size(39, 20);
			this.menuEdit.Text = "&Edit";
			// 
			// menuEditAdd
			// 
			this.controlState.SetControlKey(this.menuEditAdd, "menuEditAdd");
			this.menuEditAdd.Image = global::TellaLin.Profiles.Properties.Resources.NewCardHS;
			this.menuEditAdd.Name = "menuEditAdd";
			this.menuEditAdd.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.A | System.Windows.Forms.Keys.Control)));
			this.menuEditAdd.Size = new System.Drawing.Size(262, 22);
			this.menuEditAdd.Text = "&Add ...";
			this.menuEditAdd.Click += new System.EventHandler(this.OnAddUserProfile);
			// 
			// toolStripSeparator3
			// 
			this.controlState.SetControlKey(this.toolStripSeparator3, "toolStripSeparator3");
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(259, 6);
			// 
			// menuEditEdit
			// 
			this.controlState.SetControlKey(this.menuEditEdit, "menuEditEdit");
			this.menuEditEdit.Image = global::TellaLin.Profiles.Properties.Resources.User;
			this.menuEditEdit.Name = "menuEditEdit";
			this.menuEditEdit.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.E | System.Windows.Forms.Keys.Control)));
			this.menuEditEdit.Size = new System.Drawing.Size(262, 22);
			this.menuEditEdit.Text = "&Edit ...";
			this.menuEditEdit.Click += new System.EventHandler(this.OnEditUserProfile);
			// 
			// menuEditWatcherSettings
			// 
			this.controlState.SetControlKey(this.menuEditWatcherSettings, "menuEditWatcherSettings");
			this.menuEditWatcherSettings.Image = global::TellaLin.Profiles.Properties.Resources.TellaLinWatcher;
			this.menuEditWatcherSettings.Name = "menuEditWatcherSettings";
			this.menuEditWatcherSettings.Size = new System.Drawing.Size(262, 22);
			this.menuEditWatcherSettings.Text = "Edit TellaLin Watcher Settings ...";
			this.menuEditWatcherSettings.Click += new System.EventHandler(this.OnEditWatcherSettings);
			// 
			// menuEditLockMonths
			// 
			this.controlState.SetControlKey(this.menuEditLockMonths, "menuEditLockMonths");
			this.menuEditLockMonths.Name = "menuEditLockMonths";
			this.menuEditLockMonths.Size = new System.Drawing.Size(262, 22);
			this.menuEditLockMonths.Text = "Lock Months ...";
			this.menuEditLockMonths.Click += new System.EventHandler(this.OnLockMonths);
			// 
			// toolStripSeparator8
			// 
			this.controlState.SetControlKey(this.toolStripSeparator8, "toolStripSeparator8");
			this.toolStripSeparator8.Name = "toolStripSeparator8";
			this.toolStripSeparator8.Size = new System.Drawing.Size(259, 6);
			// 
			// menuEditAddLicense
			// 
			this.controlState.SetControlKey(this.menuEditAddLicense, "menuEditAddLicense");
			this.menuEditAddLicense.Name = "menuEditAddLicense";
			this.menuEditAddLicense.Size = new System.Drawing.Size(262, 22);
			this.menuEditAddLicense.Text = "Add &License for User";
			this.menuEditAddLicense.Click += new System.EventHandler(this.OnEditAddLicense);
			// 
			// menuEditRemoveLicense
			// 
			this.controlState.SetControlKey(this.menuEditRemoveLicense, "menuEditRemoveLicense");
			this.menuEditRemoveLicense.Name = "menuEditRemoveLicense";
			this.menuEditRemoveLicense.Size = new System.Drawing.Size(262, 22);
			this.menuEditRemoveLicense.Text = "&Remove License for User";
			this.menuEditRemoveLicense.Click += new System.EventHandler(this.OnEditRemoveLicense);
			// 
			// menuExtras
			// 
			this.controlState.SetControlKey(this.menuExtras, "menuExtras");
			this.menuExtras.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuExtrasOptions,
            this.menuExtrasLicenses});
			this.menuExtras.Name = "menuExtras";
			this.menuExtras.Size = new System.Drawing.Size(49, 20);
			this.menuExtras.Text = "E&xtras";
			// 
			// menuExtrasOptions
			// 
			this.controlState.SetControlKey(this.menuExtrasOptions, "menuExtrasOptions");
			this.menuExtrasOptions.Name = "menuExtrasOptions";
			this.menuExtrasOptions.Size = new System.Drawing.Size(221, 22);
			this.menuExtrasOptions.Text = "&Options ...";
			this.menuExtrasOptions.Click += new System.EventHandler(this.OnExtrasOptions);
			// 
			// menuExtrasLicenses
			// 
			this.controlState.SetControlKey(this.menuExtrasLicenses, "menuExtrasLicenses");
			this.menuExtrasLicenses.Name = "menuExtrasLicenses";
			this.menuExtrasLicenses.Size = new System.Drawing.Size(221, 22);
			this.menuExtrasLicenses.Text = "&Enter License Information ...";
			this.menuExtrasLicenses.Click += new System.EventHandler(this.OnExtrasLicenses);
			// 
			// menuHelp
			// 
			this.controlState.SetControlKey(this.menuHelp, "menuHelp");
			this.menuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpAbout});
			this.menuHelp.Name = "menuHelp";
			this.menuHelp.Size = new System.Drawing.Size(44, 20);
			this.menuHelp.Text = "Help";
			// 
			// helpAbout
			// 
			this.controlState.SetControlKey(this.helpAbout, "helpAbout");
			this.helpAbout.Name = "helpAbout";
			this.helpAbout.Size = new System.Drawing.Size(119, 22);
			this.helpAbout.Text = "&About ...";
			this.helpAbout.Click += new System.EventHandler(this.OnHelpAbout);
			// 
			// controlState
			// 
			this.controlState.Section = "MainForm";
			// 
			// toolStripContainer
			// 
			// 
			// toolStripContainer.BottomToolStripPanel
			// 
			this.controlState.SetControlKey(this.toolStripContainer.BottomToolStripPanel, "BottomToolStripPanel");
			// 
			// toolStripContainer.ContentPanel
			// 
			this.controlState.SetControlKey(this.toolStripContainer.ContentPanel, "ContentPanel");
			this.toolStripContainer.ContentPanel.Size = new System.Drawing.Size(611, 265);
			this.controlState.SetControlKey(this.toolStripContainer, "toolStripContainer");
			this.toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			// 
			// toolStripContainer.LeftToolStripPanel
			// 
			this.controlState.SetControlKey(this.toolStripContainer.LeftToolStripPanel, "LeftToolStripPanel");
			this.toolStripContainer.Location = new System.Drawing.Point(0, 24);
			this.toolStripContainer.Name = "toolStripContainer";
			// 
			// toolStripContainer.RightToolStripPanel
			// 
			this.controlState.SetControlKey(this.toolStripContainer.RightToolStripPanel, "RightToolStripPanel");
			this.toolStripContainer.Size = new System.Drawing.Size(611, 290);
			this.toolStripContainer.TabIndex = 5;
			// 
			// toolStripContainer.TopToolStripPanel
			// 
			this.controlState.SetControlKey(this.toolStripContainer.TopToolStripPanel, "TopToolStripPanel");
			this.toolStripContainer.TopToolStripPanel.Controls.Add(this.toolStrip2);
			// 
			// toolStrip2
			// 
			this.controlState.SetControlKey(this.toolStrip2, "toolStrip2");
			this.toolStrip2.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contentProfiles,
            this.contentLicenses});
			this.toolStrip2.Location = new System.Drawing.Point(3, 0);
			this.toolStrip2.Name = "toolStrip2";
			this.toolStrip2.Size = new System.Drawing.Size(58, 25);
			this.toolStrip2.TabIndex = 1;
			// 
			// contentProfiles
			// 
			this.controlState.SetControlKey(this.contentProfiles, "contentProfiles");
			this.contentProfiles.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.contentProfiles.Image = global::TellaLin.Profiles.Properties.Resources.User;
			this.contentProfiles.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.contentProfiles.Name = "contentProfiles";
			this.contentProfiles.Size = new System.Drawing.Size(23, 22);
			this.contentProfiles.Text = "toolStripButton2";
			this.contentProfiles.Click += new System.EventHandler(this.OnShowProfilesContent);
			// 
			// contentLicenses
			// 
			this.controlState.SetControlKey(this.contentLicenses, "contentLicenses");
			this.contentLicenses.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.contentLicenses.Image = ((System.Drawing.Image)(resources.GetObject("contentLicenses.Image")));
			this.contentLicenses.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.contentLicenses.Name = "contentLicenses";
			this.contentLicenses.Size = new System.Drawing.Size(23, 22);
			this.contentLicenses.Text = "toolStripButton1";
			this.contentLicenses.Click += new System.EventHandler(this.OnShowLicenseContent);
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(611, 336);
			this.controlState.SetControlKey(this, "TellaLinForm");
			this.Controls.Add(this.toolStripContainer);
			this.Controls.Add(this.statusStrip);
			this.Controls.Add(this.menuStrip);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "MainForm";
			this.Text = "MainForm";
			this.Load += new System.EventHandler(this.OnLoad);
			this.menuStrip.ResumeLayout(false);
			this.menuStrip.PerformLayout();
			this.toolStripContainer.TopToolStripPanel.ResumeLayout(false);
			this.toolStripContainer.TopToolStripPanel.PerformLayout();
			this.toolStripContainer.ResumeLayout(false);
			this.toolStripContainer.PerformLayout();
			this.toolStrip2.ResumeLayout(false);
			this.toolStrip2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        #endregion

		private System.Windows.Forms.StatusStrip statusStrip;
    	private CtrlState.ControlStateExtender controlState;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripButton contentProfiles;
        private System.Windows.Forms.ToolStripButton contentLicenses;
        private System.Windows.Forms.UserControl content;

        #endregion
    }
}
