/*
 * Loads a user's team, department and branch assignments from the user group service and shows
 * them as selections in the profile editor. GetUserGroupAssignments starts an asynchronous search,
 * and its local callback ends it, checks for faults, then queues an update on the dispatcher. That
 * update marks assigned items, picks the primary item of each kind and records the original ids
 * and primaries.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using MoreLinq;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.UserGroupService.Dto;
using TellaLin.Core.Wcf.Client.UserGroupService;
using TellaLin.Enums.Groups;
using TellaLin.MVVM.Commands;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Entities;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    public partial class EditUserProfileViewModel : TpViewModelBase
    {
        #region Private
        private bool GetUserGroupAssignments(Action okAction)
        {
            IsLoading = true;
            var service = GetService<IUserGroupService>();
            var authentication = GetAuthenticationInformation();

            // The search asks for the configured company, the selected user's id and normal users,
            // passing 0 as stated.
            service.BeginSearchUserGroupAssignments(EndSearchUserGroupAssignments,
                authentication,
                Settings.Company,
                0, SelectedUser.UserId, UserClass.Normaluser);

            void EndSearchUserGroupAssignments(IAsyncResult async)
            {
                // Declared outside the lambda so the out value set by the end call can reach
                // EvaluateFault.
                TpFault fault = null;

                var success = SecuredWebCall(service, () =>
                {
                    OriginalUserGroupAssignments = service.EndSearchUserGroupAssignments(out fault, async);
                });
                // Loading is cleared before the fault check, so it ends whether the call worked or
                // failed.
                IsLoading = false;

                // On failure the close-window command goes to EvaluateFault and okAction is not
                // called.
                if (EvaluateFault(success, fault, new DynamicCommand(CloseWindow), authentication))
                {
                    DispatchDelayed(() =>
                    {
                        // Every item assigned to the user in each kind is marked here, whether it
                        // is the primary assignment or not.
                        Teams.Where(d => OriginalUserGroupAssignments.Any(a => a.GroupType == GroupType.Teams && a.GroupId == d.Value.Id)).ForEach(d => d.IsSelected = true);
                        Departments.Where(d => OriginalUserGroupAssignments.Any(a => a.GroupType == GroupType.Departments && a.GroupId == d.Value.Id)).ForEach(d => d.IsSelected = true);
                        Branches.Where(d => OriginalUserGroupAssignments.Any(a => a.GroupType == GroupType.Branches && a.GroupId == d.Value.Id)).ForEach(d => d.IsSelected = true);

                        // The ?. yields null when no assignment of this kind is flagged primary.
                        SelectedTeam = Teams.FirstOrDefault(d => d.Value.Id == OriginalUserGroupAssignments.FirstOrDefault(a => a.GroupType == GroupType.Teams && a.IsPrimaryGroup)?.GroupId);
                        SelectedDepartment = Departments.FirstOrDefault(d => d.Value.Id == OriginalUserGroupAssignments.FirstOrDefault(a => a.GroupType == GroupType.Departments && a.IsPrimaryGroup)?.GroupId);
                        SelectedBranch = Branches.FirstOrDefault(d => d.Value.Id == OriginalUserGroupAssignments.FirstOrDefault(a => a.GroupType == GroupType.Branches && a.IsPrimaryGroup)?.GroupId);

                        // Read from the selections just made, so each is null when no matching
                        // item was found.
                        OriginalPrimaryTeam = SelectedTeam?.Value.Id;
                        OriginalPrimaryDepartment = SelectedDepartment?.Value.Id;
                        OriginalPrimaryBranch = SelectedBranch?.Value.Id;

                        // Snapshot of the ids marked above.
                        OriginalTeams = Teams.Where(d => d.IsSelected).Select(d => d.Value.Id).ToList();
                        OriginalDepartments = Departments.Where(d => d.IsSelected).Select(d => d.Value.Id).ToList();
                        OriginalBranches = Branches.Where(d => d.IsSelected).Select(d => d.Value.Id).ToList();
                    });
                    // Called right after the block is queued, not from inside it.
                    okAction();
                }
            }

            // Returns as soon as the request starts, before any reply arrives.
            return true;
        }
        #endregion
    }
}
