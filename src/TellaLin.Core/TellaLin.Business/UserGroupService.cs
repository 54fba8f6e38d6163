/*
 * Manages user groups and their memberships: it validates input, passes persistence to
 * IUserGroupStorage and adds transactions and primary-group rules on top. Saving a group with
 * members writes it, reloads every membership of those users for the group type and rewrites the
 * primary flags so each user keeps one primary group per type. Deletion clears documents and
 * custom fields under three source kinds before the group rows, and reports any SQL failure as a
 * dependency error. Member saves sort the batch into updates, additions and deletions by matching
 * it against stored rows, then recompute primary flags. Import creates named groups and saves
 * members inside one transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TellaLin.Common.DataAccess;
using TellaLin.Dao;
using MoreLinq;
using TellaLin.Dao.Groups;
using TellaLin.Dao.Groups.Mappings;
using TellaLin.Enums.CustomFields;
using TellaLin.Enums.Groups;
using TellaLin.Interfaces.Core;
using PrilaVia.Utils.IoC;
using TellaLin.Interfaces.CustomFieldService;
using TellaLin.Interfaces.DocumentService;
using TellaLin.Interfaces.UserGroupService;
using PrilaVia.Utils;
using TellaLin.Business.DataAccess;
using PrilaVia.Utils.Logging;
using IUserGroupStorage = TellaLin.Business.DataAccess.IUserGroupStorage;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business
{
    public class UserGroupService : BusinessServiceBase, IUserGroupService
    {
        #region Properties

        private ICustomFieldService CustomFieldService { get; }

        private IDocumentService DocumentService { get; }

        private IUserGroupStorage UserGroupStorage { get; }

        #endregion

        #region Constructors

        /// <summary>
        /// Passes null for every dependency, so the three properties come from the IoC kernel and
        /// the base class receives null for its log service and transaction factory.
        /// </summary>
        public UserGroupService() : this(null, null, null, null, null) { }

        public UserGroupService(IUserGroupStorage userGroupStorage, ICustomFieldService customFieldService, IDocumentService documentService, ITechLogService techLogService, Func<ITellaLinConnection, ITransaction> transactionFunc)
            : base(techLogService, transactionFunc)
        {
            // Each injected argument wins over the container, so tests can supply their own
            // storage or services.
            UserGroupStorage = userGroupStorage ?? IoC.Kernel.Get<IUserGroupStorage>();
            this.CustomFieldService = customFieldService ?? IoC.Kernel.Get<ICustomFieldService>();
            this.DocumentService = documentService ?? IoC.Kernel.Get<IDocumentService>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Registers a singleton, so all callers share one instance; this class keeps no per-call
        /// state beyond the dependencies set in the constructor.
        /// </summary>
        public static void InitBinding()
        {
            IoC.Kernel.Bind<IUserGroupService>().To<UserGroupService>().InSingletonScope();
        }

        public IUserGroup CreateUserGroup(ITellaLinConnection connection, GroupType groupType)
        {
            LogService.LogMethodInvocation(GetType(), "CreateUserGroup");
            // NotSet is rejected; any other type yields a new group that has not been saved.
            if (groupType == GroupType.NotSet) throw new ArgumentOutOfRangeException("groupType");
            return new UserGroup
            {
                GroupType = groupType
            };
        }

        public IUserGroup LoadUserGroup(ITellaLinConnection connection, Guid userGroupId)
        {
            LogService.LogMethodInvocation(GetType(), "LoadUserGroup", userGroupId);
            var userGroup = UserGroupStorage.LoadUserGroup(connection, userGroupId);
            EnrichEntity(connection, userGroup);
            return userGroup;
        }

        public IUserGroup SaveUserGroup(ITellaLinConnection connection, IUserGroup userGroup)
        {
            LogService.LogMethodInvocation(GetType(), "SaveUserGroup", userGroup);
            if (userGroup == null) throw new ArgumentNullException("userGroup");
            // The duplicate check runs before the transaction opens, so a name clash for the same
            // group type throws before anything is written.
            if (UserGroupStorage.IsDuplicated(connection, userGroup.Id, userGroup.GroupName, userGroup.GroupType))
            {
                throw new UserGroupAlreadyExistsException(userGroup.GroupName, userGroup.GroupType);
            }

            using (var transaction = new Transaction(new DataAccessBase(), connection))
            {
                // A null member collection means a flat save that leaves memberships alone; an
                // empty collection still takes the member-aware path.
                var savedUserGroup = userGroup.GroupMembers == null
                                         ? UserGroupStorage.SaveFlatUserGroup(connection, userGroup)
                                         : UserGroupStorage.SaveUserGroup(connection, userGroup);
                
                // Handle primary group flag - set to primary group of current group
                if (savedUserGroup.GroupMembers != null)
                {
                    // The reload below reads memberships from storage, so pending writes are
                    // flushed first.
                    transaction.Flush();
                    var changed = new List<IUserGroupMemberProjection>();
                    // The members' user ids are sent with an empty group id, which reaches
                    // memberships in other groups of the same type.
                    var fullChildProperties = UserGroupStorage.LoadUserGroupMembers(connection, userGroup.GroupType,
                        savedUserGroup.GroupMembers.Select(g => new UserGroupUserTuple(Guid.Empty, g.UserId)));
                    // Tuple compares by value, so all memberships of one user under one group type
                    // land in the same group.
                    var groupedChildProperties = fullChildProperties.GroupBy(g => new Tuple<GroupType, Guid>(g.GroupType, g.UserId));
                    foreach (var ms in groupedChildProperties)
                    {
                        // Example: a user in A and B with neither primary gets A marked primary
                        // (first in load order); if A and C are both primary, C is cleared. Only
                        // rows whose flag changed go into the list.
                        var firstPrimary = ms.FirstOrDefault(g => g.IsPrimaryGroup);
                        if (firstPrimary == null)
                        {
                            ms.First().IsPrimaryGroup = true;
                            changed.Add(ms.First());
                        }
                        else
                            ms.ForEach(g =>
                            {
                                var isPrimary = firstPrimary == g;
                                if (g.IsPrimaryGroup != isPrimary)
                                {
                                    g.IsPrimaryGroup = isPrimary;
                                    changed.Add(g);
                                }
                                return;
                            });
                    }

                    if (changed.Any())
                    {
                        // Only changed rows are written, as updates; null is passed for deletions
                        // and additions.
                        UserGroupStorage.UpdateGroupMembers(connection, userGroup.GroupType, null,
                            changed.Select(gm => gm.ToUserGroupMember()), null);
                    }
                }

                // The commit covers both the group save and the flag rewrite.
                transaction.Commit();
                return savedUserGroup;
            }
        }

        public List<IUserGroup> SearchUserGroups(ITellaLinConnection connection, IUserGroupSearch userGroupSearch)
        {
            LogService.LogMethodInvocation(GetType(), "SearchUserGroups", userGroupSearch);
            var userGroups = UserGroupStorage.SearchUserGroups(connection, userGroupSearch);
            userGroups.ForEach(ug => EnrichEntity(connection, ug));
            return userGroups;
        }

        public void DeleteUserGroups(ITellaLinConnection connection, IEnumerable<Guid> userGroupIds)
        {
            LogService.LogMethodInvocation(GetType(), "DeleteUserGroups", userGroupIds);
            if (userGroupIds == null) throw new ArgumentNullException("userGroupIds");
            // Materialized once because the list is enumerated by seven calls below.
            var userGroupIdList = userGroupIds as IList<Guid> ?? userGroupIds.ToList();
            // An empty list returns without opening a transaction.
            if (!userGroupIdList.Any()) return;
            try
            {
                using (var transaction = Transaction(connection))
                {
                    // The same group ids are used as source ids under all three source kinds, so
                    // documents and custom fields of every kind are removed before the group rows.
                    DocumentService.DeleteDocuments(connection, SourceData.UserGroup, userGroupIdList);
                    DocumentService.DeleteDocuments(connection, SourceData.CostCenterGroup, userGroupIdList);
                    DocumentService.DeleteDocuments(connection, SourceData.TimeWorkGroup, userGroupIdList);
                    
                    CustomFieldService.DeleteCustomFields(connection, SourceData.UserGroup, userGroupIdList);
                    CustomFieldService.DeleteCustomFields(connection, SourceData.CostCenterGroup, userGroupIdList);
                    CustomFieldService.DeleteCustomFields(connection, SourceData.TimeWorkGroup, userGroupIdList);
                    
                    UserGroupStorage.DeleteUserGroups(connection, userGroupIdList);
                    transaction.Commit();
                }
            }
            catch (PrilaVia.Data.Exceptions.SqlCoreException)
            {
                // Any SqlCoreException from any of the seven calls becomes this exception, so
                // callers see a dependency error whatever the SQL failure was.
                throw new CantDeleteUserGroupBecauseOfDependencies();
            }
        }

        public List<IUserGroupMemberProjection> LoadUserGroupMembers(ITellaLinConnection connection,
                                                                     GroupType groupType,
                                                                     IEnumerable<UserGroupUserTuple> userIds)
        {
            LogService.LogMethodInvocation(GetType(), "LoadUserGroupMembers", userIds);
            if (userIds == null) throw new ArgumentNullException("userIds");
            // Materialized once; an empty list returns a new empty result without touching
            // storage.
            var userIdList = userIds as IList<UserGroupUserTuple> ?? userIds.ToList();
            if (!userIdList.Any())
            {
                return new List<IUserGroupMemberProjection>();
            }

            var userGroupMembers = UserGroupStorage.LoadUserGroupMembers(connection, groupType, userIdList);
            userGroupMembers.ForEach(ug => EnrichEntity(connection, ug));
            return userGroupMembers;
        }

        /// <summary>
        /// Opens no transaction itself, so when called from ImportUserGroupAssignments its writes
        /// share that method's transaction.
        /// </summary>
        public virtual void SaveUserGroupMembers(ITellaLinConnection connection,
                                                        GroupType groupType,
                                                        IEnumerable<IUserGroupMember> userGroupMembers)
        {
            LogService.LogMethodInvocation(GetType(), "SaveUserGroupMembers", groupType, userGroupMembers);
            if (userGroupMembers == null) throw new ArgumentNullException("userGroupMembers");
            var userGroupMemberList = userGroupMembers as IList<IUserGroupMember> ?? userGroupMembers.ToList();
            if (!userGroupMemberList.Any()) return;
            
            // Existing rows are looked up for the exact group and user pairs in the batch, deleted
            // entries included.
            var criteria = userGroupMemberList.Select(ug => new UserGroupUserTuple(ug.UserGroupId, ug.UserId)).Distinct();
            var existingGroupMembers = UserGroupStorage.LoadUserGroupMembers(connection, groupType, criteria);
            // Both are lazy queries, so toDelete is enumerated again inside the primary check
            // further down.
            var toSave = userGroupMemberList.Where(g => !g.IsDeleted);
            var toDelete = userGroupMemberList.Where(g => g.IsDeleted);

            // Pairs already stored keep their stored Id and audit fields; member type and primary
            // flag come from the request. Example: (G1, U1) stored with Id X produces a stub with
            // Id X and IsNew false.
            var updateGroupMember = existingGroupMembers.Join(
                            toSave,
                            e => new Tuple<Guid, Guid>(e.UserGroupId, e.UserId),
                            g => new Tuple<Guid, Guid>(g.UserGroupId, g.UserId),
                            (existing, update) =>
                                new UserGroupMemberStub
                                {
                                    Id = existing.Id,
                                    GroupType = groupType,
                                    UserGroupId = update.UserGroupId,
                                    MemberType = update.MemberType,
                                    UserId = update.UserId,
                                    IsNew = false,
                                    IsPrimaryGroup = update.IsPrimaryGroup,
                                    Created = existing.Created,
                                    CreatedBy = existing.CreatedBy,
                                    LastUpdate = existing.LastUpdate,
                                    LastUpdateBy = existing.LastUpdateBy,
                                })
                                             .ToList();

            // Pairs with no stored row get a new Id and today's date; with no current user on the
            // connection (empty id), the member's own user id is recorded as creator and updater.
            var addGroupMembers = toSave
                            .Where(ug => !existingGroupMembers.Any(e => e.UserId == ug.UserId &&
                                                                        e.UserGroupId == ug.UserGroupId))
                            .Select(update =>
                                new UserGroupMemberStub
                                {
                                    Id = Guid.NewGuid(),
                                    GroupType = groupType,
                                    UserGroupId = update.UserGroupId,
                                    MemberType = update.MemberType,
                                    UserId = update.UserId,
                                    IsNew = true,
                                    IsPrimaryGroup = update.IsPrimaryGroup,
                                    Created = TimeHelper.Today,
                                    CreatedBy = connection.CurrentUserId == Guid.Empty ? update.UserId : connection.CurrentUserId,
                                    LastUpdate = TimeHelper.Today,
                                    LastUpdateBy = connection.CurrentUserId == Guid.Empty ? update.UserId : connection.CurrentUserId,
                                })
                            .ToList();

            // Deletions are passed as bare pairs, whether or not a stored row exists.
            var deleteGroupMembers = toDelete.Select(gm => new UserGroupUserTuple(gm.UserGroupId, gm.UserId)).ToList();

            // Guid.Empty as group id loads every membership of each listed user for this group type.
            var allUserMemberships = UserGroupStorage.LoadUserGroupMembers(connection, groupType,
                userGroupMemberList.Select(ug => new UserGroupUserTuple(Guid.Empty, ug.UserId)).Distinct());

            // Per usergroup-type and user, the first added group will be primary, or the existing primary group
            var grouped = updateGroupMember.Concat(addGroupMembers).GroupBy(g => new Tuple<GroupType, Guid>(g.GroupType, g.UserId));
            // Every stub carries the same groupType, so grouping is in effect per user. Flags are
            // set on the stubs in place, and these lists go to UpdateGroupMembers afterwards,
            // minus stubs whose group id is empty.
            foreach (var ms in grouped)
            {
                // A user with one membership in this batch becomes primary unless a kept
                // membership in another group of the same type is already primary.
                if (ms.Count() == 1)
                {
                    var single = ms.First();
                    // The requested flag is ignored here. Example: U1 is added to G2 only and
                    // already has primary G1; G2 stays non-primary unless the batch also deletes
                    // (G1, U1), in which case G2 becomes primary.
                    single.IsPrimaryGroup = !allUserMemberships.Any(e => e.UserId == single.UserId && e.IsPrimaryGroup
                        && e.UserGroupId != single.UserGroupId
                        && !toDelete.Any(d => d.UserGroupId == e.UserGroupId && d.UserId == e.UserId));
                    continue;
                }
                // With several memberships in the batch, the first one requested as primary wins
                // and the rest are cleared; if none was requested, the first stub wins, and
                // updated rows come before added rows in that order. This branch does not consult
                // allUserMemberships.
                var firstPrimary = ms.FirstOrDefault(g => g.IsPrimaryGroup);
                if (firstPrimary == null)
                    ms.First().IsPrimaryGroup = true;
                else
                    ms.ForEach(g => g.IsPrimaryGroup = firstPrimary == g);
            }

            // Save Members
            UserGroupStorage.UpdateGroupMembers(
                connection,
                groupType,
                deleteGroupMembers,
                updateGroupMember.Where(u => u.UserGroupId != Guid.Empty),
                addGroupMembers.Where(u => u.UserGroupId != Guid.Empty));
        }
        public void ImportUserGroupAssignments(ITellaLinConnection connection, GroupType groupType, IEnumerable<IUserGroup> newGroups, IEnumerable<IUserGroupMember> userGroupMembers)
        {
            // The log entry uses the name SaveUserGroupMembers.
            LogService.LogMethodInvocation(GetType(), "SaveUserGroupMembers", groupType, userGroupMembers);
            if (newGroups == null) throw new ArgumentNullException("newGroups");
            if (userGroupMembers == null) throw new ArgumentNullException("userGroupMembers");
            var newGroupList = newGroups as IList<IUserGroup> ?? newGroups.ToList();
            using (var transaction = Transaction(connection))
            {
                // Create group if not exists
                foreach (var userGroup in newGroupList.Where(g => !string.IsNullOrEmpty(g.GroupName)))
                {
                    // Goes straight to storage, without SaveUserGroup's duplicate check or member
                    // handling; groups with a null or empty name are skipped.
                    UserGroupStorage.SaveFlatUserGroup(connection, userGroup);
                }

                // Runs inside this transaction, so new groups and memberships commit together or
                // not at all.
                SaveUserGroupMembers(connection, groupType, userGroupMembers);
                transaction.Commit();
            }
        }

        #endregion
    }
}
