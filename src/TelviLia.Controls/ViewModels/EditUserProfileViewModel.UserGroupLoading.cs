/*
 * Loads user group data for the profile editor through an asynchronous user group service, using
 * one pattern in both methods. Each method sets IsLoading, passes a local function to
 * UserGroupService, and starts a Begin call. Its completion callback runs the End call inside
 * SecuredWebCall, clears IsLoading, and asks EvaluateFault whether to go on. It then updates view
 * model state and runs okAction.
 */
using System;
using PrilaVia.Utils;
using System.Linq;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.UserGroupService.Dto;
using TellaLin.Core.Wcf.Client.UserGroupService;
using TellaLin.Enums.Users;
using TellaLin.MVVM.Commands;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Entities;
using System.Collections.Generic;
using TellaLin.Enums.Groups;
using TellaLin.Wpf.Extensions.Entities;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    public partial class EditUserProfileViewModel : TpViewModelBase
    {
        #region Work items

        /// <summary>
        /// Fetches groups of every type and splits them into Departments, Teams and Branches;
        /// groups of any other type are left out.
        /// </summary>
        private void ComposeSearchResources(Action okAction)
        {
            void innerAction(IUserGroupService service) // local function (could also be a lambda expression)
            {
                // Captured once so the same value goes to the Begin call and to EvaluateFault.
                var authentication = Authentication;

                service.BeginSearchUserGroups(authentication, new SearchGroupSettings {GroupType = GroupType.All},
                    async =>
                    {
                        // Stays null unless the End call inside SecuredWebCall assigns it; it is
                        // read only when EvaluateFault returns true.
                        List<UserGroupDto> foundGroups = null;
                        TpFault fault = null;
                        var isSecuredWebCall = SecuredWebCall(service, () =>
                        {
                            foundGroups = service.EndSearchUserGroups(out fault, async);
                        });

                        // Cleared before the fault check, so the loading flag is reset on both the
                        // success and failure paths.
                        IsLoading = false;

                        // The retry command re-runs this whole method with the same okAction,
                        // which starts a fresh request rather than re-reading the old result.
                        if (EvaluateFault(isSecuredWebCall,
                                          fault,
                                          new DynamicCommand(x => ComposeSearchResources(okAction)),
                                          authentication))
                        {
                            // Each collection is replaced, not updated in place, and sorted by
                            // name, so groups named "B" and "A" of type Team end up as Teams [A,
                            // B].
                            Dispatch(() =>
                                     {
                                         Departments = foundGroups.Where(g => g.GroupType == GroupType.Department)
                                                                  .OrderBy(g => g.GroupName)
                                                                  .Select(g =>
                                                                              new SelectedResource<UserGroupDto>(
                                                                                  g.GroupName, g))
                                                                  .ToObservableCollection();

                                         Teams = foundGroups.Where(g => g.GroupType == GroupType.Team)
                                                            .OrderBy(g => g.GroupName)
                                                            .Select(g =>
                                                                        new SelectedResource<UserGroupDto>(g.GroupName, g))
                                                            .ToObservableCollection();

                                         Branches = foundGroups.Where(g => g.GroupType == GroupType.Branch)
                                                               .OrderBy(g => g.GroupName)
                                                               .Select(g =>
                                                                           new SelectedResource<UserGroupDto>(
                                                                               g.GroupName, g))
                                                               .ToObservableCollection();
                                     });
                            // This runs right after Dispatch is called, so whether the collections
                            // are already assigned depends on how Dispatch schedules its work.
                            okAction.Invoke();
                        }
                    }, null);
            }

            IsLoading = true;

            UserGroupService(innerAction);
        }

        /// <summary>
        /// Fetches group assignments for this user only, filtered to employees, and keeps the raw
        /// result in OriginalUserGroupAssignments.
        /// </summary>
        private void LoadUserGroupAssignments(Action okAction)
        {
            void innerAction(IUserGroupService service) // local function (could also be a lambda expression)
            {
                var c = new UserSearchDto { UserFiltering = UserFiltering.OnlyEmployees, UserIds = new[] { UserId } };
                var ar = Authentication;

                service.BeginSearchUserGroupAssignments(ar, c, GroupType.All,
                    async =>
                    {
                        TpFault fault = null;
                        var isSecuredWebCall = SecuredWebCall(service, () =>
                        {
                            // Assigned inside the callback before the fault check, so the property
                            // can change even when EvaluateFault rejects the call.
                            OriginalUserGroupAssignments = service.EndSearchUserGroupAssignments(out fault, async);
                        });

                        IsLoading = false;

                        if (EvaluateFault(isSecuredWebCall,
                                          fault,
                                          new DynamicCommand(x => LoadUserGroupAssignments(okAction)),
                                          ar))
                        {
                            // InitializeGroupInfoCollections is only scheduled here, and okAction
                            // runs right after that.
                            DispatchDelayed(InitializeGroupInfoCollections);
                            okAction.Invoke();
                        }
                    }, null);
            }

            IsLoading = true;

            UserGroupService(innerAction);
        }

        #endregion
    }
}
