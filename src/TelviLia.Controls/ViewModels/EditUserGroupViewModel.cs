/*
 * Edits one user group of a fixed GroupType (its name, leader and members) and can also delete it.
 * InitializePage first loads all non-blocked users and only then either builds an empty group or
 * fetches the existing one with its members, because Show maps the group's members onto the loaded
 * user objects. Members move between AvailableMembers and AssignedMembers, which Show fills as a
 * split of AllUsers. OK copies the edited fields into UserGroup and saves it, and delete removes
 * the group by id. Both close the dialog through the base OK handler only after a fault-free
 * reply.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.UserGroupService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Enums.Groups;
using TellaLin.Enums.Users;
using TellaLin.TelviLia.Controls.Events;
using TellaLin.TelviLia.Controls.NavigationEvents;
using TellaLin.Wpf.Common.UI.Core;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    /// <summary>Creates or edits one user group: name, leader and members.</summary>
    public class EditUserGroupViewModel : TpViewModelBase
    {
        /// <summary>
        /// A factory rather than an instance: a caller can pass its own, and otherwise the delegate
        /// is resolved from the IoC kernel on each use.
        /// </summary>
        private readonly Func<UserGroupServiceDelegate> userGroupService;

        public EditUserGroupViewModel(GroupType groupType, Func<UserGroupServiceDelegate> userGroupServiceFunc = null) : base(null, null, null)
        {
            GroupType = groupType;
            userGroupService = userGroupServiceFunc ?? (() => IoC.Kernel.Get<UserGroupServiceDelegate>());
        }

        public GroupType GroupType { get; }

        /// <summary>
        /// The factory is called on every access of this property.
        /// </summary>
        public UserGroupServiceDelegate UserGroupService => userGroupService();

        public string Title
        {
            get => GetPropertyValue(() => Title);
            set => SetPropertyValue(() => Title, value);
        }

        public string WindowTitle
        {
            get => GetPropertyValue(() => WindowTitle);
            set => SetPropertyValue(() => WindowTitle, value);
        }

        public UserGroupDto UserGroup
        {
            get => GetPropertyValue(() => UserGroup);
            set => SetPropertyValue(() => UserGroup, value);
        }

        public string GroupName
        {
            get => GetPropertyValue(() => GroupName);
            set => SetPropertyValue(() => GroupName, value);
        }

        public UserProfileDto CurrentGroupLeader
        {
            get => GetPropertyValue(() => CurrentGroupLeader);
            set => SetPropertyValue(() => CurrentGroupLeader, value);
        }

        public ObservableCollection<UserProfileDto> AllUsers
        {
            get => GetPropertyValue(() => AllUsers);
            set => SetPropertyValue(() => AllUsers, value);
        }

        public ObservableCollection<UserProfileDto> AssignedMembers
        {
            get => GetPropertyValue(() => AssignedMembers);
            set => SetPropertyValue(() => AssignedMembers, value);
        }

        public ObservableCollection<UserProfileDto> AvailableMembers
        {
            get => GetPropertyValue(() => AvailableMembers);
            set => SetPropertyValue(() => AvailableMembers, value);
        }

        public UserProfileDto SelectedAvailableMember
        {
            get => GetPropertyValue(() => SelectedAvailableMember);
            set => SetPropertyValue(() => SelectedAvailableMember, value);
        }

        public UserProfileDto SelectedAssignedMember
        {
            get => GetPropertyValue(() => SelectedAssignedMember);
            set => SetPropertyValue(() => SelectedAssignedMember, value);
        }

        public ICommand AddMemberCommand { get; private set; }

        public ICommand RemoveMemberCommand { get; private set; }

        public ICommand DeleteGroupCommand { get; private set; }

        public override void Initialize()
        {
            base.Initialize();
            // Both move commands are disabled while nothing is selected, so Move never receives a
            // null member.
            AddMemberCommand = RegisterCommand((s, e) => Move(SelectedAvailableMember, AvailableMembers, AssignedMembers), (s, e) => e.CanExecute = SelectedAvailableMember != null);
            RemoveMemberCommand = RegisterCommand((s, e) => Move(SelectedAssignedMember, AssignedMembers, AvailableMembers), (s, e) => e.CanExecute = SelectedAssignedMember != null);
            // Deletion is offered only for a group with a non-empty Id; a group built by
            // CreateNewUserGroup keeps the default Guid.Empty.
            DeleteGroupCommand = RegisterCommand(ExecuteDeleteGroupCommand, (s, e) => e.CanExecute = UserGroup != null && UserGroup.Id != Guid.Empty);
        }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            if (extraData is NavigateToEditUserGroup message)
            {
                Authentication = message.Authentication;
                // The users have to load first, because Show looks up the leader and the members
                // in AllUsers.
                LoadUsers(() =>
                {
                    // Guid.Empty in the message means a new group is to be created.
                    if (message.UserGroupId == Guid.Empty)
                    {
                        CreateNewUserGroup(() => { });
                    }
                    else
                    {
                        EditExistingUserGroup(message.UserGroupId, () => { });
                    }
                });
            }
        }

        private void LoadUsers(System.Action okAction)
        {
            IsLoading = true;
            // Paging is off, so the whole list arrives in one reply. Blocked users are excluded,
            // so a blocked current member appears in neither list and is not in GroupMembers when
            // OK saves.
            IoC.Kernel.Get<AuthenticationServiceDelegate>()(s => s.BeginSearchAuthorizedUsers(Authentication, new UserSearchDto { UsePaging = false, UserFiltering = UserFiltering.NotBlocked }, async =>
            {
                TpFault fault = null;
                List<UserProfileDto> users = null;
                var success = SecuredWebCall(s, () => users = s.EndSearchAuthorizedUsers(out fault, async));
                IsLoading = false;
                if (EvaluateFault(success, fault, null, Authentication))
                {
                    // Sorted by SaveAsName; both member lists keep this order because Show filters
                    // AllUsers.
                    AllUsers = users.OrderBy(u => u.SaveAsName).ToObservableCollection();
                    okAction();
                }
            }, null));
        }

        protected virtual void EditExistingUserGroup(Guid userGroupId, System.Action afterAction)
        {
            IsLoading = true;
            // EnrichWithMembers requests the member list together with the group, which Show
            // needs.
            UserGroupService(s => s.BeginSearchUserGroups(Authentication, new UserGroupSearchDto { GroupType = GroupType, GroupIds = new List<Guid> { userGroupId }, EnrichWithMembers = true }, async =>
            {
                TpFault fault = null;
                List<UserGroupDto> groups = null;
                var success = SecuredWebCall(s, () => groups = s.EndSearchUserGroups(out fault, async));
                IsLoading = false;
                if (EvaluateFault(success, fault, null, Authentication))
                {
                    // One id is requested, so the first result is taken as that group.
                    Show(groups.First());
                    afterAction();
                }
            }, null));
        }

        protected virtual void CreateNewUserGroup(System.Action afterAction)
        {
            // An empty member list gives Show something to read, and every loaded user starts as
            // available.
            Show(new UserGroupDto { GroupMembers = new List<UserProfileDto>() });
            afterAction();
        }

        private void Show(UserGroupDto group)
        {
            // Members are matched by Id, so both lists hold the AllUsers instances rather than the
            // group's own member objects. For example, a member whose Id is not in AllUsers
            // appears in neither list.
            var memberIds = new HashSet<Guid>(group.GroupMembers.Select(m => m.Id));
            UserGroup = group;
            GroupName = group.GroupName;
            // Without a leader the comparison is against null and no user matches, so
            // CurrentGroupLeader stays null.
            CurrentGroupLeader = AllUsers.FirstOrDefault(u => u.Id == group.GroupLeader?.Id);
            AssignedMembers = AllUsers.Where(u => memberIds.Contains(u.Id)).ToObservableCollection();
            AvailableMembers = AllUsers.Where(u => !memberIds.Contains(u.Id)).ToObservableCollection();
        }

        private void Move(UserProfileDto member, ICollection<UserProfileDto> from, ICollection<UserProfileDto> to)
        {
            from.Remove(member);
            to.Add(member);
            // Published after every single move, add or remove.
            EventAggregator.PublishMessage(new UpdateMembers());
        }

        public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // The edits live in separate properties until OK and are copied into UserGroup only
            // here.
            UserGroup.GroupName = GroupName;
            // GroupType comes from the constructor, so a new group gets the type this dialog was
            // built for.
            UserGroup.GroupType = GroupType;
            UserGroup.GroupLeader = CurrentGroupLeader;
            UserGroup.GroupMembers = AssignedMembers.ToList();
            IsLoading = true;
            UserGroupService(s => s.BeginSaveUserGroup(Authentication, UserGroup, async =>
            {
                TpFault fault = null;
                // The group the save returns replaces UserGroup inside the secured call.
                var success = SecuredWebCall(s, () => UserGroup = s.EndSaveUserGroup(out fault, async));
                IsLoading = false;
                if (EvaluateFault(success, fault, null, Authentication))
                {
                    Dispatch(() => base.ExecuteOkDialogCommand(sender, eventArgs));
                }
            }, null));
        }

        public virtual void ExecuteDeleteGroupCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            IsLoading = true;
            // Only the current group's Id is sent.
            UserGroupService(s => s.BeginDeleteUserGroups(Authentication, new List<Guid> { UserGroup.Id }, async =>
            {
                TpFault fault = null;
                var success = SecuredWebCall(s, () => fault = s.EndDeleteUserGroups(async));
                IsLoading = false;
                if (EvaluateFault(success, fault, null, Authentication))
                {
                    // A successful delete closes the dialog through the same base OK handler as a
                    // save.
                    Dispatch(() => base.ExecuteOkDialogCommand(sender, eventArgs));
                }
            }, null));
        }
    }
}
