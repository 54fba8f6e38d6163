/*
 * Lets the user pick which users a time-entry report covers: a combo of user groups, headed by an
 * all-groups entry, fills a checkable user list that a text box narrows. Initialize must run
 * first; it stores the authentication, report type and search filter, loads the groups, then fills
 * the user list through the same handler the combo fires. The report type decides which service
 * calls fetch groups and users. BindData turns the stored filter's user ids into check marks, and
 * TakeData writes the checked ids back into a search filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PrilaVia.Utils.IoC;
using Ninject;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Services.UserGroupService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Enums.Users;
using TellaLin.Locale;
using TellaLin.UIDataModel.Reports;

namespace TellaLin.TelviLia.Controls.ReportFilter
{
    public partial class UserSelection : Locale.LocalizedControl
    {
        /// <summary>
        /// Keys of the localized strings this control reads.
        /// </summary>
        public enum Resources
        {
            AllGroups
        }

        /// <summary>
        /// Filter given to Initialize; BindData reads its user ids, and TakeData does nothing while
        /// it is null.
        /// </summary>
        private TimeEntrySearchDto filterFilter;
        private List<UserProfileDto> users;
        private List<UserGroupDto> userGroups;

        public UserSelection()
        {
            this.InitializeComponent();

            // The list shows the users held in the FilteredUserList bound to userBinding, labelled
            // by SaveAsName.
            this.lstUsers.DataSource = this.userBinding;
            this.lstUsers.DisplayMember = "SaveAsName";
        }
        public ReportType ReportType { get; private set; }

        public TpAuthentication Authentication { get; private set; }

        public void Initialize(TimeEntrySearchDto timeEntryFilter, Guid projectId, TpAuthentication authentication, ReportType reportType)
        {
            this.Authentication = authentication;
            this.ReportType = reportType;
            TpFault fault;
            this.filterFilter = timeEntryFilter;

            this.controlState.Initialize(this);

            var userGroupSrv = IoC.Kernel.Get<UserGroupServiceDelegate>();
            var userGroupSearch = new UserGroupSearchDto {EnrichWithMembers = false};

            // UserList reports search all user groups; any other report type gets only the covered
            // groups.
            if (this.ReportType == ReportType.UserList)
            {
                userGroupSrv.Invoke(
                    service =>
                    {
                        this.userGroups = service.SearchUserGroups(out fault, authentication, userGroupSearch);
                    });
            }
            else
            {
                userGroupSrv.Invoke(
                    service =>
                    {
                        this.userGroups = service.SearchCoveredUserGroups(out fault, authentication, userGroupSearch);
                    });
            }

            // This pseudo-group at index 0 stands for all groups; OnSelectGroup and TakeData test
            // for index 0 to recognise it, so it must stay first.
            this.userGroups.Insert(0, new UserGroupDto {GroupName = this.Reader.GetRegisteredString(this, Resources.AllGroups)});
            this.userGroupBinding.DataSource = this.userGroups;

            // Called directly so the user list is filled for the current selection right after the
            // groups are bound.
            this.OnSelectGroup(this, EventArgs.Empty);
        }

        public void TakeData(TimeEntrySearchDto reportFilter)
        {
            if (this.filterFilter == null || reportFilter == null)
            {
                return;
            }
            // A specific group gives the checked users, or every listed user when none is checked.
            // Example: members A, B, C with only B checked gives [B]; with nothing checked it
            // gives [A, B, C].
            if (this.cboUserGroups.SelectedIndex != 0)
            {
                reportFilter.FilteredUsers = (this.lstUsers.CheckedItems.OfType<UserProfileDto>().Any()
                    ? this.lstUsers.CheckedItems.OfType<UserProfileDto>().Select(u => u.Id)
                    : this.lstUsers.Items.OfType<UserProfileDto>().Select(u => u.Id)).ToList();
            }
            else
            {
                // With all groups selected only checked users count, so nothing checked yields an
                // empty list.
                reportFilter.FilteredUsers =
                    this.lstUsers.CheckedItems.OfType<UserProfileDto>().Select(u => u.Id).ToList();
            }
        }

        /// <summary>
        /// Needs Initialize first, because the stored filter is dereferenced. Rebinds the current
        /// users, clears every check, then checks each stored id found in the list; ids not listed
        /// are skipped.
        /// </summary>
        public void BindData()
        {
            this.userBinding.DataSource = new FilteredUserList(this.users);
            this.OnClearAllMembers(this, EventArgs.Empty);
            if (this.filterFilter.FilteredUsers == null)
            {
                return;
            }
            foreach (Guid userId in this.filterFilter.FilteredUsers)
            {
                int idx = this.lstUsers.Items.OfType<UserProfileDto>().Select(u => u.Id).ToList().IndexOf(userId);
                if (idx >= 0)
                {
                    this.lstUsers.SetItemChecked(idx, true);
                }
            }
        }

        public void DontFilterUsers()
        {
            this.OnClearAllMembers(this, EventArgs.Empty);
        }

        /// <summary>
        /// Passes the raw text to the binding source; how it matches users is decided by
        /// FilteredUserList.
        /// </summary>
        private void OnFilterUsers(object sender, EventArgs e)
        {
            this.userBinding.Filter = this.userFilter.Text;
        }

        private void OnSelectGroup(object sender, EventArgs e)
        {
            TpFault fault;
            // Index 0 is the all-groups entry and -1 means no selection; both load every user the
            // report type allows: active authorized users for UserList, covered profiles
            // otherwise.
            if (this.cboUserGroups.SelectedIndex <= 0)
            {

                var authentSrv = IoC.Kernel.Get<AuthenticationServiceDelegate>();

                if (this.ReportType == ReportType.UserList)
                {
                    authentSrv.Invoke(
                        service =>
                        {
                            this.users = service.SearchAuthorizedUsers(out fault, this.Authentication,
                                new UserSearchDto {UserFiltering = UserFiltering.ActiveOnly});
                        });
                }
                else
                {
                    authentSrv.Invoke(
                        service => { this.users = service.GetCoveredUserProfiles(out fault, this.Authentication); });
                }

                this.ApplyReportFilter();
                this.userBinding.DataSource = new FilteredUserList(this.users);
                return;
            }
            else
            {
                var selectedGroup = this.cboUserGroups.SelectedItem as UserGroupDto;

                if (selectedGroup == null)
                {
                    return;
                }

                // Groups are searched without members, so the chosen group is reloaded by id to
                // get its GroupMembers.
                IoC.Kernel.Get<UserGroupServiceDelegate>().Invoke(
                    service => { selectedGroup = service.LoadUserGroup(out fault, this.Authentication, selectedGroup.Id); });

                this.users = selectedGroup.GroupMembers.OfType<UserProfileDto>().ToList();
            }

            this.ApplyReportFilter();

            this.userBinding.DataSource = new FilteredUserList(this.users);
        }

        private void ApplyReportFilter()
        {
        }

        private void OnClearAllMembers(object sender, EventArgs e)
        {
            // The indices are copied to a list first because unchecking changes CheckedIndices
            // while it is being enumerated.
            foreach (int item in this.lstUsers.CheckedIndices.Cast<int>().ToList())
            {
                this.lstUsers.SetItemCheckState(item, CheckState.Unchecked);
            }
        }

        /// <summary>
        /// Runs from the all-members button and checks every item currently in the list.
        /// </summary>
        private void OnSetAllMembers(object sender, EventArgs e)
        {
            for (int index = 0; index < this.lstUsers.Items.Count; index++)
            {
                this.lstUsers.SetItemCheckState(index, CheckState.Checked);
            }
        }


    }
}
