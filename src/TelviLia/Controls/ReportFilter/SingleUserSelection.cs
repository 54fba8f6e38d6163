/*
 * Shows a drop-down list in a group box so a caller can pick one authorized user. The caller first
 * calls Initialize with a connection and a user id, which fills the binding source and preselects
 * the matching user. FilteredUserId then reads the current pick, and each change of the combo box
 * index is passed on through SelectionChanged.
 */
namespace TellaLin.TelviLia.Controls.ReportFilter
{
  using System;
  using System.Collections.Generic;
  using System.Windows.Forms;
  using TellaLin.Dao;
  using TellaLin.Locale;
  using TellaLin.Dao.Users;
  using static TellaLin.Business.Factory;
  using TellaLin.Dao.Core;

  /// <summary>
  /// Lets the user select a single authorized user.
  /// </summary>
  public class SingleUserSelection : LocalizedControl
  {
    public event Action SelectionChanged;

    ITellaLinConnection connection;

    private System.ComponentModel.IContainer components;
    private GroupBox groupUser;
    private ComboBox lstProfiles;
    private CtrlState.ControlStateExtender controlState;
    private BindingSource userBinding;

    public SingleUserSelection()
    {
      InitializeComponent();
    }

    public ITellaLinConnection Connection
    {
      get { return this.connection; }
    }

    /// <summary>
    /// Returns Guid.Empty when no item is selected, for example before Initialize has run or when
    /// the list is empty. Otherwise it returns the Id of the selected item, read through a cast to
    /// IEntity.
    /// </summary>
    public Guid FilteredUserId
    {
      get
      {
        if (lstProfiles.SelectedItem == null)
          return Guid.Empty;
        else
          return ((IEntity)lstProfiles.SelectedItem).Id;
      }
    }

    public void Initialize(ITellaLinConnection connectionParameter, Guid userIdParameter)
    {
      this.connection = connectionParameter;
      // The stub is created fresh on each call, so the list holds whatever SearchAuthorizedUsers
      // returns for it. If userIdParameter matches no returned user, the loop below leaves the
      // selection as it is.
      List<IUser> users = UserService.SearchAuthorizedUsers(Connection, new UserSearchStub());     
      userBinding.DataSource = users;
      foreach (IUser user in users)
        if (user.Id == userIdParameter)
          lstProfiles.SelectedItem = user;
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      // OnLoad also runs inside the designer, so the control state is only initialized at run
      // time.
      if (DesignMode)
        return;

      controlState.Initialize(this);
    }

    private void OnSelectionChanged(object sender, EventArgs e)
    {
      if (SelectionChanged != null)
        SelectionChanged();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
        components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.groupUser = new System.Windows.Forms.GroupBox();
      this.lstProfiles = new System.Windows.Forms.ComboBox();
      this.userBinding = new System.Windows.Forms.BindingSource(this.components);
      this.controlState = new CtrlState.ControlStateExtender();
      this.groupUser.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.userBinding)).BeginInit();
      this.SuspendLayout();
      // 
      // groupUser
      // 
      this.groupUser.AutoSize = true;
      this.groupUser.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.controlState.SetControlKey(this.groupUser, "groupUser");
      this.groupUser.Controls.Add(this.lstProfiles);
      this.groupUser.Dock = System.Windows.Forms.DockStyle.Fill;
      this.groupUser.Location = new System.Drawing.Point(0, 0);
      this.groupUser.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.groupUser.Name = "groupUser";
      this.groupUser.Padding = new System.Windows.Forms.Padding(12);
      this.groupUser.Size = new System.Drawing.Size(301, 76);
      this.groupUser.TabIndex = 4;
      this.groupUser.TabStop = false;
      this.groupUser.Text = "User Selection";
      // 
      // lstProfiles
      // 
      this.controlState.SetControlKey(this.lstProfiles, "lstProfiles");
      this.lstProfiles.DataSource = this.userBinding;
      this.lstProfiles.DisplayMember = "SaveAsName";
      this.lstProfiles.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lstProfiles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.lstProfiles.FormattingEnabled = true;
      this.lstProfiles.Location = new System.Drawing.Point(12, 27);
      this.lstProfiles.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.lstProfiles.Name = "lstProfiles";
      this.lstProfiles.Size = new System.Drawing.Size(277, 24);
      this.lstProfiles.TabIndex = 2;
      this.lstProfiles.SelectedIndexChanged += new System.EventHandler(this.OnSelectionChanged);
      // 
      // userBinding
      // 
      this.userBinding.DataSource = typeof(TellaLin.Dao.Users.IUser);
      // 
      // controlState
      // 
      this.controlState.Section = "SingleUserSelection";
      // 
      // SingleUserSelection
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.controlState.SetControlKey(this, "LocalizedControl");
      this.Controls.Add(this.groupUser);
      this.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
      this.Name = "SingleUserSelection";
      this.Size = new System.Drawing.Size(301, 76);
      this.groupUser.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.userBinding)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
