/*
 * Builds the view model for creating a user profile and loads the user groups it can offer. The
 * constructor passes the client settings' application key to the base and falls back to the IoC
 * kernel for the group service when no factory is given. After the base page initializes, an
 * asynchronous search fetches the groups. Its callback clears the loading flag, checks for faults
 * with a retry command, and splits the result by type into name-sorted lists. It then adds
 * empty-Id entries for administrators, or preselects the first group of each list for other users,
 * and runs the caller's continuation.
 */
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using static TellaLin.Business.Client.ClientFactory;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.UserGroupService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.UserGroupService;
using TellaLin.Enums.Groups;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.MVVM.Commands;
using TellaLin.Wpf.Common.UI.ViewModels;

namespace TellaLin.TelviLia.Controls.ViewModels {

    public class ClientCreateUserProfileViewModel : CreateUserProfileViewModel {

        /// <summary>
        /// This factory is called on every read of UserGroupService, not cached.
        /// </summary>
        private readonly Func<UserGroupServiceDelegate> userGroupService;
       
        /// <summary>
        /// With a null group-service factory, the service is resolved from the IoC kernel.
        /// </summary>
        public ClientCreateUserProfileViewModel() : this(null, null, null) { }

        public ClientCreateUserProfileViewModel(Func<UserGroupServiceDelegate> userGroupServiceFunc,
                                                Func<AuthenticationServiceDelegate> authenticationServiceFunc,
                                                Func<UserProfileServiceDelegate> userProfileServiceFunc)
            : base(new List<string> { TelviLiaProvider.LoadRegTpClientSettings().ApplicationKey }, authenticationServiceFunc, userProfileServiceFunc) {
            userGroupService = userGroupServiceFunc ?? (() => IoC.Kernel.Get<UserGroupServiceDelegate>());
        }

        #region EventHandling..............................................................
        /// <summary>
        /// This only sets DialogResult to false and does not call the base handler.
        /// </summary>
        public override void ExecuteCancelDialogCommand(object sender, System.Windows.Input.ExecutedRoutedEventArgs eventArgs) {
            DialogResult = false;
        }
        #endregion

        #region Properties..................................................................

        public UserGroupServiceDelegate UserGroupService {
            get {
                return userGroupService();
            }
        }
        #endregion

        #region BulidChild..................................................................

        public override void InitializePage(object extraData) {
            base.InitializePage(extraData);
            // Nothing else has to happen after the groups load on page start, so the continuation
            // is empty.
            LoadUserGroups(() => { });
        }        
        
        #endregion

        #region Helper......................................................................
        protected void LoadUserGroups(Action okAction) {
            // The type is left NotSet and paging is off. The split into departments, teams and
            // branches is done client-side below.
            var groupSearch = new UserGroupSearchDto() { GroupType = GroupType.NotSet, UsePaging = false };

            IsLoading = true;
            UserGroupService.Invoke(service => {
                // Captured once so the same authentication goes to the search and to
                // EvaluateFault.
                var authentication = Authentication;
                service.BeginSearchCoveredUserGroups(authentication, groupSearch, async => {
                    List<UserGroupDto> foundGroups = null;
                    TpFault fault = null;
                    var result = SecuredWebCall(service, () => foundGroups = service.EndSearchCoveredUserGroups(out fault, async));
                    // Cleared before the fault check, so the flag also resets when the call fails.
                    IsLoading = false;
                    // On failure, the retry command reruns this method with the same okAction. The
                    // lists and okAction are only touched on success.
                    if (EvaluateFault(result, fault, new DynamicCommand(x => LoadUserGroups(okAction)), authentication)) {
                        // Groups of any other type are dropped. For example, teams "B" and "A"
                        // plus department "C" give Teams [A, B] and Departments [C].
                        this.Departments = foundGroups.Where(g => g.GroupType == GroupType.Department).OrderBy(g => g.GroupName).ToObservableCollection();
                        this.Teams = foundGroups.Where(g => g.GroupType == GroupType.Team).OrderBy(g => g.GroupName).ToObservableCollection();
                        this.Branches = foundGroups.Where(g => g.GroupType == GroupType.Branch).OrderBy(g => g.GroupName).ToObservableCollection();
                        // This reads the Authentication property again rather than the captured
                        // value.
                        if (Authentication.Permissions.Contains("core@administrate")) { 
                            Dispatch(() => {
                                // A placeholder with Guid.Empty goes at index 0 of each list, and
                                // no selection is made.
                                Teams.Insert(0, new UserGroupDto { Id = Guid.Empty });
                                Departments.Insert(0, new UserGroupDto { Id = Guid.Empty });
                                Branches.Insert(0, new UserGroupDto { Id = Guid.Empty });
                            });
                        }
                        else {
                            Dispatch(() => {
                                // FirstOrDefault yields null when a list of that type is empty.
                                SelectedDepartment = this.Departments.FirstOrDefault();
                                SelectedBranch = this.Branches.FirstOrDefault();
                                SelectedTeam = this.Teams.FirstOrDefault();
                            });
                        }
                        okAction();
                    }
                }, null);
            }, ClientSetting.Server, false);
        }

        #endregion

        #region ModelData...................................................................

        /// <summary>
        /// Replaced wholesale on each successful load, not modified in place except for the admin
        /// placeholders.
        /// </summary>
        public ObservableCollection<UserGroupDto> Departments {
            get { return GetPropertyValue(() => Departments); }
            set { SetPropertyValue(() => Departments, value); }
        }

        public ObservableCollection<UserGroupDto> Branches {
            get { return GetPropertyValue(() => Branches); }
            set { SetPropertyValue(() => Branches, value); }
        }

        public ObservableCollection<UserGroupDto> Teams {
            get { return GetPropertyValue(() => Teams); }
            set { SetPropertyValue(() => Teams, value); }
        }
        #endregion
    }
}
