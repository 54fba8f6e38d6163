/*
 * Manages the user groups of one group type. LoadGroups fetches the groups with their members from
 * the user group service and sorts them by name. The commands registered in Initialize create or
 * edit one group through a navigation dialog, delete the selected groups, or export every member
 * to a file. Create, edit and delete all end by calling LoadGroups again, so the list reflects the
 * server. Initialize must run before the commands are bound, because it creates them and the empty
 * selection collection their can-execute checks read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.ClientInterfaces.ExportService;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.UserGroupService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Enums.Core;
using TellaLin.Enums.Groups;
using TellaLin.Enums.Settings;
using TellaLin.TelviLia.Controls.Events;
using TellaLin.TelviLia.Controls.NavigationEvents;
using TellaLin.UIDataModel;
using TellaLin.UIDataModel.Grids;
using TellaLin.Wpf.Common.UI.Core;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    /// <summary>Lists the user groups of one <see cref="GroupType"/>; creates, edits, deletes and exports them.</summary>
    public class UserGroupViewModel : TpViewModelBase
    {
        public UserGroupViewModel() : base(null, null, null)
        {
        }

        /// <summary>
        /// Set by derived types; it decides which groups are searched and edited and what the
        /// default file name is.
        /// </summary>
        public GroupType GroupType { get; protected set; }

        /// <summary>
        /// The group type's ToString text, offered as the suggested export file name.
        /// </summary>
        public virtual string DefaultFileName => GroupType.ToString();

        public ObservableCollection<UserGroupDto> UserGroups
        {
            get => GetPropertyValue(() => UserGroups);
            set => SetPropertyValue(() => UserGroups, value);
        }

        public ObservableCollection<UserGroupDto> SelectedUserGroups
        {
            get => GetPropertyValue(() => SelectedUserGroups);
            set => SetPropertyValue(() => SelectedUserGroups, value);
        }

        public ICommand NewGroupCommand { get; private set; }

        public ICommand EditGroupCommand { get; private set; }

        public ICommand DeleteGroupsCommand { get; private set; }

        public ICommand ExportGroupsCommand { get; private set; }

        public override void Initialize()
        {
            base.Initialize();
            SelectedUserGroups = new ObservableCollection<UserGroupDto>();
            // Guid.Empty tells the edit dialog to create a new group; the command is enabled once
            // an authentication is set.
            NewGroupCommand = RegisterCommand((s, e) => EditGroup(Guid.Empty), (s, e) => e.CanExecute = Authentication != null);
            // Enabled only when exactly one group is selected, so First() always finds an element
            // when the command runs.
            EditGroupCommand = RegisterCommand((s, e) => EditGroup(SelectedUserGroups.First().Id), (s, e) => e.CanExecute = SelectedUserGroups?.Count == 1);
            DeleteGroupsCommand = RegisterCommand(ExecuteDeleteGroupsCommand, (s, e) => e.CanExecute = SelectedUserGroups?.Any() == true);
            ExportGroupsCommand = RegisterCommand(ExecuteExportGroupsCommand, (s, e) => e.CanExecute = UserGroups?.Any() == true);
        }

        /// <summary>
        /// The okAction runs only after a fault-free search, once UserGroups has been replaced; on
        /// a fault the previous list stays in place.
        /// </summary>
        protected void LoadGroups(System.Action okAction)
        {
            IsLoading = true;
            IoC.Kernel.Get<UserGroupServiceDelegate>()(s => s.BeginSearchUserGroups(Authentication, new UserGroupSearchDto { GroupType = GroupType, EnrichWithMembers = true }, async =>
            {
                TpFault fault = null;
                List<UserGroupDto> groups = null;
                var success = SecuredWebCall(s, () => groups = s.EndSearchUserGroups(out fault, async));
                IsLoading = false;
                if (EvaluateFault(success, fault, null, Authentication))
                {
                    UserGroups = groups.OrderBy(g => g.GroupName).ToObservableCollection();
                    okAction();
                }
            }, null));
        }

        private void EditGroup(Guid userGroupId)
        {
            // Reloads only when the dialog reports success; a cancelled dialog leaves the list
            // unchanged.
            if (EventAggregator.PublishMessage(new NavigateToEditUserGroup(Authentication, GroupType, userGroupId)).DialogResult)
            {
                LoadGroups(() => { });
            }
        }

        public virtual void ExecuteDeleteGroupsCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            IsLoading = true;
            // Sends the ids of every selected group in a single delete call.
            IoC.Kernel.Get<UserGroupServiceDelegate>()(s => s.BeginDeleteUserGroups(Authentication, SelectedUserGroups.Select(g => g.Id).ToList(), async =>
            {
                TpFault fault = null;
                var success = SecuredWebCall(s, () => fault = s.EndDeleteUserGroups(async));
                IsLoading = false;
                if (EvaluateFault(success, fault, null, Authentication))
                {
                    LoadGroups(() => { });
                }
            }, null));
        }

        /// <summary>Writes one line per group member (group, member) as CSV, HTML or text, as the chosen filter says.</summary>
        public void ExecuteExportGroupsCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            try
            {
                var dialog = EventAggregator.PublishMessage(new SaveFileDialogEvent(DefaultFileName, ".csv", "Comma separated file (.csv)|*.csv|Hyper Text Markup Language file (*.html, *.htm)|*.html;*.htm|Text documents (.txt)|*.txt"));
                if (dialog.Result != true)
                {
                    return;
                }

                // Flattens the groups to one row per group and member pair. For example, group A
                // with members X and Y gives the rows (A, X) and (A, Y); a group whose members are
                // null or empty yields no rows.
                var members = UserGroups.SelectMany(g => (g.GroupMembers ?? Enumerable.Empty<UserProfileDto>())
                    .Select(m => new UserGroupMemberDto { GroupName = g.GroupName, SaveAsName = m.SaveAsName })).ToList();
                // Every UserGroupColumns value is exported.
                var columns = Enum.GetValues(typeof(UserGroupColumns)).Cast<UserGroupColumns>();
                var data = IoC.Kernel.Get<IUserGroupExportImportService>().CreateClipboardData(columns, members, ViewingSystem.TpDesktopClient, ClipboardCommand.Copy);
                // FilterIndex counts from 1 in the order of the filter string: 2 picks HTML, 3
                // picks text, and 1 or any other value picks CSV.
                var format = dialog.FilterIndex == 2 ? DataFormats.Html : dialog.FilterIndex == 3 ? DataFormats.Text : DataFormats.CommaSeparatedValue;
                if (data.GetData(format) is MemoryStream stream)
                {
                    // Rewinds the stream so that ReadToEnd reads all of it, whatever position the
                    // stream was left at.
                    stream.Seek(0L, SeekOrigin.Begin);
                    var text = new StreamReader(stream).ReadToEnd();
                    if (format == DataFormats.Html)
                    {
                        // Drops everything before the first <html> tag, matched
                        // case-insensitively. Without such a tag, IndexOf returns -1, Substring
                        // throws, and the catch below reports the error.
                        text = text.Substring(text.IndexOf("<html>", StringComparison.InvariantCultureIgnoreCase));
                    }

                    File.WriteAllText(dialog.FileName, text, Encoding.Default);
                }
            }
            catch (Exception ex)
            {
                // Any failure, from the save dialog to the file write, is logged and its message
                // is shown through Error.
                TechLogService.LogException(GetType(), ex);
                Error = ex.Message;
            }
        }
    }
}
