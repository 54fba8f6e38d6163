/*
 * Manages the two per-user assignments used for approvals, cover persons and approvers, each
 * scoped by an ApprovalOrigin. Cover-person methods mainly check their input and then pass the
 * call on to the cover-person storage. GetApprovers goes further and resolves one approver for
 * every active requested user. It applies a fixed order: a manually stored approver who is still
 * active, then a leading user from one of the user's groups, then a user administrator. If none
 * applies, it adds a placeholder entry with an empty approver id. SaveApprover reuses an existing
 * stored entry for the same user and origin when there is one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Mapping;
using MoreLinq;
using TellaLin.Business.DataAccess;
using TellaLin.Business.Resources;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Enums.Approval;
using TellaLin.Enums.Groups;
using TellaLin.Enums.Users;
using TellaLin.Interfaces.ApprovalService;
using TellaLin.Interfaces.UserService;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business
{
    public class ApprovalService : BusinessServiceBase,
        IApprovalService
    {
        #region Service Registration

        /// <summary>
        /// Registers <see cref="IApprovalService"/> in the service bus.
        /// </summary>
        public static void InitBinding()
        {
            if (false == Mapper.TryRegister(typeof(ApprovalService).FullName))
            {
                return;
            }

            IoC.Kernel.Bind<IApprovalService>().To<ApprovalService>().InSingletonScope();
        }

        #endregion
        #region Constructor

        /// <summary>
        /// Default Constructor
        /// </summary>
        public ApprovalService()
            : this(null, null, null, null)
        {
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <param name="approvalStorage">Approval Storage.</param>
        /// <param name="coverPersonStorage">Cover Person Storage.</param>
        public ApprovalService(IApprovalStorage approvalStorage, ICoverPersonStorage coverPersonStorage, IUserService userService, Func<ITellaLinConnection, ITransaction> transactionFunc)
            : base(null, transactionFunc)
        {
            // Null arguments are resolved from the IoC kernel; transactionFunc is handed to the
            // base class as given.
            this.ApprovalStorage = approvalStorage ?? IoC.Kernel.Get<IApprovalStorage>();
            this.CoverPersonStorage = coverPersonStorage ?? IoC.Kernel.Get<ICoverPersonStorage>();
            this.UserService = userService ?? IoC.Kernel.Get<IUserService>();
        }

        #endregion

        #region Cover Person

        /// <summary>
        /// Storage for data access of Approval
        /// </summary>
        protected IApprovalStorage ApprovalStorage { get; }

        /// <summary>
        /// Storage for data access of Cover Person
        /// </summary>
        protected ICoverPersonStorage CoverPersonStorage { get; }

        protected IUserService UserService { get; }
        /// <summary>
        /// Gets Assigned Cover Persons
        /// </summary>
        /// <param name="connection">Connection to database.</param>
        /// <param name="userIds">A list of the user identifier of cover person.</param>
        /// <param name="origin">The origin e.g. changetime, overtime</param>
        /// <returns>Collection of cover perons</returns>
        public List<ICoverPerson> GetCoverPersons(ITellaLinConnection connection, List<Guid> userIds, ApprovalOrigin origin)
        {
            IsNotNull(connection, "ITellaLinConnection is null");
            IsNotNull(userIds, "User ID Collection");

            // An empty id list gives an empty list without a storage call.
            if (userIds.IsNull() || userIds.Count == 0)
            {
                return new List<ICoverPerson>();
            }

            return this.CoverPersonStorage.GetCoverPersons(connection, userIds, origin);
        }

        /// <summary>
        /// Gets a list of users the current user may cover for.
        /// </summary>
        /// <param name="connection">Connection to database.</param>
        /// <param name="currentUserId">Database connection.</param>
        /// <returns>Collection of cover perons</returns>
        public List<ICoverPerson> GetAvailableCoverPersonForIdentity(ITellaLinConnection connection, Guid currentUserId)
        {
            IsNotNull(connection, "ITellaLinConnection is null");

            // Guid.Empty yields an empty list rather than a storage query.
            if (currentUserId == Guid.Empty)
            {
                return new List<ICoverPerson>();
            }

            return this.CoverPersonStorage.GetAvailableCoverPersonForIdentity(connection, currentUserId);
        }

        /// <summary>
        /// Save list of Cover Persons
        /// </summary>
        /// <param name="connection">Connection to database.</param>
        /// <param name="coverPersons">The cover persons.</param>
        /// <returns>Returns list of cover persons.</returns>
        public List<ICoverPerson> SaveCoverPersons(ITellaLinConnection connection, List<ICoverPerson> coverPersons)
        {
            IsNotNull(connection, "ITellaLinConnection is null");

            // A null or empty input returns null, not an empty list, and nothing is saved.
            if (coverPersons.IsNullOrEmpty())
            {
                return null;
            }

            return this.CoverPersonStorage.SaveCoverPersons(connection, coverPersons);
        }

        /// <summary>
        /// Delete list of Cover Persons
        /// </summary>
        /// <param name="connection">Connection to database.</param>
        /// <param name="userIds">A list of the user identifer of cover person entries.</param>
        /// <param name="origin">The origin e.g. changetime, overtime</param>
        public void DeleteCoverPersons(ITellaLinConnection connection, List<Guid> userIds, ApprovalOrigin origin)
        {
            IsNotNull(connection, "ITellaLinConnection is null");

            // An empty id list makes this a no-op.
            if (userIds.Any() == false)
            {
                return;
            }

            this.CoverPersonStorage.DeleteCoverPersons(connection, userIds, origin);
        }

        #endregion

        #region Approver

        /// <summary>
        /// Gets Manual Approver
        /// </summary>
        /// <param name="connection">Connection to database.</param>
        /// <param name="userIds">A list of the user identifier of approvers.</param>
        /// <param name="origin">The <see cref="ApprovalOrigin"/> of origin e.g. changetime, overtime</param>
        /// /// <returns>Collection of approvers</returns>
        public List<IApprover> GetApprovers(ITellaLinConnection connection, List<Guid> userIds, ApprovalOrigin origin)
        {
            IsNotNull(connection, "ITellaLinConnection is null");
            IsNotNull(userIds, "User ID Collection");

            // An empty id list returns null, matching the null this method also returns when no
            // entries are produced.
            if (userIds.Count == 0)
            {
                return null;
            }

            if (userIds != null && userIds.Count < 1)
            {
                return new List<IApprover>();
            }

            var result = new List<IApprover>();
            // Manually assigned approvers for the requested users and this origin, as stored; they
            // are only used if the approver is still an active user.
            var manuelApprovers = this.ApprovalStorage.GetApprovers(connection, userIds, origin);
            var approvers = new List<IUser>();

            // The approver users are looked up only when manual entries exist, and only active
            // ones come back; approvers stays empty otherwise.
            if (manuelApprovers.Any())
            {
                approvers = this.UserService.SearchUsers(connection, new UserSearchStub()
                {
                    FilteredUserIds = manuelApprovers.Select(sa => sa.ApproverId).ToArray(),
                    UserFiltering = UserFiltering.Active,
                });
            }
            // Only requested users who are active are processed, so inactive ids get no entry in
            // the result at all.
            var users = this.UserService.SearchUsers(connection, new UserSearchStub()
            {
                FilteredUserIds = userIds.ToArray(),
                UserFiltering = UserFiltering.Active,
            });
            // A user counts as unassigned unless they have a manual entry whose approver was found
            // among the active users; these users are the only ones checked for group leaders.
            var unassignedUsers = users.Where(u => !manuelApprovers.Any(m => m.UserId == u.UserId && approvers.Any(a => a.UserId == m.ApproverId))).Select(u => u.UserId).ToList();
            // Leaders must hold one of three rights, belong to a named group and not be the
            // covered user. After sorting by group type and then leader type, DistinctBy keeps the
            // first row per covered user, so the lowest-sorted group and leader wins when a user
            // has several.
            var groupApprovers = unassignedUsers.Any()
                ? UserService.GetLeadingUsers(connection, unassignedUsers, Array.Empty<GroupType>())
                    .Where(l => l.LeadingUser.Rights == UserRights.UserAdministrator || l.LeadingUser.Rights == UserRights.Designer || l.LeadingUser.Rights == UserRights.GroupAdministrator)
                    .Where(l => !string.IsNullOrEmpty(l.Group?.GroupName) && l.LeadingUser.UserId != l.CoveredUser.UserId)
                    .OrderBy(l => l.Group?.GroupType)
                    .ThenBy(l => l.LeaderType)
                    .DistinctBy(l => l.CoveredUser.UserId)
                    .Select(lu => new
                    {
                        UserId = lu.CoveredUser.UserId,
                        UserName = lu.CoveredUser.UserName,
                        GroupName = lu.Group.GroupName,
                        ApproverId = lu.LeadingUser.UserId,
                        ApproverName = lu.LeadingUser.UserName,
                    })
                    .ToList()
                : new();
            // All user administrators, used as the last fallback for users without a manual or
            // group approver.
            var admins = this.UserService.SearchUsers(connection, new UserSearchStub()
            {
                Rights = UserRights.UserAdministrator
            });

            foreach (var user in users)
            {
                // Only the first manual entry for the user is considered.
                var manuelApprover = manuelApprovers.FirstOrDefault(msa => msa.UserId == user.UserId);
                if (manuelApprover.IsNotNull())
                {
                    var approver = approvers.FirstOrDefault(msa => msa.UserId == manuelApprover.ApproverId);
                    // If the manual approver is not an active user, no entry is added here and the
                    // user falls through to the group and administrator rules.
                    if (approver != null)
                    {
                        result.Add(new ApproverStub()
                        {
                            ApproverId = approver.UserId,
                            ApproverName = approver.UserName,
                            UserId = user.UserId,
                            UserName = user.UserName,
                            GroupName = string.Empty,
                        });
                        continue;
                    }
                }

                // Group approvers were computed only for unassigned users, so this match happens
                // only when no usable manual approver exists.
                if (groupApprovers.Any(lu => lu.UserId == user.UserId))
                {
                    var groupApprover = groupApprovers.First(lu => lu.UserId == user.UserId);
                    result.Add(new ApproverStub()
                    {
                        ApproverId = groupApprover.ApproverId,
                        ApproverName = groupApprover.ApproverName,
                        UserId = groupApprover.UserId,
                        UserName = groupApprover.UserName,
                        GroupName = groupApprover.GroupName,
                    });
                    continue;
                }

                if (admins != null && admins.Count > 0)
                {
                    // A user who is both the current user and an administrator must not be
                    // assigned to themselves.
                    if (user.UserId == connection.CurrentUserId 
                        && user.Rights == UserRights.UserAdministrator)
                    {
                        // Another administrator is picked only when more than one exists. Example:
                        // admins A and B, current user A gives B; with only A, nothing is added
                        // here and the placeholder below is used.
                        if (admins is { Count: > 1 })
                        {
                            result.Add(new ApproverStub()
                            {
                                ApproverId = admins.First(a => a.UserId != user.UserId).UserId,
                                ApproverName = admins.First(a => a.UserId != user.UserId).UserName,
                                UserId = user.UserId,
                                UserName = user.UserName,
                                GroupName = ChangeRequestBCRes.Administration,
                            });

                            continue;
                        }
                    }
                    else
                    {
                        // Any other user gets the first administrator in the search result.
                        result.Add(new ApproverStub()
                        {
                            ApproverId = admins.First().UserId,
                            ApproverName = admins.First().UserName,
                            UserId = user.UserId,
                            UserName = user.UserName,
                            GroupName = ChangeRequestBCRes.Administration,
                        });
                        continue;
                    }
                }

                // The fallback entry has Guid.Empty as approver id and the NoApproverFound text as
                // group name, so every active requested user appears in the result.
                result.Add(new ApproverStub()
                {
                    ApproverId = Guid.Empty,
                    ApproverName = string.Empty,
                    UserId = user.UserId,
                    UserName = user.UserName,
                    GroupName = ChangeRequestBCRes.NoApproverFound,
                });
            }
            
            // An empty result becomes null, for example when none of the requested users is
            // active.
            if (result is { Count: > 0 })
            {
                return result;
            }

            return null;
        }

        /// <summary>
        /// Saves an approver.
        /// </summary>
        /// <param name="connection">Connection to database.</param>
        /// <param name="approver">The approver.</param>
        public IApprover SaveApprover(ITellaLinConnection connection, IApprover approver)
        {
            IsNotNull(connection, "ITellaLinConnection is null");
            IsNotNull(approver, "Approver is null");

            if (approver.IsNull())
            {
                return null;
            }

            // An existing stored entry for the same user and origin takes priority. When found, it
            // gets the incoming user, approver and origin values and is the object passed to
            // SaveApprover; otherwise the incoming approver is saved as given.
            var approvers = this.ApprovalStorage.GetApprovers(connection, new List<Guid>() { approver.UserId }, approver.Origin);
            var result = (IApprover)null;

            if (approvers != null && approvers.Count > 0)
            {
                result = approvers.First();
                result.UserId = approver.UserId;
                result.ApproverId = approver.ApproverId;
                result.Origin = approver.Origin;
            }

            return this.ApprovalStorage.SaveApprover(connection, result ?? approver);
        }

        /// <summary>
        /// Deletes approvers
        /// </summary>
        /// <param name="connection">Connection to database.</param>
        /// <param name="userIds">A list of the user identifier of date entries.</param>
        /// <param name="origin">The origin <see cref="ApprovalOrigin"/> of approver.</param>
        public void DeleteApprovers(ITellaLinConnection connection, List<Guid> userIds, ApprovalOrigin origin)
        {
            IsNotNull(connection, "ITellaLinConnection is null");

            // An empty id list makes this a no-op, so storage is never called with nothing to
            // delete.
            if (userIds.Any() == false)
            {
                return;
            }

            this.ApprovalStorage.DeleteApprovers(connection, userIds, origin);
        }

        #endregion
    }
}
