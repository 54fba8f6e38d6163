namespace TellaLin.TelviLia.Menu.Profile
{
  partial class ChangeProfileDialog
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.TableLayoutPanel mainLayout;
    private System.Windows.Forms.TableLayoutPanel commandPanel;
    public System.Windows.Forms.Button cmdOk;
    public System.Windows.Forms.Button cmdCancel;
    private CtrlState.ControlStateExtender controlState;
    private System.Windows.Forms.GroupBox groupProfiles;
    private System.Windows.Forms.TableLayoutPanel tableLayout;
    public System.Windows.Forms.Button cmdAddProfile;
    private System.Windows.Forms.ListView lstProfiles;
    public System.Windows.Forms.Button cmdSettings;
    public System.Windows.Forms.Button cmdDeleteProfile;
    private System.Windows.Forms.ColumnHeader columnProfile;
    private System.Windows.Forms.ColumnHeader columnFirstEntry;
    private System.Windows.Forms.ColumnHeader columnLastEntry;
    private System.Windows.Forms.ImageList profileImages;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
        components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangeProfileDialog));
      this.mainLayout = new System.Windows.Forms.TableLayoutPanel();
      this.commandPanel = new System.Windows.Forms.TableLayoutPanel();
      this.cmdOk = new System.Windows.Forms.Button();
      this.cmdCancel = new System.Windows.Forms.Button();
      this.groupProfiles = new System.Windows.Forms.GroupBox();
      this.tableLayout = new System.Windows.Forms.TableLayoutPanel();
      this.cmdAddProfile = new System.Windows.Forms.Button();
      this.lstProfiles = new System.Windows.Forms.ListView();
      this.columnProfile = new System.Windows.Forms.ColumnHeader();
      this.columnFirstEntry = new System.Windows.Forms.ColumnHeader();
      this.columnLastEntry = new System.Windows.Forms.ColumnHeader();
      this.profileImages = new System.Windows.Forms.ImageList(this.components);
      this.cmdSettings = new System.Windows.Forms.Button();
      this.cmdDeleteProfile = new System.Windows.Forms.Button();
      this.controlState = new CtrlState.ControlStateExtender();
      this.mainLayout.SuspendLayout();
      this.commandPanel.SuspendLayout();
      this.groupProfiles.SuspendLayout();
      this.tableLayout.SuspendLayout();
      this.SuspendLayout();
      // 
      // mainLayout
      // 
      this.mainLayout.ColumnCount = 1;
      this.mainLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.controlState.SetControlKey(this.mainLayout, "mainLayout");
      this.mainLayout.Controls.Add(this.commandPanel, 0, 1);
      this.mainLayout.Controls.Add(this.groupProfiles, 0, 0);
      this.mainLayout.Dock = System.Windows.Forms.DockStyle.Fill;
      this.mainLayout.Location = new System.Drawing.Point(0, 0);
      this.mainLayout.Name = "mainLayout";
      this.mainLayout.RowCount = 2;
      this.mainLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.mainLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
      this.mainLayout.Size = new System.Drawing.Size(437, 249);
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
      this.commandPanel.Size = new System.Drawing.Size(419, 32);
      this.commandPanel.TabIndex = 0;
      // 
      // cmdOk
      // 
      this.cmdOk.BackColor = System.Drawing.SystemColors.Control;
      this.controlState.SetControlKey(this.cmdOk, "cmdOk");
      this.cmdOk.Cursor = System.Windows.Forms.Cursors.Default;
      this.cmdOk.ForeColor = System.Drawing.SystemColors.ControlText;
      this.cmdOk.Location = new System.Drawing.Point(248, 3);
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
      this.cmdCancel.Location = new System.Drawing.Point(335, 3);
      this.cmdCancel.Name = "cmdCancel";
      this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.cmdCancel.Size = new System.Drawing.Size(81, 25);
      this.cmdCancel.TabIndex = 33;
      this.cmdCancel.Text = "&Cancel";
      this.cmdCancel.UseVisualStyleBackColor = false;
      this.cmdCancel.Click += new System.EventHandler(this.OnCancel);
      // 
      // groupProfiles
      // 
      this.controlState.SetControlKey(this.groupProfiles, "groupProfiles");
      this.groupProfiles.Controls.Add(this.tableLayout);
      this.groupProfiles.Dock = System.Windows.Forms.DockStyle.Fill;
      this.groupProfiles.Location = new System.Drawing.Point(9, 9);
      this.groupProfiles.Margin = new System.Windows.Forms.Padding(9);
      this.groupProfiles.Name = "groupProfiles";
      this.groupProfiles.Size = new System.Drawing.Size(419, 181);
      this.groupProfiles.TabIndex = 1;
      this.groupProfiles.TabStop = false;
      this.groupProfiles.Text = "Saved Profiles";
      // 
      // tableLayout
      // 
      this.tableLayout.ColumnCount = 3;
      this.tableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
      this.tableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
      this.tableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
      this.controlState.SetControlKey(this.tableLayout, "tableLayout");
      this.tableLayout.Controls.Add(this.cmdAddProfile, 0, 1);
      this.tableLayout.Controls.Add(this.lstProfiles, 0, 0);
      this.tableLayout.Controls.Add(this.cmdSettings, 1, 1);
      this.tableLayout.Controls.Add(this.cmdDeleteProfile, 2, 1);
      this.tableLayout.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tableLayout.Location = new System.Drawing.Point(3, 16);
      this.tableLayout.Name = "tableLayout";
      this.tableLayout.RowCount = 2;
      this.tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
      this.tableLayout.Size = new System.Drawing.Size(413, 162);
      this.tableLayout.TabIndex = 0;
      // 
      // cmdAddProfile
      // 
      this.cmdAddProfile.Anchor = System.Windows.Forms.AnchorStyles.Top;
      this.cmdAddProfile.BackColor = System.Drawing.SystemColors.Control;
      this.controlState.SetControlKey(this.cmdAddProfile, "cmdAddProfile");
      this.cmdAddProfile.Cursor = System.Windows.Forms.Cursors.Default;
      this.cmdAddProfile.ForeColor = System.Drawing.SystemColors.ControlText;
      this.cmdAddProfile.Location = new System.Drawing.Point(8, 133);
      this.cmdAddProfile.Name = "cmdAddProfile";
      this.cmdAddProfile.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.cmdAddProfile.Size = new System.Drawing.Size(120, 25);
      this.cmdAddProfile.TabIndex = 32;
      this.cmdAddProfile.Text = "&Add Profile";
      this.cmdAddProfile.UseVisualStyleBackColor = false;
      this.cmdAddProfile.Click += new System.EventHandler(this.OnAddUserProfile);
      // 
      // lstProfiles
      // 
      this.lstProfiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnProfile,
            this.columnFirstEntry,
            this.columnLastEntry});
      this.tableLayout.SetColumnSpan(this.lstProfiles, 3);
      this.controlState.SetControlKey(this.lstProfiles, "lstProfiles");
      this.lstProfiles.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lstProfiles.FullRowSelect = true;
      this.lstProfiles.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
      this.lstProfiles.HideSelection = false;
      this.lstProfiles.Location = new System.Drawing.Point(3, 3);
      this.lstProfiles.Name = "lstProfiles";
      this.lstProfiles.Size = new System.Drawing.Size(407, 124);
      this.lstProfiles.SmallImageList = this.profileImages;
      this.lstProfiles.TabIndex = 0;
      this.lstProfiles.UseCompatibleStateImageBehavior = false;
      this.lstProfiles.View = System.Windows.Forms.View.Details;
      this.lstProfiles.SelectedIndexChanged += new System.EventHandler(this.OnSelectionChanged);
      this.lstProfiles.DoubleClick += new System.EventHandler(this.OnModifyProfile);
      // 
      // columnProfile
      // 
      this.columnProfile.Text = "Profile";
      this.columnProfile.Width = 150;
      // 
      // columnFirstEntry
      // 
      this.columnFirstEntry.Text = "First Entry";
      this.columnFirstEntry.Width = 112;
      // 
      // columnLastEntry
      // 
      this.columnLastEntry.Text = "Last Entry";
      this.columnLastEntry.Width = 112;
      // 
      // profileImages
      // 
      this.profileImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("profileImages.ImageStream")));
      this.profileImages.TransparentColor = System.Drawing.Color.Transparent;
      this.profileImages.Images.SetKeyName(0, "User.ico");
      this.profileImages.Images.SetKeyName(1, "AdminUser.ico");
      // 
      // cmdSettings
      // 
      this.cmdSettings.Anchor = System.Windows.Forms.AnchorStyles.Top;
      this.cmdSettings.BackColor = System.Drawing.SystemColors.Control;
      this.controlState.SetControlKey(this.cmdSettings, "cmdSettings");
      this.cmdSettings.Cursor = System.Windows.Forms.Cursors.Default;
      this.cmdSettings.ForeColor = System.Drawing.SystemColors.ControlText;
      this.cmdSettings.Location = new System.Drawing.Point(145, 133);
      this.cmdSettings.Name = "cmdSettings";
      this.cmdSettings.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.cmdSettings.Size = new System.Drawing.Size(120, 25);
      this.cmdSettings.TabIndex = 32;
      this.cmdSettings.Text = "&Settings";
      this.cmdSettings.UseVisualStyleBackColor = false;
      this.cmdSettings.Click += new System.EventHandler(this.OnModifyProfile);
      // 
      // cmdDeleteProfile
      // 
      this.cmdDeleteProfile.Anchor = System.Windows.Forms.AnchorStyles.Top;
      this.cmdDeleteProfile.BackColor = System.Drawing.SystemColors.Control;
      this.controlState.SetControlKey(this.cmdDeleteProfile, "cmdDeleteProfile");
      this.cmdDeleteProfile.Cursor = System.Windows.Forms.Cursors.Default;
      this.cmdDeleteProfile.ForeColor = System.Drawing.SystemColors.ControlText;
      this.cmdDeleteProfile.Location = new System.Drawing.Point(283, 133);
      this.cmdDeleteProfile.Name = "cmdDeleteProfile";
      this.cmdDeleteProfile.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.cmdDeleteProfile.Size = new System.Drawing.Size(120, 25);
      this.cmdDeleteProfile.TabIndex = 32;
      this.cmdDeleteProfile.Text = "&Delete Profile";
      this.cmdDeleteProfile.UseVisualStyleBackColor = false;
      this.cmdDeleteProfile.Click += new System.EventHandler(this.OnDeleteProfil);
      // 
      // controlState
      // 
      this.controlState.Section = "ChangeProfileDialog";
      // 
      // ChangeProfileDialog
      // 
      this.AcceptButton = this.cmdOk;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.cmdCancel;
      this.ClientSize = new System.Drawing.Size(437, 249);
      this.controlState.SetControlKey(this, "LocalizedForm");
      this.Controls.Add(this.mainLayout);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MinimumSize = new System.Drawing.Size(440, 285);
      this.Name = "ChangeProfileDialog";
      this.Text = "Change TortaTia Profile";
      this.Load += new System.EventHandler(this.OnLoad);
      this.mainLayout.ResumeLayout(false);
      this.commandPanel.ResumeLayout(false);
      this.groupProfiles.ResumeLayout(false);
      this.tableLayout.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }
}
