/*
 * Shows license categories as a tree and the users of the selected category in a list, and lets
 * the user grant or revoke licenses. Selecting a tree node sets searchKeys, and
 * OnUpdateLicenseList then queries users and licenses, filters them into users, fills the list and
 * calls UpdateNodes to refresh the per-node counts. Dragging users from the list onto a tree node
 * registers them under that node's keys; on a move it also unregisters the keys of the category
 * that was being viewed. Context menu items open dialogs or call the licensing service directly,
 * and each path ends with RefreshContent. searchKeys and users are the shared state that sorting,
 * selection and drag-drop all read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using TellaLin.Business;
using TellaLin.Business.Client;
using TellaLin.Dao;
using TellaLin.UIDataModel;
using TellaLin.Profiles.Menu;
using TellaLin.CommonDialogs.Core;
using TellaLin.Dao.Users;
using TellaLin.Utils;
using TellaLin.Dao.Licensing;
using TellaLin.Enums.Users;
using TellaLin.Enums.Core;
using TellaLin.UIDataModel.Clipboard;
using TellaLin.Enums.Settings;
using TellaLin.UIDataModel.Grids;
using TellaLin.UIDataModel.Licensing;

namespace TellaLin.Profiles.Content
{
    public class LicenseContent : TellaLinControl
    {
        /// <summary>
        /// Keys passed to Reader.GetRegisteredString to fetch the display text for tree nodes and
        /// column headers.
        /// </summary>
        private enum Resources : int
        {
            LicenseRoot,
            LogonName,
            UserName,
            Password,
            Rights,
            TellaLinPro,
            PzeTerminalLicense,
            PzeWatcherLicense,
            PzeStudioLicense,
            License,
            NoLicense
        }

        /// <summary>
        /// Search criteria shared by the list queries; its Rights filter is reset to null on every
        /// node selection and drop. UpdateNodes builds fresh stubs instead, so the node counts are
        /// not narrowed by this object.
        /// </summary>
        private readonly IUserSearch userSearch = new UserSearchStub();
        private TreeNode licenseRoot;
        private TreeNode tellaLinNode;
        private TreeNode terminalNode;
        private TreeNode watcherNode;
        private TreeNode studioNode;
        private TreeNode noLicenseNode;
        /// <summary>
        /// Rows behind userView in display order. OnUpdateLicenseList rebuilds it, OnSort reorders
        /// it, and SelectedUsers maps the list selection back to it.
        /// </summary>
        private List<UserWithLicenseInfo> users;
        /// <summary>
        /// Application keys of the node being viewed: Factory.AllApplicationKeys for the root, one
        /// key for an application node, and an empty array for the no-license node.
        /// </summary>
        private string[] searchKeys;
        /// <summary>
        /// Negated before every sort, so the first column click sorts descending. The toggle is
        /// shared across columns, so clicking a different column also flips the direction.
        /// </summary>
        private int sortDirection = 1;

        private System.ComponentModel.IContainer components;
        private CtrlState.ControlStateExtender controlState;
        private ToolStripMenuItem menuEditRemoveLicense;
        private ToolStripMenuItem menuEditAddLicense;
        private ContextMenuStrip userContextMenu;
        private TellaLinListView userView;
        private TreeView roleTree;
        private SplitContainer splitContainer;

        public LicenseContent()
        {
            InitializeComponent();
        }

        public LicenseContent(ITellaLinConnection tellaLinConnection) : base(tellaLinConnection)
        {
            InitializeComponent();
            // Runs after InitializeComponent, so that the keys assigned there with SetControlKey
            // already exist.
            controlState.Initialize(this);
        }

        private void OnLoad(object sender, EventArgs e)
        {
            try
            {
                Initialize();
            }
            catch (Exception ex)
            {
                ApplicationHelper.ShowException(this, null, ex);
            }
        }

        /// <summary>
        /// Replaces the designer's placeholder node with the license tree. The node names "Tp",
        /// "PZE", "WAT" and "STU" are the same application keys that the selection and drop
        /// handlers map to.
        /// </summary>
        private void Initialize()
        {
            if (DesignMode)
            {
                return;
            }
            roleTree.Nodes.Clear();
            licenseRoot = roleTree.Nodes.Add(Reader.GetRegisteredString(this, Resources.LicenseRoot));
            tellaLinNode = licenseRoot.Nodes.Add("Tp", string.Format("{0}", Reader.GetRegisteredString(this, Resources.TellaLinPro)));
            terminalNode = licenseRoot.Nodes.Add("PZE", string.Format("{0}", Reader.GetRegisteredString(this, Resources.PzeTerminalLicense)));
            watcherNode = licenseRoot.Nodes.Add("WAT", string.Format("{0}", Reader.GetRegisteredString(this, Resources.PzeWatcherLicense)));
            studioNode = licenseRoot.Nodes.Add("STU", string.Format("{0}", Reader.GetRegisteredString(this, Resources.PzeStudioLicense)));
            noLicenseNode = licenseRoot.Nodes.Add("-", Reader.GetRegisteredString(this, Resources.NoLicense));
            roleTree.ExpandAll();
            // Selecting the root raises AfterSelect. Because the root matches no application node,
            // searchKeys becomes all keys and the list loads with every user.
            roleTree.SelectedNode = licenseRoot;

            userView.Columns.Clear();
            userView.Columns.Add(Reader.GetRegisteredString(this, Resources.LogonName)).Width = 160;
            userView.Columns.Add(Reader.GetRegisteredString(this, Resources.Password)).Width = 100;
            userView.Columns.Add(Reader.GetRegisteredString(this, Resources.UserName)).Width = 160;
            userView.Columns.Add(Reader.GetRegisteredString(this, Resources.Rights)).Width = 100;
            userView.Columns.Add(Reader.GetRegisteredString(this, Resources.License)).Width = 300;
            // Column 1 holds the masked password, so it is centered.
            userView.Columns[1].TextAlign = HorizontalAlignment.Center;
        }

        /// <summary>
        /// Shows used/total key counts for each application by grouping all licenses by AppKey. For
        /// example, two "Tp" licenses with UsedKeys 3 and 5 and CountKeys 10 and 10 give "(8/20)".
        /// A key with no licenses shows "(0/0)".
        /// </summary>
        public void UpdateNodes()
        {
            if (DesignMode || !IsConnected)
            {
                return;
            }
            List<IApplicationLicense> licenses = Factory.GetTpClientLicensingService(Factory.AllApplicationKeys).GetApplicationLicenses(Connection);
            var groupingByApplication = licenses.GroupBy(l => l.AppKey);
            var groupingTp = groupingByApplication.FirstOrDefault(group => group.Key == "Tp");
            var groupingPzeTerminal = groupingByApplication.FirstOrDefault(group => group.Key == "PZE");
            var groupingPzeWatcher = groupingByApplication.FirstOrDefault(group => group.Key == "WAT");
            var groupingPzeStudio = groupingByApplication.FirstOrDefault(group => group.Key == "STU");

            tellaLinNode.Text = string.Format("{0} ({1}/{2})", Reader.GetRegisteredString(this, Resources.TellaLinPro), groupingTp == null ? 0 : groupingTp.Sum(license => license.UsedKeys), groupingTp == null ? 0 : groupingTp.Sum(license => license.CountKeys));
            terminalNode.Text = string.Format("{0} ({1}/{2})", Reader.GetRegisteredString(this, Resources.PzeTerminalLicense), groupingPzeTerminal == null ? 0 : groupingPzeTerminal.Sum(license => license.UsedKeys), groupingPzeTerminal == null ? 0 : groupingPzeTerminal.Sum(license => license.CountKeys));
            watcherNode.Text = string.Format("{0} ({1}/{2})", Reader.GetRegisteredString(this, Resources.PzeWatcherLicense), groupingPzeWatcher == null ? 0 : groupingPzeWatcher.Sum(license => license.UsedKeys), groupingPzeWatcher == null ? 0 : groupingPzeWatcher.Sum(license => license.CountKeys));
            studioNode.Text = string.Format("{0} ({1}/{2})", Reader.GetRegisteredString(this, Resources.PzeStudioLicense), groupingPzeStudio == null ? 0 : groupingPzeStudio.Sum(license => license.UsedKeys), groupingPzeStudio == null ? 0 : groupingPzeStudio.Sum(license => license.CountKeys));

            var allLicensedUsers = Factory.GetTpClientLicensingService(Factory.AllApplicationKeys).SearchUserLicenses(Connection, new UserSearchStub());
            var allUsers = Factory.UserService.SearchUsers(Connection, new UserSearchStub());
            // Counts users whose id appears in no user license of any application; this count is
            // shown on the no-license node.
            int remainUsers = allUsers.Count(u => allLicensedUsers.All(lu => lu.UserId != u.UserId));
            noLicenseNode.Text = string.Format("{0} ({1})", Reader.GetRegisteredString(this, Resources.NoLicense), remainUsers);
        }

        private void OnAfterSelectTreeNode(object sender, TreeViewEventArgs e)
        {
            if (userView.Tag == e.Node || DesignMode)
            {
                return;
            }
            // When there is no connection, the list is emptied and nothing is queried.
            if (!IsConnected)
            {
                userView.Items.Clear();
                return;
            }
            userSearch.Rights = null;
            // Starts from all keys. Any node not matched below, the root included, therefore lists
            // every user.
            searchKeys = Factory.AllApplicationKeys;
            if (e.Node == tellaLinNode)
            {
                searchKeys = new[] { "Tp" };
            }
            if (e.Node == terminalNode)
            {
                searchKeys = new[] { "PZE" };
            }
            if (e.Node == studioNode)
            {
                searchKeys = new[] { "STU" };
            }
            if (e.Node == watcherNode)
            {
                searchKeys = new[] { "WAT" };
            }
            if (e.Node == noLicenseNode)
            {
                searchKeys = new string[0];
            }
            OnUpdateLicenseList(sender);
        }

        public void RefreshContent()
        {
            OnUpdateLicenseList(this);
        }

        /// <summary>
        /// Builds users from one user query plus one license query. With all keys, every user is
        /// listed, with or without licenses. With one key, only users holding that key's license
        /// are listed. With no keys, only users holding no license under any key are listed. For
        /// example, on the "PZE" node a user licensed only for "Tp" is left out.
        /// </summary>
        private void OnUpdateLicenseList(object sender)
        {
            users = new List<UserWithLicenseInfo>();
            if (IsConnected)
            {
                var allUsers = Factory.UserService.SearchUsers(Connection, userSearch);

                if (searchKeys.Any())
                {
                    var userLicenses = Factory.GetTpClientLicensingService(searchKeys).SearchUserLicenses(Connection, userSearch);
                    allUsers.ForEach(user =>
                    {
                        var licenses = userLicenses.Where(match => match.UserId == user.Id).ToList();
                        if (licenses.Any())
                        {
                            users.Add(new UserWithLicenseInfo(user, licenses));
                        }
                        else if (searchKeys == Factory.AllApplicationKeys)
                        {
                            users.Add(new UserWithLicenseInfo(user));
                        }
                    }
                    );
                }
                else
                {
                    var userLicenses = Factory.GetTpClientLicensingService(Factory.AllApplicationKeys).SearchUserLicenses(Connection, userSearch);
                    allUsers.ForEach(user =>
                    {
                        var license = userLicenses.Where(match => match.UserId == user.Id).ToList();
                        if (!license.Any())
                        {
                            users.Add(new UserWithLicenseInfo(user));
                        }
                    }
                     );
                }
            }

            userView.SuspendLayout();
            userView.Items.Clear();
            // Records the caller that triggered the load.
            userView.Tag = sender;
            users.ForEach(AddToView);
            userView.ResumeLayout();
            // Every reload also refreshes the node counts, which costs three more service queries.
            UpdateNodes();
        }

        private void AddToView(UserWithLicenseInfo user)
        {
            // The item key is the user id as a string, which SelectedUsers looks up with
            // ContainsKey. The Tag holds the Guid that SelectedUserIds casts back.
            var item = userView.Items.Add(user.UserId.ToString(), user.LogonName, string.Empty);
            item.Tag = user.UserId;
            // The password is shown only as a mask, and only when a hash is present.
            item.SubItems.Add(string.IsNullOrEmpty(user.Md5PassHash) ? string.Empty : "*****");
            item.SubItems.Add(user.UserName);
            item.SubItems.Add(Reader.GetRegisteredString(this, user.Rights));
            // Users without licenses get no fifth subitem, so their License cell stays blank. Each
            // license key is turned into display text through the "ApplicationKeys" registered
            // strings.
            if (user.Licenses != null)
            {
                item.SubItems.Add(string.Join(", ", user.Licenses.Select(license => Reader.GetRegisteredString("ApplicationKeys", license.Key))));
            }
        }

        /// <summary>
        /// Sorts the backing list instead of the ListView itself and then rebuilds every item from
        /// it.
        /// </summary>
        private void OnSort(object sender, ColumnClickEventArgs e)
        {
            if (users == null)
            {
                return;
            }
            sortDirection *= -1;
            if (e.Column == 0)
            {
                users.Sort((uc1, uc2) => uc1.LogonName.CompareTo(uc2.LogonName) * sortDirection);
            }
            if (e.Column == 1)
            {
                users.Sort((uc1, uc2) => string.Compare(uc1.Md5PassHash, uc2.Md5PassHash) * sortDirection);
            }
            if (e.Column == 2)
            {
                users.Sort((uc1, uc2) => uc1.UserName.CompareTo(uc2.UserName) * sortDirection);
            }
            if (e.Column == 3)
            {
                users.Sort((uc1, uc2) => uc1.Rights.CompareTo(uc2.Rights) * sortDirection);
            }
            if (e.Column == 4)
            {
                // Compares the license keys joined with spaces. When either side has no licenses,
                // the comparer returns sortDirection instead of comparing.
                users.Sort((uc1, uc2) => uc1 != null && uc2 != null && uc1.Licenses != null && uc2.Licenses != null ? string.Join(" ", uc1.Licenses.Keys).CompareTo(string.Join(" ", uc2.Licenses.Keys)) * sortDirection : sortDirection);
            }
            userView.SuspendLayout();
            userView.Items.Clear();
            users.ForEach(AddToView);
            userView.ResumeLayout();
        }

        #region Methods for the TabControlState

        /// <summary>
        /// Reports the control's connection state whatever callingCtrl is.
        /// </summary>
        public bool GetConnectionState(object callingCtrl)
        {
            return IsConnected;
        }

        #endregion

        /// <summary>
        /// Reads the Guid stored in each selected item's Tag by AddToView.
        /// </summary>
        private List<System.Guid> SelectedUserIds
        {
            get
            {
                List<System.Guid> ids = new List<System.Guid>();
                foreach (ListViewItem item in userView.SelectedItems)
                {
                    ids.Add((System.Guid)item.Tag);
                }
                return ids;
            }
        }

        /// <summary>
        /// The refresh in finally runs whether the dialog closed normally or threw, so the list and
        /// counts are reloaded after any registration.
        /// </summary>
        public void OnAddLicense(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    using (RegisterUserDialog dialog = new RegisterUserDialog(Connection, SelectedUserIds))
                    {
                        dialog.ShowDialog(this);
                    }
                }
                catch (Exception ex)
                {
                    ApplicationHelper.ShowException(this, null, ex);
                }
            }
            finally
            {
                RefreshContent();
            }
        }

        public void OnRemoveLicense(object sender, EventArgs e)
        {
            // More than one key means the root is being viewed, so a dialog is shown to pick what
            // to unregister. With exactly one key, the selected users are unregistered from that
            // key directly. With no keys (the no-license node), nothing happens.
            if (searchKeys.Count() > 1)
            {
                try
                {
                    try
                    {
                        using (UnregisterUserDialog dialog = new UnregisterUserDialog(Connection, SelectedUserIds))
                        {
                            dialog.ShowDialog(this);
                        }
                    }
                    catch (Exception ex)
                    {
                        ApplicationHelper.ShowException(this, null, ex);
                    }
                }
                finally
                {
                    RefreshContent();
                }
            }
            else if (searchKeys.Count() == 1)
            {
                try
                {
                    Factory.GetTpClientLicensingService(searchKeys).UnregisterUsers(Connection, SelectedUserIds);
                }
                catch (Exception ex)
                {
                    ApplicationHelper.ShowException(this, null, ex);
                }
                finally
                {
                    RefreshContent();
                }
            }
        }

        /// <summary>
        /// Shared by the list and the tree. KeyState bit 8 is the Ctrl key: Ctrl gives a copy, and
        /// anything else gives a move. The choice is written into the data object as a
        /// ClipboardCommand, which OnDragDrop reads back.
        /// </summary>
        private void OnDragEnter(object sender, DragEventArgs e)
        {
            IDataObject data = e.Data;
            if (data == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            if (data.GetDataPresent(typeof(IUser).FullName))
            {
                if ((e.KeyState & 8) == 8)
                {
                    e.Effect = DragDropEffects.Copy;
                    data.SetData(typeof(ClipboardCommand), ClipboardCommand.Copy);
                }
                else
                {
                    e.Effect = DragDropEffects.Move;
                    data.SetData(typeof(ClipboardCommand), ClipboardCommand.Cut);
                }
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Starts a drag whenever the left button is held over the list with users selected. The
        /// data is built with the four columns from GetColumns and marked Cut, though OnDragEnter
        /// overwrites that mark.
        /// </summary>
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Left)
                {
                    if (!IsConnected)
                    {
                        return;
                    }
                    List<IUser> selectedUsers = SelectedUsers;
                    if (selectedUsers.Count > 0)
                    {
                        List<UserColumn> columns = GetColumns();
                        IDataObject data = ClientFactory.UserExportService.CreateClipboardData(columns, selectedUsers, ViewingSystem.Twelve, ClipboardCommand.Cut);
                        userView.DoDragDrop(data, DragDropEffects.Move | DragDropEffects.Copy);
                    }
                }
            }
            catch (Exception ex)
            {
                ApplicationHelper.ShowException(this, null, ex);
            }
        }

        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // The menu is registered with Reader and controlState is refreshed before the menu
                // is shown at the click point.
                Reader.Register(userContextMenu);
                controlState.Refresh();
                userContextMenu.Show(userView, e.X, e.Y);
                Reader.DeRegister(userContextMenu);
            }
        }

        /// <summary>
        /// Picks the rows whose id-string key is selected in the list. Each UserWithLicenseInfo is
        /// added as an IUser.
        /// </summary>
        private List<IUser> SelectedUsers
        {
            get
            {
                if (users == null)
                {
                    return new List<IUser>();
                }
                List<UserWithLicenseInfo> selected = users.FindAll(user => userView.SelectedItems.ContainsKey(user.UserId.ToString()));
                List<IUser> result = new List<IUser>();
                selected.ForEach(user => result.Add(user));
                return result;
            }
        }

        /// <summary>
        /// Export columns for dragged users; the license column is not among them.
        /// </summary>
        private static List<UserColumn> GetColumns()
        {
            return new List<UserColumn>
            { 
                UserColumn.LogonName, 
                UserColumn.Password, 
                UserColumn.UserName, 
                UserColumn.Rights
            };
        }

        /// <summary>
        /// Only the tree handles DragDrop. The target keys are chosen from the node under the drop
        /// point, using the same mapping as node selection, so a drop on the root or outside any
        /// node targets all keys. The keys being viewed before the drop serve as the keys to give
        /// up on a move.
        /// </summary>
        private void OnDragDrop(object sender, DragEventArgs drag)
        {
            try
            {
                try
                {
                    IDataObject data = drag.Data;
                    if (data == null)
                    {
                        return;
                    }
                    Point point = roleTree.PointToClient(new Point(drag.X, drag.Y));
                    TreeViewHitTestInfo testInfo = roleTree.HitTest(point);
                    userSearch.Rights = null;
                    var previousKeys = searchKeys;
                    var newKeys = Factory.AllApplicationKeys;
                    if (testInfo.Node == tellaLinNode)
                    {
                        newKeys = new[] { "Tp" };
                    }
                    if (testInfo.Node == terminalNode)
                    {
                        newKeys = new[] { "PZE" };
                    }
                    if (testInfo.Node == studioNode)
                    {
                        newKeys = new[] { "STU" };
                    }
                    if (testInfo.Node == watcherNode)
                    {
                        newKeys = new[] { "WAT" };
                    }
                    if (testInfo.Node == noLicenseNode)
                    {
                        newKeys = new string[0];
                    }
                    var command = (ClipboardCommand)data.GetData(typeof(ClipboardCommand));
                    // GetData(Type) looks up the format by the type's full name, the same name
                    // OnDragEnter checks for.
                    IList<IUser> selectedUsers = (IList<IUser>)data.GetData(typeof(IUser));

                    CopyPasteUsers(selectedUsers, previousKeys, newKeys, command);
                }
                catch (Exception ex)
                {
                    ApplicationHelper.ShowException(this, null, ex);
                }
            }
            finally
            {
                // Reloads the list even when the drop failed or had no data.
                OnUpdateLicenseList(sender);
            }
        }

        /// <summary>
        /// Registers the users under newKeys when there are any. On Cut it also unregisters the
        /// previously viewed keys that are not among the new ones. For example, moving from the
        /// root (all keys) to "Tp" registers "Tp" and unregisters every other key. Moving from
        /// "PZE" to the no-license node registers nothing and removes "PZE". Moving from the
        /// no-license node removes nothing, because previousKeys is empty.
        /// </summary>
        private void CopyPasteUsers(IList<IUser> selectedUsers, string[] previousKeys, string[] newKeys, ClipboardCommand command)
        {
            if (newKeys.Any())
            {
                Factory.GetTpClientLicensingService(newKeys).RegisterUsers(Connection,
                    selectedUsers.Select(u => u.UserId).ToList());
            }

            switch (command)
            {
                case ClipboardCommand.Cut:
                    var remainingKeys = previousKeys.Except(newKeys).ToArray();
                    if (remainingKeys.Any())
                    {
                        Factory.GetTpClientLicensingService(remainingKeys).UnregisterUsers(Connection,
                            selectedUsers.Select(u => u.UserId).ToList());
                    }
                    break;
                case ClipboardCommand.Copy:
                    break;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires the events: the list's column click, drag enter, mouse
        /// move and mouse up, the tree's selection, drag enter and drop, and Load to OnLoad. The
        /// "Root1" node is only a placeholder that Initialize clears.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            TreeNode rootNode = new TreeNode("Root1");
            controlState = new CtrlState.ControlStateExtender();
            menuEditRemoveLicense = new ToolStripMenuItem();
            menuEditAddLicense = new ToolStripMenuItem();
            userContextMenu = new ContextMenuStrip(components);
            userView = new TellaLinListView();
            roleTree = new TreeView();
            splitContainer = new SplitContainer();
            userContextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)splitContainer).BeginInit();
            splitContainer.Panel1.SuspendLayout();
            splitContainer.Panel2.SuspendLayout();
            splitContainer.SuspendLayout();
            SuspendLayout();

            controlState.Section = "ProfilesContent";

            controlState.SetControlKey(menuEditRemoveLicense, "menuEditRemoveLicense");
            menuEditRemoveLicense.Name = "menuEditRemoveLicense";
            menuEditRemoveLicense.Size = new Size(203, 22);
            menuEditRemoveLicense.Text = "&Remove License for User";
            menuEditRemoveLicense.Click += OnRemoveLicense;

            controlState.SetControlKey(menuEditAddLicense, "menuEditAddLicense");
            menuEditAddLicense.Name = "menuEditAddLicense";
            menuEditAddLicense.Size = new Size(203, 22);
            menuEditAddLicense.Text = "Add &License for User";
            menuEditAddLicense.Click += OnAddLicense;

            controlState.SetControlKey(userContextMenu, "userContextMenu");
            userContextMenu.Items.AddRange(new ToolStripItem[] { menuEditAddLicense, menuEditRemoveLicense });
            userContextMenu.Name = "userContextMenu";
            userContextMenu.Size = new Size(204, 48);

            userView.AllowDrop = true;
            controlState.SetControlKey(userView, "licenseView");
            userView.Dock = DockStyle.Fill;
            userView.FullRowSelect = true;
            userView.GridLines = true;
            userView.HideSelection = false;
            userView.Location = new Point(0, 0);
            userView.Name = "userView";
            userView.Size = new Size(507, 364);
            userView.TabIndex = 0;
            userView.UseCompatibleStateImageBehavior = false;
            userView.View = View.Details;
            userView.ColumnClick += OnSort;
            userView.DragEnter += OnDragEnter;
            userView.MouseMove += OnMouseMove;
            userView.MouseUp += OnMouseUp;

            roleTree.AllowDrop = true;
            controlState.SetControlKey(roleTree, "licenseTree");
            roleTree.Dock = DockStyle.Fill;
            roleTree.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            roleTree.FullRowSelect = true;
            roleTree.HideSelection = false;
            roleTree.HotTracking = true;
            roleTree.Location = new Point(0, 0);
            roleTree.Name = "roleTree";
            rootNode.Name = "Node0";
            rootNode.Text = "Root1";
            roleTree.Nodes.AddRange(new TreeNode[] { rootNode });
            roleTree.ShowRootLines = false;
            roleTree.Size = new Size(171, 364);
            roleTree.TabIndex = 0;
            roleTree.AfterSelect += OnAfterSelectTreeNode;
            roleTree.DragDrop += OnDragDrop;
            roleTree.DragEnter += OnDragEnter;

            controlState.SetControlKey(splitContainer, "splitContainer");
            splitContainer.Dock = DockStyle.Fill;
            splitContainer.Location = new Point(0, 0);
            splitContainer.Name = "splitContainer";
            controlState.SetControlKey(splitContainer.Panel1, "Panel1");
            splitContainer.Panel1.Controls.Add(roleTree);
            controlState.SetControlKey(splitContainer.Panel2, "Panel2");
            splitContainer.Panel2.Controls.Add(userView);
            splitContainer.Size = new Size(682, 364);
            splitContainer.SplitterDistance = 171;
            splitContainer.TabIndex = 1;

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            controlState.SetControlKey(this, "LicenseContent");
            Controls.Add(splitContainer);
            Name = "LicenseContent";
            Size = new Size(682, 364);
            Load += OnLoad;
            userContextMenu.ResumeLayout(false);
            splitContainer.Panel1.ResumeLayout(false);
            splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainer).EndInit();
            splitContainer.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
