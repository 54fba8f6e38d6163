/*
 * Lets the user pick staff members for a time-entry report. Initialize stores the search filter
 * and credentials, loads all users and the undeleted users from the authentication service, and
 * then fills the checked list with users. When exactly one project is selected, the list holds
 * users with logged hours on it; otherwise it holds the undeleted users. BindData restores checks
 * from the filter's FilteredUsers, and TakeData writes the checked ids back.
 * ProjectReportFilterChanged messages from the event aggregator refill the list, and text typed in
 * the filter box narrows it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using CtrlState;
using MoreLinq;
using Ninject;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.AuthenticationService;
using TellaLin.Core.Wcf.Client.ProjectService;
using TellaLin.Enums.Users;
using TellaLin.Locale;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.MVVM.Controller;
using TellaLin.MVVM.EventAggregation;

namespace TellaLin.TelviLia.Controls.ReportFilter
{
    public partial class ProjectUserSelection : LocalizedControl, IHandleMessage<ProjectReportFilterChanged>
    {
        /// <summary>
        /// Search filter given to Initialize; BindData reads it without a null check, so Initialize
        /// must come first.
        /// </summary>
        private TimeEntrySearchDto filterFilter;

        /// <summary>
        /// Every user logon, deleted or not, used by BindData and as the source for users with
        /// hours on a project.
        /// </summary>
        private List<UserProfileDto> allUsers;

        /// <summary>
        /// Shown whenever the project selection is not exactly one project.
        /// </summary>
        private List<UserProfileDto> undeletedUsers;

        public enum Resources
        {
            AllGroups,
        }

        public List<Guid> ProjectIds { get; set; }

        private TpAuthentication authentication;

        /// <summary>
        /// Items display SaveAsName, and subscribing here is what routes ProjectReportFilterChanged
        /// messages to Handle.
        /// </summary>
        public ProjectUserSelection()
        {
            InitializeComponent();

            lstUsers.DataSource = userBinding;
            lstUsers.DisplayMember = nameof(UserProfileDto.SaveAsName);

            
            Kernel.Instance.EventAggregator.Subscribe(this);
        }

        ~ProjectUserSelection()
        {
            Kernel.Instance.EventAggregator.Unsubscribe(this);
        }


        /// <summary>
        /// Order matters: authentication must be set before either service call, and OnUpdateUsers
        /// must fill the user lists before OnUpdateProjectUsers reads them.
        /// </summary>
        public void Initialize(TimeEntrySearchDto timeEntryFilter, TpAuthentication authentication)
        {
            this.authentication = authentication;

            filterFilter = timeEntryFilter;
            controlState.Initialize(this);

            // A null project list becomes empty, which selects the undeleted-users view.
            ProjectIds = timeEntryFilter.FilteredProjects != null
                ? timeEntryFilter.FilteredProjects
                : new List<Guid>();

            OnUpdateUsers();
            OnUpdateProjectUsers();
        }

        /// <summary>
        /// Without Initialize or a target this does nothing; otherwise FilteredUsers is replaced by
        /// the checked ids, an empty list when nothing is checked.
        /// </summary>
        public void TakeData(TimeEntrySearchDto reportFilter)
        {
            if (filterFilter == null || reportFilter == null)
            {
                return;
            }

            var filteredUsers = lstUsers.CheckedItems.OfType<UserProfileDto>().Select(u => u.Id).ToList();
            reportFilter.FilteredUsers = filteredUsers;
        }

        public void BindData()
        {
            userBinding.DataSource = new FilteredUserList(allUsers);
            OnClearAllMembers(this, EventArgs.Empty);
            
            // No stored selection leaves every user unchecked.
            if(filterFilter.FilteredUsers == null)
            { 
                return; 
            }
            
            // A stored selection as large as the list is taken to mean all users, so nothing is
            // checked.
            if(filterFilter.FilteredUsers.Count == lstUsers.Items.Count)
            { 
                return; 
            }

            foreach(var id in filterFilter.FilteredUsers)
            {
                // Ids map to positions in lstUsers.Items: stored [B] with items [A, B, C] checks
                // index 1, and unknown ids are skipped.
                var users = lstUsers.Items.OfType<UserProfileDto>().Select(u => u.Id).ToList();
                var idx = users.IndexOf(id);
                if(idx >= 0)
                { 
                    lstUsers.SetItemChecked(idx, true); 
                }
            }
        }

        public void DontFilterUsers()
        {
            OnClearAllMembers(this, EventArgs.Empty);
        }

        private void OnFilterUsers(object sender, EventArgs e)
        {
            // Hands the typed text to the binding source, which applies it to the bound list when
            // that list supports filtering.
            userBinding.Filter = userFilter.Text;
        }

        private void OnUpdateUsers()
        {
            if (authentication == null) { return; }
            var search = new UserSearchDto()
            {
                IsUserDeleted = null,
                UsePaging = false,
                UserFiltering = UserFiltering.UserOnly
            };

            var client = IoC.Kernel.Get<AuthenticationServiceDelegate>();
            client.Invoke(service =>
            {
                // Null results become empty lists, and a fault is shown to the user without
                // stopping the second call.
                allUsers = service.SearchUserLogons(out TpFault fault, authentication, search)
                    ?.OfType<UserProfileDto>().ToList() ?? new List<UserProfileDto>();
                if (fault != null) { MessageBox.Show(fault.ToString()); }

            });

            search.IsUserDeleted = false;
            client.Invoke(service =>
            {
                this.undeletedUsers = service.SearchUserLogons(out TpFault fault, authentication, search)
                    ?.OfType<UserProfileDto>().ToList() ?? new List<UserProfileDto>();
                if (fault != null) { MessageBox.Show(fault.ToString()); }
            });
        }

        private void OnUpdateProjectUsers()
        {
            if (authentication == null) { return; }
            if (this.ProjectIds != null && this.ProjectIds.Count == 1)
            {
                var client = IoC.Kernel.Get<ProjectServiceDelegate>();
                var times = new List<ProjectTimeDto>();
                List<ProjectUserDto> users = new List<ProjectUserDto>();

                // Users must be fetched first because their ids feed the time query below.
                client.Invoke(service => { users = service.GetProjectUsers(out TpFault fault, this.authentication, this.ProjectIds) ?? new List<ProjectUserDto>(); if (fault != null) { MessageBox.Show(fault.ToString()); } });

                //get the users hours worked:
                client.Invoke(service =>
                {
                    times = service.GetTotalProjectTimes(out TpFault fault, this.authentication, this.ProjectIds, users.Select(u => u.Id).ToList())
                        ?? new List<ProjectTimeDto>();
                    if (fault != null) { MessageBox.Show(fault.ToString()); }
                });

                // Times [(A,2),(A,3),(B,0)] join to A twice and B never, and DistinctBy then
                // leaves A once.
                userBinding.DataSource = new FilteredUserList(this.allUsers.Join(times.Where(time => time.HoursWorked > 0), 
                    u => u.Id, 
                    t => t.UserId,
                    (u, t) => u).DistinctBy(u => u.Id).ToList());
            }
            else
            {
                userBinding.DataSource = new FilteredUserList(this.undeletedUsers);
            }
        }

        private void OnClearAllMembers(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// contains multiple project Ids for filtering:
        /// </summary>
        /// <param name="message">passed from report filter so the users are set:</param>
        public void Handle(ProjectReportFilterChanged message)
        {
            // ToList gives the control its own copy before the list is refreshed.
            ProjectIds = message.ProjectIds.ToList();
            OnUpdateProjectUsers(); //show users under the selected projects
        }

        private void OnSetAllMembers(object sender, EventArgs e)
        {
            // Only items currently in the list, after any text filter, get checked.
            for (int i = 0; i < lstUsers.Items.Count; i++)
            {
                lstUsers.SetItemCheckState(i, CheckState.Checked);
            }
        }
    }
}
