/*
 * Shows user profiles in a split view: a tree of rights roles on the left filters a list of users
 * on the right, and each row is joined with its client-license state. Selecting a role node, or
 * dropping users onto one, writes that right into the shared userSearch filter. OnUpdateUserList
 * then reloads users and licenses through the Factory services and rebuilds the list from the
 * users field, which sorting and the selection helpers read. Context menu handlers edit, add,
 * delete, cut, copy, paste, license and launch the client for the selected users, and many of them
 * end by reloading the list. Initialize must run on Load before any node handler, because the
 * handlers compare against the node fields it creates.
 */
namespace TellaLin.Profiles.Content
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Windows.Forms;
    using PrilaVia;
    using PrilaVia.Windows;
    using CtrlState;
    using Dao;
    using Dao.Core;
    using Dao.Helper;
    using Dao.Licensing;
    using Dao.SearchCriterias;
    using Dao.Settings;
    using Dao.Enums;
    using CommonDialogs;
    using CommonDialogs.Core;
    using Dao.Users;
    using Facade;
    using Flow.AddUserProfile;
    using System.Drawing;
    using UIDataModel;
    using Utils;

    /// <summary />
    public class ProfilesContent : TellaLinControl
    {
        #region Fields

        /// <summary>
        /// Executable name used by the client launch. It is checked for existence beside this
        /// application's own executable and then started with that folder as its working directory.
        /// </summary>
        private const string TP_CLIENT = "TelviLia.exe";

        /// <summary>
        /// Keys handed to Reader and ApplicationHelper to fetch the localized captions and messages
        /// used by this control.
        /// </summary>
        private enum Resources
        {
            RolesRoot,
            LogonName,
            UserName,
            Password,
            Rights,
            Employment,
            SelfEmployed,
            Employed,
            DeleteProfilesPhysical,
            DeleteProfilPhysical,
            FileNotFound,
            TpClientLicense,
            Licensed
        };

        /// <summary>
        /// Root and per-right nodes built by Initialize. Handlers identify the selected or
        /// drop-target node by reference against these fields, so they are null until Load has run.
        /// </summary>
        private TreeNode roleRoot;
        private TreeNode adminNode;
        private TreeNode fullNode;
        private TreeNode editNode;
        private TreeNode viewNode;
        private TreeNode noneNode;
        
        /// <summary>
        /// Rows currently shown, rebuilt by OnUpdateUserList. OnSort reorders it in place, and
        /// SelectedUsers looks up selected rows in it by UserId. It is null until the first reload,
        /// and both of those check for that.
        /// </summary>
        private List<UserWithLicenseInfo> users;

        /// <summary>
        /// Multiplier applied to every sort comparison. It flips on each column click, whichever
        /// column is clicked, so starting from 1 the first click makes it -1 and sorts descending.
        /// </summary>
        private int sortDirection = 1;
        /// <summary>
        /// Filter shared by reloads and by drop and paste. Its Rights holds the selected or
        /// drop-target role, or null for the root. It restricts the search and also supplies the
        /// right that pasted users are saved with.
        /// </summary>
        private readonly UserSearch userSearch = new UserSearch();
    
        #endregion

        #region Constructors

        /// <summary />
        public ProfilesContent()
        {
            InitializeComponent();
        }

        /// <summary />
        public ProfilesContent(TellaLinConnection connectionParameter)
            : base(connectionParameter)
        {
            InitializeComponent();
            // controlState is created inside InitializeComponent, so that call must come first.
            // The parameterless constructor does not initialize it.
            controlState.Initialize(this);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Rebuilds the role tree and the list columns from localized text, replacing the
        /// placeholder node from InitializeComponent. Each right node is named by the enum's
        /// ToString. The six columns line up by position with the subitems AddToView writes and
        /// with the column indexes OnSort switches on.
        /// </summary>
        void Initialize()
        {
            // In the designer nothing is built, so the designer keeps showing the placeholder
            // node.
            if(DesignMode)
                return;

            roleTree.Nodes.Clear();
            roleRoot = roleTree.Nodes.Add(Reader.GetRegisteredString(this, Resources.RolesRoot));
            adminNode = roleRoot.Nodes.Add(UserRights.Admin.ToString(), Reader.GetRegisteredString(this, UserRights.Admin));
            fullNode = roleRoot.Nodes.Add(UserRights.Full.ToString(), Reader.GetRegisteredString(this, UserRights.Full));
            editNode = roleRoot.Nodes.Add(UserRights.Edit.ToString(), Reader.GetRegisteredString(this, UserRights.Edit));
            viewNode = roleRoot.Nodes.Add(UserRights.View.ToString(), Reader.GetRegisteredString(this, UserRights.View));
            noneNode = roleRoot.Nodes.Add(UserRights.None.ToString(), Reader.GetRegisteredString(this, UserRights.None));
            roleTree.ExpandAll();

            userView.Columns.Clear();
            userView.Columns.Add(Reader.GetRegisteredString(this, Resources.LogonName)).Width = 160;
            userView.Columns.Add(Reader.GetRegisteredString(this, Resources.Password)).Width = 100;
            userView.Columns.Add(Reader.GetRegisteredString(this, Resources.UserName)).Width = 160;
            userView.Columns.Add(Reader.GetRegisteredString(this, Resources.Rights)).Width = 100;
            userView.Columns.Add(Reader.GetRegisteredString(this, Resources.Employment)).Width = 100;
            userView.Columns.Add(Reader.GetRegisteredString(this, Resources.TpClientLicense)).Width = 100;
            // Column 1 holds the masked password marker, which is centered.
            userView.Columns[1].TextAlign = HorizontalAlignment.Center;
           
        }

        /// <summary>
        /// Maps the selected node to a Rights filter and reloads the list. It returns early when
        /// userView.Tag is the node itself. When disconnected it only empties the list.
        /// </summary>
        void OnAfterSelectTreeNode(object sender, TreeViewEventArgs e)
        {
            if(userView.Tag == e.Node || DesignMode)
                return;
            if(!IsConnected)
            {
                userView.Items.Clear();
                return;
            }
            // Rights is reset first so that the root node, which matches none of the checks below,
            // lists users of every right.
            userSearch.Rights = null;
            if(e.Node == adminNode)
                userSearch.Rights = UserRights.Admin;
            if(e.Node == fullNode)
                userSearch.Rights = UserRights.Full;
            if(e.Node == editNode)
                userSearch.Rights = UserRights.Edit;
            if(e.Node == viewNode)
                userSearch.Rights = UserRights.View;
            if(e.Node == noneNode)
                userSearch.Rights = UserRights.None;
            OnUpdateUserList(sender);
        }

        /// <summary>
        /// Appends one row whose key is the UserId string, which SelectedUsers later matches with
        /// ContainsKey. The Tag holds the Guid that SelectedUserId and SelectedUserIds cast back.
        /// The subitem order must match the columns created in Initialize.
        /// </summary>
        void AddToView(UserWithLicenseInfo user)
        {
            var item = userView.Items.Add(user.UserId.ToString(), user.LogonName, string.Empty);
            item.Tag = user.UserId;
            // Only the presence of a hash is shown: five asterisks for any non-empty hash, and a
            // blank otherwise.
            item.SubItems.Add(string.IsNullOrEmpty(user.Md5PassHash) ? string.Empty : "*****");
            item.SubItems.Add(user.UserName);
            item.SubItems.Add(Reader.GetRegisteredString(this, user.Rights));
            item.SubItems.Add(Reader.GetRegisteredString(this, user.SelfEmployed
                                                                   ? Resources.SelfEmployed : Resources.Employed));
            // The license column is filled only when the user's Licenses contains the key "Tp".
            item.SubItems.Add(user.Licenses.ContainsKey("Tp") ? Reader.GetRegisteredString(this, Resources.Licensed) : string.Empty);
        }

        void OnLoad(object sender, EventArgs e)
        {
            Initialize();
        }

        /// <summary>
        /// Sorts the cached users list rather than the ListView items, then rebuilds every row from
        /// it.
        /// </summary>
        void OnSort(object sender, ColumnClickEventArgs e)
        {
            if(users == null)
                return;
            sortDirection *= -1;
            if(e.Column == 0)
                users.Sort(delegate(UserWithLicenseInfo uc1, UserWithLicenseInfo uc2) { return uc1.LogonName.CompareTo(uc2.LogonName) * sortDirection; });
            if(e.Column == 1)
                users.Sort(delegate(UserWithLicenseInfo uc1, UserWithLicenseInfo uc2) { return string.Compare(uc1.Md5PassHash, uc2.Md5PassHash) * sortDirection; });
            if(e.Column == 2)
                users.Sort(delegate(UserWithLicenseInfo uc1, UserWithLicenseInfo uc2) { return uc1.UserName.CompareTo(uc2.UserName) * sortDirection; });
            if(e.Column == 3)
                users.Sort(delegate(UserWithLicenseInfo uc1, UserWithLicenseInfo uc2) { return uc1.Rights.CompareTo(uc2.Rights) * sortDirection; });
            if(e.Column == 4)
                users.Sort(delegate(UserWithLicenseInfo uc1, UserWithLicenseInfo uc2) { return uc1.SelfEmployed.CompareTo(uc2.SelfEmployed) * sortDirection; });
            if(e.Column == 5)
                users.Sort(delegate(UserWithLicenseInfo uc1, UserWithLicenseInfo uc2) { return uc1.Licenses.ContainsKey("Tp").CompareTo(uc2.Licenses.ContainsKey("Tp")) * sortDirection; });

            userView.SuspendLayout();
            userView.Items.Clear();
            users.ForEach(AddToView);
            userView.ResumeLayout();
        }

        /// <summary>
        /// Replaces users with a fresh search and redraws the list. When disconnected, the list
        /// ends up empty. Users and licenses are searched with the same userSearch, so the Rights
        /// filter applies to both.
        /// </summary>
        void OnUpdateUserList(object sender)
        {
           users = new List<UserWithLicenseInfo>(); 
            if(IsConnected)
            {
                var llusers = Factory.UserService.SearchUsers(Connection, userSearch);
                var userLicenses = Factory.TpClientLicensingService.SearchUserLicenses(Connection, userSearch);
                llusers.ForEach(
                    delegate(User user)
                            {
                                // Each user is paired with the first license whose UserId equals
                                // the user's Id. When none matches, Find's default is passed on.
                                var license = userLicenses.Find(delegate(UserLicense match) { return match.UserId == user.Id; });
                                users.Add(new UserWithLicenseInfo(user, license));
                            });


            }
            userView.SuspendLayout();
            userView.Items.Clear();
            // Records who triggered the reload. OnAfterSelectTreeNode compares this Tag against
            // the node being selected.
            userView.Tag = sender;
            users.ForEach(AddToView);
            userView.ResumeLayout();
        }

        /// <summary>
        /// Returns Guid.Empty unless exactly one row is selected, so single-user actions do nothing
        /// when zero or several rows are selected.
        /// </summary>
        Guid SelectedUserId
        {
            get
            {
                if(userView.SelectedItems.Count != 1)
                    return Guid.Empty;
                return (Guid) userView.SelectedItems[0].Tag;
            }
        }

        /// <summary>
        /// Ids of all selected rows. The list is empty when nothing is selected.
        /// </summary>
        List<Guid> SelectedUserIds
        {
            get
            {
                var result = new List<Guid>();
                foreach(ListViewItem item in userView.SelectedItems)
                    result.Add((Guid) item.Tag);
                return result;
            }
        }

        #region IRefreshable Members

        /// <summary />
        public void RefreshContent()
        {
            // Passes this control as the sender, so it becomes userView.Tag.
            OnUpdateUserList(this);
        }

        #endregion

        /// <summary>
        /// With no single row selected, for example a double click on empty space or with several
        /// rows selected, the add wizard opens instead of the editor.
        /// </summary>
        void OnMouseDoubleClick(object sender, MouseEventArgs e)
        {
            if(TypeHelper.IsEmpty(SelectedUserId))
            {
                OnAddUserProfile(sender, e);
                return;
            }
            OnEditUserProfile(sender, e);
        }

        /// <summary />
        public void OnEditUserProfile(object sender, EventArgs e)
        {
            Guid userId = SelectedUserId;
            // Requires a connection and exactly one selected row; otherwise the method returns
            // without doing anything.
            if(!IsConnected || TypeHelper.IsEmpty(userId))
                return;
            try
            {
                // The dialog opens for today's date. The list is reloaded only when the dialog
                // returns OK.
                using(var form = new UserProfileDialog(Connection, userId, DateTime.Today)
                    )
                {
                    var dr = form.ShowDialog(this);
                    if(dr == DialogResult.OK)
                        OnUpdateUserList(sender);
                }
            }
            catch(Exception ex)
            {
                ApplicationHelper.ShowException(this, null, ex);
            }
        }

        /// <summary />
        public void OnEditWatcherSettings(object sender, EventArgs e)
        {
            Guid userId = SelectedUserId;
            if(!IsConnected || TypeHelper.IsEmpty(userId))
                return;
            try
            {
                // The list is not reloaded afterwards, whatever the dialog returns.
                using(var form = new WatcherOptionDialog(Connection, userId, false)
                    )
                {
                    form.ShowDialog(this);
                }
            }
            catch(Exception ex)
            {
                ApplicationHelper.ShowException(this, null, ex);
            }
        }

        /// <summary />
        public void OnAddUserProfile(object sender, EventArgs e)
        {
            try
            {
                // The wizard receives the connection through its Tag rather than through a
                // constructor argument.
                var assistant = new AssistentDialog {Tag=Connection,};
                assistant.StartAssistent(new AddUserProfileControl(), Reader.GetRegisteredString(this, "AddUserProfile"));
                var dr = assistant.ShowDialog(this);
                if(dr == DialogResult.OK)
                    OnUpdateUserList(sender);
            }
            catch(Exception ex)
            {
                ApplicationHelper.ShowException(this, null, ex);
            }
        }

        /// <summary>
        /// Maps selected rows back to cached entries by matching each item key (the UserId string
        /// set in AddToView). Results keep the order of users, not the selection order. The list is
        /// empty when nothing has been loaded.
        /// </summary>
        List<IUser> SelectedUsers
        {
            get
            {
                if(users == null)
                    return new List<IUser>();
                var llusers = users.FindAll(delegate(UserWithLicenseInfo user) { return userView.SelectedItems.ContainsKey(user.UserId.ToString()); });

                List<IUser> result = new List<IUser>();
                // Copied element by element because a List of UserWithLicenseInfo cannot be
                // returned as a List of IUser.
                llusers.ForEach(delegate(UserWithLicenseInfo user) { result.Add(user); });
              
                return result;
            }
        }

        #region IDisablableController Members

        /// <summary />
        public bool GetConnectionState(object callingCtrl)
        {
            return IsConnected;
        }

        #endregion

        // Maus Ereignisse

        void OnMouseUp(object sender, MouseEventArgs e)
        {
            // The menu is registered with Reader only around showing it, and controlState is
            // refreshed just before it appears.
            if(e.Button == MouseButtons.Right)
            {
                Reader.Register(userContextMenu);
                controlState.Refresh();
                userContextMenu.Show(userView, e.X, e.Y);
                Reader.DeRegister(userContextMenu);
            }
        }

        /// <summary>
        /// Starts a drag while the left button is held over the list, provided there is a
        /// connection and at least one selected row. The payload is built as a Cut, and OnDragEnter
        /// then rewrites the command according to the Ctrl key.
        /// </summary>
        void OnMouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if(e.Button == MouseButtons.Left)
                {
                    if(!IsConnected)
                        return;

                    var selectedUsers = SelectedUsers;

                    if(selectedUsers.Count > 0)
                    {
                        var columns = GetColumns();
                        IDataObject data = Factory.UserExportService.CreateClipboardData(
                            columns, selectedUsers, ViewingSystem.Decimal, ClipboardCommand.Cut);
                        userView.DoDragDrop(data, DragDropEffects.Copy | DragDropEffects.Move);
                    }
                }
            }
            catch(Exception ex)
            {
                ApplicationHelper.ShowException(this, null, ex);
            }
        }

     
        /// <summary>
        /// The five columns exported to clipboard and drag data. The license column shown in the
        /// list is not among them.
        /// </summary>
        static List<UserColumn> GetColumns()
        {
            return new List<UserColumn> {
                UserColumn.LogonName,
                UserColumn.Password,
                UserColumn.UserName,
                UserColumn.Rights,
                UserColumn.SelfEmployed
            };
        }

        // Drag & Drop Ereignisse

        void OnDragEnter(object sender, DragEventArgs e)
        {
            IDataObject dataObject = e.Data;
            if(dataObject == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            if(dataObject.GetDataPresent(typeof (IUser).FullName))
            {
                // KeyState bit 8 is the Ctrl key. With Ctrl held the drop copies users, otherwise
                // it moves them. The chosen command is written into the data object, where
                // OnDragDrop and paste read it back.
                if((e.KeyState & (1 << 3)) == (1 << 3))
                {
                    e.Effect = DragDropEffects.Copy;
                    dataObject.SetData(typeof (ClipboardCommand), ClipboardCommand.Copy);
                    return;
                }
                e.Effect = DragDropEffects.Move;
                dataObject.SetData(typeof (ClipboardCommand), ClipboardCommand.Cut);
                return;
            }
            // Any data without IUser content is refused.
            e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// The drop point is converted to tree coordinates and hit-tested, and the node under it
        /// decides the new right. The root clears the filter, so dropped users keep their own
        /// rights. Missing every node leaves the previous filter unchanged. The finally block
        /// reloads the list even when the paste throws, now filtered by that right.
        /// </summary>
        void OnDragDrop(object sender, DragEventArgs e)
        {
            try
            {
                try
                {
                    IDataObject dataObject = e.Data;
                    if(dataObject == null)
                        return;
                    // Tree Droping
                    var dropPoint = roleTree.PointToClient(new Point(e.X, e.Y));
                    var hitTestInfo = roleTree.HitTest(dropPoint);
                    if(hitTestInfo.Node == roleRoot)
                        userSearch.Rights = null;
                    if(hitTestInfo.Node == adminNode)
                        userSearch.Rights = UserRights.Admin;
                    if(hitTestInfo.Node == fullNode)
                        userSearch.Rights = UserRights.Full;
                    if(hitTestInfo.Node == editNode)
                        userSearch.Rights = UserRights.Edit;
                    if(hitTestInfo.Node == viewNode)
                        userSearch.Rights = UserRights.View;
                    if(hitTestInfo.Node == noneNode)
                        userSearch.Rights = UserRights.None;

                    var command = (ClipboardCommand) dataObject.GetData(typeof (ClipboardCommand));
                    var selectedUsers = (IList<IUser>) dataObject.GetData(typeof (IUser));
                    CopyPasteUsers(selectedUsers, command);
                    // Selecting the target node can also trigger a reload through AfterSelect.
                    roleTree.SelectedNode = hitTestInfo.Node;
                }
                catch(Exception ex)
                {
                    ApplicationHelper.ShowException(this, null, ex);
                }
            }
            finally
            {
                OnUpdateUserList(sender);
            }
        }

        // Löschnen Von Benutzern

        /// <summary />
        public void OnDeleteUserProfiles(object sender, EventArgs e)
        {
            // Deletes selected users physically after confirmation, but never the signed-in
            // identity or principal. One user gets a confirmation that names them. Several users
            // get one shared confirmation, and each deletion reports its own error and continues
            // with the rest. The list is reloaded afterwards unless nothing was selected.
            try
            {
                var userId = ApplicationHelper.Identity.Value;
                var principal = ApplicationHelper.Principal.Value;
                var llSelectedUsers = SelectedUsers;

                if(llSelectedUsers.Count == 0)
                    return;

                if(llSelectedUsers.Count == 1)
                {
                    IUser user = llSelectedUsers[0];
                    // The current identity or principal is skipped silently, without any message.
                    if(user != null && user.UserId != userId && user.UserId != principal)
                        if(ApplicationHelper.ShowQuestion(this, Reader, Resources.DeleteProfilPhysical,
                                                          user.SaveAsName) == DialogResult.Yes)
                            Factory.UserService.DeleteUser(Connection, user.UserId, DeleteMode.Physical);
                }

                if(llSelectedUsers.Count > 1 &&
                   ApplicationHelper.ShowQuestion(this, Reader, Resources.DeleteProfilesPhysical) == DialogResult.Yes)
                    foreach(UserWithLicenseInfo user in llSelectedUsers)
                        try
                        {
                            if(user != null && user.UserId != userId && user.UserId != principal)
                                Factory.UserService.DeleteUser(Connection, user.UserId, DeleteMode.Physical);
                        }
                        catch(Exception ex)
                        {
                            ApplicationHelper.ShowException(this, null, ex);
                        }
            }
            catch(Exception ex)
            {
                ApplicationHelper.ShowException(this, null, ex);
            }
            OnUpdateUserList(sender);
        }

        /// <summary />
        public void OnPasteUserProfiles(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    // Does nothing unless the clipboard holds IUser data. The finally block still
                    // reloads the list.
                    IDataObject dataObject = Clipboard.GetDataObject();
                    if(dataObject == null || !dataObject.GetDataPresent(typeof (IUser).FullName))
                        return;
                    var command = (ClipboardCommand) dataObject.GetData(typeof (ClipboardCommand));
                    var selectedUsers = (IList<IUser>) dataObject.GetData(typeof (IUser));
                    CopyPasteUsers(selectedUsers, command);
                }
                catch(Exception ex)
                {
                    ApplicationHelper.ShowException(this, null, ex);
                }
            }
            finally
            {
                OnUpdateUserList(sender);
            }
        }

        /// <summary>
        /// Cut loads each existing user, and Copy takes a new record from CopyUser. The result is
        /// saved with userSearch.Rights when it is set, otherwise with its own rights. For example,
        /// after selecting the Edit node, each pasted user is saved with Edit. The principal's own
        /// record is not saved. An unknown command throws, and a failure stops the remaining users.
        /// </summary>
        void CopyPasteUsers(IList<IUser> selectedUsers, ClipboardCommand command)
        {
            foreach(IUser user in selectedUsers)
            {
                User targetUser;
                switch(command)
                {
                    case ClipboardCommand.Cut:
                        targetUser = Factory.UserService.LoadUser(Connection, user.UserId);
                        break;
                    case ClipboardCommand.Copy:
                        targetUser = Factory.UserService.CopyUser(Connection, user.UserId);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                if(targetUser.Id != ApplicationHelper.Principal)
                {
                    // Under the root node Rights is null, so the user keeps its existing right.
                    targetUser.Rights = userSearch.Rights ?? targetUser.Rights;
                    Factory.UserService.SaveUser(Connection, targetUser);
                }
            }
        }

        /// <summary />
        public void OnCopyUserProfiles(object sender, EventArgs e)
        {
            try
            {
                var llSelectedUsers = SelectedUsers;
                if(llSelectedUsers.Count == 0)
                    return;
                // Every row is reset to regular font, clearing italic marking left over from an
                // earlier cut.
                foreach(ListViewItem item in userView.Items)
                    item.Font = new Font(item.Font.FontFamily.Name, item.Font.SizeInPoints,
                                         FontStyle.Regular);
                var columns = GetColumns();
                IDataObject data = Factory.UserExportService.CreateClipboardData(
                    columns, llSelectedUsers, ViewingSystem.Decimal, ClipboardCommand.Copy);
                // Passing true keeps the data on the clipboard after this application exits.
                Clipboard.SetDataObject(data, true);
            }
            catch(Exception ex)
            {
                ApplicationHelper.ShowException(this, null, ex);
            }
        }

        /// <summary />
        public void OnCutUserProfiles(object sender, EventArgs e)
        {
            try
            {
                var llSelectedUsers = SelectedUsers;
                if(llSelectedUsers.Count == 0)
                    return;
                // Selected rows turn italic to mark the cut, and other rows revert to regular. The
                // marking is lost whenever the list is rebuilt.
                foreach(ListViewItem item in userView.Items)
                    item.Font = new Font(item.Font.FontFamily.Name, item.Font.SizeInPoints,
                                         item.Selected ? FontStyle.Italic : FontStyle.Regular);
                var columns = GetColumns();
                IDataObject data = Factory.UserExportService.CreateClipboardData(
                    columns, llSelectedUsers, ViewingSystem.Decimal, ClipboardCommand.Cut);
                Clipboard.SetDataObject(data, true);
            }
            catch(Exception ex)
            {
                ApplicationHelper.ShowException(this, null, ex);
            }
        }

        /// <summary />
        public void OnStartTellaLin(object sender, EventArgs e)
        {
            try
            {
                var llSelectedUsers = SelectedUsers;
                if(llSelectedUsers.Count == 0)
                    return;

                // Only the first selected user is launched.
                var path = Path.GetDirectoryName(Application.ExecutablePath);
                // The file must exist beside the running executable. Otherwise an information
                // message names the file and the folder.
                if(File.Exists(Path.Combine(path, TP_CLIENT)))
                {
                    var process = new Process();
                    process.StartInfo.FileName = TP_CLIENT;
                    process.StartInfo.WorkingDirectory = path;
                    var logonName = (llSelectedUsers[0].LogonName ?? string.Empty).Replace("\"", string.Empty).TrimEnd('\\');
                    process.StartInfo.Arguments = "/identity=\"" + logonName + "\"";
                    process.Start();
                }
                else
                    ApplicationHelper.ShowInformation(
                        this, Reader, Resources.FileNotFound, TP_CLIENT, path);
            }
            catch(Exception ex)
            {
                ApplicationHelper.ShowException(this, null, ex);
            }
        }

        /// <summary />
        public void OnLockMonths(object sender, EventArgs e)
        {
            try
            {
                var llselsectedusers = SelectedUsers;

                if(llselsectedusers.Count == 0)
                    return;

                // Opens for the first selected user only, even when several rows are selected.
                using(var form = new SummaryLockingDialog(Connection, llselsectedusers[0].UserId)
                    )
                {
                    var dr = form.ShowDialog(this);
                    if(dr == DialogResult.OK)
                        RefreshContent();
                }
            }

            catch(Exception ex)
            {
                ApplicationHelper.ShowException(this, null, ex);
            }
        }

        /// <summary />
        public void OnEditResetPassword(object sender, EventArgs e)
        {
            try
            {
                // Requires exactly one selected row.
                Guid userId = SelectedUserId;
                if(TypeHelper.IsEmpty(userId))
                    return;
                using(var form = new ResetPasswordDialog(Connection, userId)
                    )
                {
                    var dr = form.ShowDialog(this);
                    if(dr == DialogResult.OK)
                        RefreshContent();
                }
            }
            catch(Exception ex)
            {
                ApplicationHelper.ShowException(this, null, ex);
            }
        }

        /// <summary />
        public void OnAddLicense(object sender, EventArgs e)
        {
            try
            {
                // All selected ids are passed, which may be an empty list. The finally block
                // reloads the list, so the license column reflects the outcome even after an
                // error.
                Factory.TpClientLicensingService.RegisterUsers(Connection,SelectedUserIds);
                
            }
            catch(Exception ex)
            {
                ApplicationHelper.ShowException(this, null, ex);
            }
            finally
            {
                RefreshContent();
            }
        }

        /// <summary />
        public void OnRemoveLicense(object sender, EventArgs e)
        {
            try
            {
                // Mirrors OnAddLicense. The list is reloaded even when unregistering fails.
                Factory.TpClientLicensingService.UnregisterUsers(Connection, SelectedUserIds);
            }
            catch(Exception ex)
            {
                ApplicationHelper.ShowException(this, null, ex);
            }
            finally
            {
                RefreshContent();
            }
        }
        #endregion
        #region Designer

        /// <summary>
        /// Created in InitializeComponent, which gives each control a key with SetControlKey under
        /// the section ProfilesContent. The constructor that takes a connection then initializes
        /// it.
        /// </summary>
        ControlStateExtender controlState;
    
        ToolStripSeparator toolStripMenuItem1;

        System.Windows.Forms.SplitContainer splitContainer;
        ContextMenuStrip userContextMenu;

        System.Windows.Forms.ToolStripMenuItem menuEditAdd;
   
        ToolStripMenuItem menuEditEdit;
        ToolStripMenuItem menuEditDelete;
        ToolStripMenuItem menuEditCopy;
        ToolStripMenuItem menuEditCut;
        ToolStripMenuItem menuEditPaste;
        ToolStripSeparator toolStripSeparator1;
        ToolStripMenuItem menuEditWatcherSettings;
        ToolStripSeparator toolStripSeparator5;
        ToolStripMenuItem menuEditStartTellaLin;
        ToolStripMenuItem menuEditLockMonths;
        ToolStripSeparator toolStripSeparator3;
        ToolStripMenuItem menuEditResetPassword;
        ToolStripMenuItem menuEditAddLicense;
        ToolStripMenuItem menuEditRemoveLicense;
        ToolStripSeparator toolStripSeparator2;
        System.Windows.Forms.TreeView roleTree;
        CommonDialogs.Core.TellaLinListView userView;

        /// <summary>
        /// Container for components created with it. Here the context menu is added to it, so it is
        /// disposed through this container.
        /// </summary>
        System.ComponentModel.IContainer components = null;

        /// <summary />
        protected override void Dispose(bool disposing)
        {
            if(disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the split layout with roleTree on the left and userView on the right. It wires
        /// every event handler and context menu item and gives each control a key in controlState.
        /// The Root1 node is a placeholder that Initialize replaces on Load. Drops are handled by
        /// roleTree; userView has only DragEnter wired.
        /// </summary>
        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Root1");

            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.roleTree = new System.Windows.Forms.TreeView();
            this.userView = new TellaLin.CommonDialogs.Core.TellaLinListView();
            this.userContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuEditAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.menuEditResetPassword = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuEditEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuEditWatcherSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.menuEditLockMonths = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuEditAddLicense = new System.Windows.Forms.ToolStripMenuItem();
            this.menuEditRemoveLicense = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuEditCut = new System.Windows.Forms.ToolStripMenuItem();
            this.menuEditCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.menuEditPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.menuEditDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.menuEditStartTellaLin = new System.Windows.Forms.ToolStripMenuItem();
            this.controlState = new CtrlState.ControlStateExtender();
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
            this.roleTree.HotTracking = true;
            this.roleTree.Location = new System.Drawing.Point(0, 0);
            this.roleTree.Name = "roleTree";
            treeNode1.Name = "Node0";
            treeNode1.Text = "Root1";
            this.roleTree.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1});
            this.roleTree.ShowRootLines = false;
            this.roleTree.Size = new System.Drawing.Size(150, 335);
            this.roleTree.TabIndex = 0;
            this.roleTree.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnDragDrop);
            this.roleTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnAfterSelectTreeNode);
            this.roleTree.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnDragEnter);
            //
            // userView
            //
            this.userView.AllowDrop = true;
            this.controlState.SetControlKey(this.userView, "userView");
            this.userView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.userView.FullRowSelect = true;
            this.userView.GridLines = true;
            this.userView.Location = new System.Drawing.Point(0, 0);
            this.userView.Name = "userView";
            this.userView.Size = new System.Drawing.Size(441, 335);
            this.userView.TabIndex = 0;
            this.userView.UseCompatibleStateImageBehavior = false;
            this.userView.View = System.Windows.Forms.View.Details;
            this.userView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnMouseDoubleClick);
            this.userView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
            this.userView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.OnSort);
            this.userView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
            this.userView.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnDragEnter);
            //
            // userContextMenu
            //
            this.controlState.SetControlKey(this.userContextMenu, "userContextMenu");
            this.userContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuEditAdd,
            this.toolStripSeparator3,
            this.menuEditResetPassword,
            this.toolStripSeparator1,
            this.menuEditEdit,
            this.menuEditWatcherSettings,
            this.menuEditLockMonths,
            this.toolStripMenuItem1,
            this.menuEditAddLicense,
            this.menuEditRemoveLicense,
            this.toolStripSeparator2,
            this.menuEditCut,
            this.menuEditCopy,
            this.menuEditPaste,
            this.menuEditDelete,
            this.toolStripSeparator5,
            this.menuEditStartTellaLin});
            this.userContextMenu.Name = "userContextMenu";
            this.userContextMenu.Size = new System.Drawing.Size(263, 298);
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
            // toolStripSeparator3
            //
            this.controlState.SetControlKey(this.toolStripSeparator3, "toolStripSeparator3");
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(259, 6);
            //
            // menuEditResetPassword
            //
            this.controlState.SetControlKey(this.menuEditResetPassword, "menuEditResetPassword");
            this.menuEditResetPassword.Image = global::TellaLin.Profiles.Properties.Resources.keys;
            this.menuEditResetPassword.Name = "menuEditResetPassword";
            this.menuEditResetPassword.Size = new System.Drawing.Size(262, 22);
            this.menuEditResetPassword.Text = "Reset Password ...";
            this.menuEditResetPassword.Click += new System.EventHandler(this.OnEditResetPassword);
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
            // toolStripMenuItem1
            //
            this.controlState.SetControlKey(this.toolStripMenuItem1, "toolStripMenuItem1");
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(259, 6);
            //
            // menuEditAddLicense
            //
            this.controlState.SetControlKey(this.menuEditAddLicense, "menuEditAddLicense");
            this.menuEditAddLicense.Name = "menuEditAddLicense";
            this.menuEditAddLicense.Size = new System.Drawing.Size(262, 22);
            this.menuEditAddLicense.Text = "Add &License for User";
            this.menuEditAddLicense.Click += new System.EventHandler(this.OnAddLicense);
            //
            // menuEditRemoveLicense
            //
            this.controlState.SetControlKey(this.menuEditRemoveLicense, "menuEditRemoveLicense");
            this.menuEditRemoveLicense.Name = "menuEditRemoveLicense";
            this.menuEditRemoveLicense.Size = new System.Drawing.Size(262, 22);
            this.menuEditRemoveLicense.Text = "&Remove License for User";
            this.menuEditRemoveLicense.Click += new System.EventHandler(this.OnRemoveLicense);
            //
            // toolStripSeparator2
            //
            this.controlState.SetControlKey(this.toolStripSeparator2, "toolStripMenuItem1");
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(259, 6);
            //
            // menuEditCut
            //
            this.controlState.SetControlKey(this.menuEditCut, "menuEditCut");
            this.menuEditCut.Image = global::TellaLin.Profiles.Properties.Resources.CutHS;
            this.menuEditCut.Name = "menuEditCut";
            this.menuEditCut.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
            this.menuEditCut.Size = new System.Drawing.Size(262, 22);
            this.menuEditCut.Text = "Cu&t";
            this.menuEditCut.Click += new System.EventHandler(this.OnCutUserProfiles);
            //
            // menuEditCopy
            //
            this.controlState.SetControlKey(this.menuEditCopy, "menuEditCopy");
            this.menuEditCopy.Image = global::TellaLin.Profiles.Properties.Resources.CopyHS;
            this.menuEditCopy.Name = "menuEditCopy";
            this.menuEditCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.menuEditCopy.Size = new System.Drawing.Size(262, 22);
            this.menuEditCopy.Text = "&Copy";
            this.menuEditCopy.Click += new System.EventHandler(this.OnCopyUserProfiles);
            //
            // menuEditPaste
            //
            this.controlState.SetControlKey(this.menuEditPaste, "menuEditPaste");
            this.menuEditPaste.Image = global::TellaLin.Profiles.Properties.Resources.PasteHS;
            this.menuEditPaste.Name = "menuEditPaste";
            this.menuEditPaste.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
            this.menuEditPaste.Size = new System.Drawing.Size(262, 22);
            this.menuEditPaste.Text = "&Paste";
            this.menuEditPaste.Click += new System.EventHandler(this.OnPasteUserProfiles);
            //
            // menuEditDelete
            //
            this.controlState.SetControlKey(this.menuEditDelete, "menuEditDelete");
            this.menuEditDelete.Image = global::TellaLin.Profiles.Properties.Resources.DeleteHS;
            this.menuEditDelete.Name = "menuEditDelete";
            this.menuEditDelete.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.menuEditDelete.Size = new System.Drawing.Size(262, 22);
            this.menuEditDelete.Text = "&Delete";
            this.menuEditDelete.Click += new System.EventHandler(this.OnDeleteUserProfiles);
            //
            // toolStripSeparator5
            //
            this.controlState.SetControlKey(this.toolStripSeparator5, "toolStripSeparator5");
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(259, 6);
            //
            // menuEditStartTellaLin
            //
            this.controlState.SetControlKey(this.menuEditStartTellaLin, "menuEditStartTellaLin");
            this.menuEditStartTellaLin.Image = global::TellaLin.Profiles.Properties.Resources.TellaLin;
            this.menuEditStartTellaLin.Name = "menuEditStartTellaLin";
            this.menuEditStartTellaLin.Size = new System.Drawing.Size(262, 22);
            this.menuEditStartTellaLin.Text = "Start &TellaLin";
            this.menuEditStartTellaLin.Click += new System.EventHandler(this.OnStartTellaLin);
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
            this.splitContainer.ResumeLayout(false);
            this.userContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
