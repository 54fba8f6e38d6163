namespace TellaLin.Profiles.Content
{
  partial class ProfilesContent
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
      this.components = new System.ComponentModel.Container();
      System.Windows.Forms.TreeNode treeNode7 = new System.Windows.Forms.TreeNode("Root1");
      this.splitContainer = new System.Windows.Forms.SplitContainer();
      this.roleTree = new System.Windows.Forms.TreeView();
      this.userView = new TellaLin.CommonDialogs.Core.TellaLinListView();
      this.userContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.menuEditAdd = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.menuEditEdit = new System.Windows.Forms.ToolStripMenuItem();
      this.menuEditWatcherSettings = new System.Windows.Forms.ToolStripMenuItem();
      this.menuEditLockMonths = new System.Windows.Forms.ToolStripMenuItem();
      this.controlState = new CtrlState.ControlStateExtender();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
      this.splitContainer.Panel1.SuspendLayout();
      this.splitContainer.Panel2.SuspendLayout();
      this.splitContainer.SuspendLayout();
      this.userContextMenu.SuspendLayout();
      this.SuspendLayout();
      // 
      // splitContainer
      // 
      this.controlState.SetControlKey(this.splitContainer, "splitContainer");
      this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainer.Location = new System.Drawing.Point(0, 0);
      this.splitContainer.Name = "splitContainer";
      // 
      // splitContainer.Panel1
      // 
      this.controlState.SetControlKey(this.splitContainer.Panel1, "Panel1");
      this.splitContainer.Panel1.Controls.Add(this.roleTree);
      // 
      // splitContainer.Panel2
      // 
      this.controlState.SetControlKey(this.splitContainer.Panel2, "Panel2");
      this.splitContainer.Panel2.Controls.Add(this.userView);
      this.splitContainer.Size = new System.Drawing.Size(595, 335);
      this.splitContainer.SplitterDistance = 150;
      this.splitContainer.TabIndex = 0;
      // 
      // roleTree
      // 
      this.roleTree.AllowDrop = true;
      this.controlState.SetControlKey(this.roleTree, "roleTree");
      this.roleTree.Dock = System.Windows.Forms.DockStyle.Fill;
      this.roleTree.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.roleTree.FullRowSelect = true;
      this.roleTree.HideSelection = false;
      this.roleTree.HotTracking = true;
      this.roleTree.Location = new System.Drawing.Point(0, 0);
      this.roleTree.Name = "roleTree";
      treeNode7.Name = "Node0";
      treeNode7.Text = "Root1";
      this.roleTree.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode7});
      this.roleTree.ShowRootLines = false;
      this.roleTree.Size = new System.Drawing.Size(150, 335);
      this.roleTree.TabIndex = 0;
      this.roleTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnAfterSelectTreeNode);
      this.roleTree.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnDragDrop);
      this.roleTree.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnDragEnter);
      // 
      // userView
      // 
      this.userView.AllowDrop = true;
      this.controlState.SetControlKey(this.userView, "userView");
      this.userView.Dock = System.Windows.Forms.DockStyle.Fill;
      this.userView.FullRowSelect = true;
      this.userView.GridLines = true;
      this.userView.HideSelection = false;
      this.userView.Location = new System.Drawing.Point(0, 0);
      this.userView.Name = "userView";
      this.userView.Size = new System.Drawing.Size(441, 335);
      this.userView.TabIndex = 0;
      this.userView.UseCompatibleStateImageBehavior = false;
      this.userView.View = System.Windows.Forms.View.Details;
      this.userView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.OnSort);
      this.userView.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnDragEnter);
      this.userView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnMouseDoubleClick);
      this.userView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
      this.userView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
      // 
      // userContextMenu
      // 
      this.controlState.SetControlKey(this.userContextMenu, "userContextMenu");
      this.userContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuEditAdd,
            this.toolStripSeparator1,
            this.menuEditEdit,
            this.menuEditWatcherSettings,
            this.menuEditLockMonths});
      this.userContextMenu.Name = "userContextMenu";
      this.userContextMenu.Size = new System.Drawing.Size(263, 120);
      // 
      // menuEditAdd
      // 
      this.controlState.SetControlKey(this.menuEditAdd, "menuEditAdd");
      this.menuEditAdd.Name = "menuEditAdd";
      this.menuEditAdd.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
      this.menuEditAdd.Size = new System.Drawing.Size(262, 22);
      this.menuEditAdd.Text = "&Add ...";
      this.menuEditAdd.Click += new System.EventHandler(this.OnAddUserProfile);
      // 
      // toolStripSeparator1
      // 
      this.controlState.SetControlKey(this.toolStripSeparator1, "toolStripSeparator1");
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new System.Drawing.Size(259, 6);
      // 
      // menuEditEdit
      // 
      this.controlState.SetControlKey(this.menuEditEdit, "menuEditEdit");
      this.menuEditEdit.Image = global::TellaLin.Profiles.Properties.Resources.User;
      this.menuEditEdit.Name = "menuEditEdit";
      this.menuEditEdit.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E)));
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
      // controlState
      // 
      this.controlState.Section = "ProfilesContent";
      // 
      // ProfilesContent
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.controlState.SetControlKey(this, "LocalizedControl");
      this.Controls.Add(this.splitContainer);
      this.Name = "ProfilesContent";
      this.Size = new System.Drawing.Size(595, 335);
      this.Load += new System.EventHandler(this.OnLoad);
      this.splitContainer.Panel1.ResumeLayout(false);
      this.splitContainer.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
      this.splitContainer.ResumeLayout(false);
      this.userContextMenu.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.SplitContainer splitContainer;
    private System.Windows.Forms.TreeView roleTree;
    private TellaLin.CommonDialogs.Core.TellaLinListView userView;
    private System.Windows.Forms.ContextMenuStrip userContextMenu;
    private System.Windows.Forms.ToolStripMenuItem menuEditAdd;
    private System.Windows.Forms.ToolStripMenuItem menuEditEdit;
    private CtrlState.ControlStateExtender controlState;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripMenuItem menuEditWatcherSettings;
    private System.Windows.Forms.ToolStripMenuItem menuEditLockMonths;

    private enum Resources
    {
      [ResourceKey("Profiles", "RolesRoot", "Roles", Resource.LocalizedString)]
      RolesRoot,

      [ResourceKey("Profiles", "LogonName", "Logon Name", Resource.LocalizedString)]
      LogonName,

      [ResourceKey("Profiles", "UserName", "User Name", Resource.LocalizedString)]
      UserName,

      [ResourceKey("Profiles", "Password", "Password", Resource.LocalizedString)]
      Password,

      [ResourceKey("Profiles", "Rights", "Rights", Resource.LocalizedString)]
      Rights,

      [ResourceKey("Profiles", "Employment", "Employment", Resource.LocalizedString)]
      Employment,

      [ResourceKey("Profiles", "SelfEmployed", "Self-employed", Resource.LocalizedString)]
      SelfEmployed,

      [ResourceKey("Profiles", "Employed", "Employed", Resource.LocalizedString)]
      Employed,

      [ResourceKey("Profiles", "DeleteProfilesPhysicalQuestion", "Do you want to delete the selected users?\r\nAll related data will be deleted physically.", Resource.LocalizedString)]
      DeleteProfilesPhysical,

      [ResourceKey("Profiles", "DeleteProfilPhysicalQuestion", "Do you want to delete the user \"{0}\"?\r\nAll related data will be deleted physically.", Resource.LocalizedString)]
      DeleteProfilPhysical,

      [ResourceKey("Profiles", "ApplicationKeys", "Licence", Resource.LocalizedString)]
      License,

    }
  }
}
