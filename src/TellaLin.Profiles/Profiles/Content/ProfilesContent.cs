/*
 * Shows the application's users as a role tree beside a detailed user list, and lets the list be
 * sorted, edited, deleted, dragged between roles, pasted and month-locked. Initialize runs on Load
 * and must run before anything else here, because it creates the rights nodes and list columns
 * that the other methods read. Choosing a tree node puts its rights into the shared userSearch
 * filter. OnUpdateUserList then reloads users and their licenses through Factory services,
 * rebuilds the list and recounts the nodes. The users list backs the rows, which sorting,
 * selection and deletion read. Actions that change data end by reloading the list or by publishing
 * UpdateUserProfileList, which reaches Handle through the event aggregator.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CtrlState;
using TellaLin.Business;
using TellaLin.Business.Client;
using TellaLin.CommonDialogs;
using TellaLin.CommonDialogs.Core;
using TellaLin.Dao;
using TellaLin.Dao.Core;
using TellaLin.Dao.Licensing;
using TellaLin.Dao.Users;
using TellaLin.Enums.Core;
using TellaLin.Enums.Settings;
using TellaLin.Enums.Users;
using TellaLin.Metro.Wpf.Controller;
using TellaLin.Metro.Wpf.EventAggregation;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Profiles.Properties;
using TellaLin.UIDataModel.Clipboard;
using TellaLin.UIDataModel.Grids;
using TellaLin.UIDataModel.Licensing;
using TellaLin.TelviLia.Controls.Core;
using TellaLin.TelviLia.Controls.Events;
using TellaLin.TelviLia.Controls.NavigationEvents;
using TellaLin.Utils;
using TellaLin.Wpf.Common.UI.NavigationEvents;

namespace TellaLin.Profiles.Content
{
  public partial class ProfilesContent
    : TellaLinControl,
      // ReSharper disable once RedundantExtendsListEntry
      IHandleMessage<UpdateUserProfileList>
  {
    /// <summary>
    /// String constants whose values match the node keys that Initialize passes to
    /// roleRoot.Nodes.Add.
    /// </summary>
    public static class URC
    {
      public const string None = "None";
      public const string View = "View";
      public const string Edit = "Edit";
      public const string Full = "Full";
      public const string Admin = "Admin";
      public const string HR = "HumanResource";
    }




    /// <summary>
    /// Root and rights nodes are created by Initialize and compared by reference in the selection
    /// and drop handlers to map a node to a UserRights value.
    /// </summary>
    private TreeNode roleRoot;
    private TreeNode adminNode;
    private TreeNode humanResourceNode;
    private TreeNode fullNode;
    private TreeNode editNode;
    private TreeNode viewNode;
    private TreeNode noneNode;
    /// <summary>
    /// Shared filter: tree selection sets its Rights, OnUpdateUserList searches with it, and
    /// OnPasteUserProfiles uses its Rights as the target rights for pasted users.
    /// </summary>
    private readonly IUserSearch userSearch = new UserSearchStub();
    /// <summary>
    /// Flipped before every sort, so the first column click sorts descending (-1) and the next
    /// ascending (+1). It is shared by all columns and is not reset when the clicked column
    /// changes.
    /// </summary>
    private int sortDirection = 1;
    protected readonly string[] DravaTiaProApplicationKey =
    {
      ProductLineHelper.ToApplicationKey(ProductLine.TellaLin_WorkingHours)
    };


    /// <summary>
    /// Builds only the designer controls; unlike the connection constructor it does not initialize
    /// controlState.
    /// </summary>
    public ProfilesContent()
    {
      InitializeComponent();
    }

    public ProfilesContent(ITellaLinConnection connectionParameter)
      : base(connectionParameter)
    {
      InitializeComponent();
      // Runs after InitializeComponent so that the control keys assigned there already exist when
      // controlState initializes.
      controlState.Initialize(this);
    }


    /// <summary>
    /// Rows currently shown in userView; null until the first OnUpdateUserList, which OnSort and
    /// SelectedUsers check for.
    /// </summary>
    private List<UserWithLicenseInfo> users;

    private void Initialize()
    {
      if (DesignMode)
        return;

      // Subscribing is what routes UpdateUserProfileList messages to Handle below.
      Kernel.Instance.EventAggregator.Subscribe(this);

      // Clearing also removes the designer's placeholder "Root1" node before the localized tree is
      // built.
      roleTree.Nodes.Clear();
      roleRoot = roleTree.Nodes.Add(Reader.GetRegisteredString(this, Resources.RolesRoot));
      adminNode = roleRoot.Nodes.Add("Admin", Reader.GetRegisteredString(this, UserRights.Admin));
      humanResourceNode = roleRoot.Nodes.Add("HumanResource", Reader.GetRegisteredString(this, UserRights.HumanResource));
      fullNode = roleRoot.Nodes.Add("Full", Reader.GetRegisteredString(this, UserRights.Full));
      editNode = roleRoot.Nodes.Add("Edit", Reader.GetRegisteredString(this, UserRights.Edit));
      viewNode = roleRoot.Nodes.Add("View", Reader.GetRegisteredString(this, UserRights.View));
      noneNode = roleRoot.Nodes.Add("None", Reader.GetRegisteredString(this, UserRights.None));
      roleTree.ExpandAll();

      // Column order must match the order in which AddToView appends subitems and the indices that
      // OnSort switches on: 0 logon, 1 password, 2 user name, 3 rights, 4 employment, 5 license.
      userView.Columns.Clear();
      userView.Columns.Add(Reader.GetRegisteredString(this, Resources.LogonName)).Width = 160;
      userView.Columns.Add(Reader.GetRegisteredString(this, Resources.Password)).Width = 100;
      userView.Columns.Add(Reader.GetRegisteredString(this, Resources.UserName)).Width = 160;
      userView.Columns.Add(Reader.GetRegisteredString(this, Resources.Rights)).Width = 100;
      userView.Columns.Add(Reader.GetRegisteredString(this, Resources.Employment)).Width = 100;
      userView.Columns.Add(Reader.GetRegisteredString(this, Resources.License)).Width = 300;
      userView.Columns[1].TextAlign = HorizontalAlignment.Center;
    }

    /// <summary>
    /// Appends the number of users with each right to the node labels, for example "Admin (2)" when
    /// two users have Admin rights. It searches with a new, empty stub rather than userSearch, so
    /// the counts cover all users whatever node is selected.
    /// </summary>
    public void UpdateNodes()
    {
      if (DesignMode)
        return;
      if (!IsConnected)
        return;

      List<IUser> entities = Factory.UserService.SearchUsers(Connection, new UserSearchStub());

      adminNode.Text = string.Format("{0} ({1})",
                                     Reader.GetRegisteredString(this, UserRights.Admin),
                                     entities.Count(u => u.Rights == UserRights.Admin));
      humanResourceNode.Text = string.Format("{0} ({1})",
                                             Reader.GetRegisteredString(this, UserRights.HumanResource),
                                             entities.Count(u => u.Rights == UserRights.HumanResource));
      fullNode.Text = string.Format("{0} ({1})",
                                    Reader.GetRegisteredString(this, UserRights.Full),
                                    entities.Count(u => u.Rights == UserRights.Full));
      editNode.Text = string.Format("{0} ({1})",
                                    Reader.GetRegisteredString(this, UserRights.Edit),
                                    entities.Count(u => u.Rights == UserRights.Edit));
      viewNode.Text = string.Format("{0} ({1})",
                                    Reader.GetRegisteredString(this, UserRights.View),
                                    entities.Count(u => u.Rights == UserRights.View));
      noneNode.Text = string.Format("{0} ({1})",
                                    Reader.GetRegisteredString(this, UserRights.None),
                                    entities.Count(u => u.Rights == UserRights.None));
    }

    private void OnAfterSelectTreeNode(object sender, TreeViewEventArgs e)
    {
      // Nothing reloads in design mode, or when the list's Tag equals the newly selected node.
      if (userView.Tag == e.Node || DesignMode)
        return;

      if (!IsConnected)
      {
        // Without a connection the list is only emptied; no search is made.
        userView.Items.Clear();
        return;
      }

      // Reset first so that the root node, which matches none of the checks below, searches
      // without a rights filter and lists all users.
      userSearch.Rights = null;
      if (e.Node == adminNode)
        userSearch.Rights = UserRights.Admin;
      if (e.Node == humanResourceNode)
        userSearch.Rights = UserRights.HumanResource;
      if (e.Node == fullNode)
        userSearch.Rights = UserRights.Full;
      if (e.Node == editNode)
        userSearch.Rights = UserRights.Edit;
      if (e.Node == viewNode)
        userSearch.Rights = UserRights.View;
      if (e.Node == noneNode)
        userSearch.Rights = UserRights.None;

      OnUpdateUserList(sender);
    }

    /// <summary>
    /// The item key is the user id as a string, which SelectedUsers looks up with ContainsKey; Tag
    /// holds the Guid itself, which SelectedUserId casts back.
    /// </summary>
    private void AddToView(UserWithLicenseInfo user)
    {
      ListViewItem item = userView.Items.Add(user.UserId.ToString(), user.LogonName, String.Empty);
      item.Tag = user.UserId;
      // Only a mask or an empty cell is shown, depending on whether a hash is stored.
      item.SubItems.Add(string.IsNullOrEmpty(user.Md5PassHash) ? string.Empty : "*****");
      item.SubItems.Add(user.UserName);
      item.SubItems.Add(Reader.GetRegisteredString(this, user.Rights));
      item.SubItems.Add(user.SelfEmployed
                          ? Reader.GetRegisteredString(this, Resources.SelfEmployed)
                          : Reader.GetRegisteredString(this, Resources.Employed));
      // When Licenses is null the license column is left out, so such a row has one subitem fewer.
      if (user.Licenses != null)
      {
        // Each license key is looked up in the "ApplicationKeys" resource section, and the results
        // are joined with ", ".
        item.SubItems.Add(string.Join(", ",
                                      user.Licenses.Select(
                                        license => Reader.GetRegisteredString("ApplicationKeys", license.Key))));
      }
    }


    /// <summary>
    /// Handles the OnLoad event of the ProfilesContent control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
    private void OnLoad(object sender, EventArgs e)
    {
      // The design viewer calls this method when the user control should be initialized.
      Initialize();
    }


    /// <summary>
    /// Handles the OnSort event of the control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="T:System.Windows.Forms.ColumnClickEventArgs"/> instance containing the event data.</param>
    private void OnSort(object sender, ColumnClickEventArgs e)
    {
      // Before the first load there are no rows to sort.
      if (users == null)
        return;
      sortDirection *= -1;
      if (e.Column == 0)
        users.Sort((uc1, uc2) => uc1.LogonName.CompareTo(uc2.LogonName) * sortDirection);
      if (e.Column == 1)
        users.Sort((uc1, uc2) => string.Compare(uc1.Md5PassHash, uc2.Md5PassHash) * sortDirection);
      if (e.Column == 2)
        users.Sort((uc1, uc2) => uc1.UserName.CompareTo(uc2.UserName) * sortDirection);
      if (e.Column == 3)
        users.Sort((uc1, uc2) => uc1.Rights.CompareTo(uc2.Rights) * sortDirection);
      if (e.Column == 4)
        users.Sort((uc1, uc2) => uc1.SelfEmployed.CompareTo(uc2.SelfEmployed) * sortDirection);
      // Compares the space-joined license keys; when either user or either license collection is
      // null, the comparer returns sortDirection.
      if (e.Column == 5)
        users.Sort((uc1, uc2) => uc1 != null && uc2 != null && uc1.Licenses != null && uc2.Licenses != null
                                   ? string.Join(" ", uc1.Licenses.Keys).CompareTo(string.Join(" ", uc2.Licenses.Keys)) *
                                     sortDirection
                                   : sortDirection);

      // Rebuilds the rows from the sorted in-memory list without querying the server again.
      userView.SuspendLayout();
      userView.Items.Clear();
      users.ForEach(AddToView);
      userView.ResumeLayout();
    }


    /// <summary>
    /// Response from own Tree control event !
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    private void OnUpdateUserList(object sender)
    {
      // A new list replaces the old one, so without a connection the view ends up empty.
      users = new List<UserWithLicenseInfo>();
      if (IsConnected)
      {
        // Licenses for all application keys are loaded once with the same filter, then matched to
        // each user by UserId; users without a match get a row without license info.
        var allUserLicenses = Factory.GetTpClientLicensingService(Factory.AllApplicationKeys).SearchUserLicenses(Connection, userSearch);
        List<IUser> entities = Factory.UserService.SearchUsers(Connection, userSearch);
        entities.ForEach(user =>
        {
          var userUserLicenses = allUserLicenses.Where(match => match.UserId == user.Id).ToList();
          if (userUserLicenses.Any())
            users.Add(new UserWithLicenseInfo(user, userUserLicenses));
          else
            users.Add(new UserWithLicenseInfo(user));
        });
      }

      userView.SuspendLayout();
      // Scroll position and selection are kept by index, not by user, because the items are
      // recreated. For example, a top index of 12 is not restored when only 10 rows come back, and
      // a selection at index 3 lands on whichever user is third after the reload.
      int topItemIndex = userView.TopItem != null ? userView.TopItem.Index : 0;
      IList<int> selectedIndices = userView.SelectedIndices.Cast<int>().ToList();
      userView.Items.Clear();
      // Records which control started this reload.
      userView.Tag = sender;
      users.ForEach(AddToView);
      // Exceptions while restoring scroll position or selection are swallowed so that the reload
      // itself still completes.
      try
      {
        if (userView.Items.Count > topItemIndex)
          userView.TopItem = userView.Items[topItemIndex];
        foreach (ListViewItem item in userView.Items.Cast<ListViewItem>().Where((item, index) => selectedIndices.Contains(index)))
          item.Selected = true;
      }
      catch (Exception)
      {
        // ignored
      }

      userView.ResumeLayout();

      // The node counts are refreshed after every reload.
      UpdateNodes();
    }

    
    /// <summary>
    /// Returns Guid.Empty unless exactly one row is selected, so multiple selections count as no
    /// selection for the single-user actions.
    /// </summary>
    private Guid SelectedUserId
    {
      get
      {
        if (userView.SelectedItems.Count != 1)
          return Guid.Empty;
        return (Guid)userView.SelectedItems[0].Tag;
      }
    }

    public void RefreshContent()
    {
      // Passes the control itself as sender, so the list's Tag becomes this control.
      OnUpdateUserList(this);
    }

    /// <summary>
    /// With two or more rows selected SelectedUserId is empty, so a double-click opens the add
    /// dialog rather than the edit dialog.
    /// </summary>
    private void OnMouseDoubleClick(object sender, MouseEventArgs e)
    {
      // On Empty selection open add dialog else attempt to open edit dialog
      if (TypeHelper.IsEmpty(SelectedUserId))
        OnAddUserProfile(sender, e);
      else
        OnEditUserProfile(sender, e);
    }

    // Edit selected User-profile !

    /// <summary>
    /// Handler.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
    public void OnEditUserProfile(object sender, EventArgs e)
    {
      var userId = SelectedUserId;
      if (!IsConnected || TypeHelper.IsEmpty(userId))
        return;

      try
      {
        // Editing is handed to whatever subscriber handles NavigateToEditUserProfile; the list is
        // reloaded right after the message is published.
        Kernel.Instance.EventAggregator.PublishMessage<NavigateToEditUserProfile>(
          new NavigateToEditUserProfile(TpClientServiceLocator.Authentication, userId));
        OnUpdateUserList(sender);
      }
      catch (Exception ex)
      {
        ApplicationHelper.ShowException(this, null, ex);
      }
    }

    public void OnEditWatcherSettings(object sender, EventArgs e)
    {
      Guid userId = SelectedUserId;
      if (!IsConnected || TypeHelper.IsEmpty(userId))
        return;
      try
      {
        // The watcher settings dialog is shown modally for the single selected user and disposed
        // when closed.
        using (var dialog = new WatcherOptionDialog(Connection, userId, false))
        {
          dialog.ShowDialog(this);
        }
      }
      catch (Exception ex)
      {
        ApplicationHelper.ShowException(this, null, ex);
      }
    }

    /// <summary>
    /// Add new user-profile !
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
    public void OnAddUserProfile(object sender, EventArgs e)
    {
      var authInfo = TpClientServiceLocator.Authentication;

      var message = new NavigateToCreateUserProfile(authInfo);
      // The returned message is used in place of the one sent, so a subscriber can set
      // DialogResult on it.
      message = Kernel.Instance.EventAggregator.PublishMessage<NavigateToCreateUserProfile>(message);
      if (message.DialogResult.HasValue)
      {
        // Only a true result publishes UpdateUserProfileList, which reaches Handle on subscribed
        // instances; a null or false result leaves the list unchanged.
        if (message.DialogResult.Value)
        {
          Kernel.Instance.EventAggregator.PublishMessage(new UpdateUserProfileList());
        }
      }
    }

    /// <summary>
    /// Maps the selected rows back to their user objects through the string key set in AddToView.
    /// The items are UserWithLicenseInfo instances returned as IUser, and
    /// DeleteMultipleUserProfiles casts them back.
    /// </summary>
    private List<IUser> SelectedUsers
    {
      get
      {
        if (users == null)
          return new List<IUser>();

        List<UserWithLicenseInfo> selectedItems = users.FindAll(user => userView.SelectedItems.ContainsKey(user.UserId.ToString()));
        var result = new List<IUser>();
        selectedItems.ForEach(user => result.Add(user));

        return result;
      }
    }

    public bool GetConnectionState(object callingCtrl)
    {
      // The calling control argument is ignored.
      return IsConnected;
    }

    /// <summary>
    /// Handles the OnMouseUp event of the control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="T:System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
    private void OnMouseUp(object sender, MouseEventArgs e)
    {
      // Return on everything but the right mouse button click
      if (e.Button != MouseButtons.Right)
        return;
      // Register !
      Reader.Register(userContextMenu);
      // The control state is refreshed before the menu opens, and the menu is placed at the click
      // point relative to userView.
      controlState.Refresh();
      // The menu opens at the click point, relative to userView.
      userContextMenu.Show(userView, e.X, e.Y);
      Reader.DeRegister(userContextMenu);
    }

    /// <summary>
    /// Handles the OnMouseMove event of the control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="T:System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
    private void OnMouseMove(object sender, MouseEventArgs e)
    {
      // A drag starts on any mouse move while the left button is held and at least one row is
      // selected. DoDragDrop blocks until the drop ends, and any error is shown in a message.
      try
      {
        // Check if there is anything selected and if we drag and drop
        if (e.Button == MouseButtons.Left)
        {
          if (!IsConnected)
            return;

          List<IUser> selectedUsers = SelectedUsers;
          if (selectedUsers.Count > 0)
          {
            List<UserColumn> columns = GetColumns();
            // The drag data carries the selected users, the columns from GetColumns and a Copy
            // command that OnDragDrop reads back.
            IDataObject data = ClientFactory.UserExportService.CreateClipboardData(
              columns, selectedUsers, ViewingSystem.TbdWeeks, ClipboardCommand.Copy);
            userView.DoDragDrop(data, DragDropEffects.Copy | DragDropEffects.Move);
          }
        }
      }
      catch (Exception ex)
      {
        ApplicationHelper.ShowException(this, null, ex);
      }
    }

    /// <summary>
    /// The fixed set of five user columns placed on the clipboard data for a drag.
    /// </summary>
    private static List<UserColumn> GetColumns()
    {
      return new List<UserColumn>
        {
          UserColumn.EmployeeNumberDescription,
          UserColumn.EmployeeFirstName,
          UserColumn.EmployeeLastNameDescription,
          UserColumn.EmployeeForename,
          UserColumn.LogonDescription
        };
    }

    /// <summary>
    /// Handles the OnDragEnter event of the control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="T:System.Windows.Forms.DragEventArgs"/> instance containing the event data.</param>
    private void OnDragEnter(object sender, DragEventArgs e)
    {
      IDataObject data = e.Data;
      if (data == null)
      {
        e.Effect = DragDropEffects.None;
        return;
      }

      // Only data offered under the IUser type name is accepted; the Copy command is written into
      // the data so the drop handler can read it.
      if (data.GetDataPresent(typeof(IUser).FullName))
      {
        e.Effect = DragDropEffects.Move;
        data.SetData(typeof(ClipboardCommand), ClipboardCommand.Copy);
      }
      else
      {
        e.Effect = DragDropEffects.None;
      }
    }

    /// <summary>
    /// Handles the OnDragDrop event of the control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="T:System.Windows.Forms.DragEventArgs"/> instance containing the event data.</param>
    private void OnDragDrop(object sender, DragEventArgs e)
    {
      // Data dropped on the role tree is applied to that role, and the list is reloaded in finally
      // whether or not the drop succeeds.
      try
      {
        IDataObject data = e.Data;
        if (data == null)
          return;

        // Check source node hit rights node ...
        Point clientPoint = roleTree.PointToClient(new Point(e.X, e.Y));
        // The drop point arrives in screen coordinates and is converted to tree coordinates before
        // the hit test.
        TreeViewHitTestInfo treeNode = roleTree.HitTest(clientPoint);
        // Stays null when the drop misses every rights node, and CopyPasteUsers then keeps each
        // user's current rights.
        UserRights? rights = null;
        if (treeNode.Node == roleRoot)
          userSearch.Rights = null;
        if (treeNode.Node == adminNode)
          rights = UserRights.Admin;
        if (treeNode.Node == humanResourceNode)
          rights = UserRights.HumanResource;
        if (treeNode.Node == fullNode)
          rights = UserRights.Full;
        if (treeNode.Node == editNode)
          rights = UserRights.Edit;
        if (treeNode.Node == viewNode)
          rights = UserRights.View;
        if (treeNode.Node == noneNode)
          rights = UserRights.None;

        // Reads the command that OnDragEnter stored in the same data object.
        var command = (ClipboardCommand)data.GetData(typeof(ClipboardCommand));
        var selUsers = (IList<IUser>)data.GetData(typeof(IUser));
        CopyPasteUsers(selUsers, rights, command);
      }
      catch (Exception ex)
      {
        ApplicationHelper.ShowException(this, null, ex);
      }
      finally
      {
        OnUpdateUserList(sender);
      }
    }

    /// <summary>
    /// Handles the Delete event of the userDeleteMenuItem control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
    public void OnDeleteUserProfiles(object sender, EventArgs e)
    {
      try
      {
        // Both the current identity and the current principal are passed on so that neither can be
        // deleted.
        var currentUserId = ApplicationHelper.Identity.Value;
        var currentLogonId = ApplicationHelper.Principal.Value;
        List<IUser> userLogons = SelectedUsers;
        if (userLogons.Count == 0)
          return;

        // One user gets a confirmation naming that user; several users share one general
        // confirmation.
        if (userLogons.Count == 1)
          DeleteSingleUserProfile(userLogons[0], currentUserId, currentLogonId);
        else
          DeleteMultipleUserProfiles(userLogons, currentUserId, currentLogonId);
      }
      catch (Exception ex)
      {
        ApplicationHelper.ShowException(this, null, ex);
      }

      // Runs outside the try, so the list is reloaded even after an error was shown.
      OnUpdateUserList(sender);
    }

    private void DeleteSingleUserProfile(IUser profile, Guid currentUserId, Guid currentLogonId)
    {
      if (profile == null)
        return;
      // The current user is skipped silently, with no question or message.
      if (profile.UserId == currentUserId
        || profile.UserId == currentLogonId) // check whether the user to remove is the current one
        return;
      if (ApplicationHelper.ShowQuestion(this, Reader, Resources.DeleteProfilPhysical, profile.SaveAsName) ==
          DialogResult.Yes)
      {
        Factory.UserService.DeleteUser(Connection, profile.UserId,
                                       DeleteMode.ExactDelete);
      }
    }

    private void DeleteMultipleUserProfiles(List<IUser> userLogons, Guid currentUserId, Guid currentLogonId)
    {
      // A single confirmation covers all selected users; declining deletes nothing.
      if (ApplicationHelper.ShowQuestion(this, Reader, Resources.DeleteProfilesPhysical) != DialogResult.Yes)
        return;

      // The cast is valid because SelectedUsers returns the UserWithLicenseInfo rows.
      foreach (UserWithLicenseInfo user in userLogons)
      {
        // Each deletion has its own try, so a failure for one user is shown and the loop continues
        // with the rest.
        try
        {
          if (user == null)
            continue;
          if (user.UserId == currentUserId
            || user.UserId == currentLogonId) // check whether the user to remove is the current one
            continue;
          Factory.UserService.DeleteUser(Connection, user.UserId, DeleteMode.ExactDelete);
        }
        catch (Exception ex)
        {
          ApplicationHelper.ShowException(this, null, ex);
        }
      }
    }

    /// <summary>
    /// Handles the OnPasteUserProfile event of the control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
    public void OnPasteUserProfiles(object sender, EventArgs e)
    {
      try
      {
        var data = Clipboard.GetDataObject();
        if (data == null)
          return;
        if (!data.GetDataPresent(typeof(IUser).FullName))
          return;
        var command = (ClipboardCommand)data.GetData(typeof(ClipboardCommand));
        var selUsers = (IList<IUser>)data.GetData(typeof(IUser));
        // Pasted users get the rights of the node currently selected in the tree; with the root
        // selected, Rights is null and each user keeps its rights.
        CopyPasteUsers(selUsers, userSearch.Rights, command);
      }
      catch (Exception ex)
      {
        ApplicationHelper.ShowException(this, null, ex);
      }
      finally
      {
        OnUpdateUserList(sender);
      }
    }

    /// <summary>
    /// Each user is reloaded from the server by UserId, given the new rights and saved again. For
    /// example, a View user dropped on the Edit node is loaded, set to Edit and saved. Any command
    /// other than Copy throws ArgumentOutOfRangeException, which the callers catch and show.
    /// </summary>
    private void CopyPasteUsers(IList<IUser> selectedUsers, UserRights? newRights, ClipboardCommand command)
    {
      // Recreate and save all Users (passwords !)
      foreach (IUser entity in selectedUsers)
      {
        IUser newEntity;
        switch (command)
        {
          case ClipboardCommand.Copy:
            newEntity = Factory.UserService.LoadUser(Connection, entity.UserId);
            break;
          default:
            throw new ArgumentOutOfRangeException();
        }

        // The logged-in principal is skipped, so a user cannot change their own rights this way.
        if (newEntity.Id != ApplicationHelper.Principal) // skip the currently logged in user
        {
          newEntity.Rights = newRights ?? newEntity.Rights;
          Factory.UserService.SaveUser(Connection, newEntity);
        }
      }
    }

    /// <summary>
    /// Handles the OnLockMonths event of the control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
    public void OnLockMonths(object sender, EventArgs e)
    {
      try
      {
        List<IUser> selectedUsers = SelectedUsers;
        if (selectedUsers.Count == 0)
          return;

        using (var dialog = new SummaryLockingDialog(Connection, selectedUsers.Select(u => u.UserId)))
        {
          // The list is refreshed only when the locking dialog closes with OK.
          if (dialog.ShowDialog(this) == DialogResult.OK)
            RefreshContent();
        }
      }
      catch (Exception ex)
      {
        ApplicationHelper.ShowException(this, null, ex);
      }
    }

    /// <summary>
    /// Handles the specified message.
    /// </summary>
    /// <param name="message">The message.</param>
    public void Handle(UpdateUserProfileList message)
    {
      // Reloads the list with the current filter whenever any sender publishes
      // UpdateUserProfileList.
      RefreshContent();
    }
  }
}
