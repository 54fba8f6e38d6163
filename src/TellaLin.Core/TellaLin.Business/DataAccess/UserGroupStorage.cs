/*
 * Reads, searches and saves user groups and their members through a connection the caller
 * supplies. A LINQ provider handles group-level reads and saves, and a condition-based mapper
 * handles member-level selects, deletes and saves. Every data method throws ArgumentNullException
 * for a null connection, and the three write methods put their work in a Transaction that is
 * committed before they return. When UseJoinTable says a member id list should go through a join
 * group, the ids are stored with CreateJoinGroup, queries join against that group, and
 * DeleteJoinGroup removes it in a finally block. InitBinding makes this class the singleton
 * IUserGroupStorage in the IoC kernel.
 */
namespace TellaLin.Business.DataAccess
{
    using PrilaVia.Data;
    using PrilaVia.Data.Linq;
    using PrilaVia.Data.Queries;
    using PrilaVia.Utils;
    using PrilaVia.Utils.IoC;
    using PrilaVia.Utils.Logging;
    using PrilaVia.Utils.Mapping;
    using TellaLin.Business.DatabaseHelper;
    using TellaLin.Common.DataAccess;
    using TellaLin.Dao.Groups;
    using TellaLin.Dao.Groups.Mappings;
    using TellaLin.Enums.Groups;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using TellaLin.Module.Infrastructure.DatabaseProvider;
    using JoinTable = TellaLin.Common.DataAccess.JoinId;
    using UserGroup = TellaLin.Dao.Groups.UserGroup;
    using UserGroupMember = Dao.Groups.UserGroupMember;

    [ExcludeFromCodeCoverage]
    public partial class UserGroupStorage : TellaLinDataAccessBase, IUserGroupStorage
    {
        /// <summary>
        /// The kernel binding is made only when Mapper.TryRegister accepts this type's full name; a
        /// false result returns without binding anything.
        /// </summary>
        public static void InitBinding()
        {
            if (!Mapper.TryRegister(typeof(UserGroupStorage).FullName))
            {
                return;
            }

            IoC.Kernel.Bind<IUserGroupStorage>().To<UserGroupStorage>()
                .InSingletonScope();
        }

        public UserGroupStorage(ITechLogService logService)
            : base(logService)
        {
        }

        /// <summary>
        /// Returns null when no group has the id; Level(2) uses the same number that SaveUserGroup
        /// passes to Save.
        /// </summary>
        public IUserGroup LoadUserGroup(ITellaLinConnection connection, Guid userGroupId)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            using (var linqProvider = new LinqProvider(connection))
            {
                return linqProvider.UserGroups.Level(2).FirstOrDefault(ug => ug.Id == userGroupId);
            }
        }

        /// <summary>
        /// True when a group with a different id already has this name and type; excluding the
        /// group's own id means re-saving an unchanged group returns false.
        /// </summary>
        public bool IsDuplicated(ITellaLinConnection connection, Guid userGroupId, string groupName, GroupType groupType)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            using (var linqProvider = new LinqProvider(connection))
            {
                return linqProvider.UserGroups.Count(ug => ug.Id != userGroupId && ug.GroupName == groupName && ug.GroupType == groupType) > 0;
            }
        }

        public IUserGroup SaveUserGroup(ITellaLinConnection connection, IUserGroup userGroup)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            if (userGroup == null)
            {
                throw new ArgumentNullException(nameof(userGroup));
            }

            using (var linqProvider = new LinqProvider(connection))
            using (var transaction = new Transaction(linqProvider.Mapper))
            {
                // A caller that already holds the UserGroup DAO has it saved as it is, with its
                // member collection left untouched; any other IUserGroup is copied onto a stored
                // or new DAO below.
                var userGroupDbo = userGroup as UserGroup;
                if (userGroupDbo == null)
                {
                    // Loads the stored row with the same id, or starts a new UserGroup when none
                    // exists, then copies the incoming fields onto it.
                    userGroupDbo = linqProvider.UserGroups
                                       .FirstOrDefault(c => c.Id == userGroup.Id) ??
                                   new UserGroup();
                    UserGroupMapping.Update(userGroupDbo, userGroup);

                    var ids = userGroup.GroupMembers.Select(gm => gm.UserId).ToList();

                    // With no incoming members the database query is skipped; otherwise only rows
                    // for these users, this group id and the group's type are loaded.
                    var existingGroupMembers = ids.Any()
                                                   ? linqProvider.UserGroupMembers.Where(gm => ids.Contains(gm.UserId) && gm.GroupType == userGroupDbo.GroupType && gm.UserGroupId == userGroup.Id).ToList()
                                                   : new List<UserGroupMember>();

                    // Incoming members whose UserId has no stored row. Example: incoming U1 and U2
                    // with a stored row for U1 gives the stored U1 row plus the incoming U2, so
                    // stored rows are reused rather than duplicated.
                    var newGroupMembers = userGroup.GroupMembers.Where(gm => existingGroupMembers.All(egm => egm.UserId != gm.UserId)).ToList();

                    var groupMembers = existingGroupMembers.Concat(newGroupMembers).ToList();
                    // Each row in the merged list is tied to the DAO's id and group type, and
                    // takes the member type of the incoming member with the same UserId.
                    groupMembers.ForEach(
                        cm =>
                            {
                                var member = userGroup.GroupMembers.FirstOrDefault(gm => gm.UserId == cm.UserId);
                                cm.UserGroupId = userGroupDbo.Id;
                                cm.GroupType = userGroupDbo.GroupType;
                                // A missing incoming member or a MemberType of None both end as
                                // Directory, so no row is saved with None.
                                cm.MemberType = member?.MemberType ?? GroupMemberType.Directory;
                                if (cm.MemberType == GroupMemberType.None)
                                {
                                    cm.MemberType = GroupMemberType.Directory;
                                }
                            });

                    // The merged rows become the DAO's member collection, and Save with level 2
                    // writes them with the group.
                    userGroupDbo.GroupMembers = groupMembers.CloneCollection<UserGroupMember, IUserGroupMember>();
                }

                transaction.Mapper.Save(userGroupDbo, 2);

                transaction.Commit();
                return userGroupDbo;
            }
        }

        public IUserGroup SaveFlatUserGroup(ITellaLinConnection connection, IUserGroup userGroup)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            if (userGroup == null)
            {
                throw new ArgumentNullException(nameof(userGroup));
            }

            using (var linqProvider = new LinqProvider(connection))
            using (var transaction = new Transaction(linqProvider.Mapper))
            {
                // Resolves the DAO exactly as SaveUserGroup does but builds no member list, and
                // FlatSave is used instead of Save with level 2.
                var userGroupDbo = userGroup as UserGroup;
                if (userGroupDbo == null)
                {
                    userGroupDbo = linqProvider.UserGroups
                                       .FirstOrDefault(c => c.Id == userGroup.Id) ??
                                   new UserGroup();
                    UserGroupMapping.Update(userGroupDbo, userGroup);
                }

                transaction.Mapper.FlatSave(userGroupDbo);

                transaction.Commit();
                return userGroupDbo;
            }
        }

        public List<IUserGroup> SearchUserGroups(ITellaLinConnection connection, IUserGroupSearch userGroupSearch)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            if (userGroupSearch == null)
            {
                throw new ArgumentNullException(nameof(userGroupSearch));
            }

            // Starts as Guid.Empty so the finally block can run DeleteJoinGroup even when no join
            // group was created.
            var joinGroup = Guid.Empty;
            try
            {
                using (var linqProvider = new LinqProvider(connection))
                {
                    // Each filter below is added only when its search field is set, and set
                    // filters combine with AND; a search with no fields set returns all groups,
                    // subject to paging.
                    IQueryable<UserGroup> query = linqProvider.UserGroups;
                    if (!string.IsNullOrEmpty(userGroupSearch.GroupName))
                    {
                        // Contains gives a substring match on the group name.
                        query = query.Where(ug => ug.GroupName.Contains(userGroupSearch.GroupName));
                    }

                    // GroupType None means no single-type filter; GroupType and GroupTypes can
                    // both apply, and then a group must match both.
                    if (userGroupSearch.GroupType != GroupType.None)
                    {
                        query = query.Where(ug => ug.GroupType == userGroupSearch.GroupType);
                    }

                    if (userGroupSearch.GroupTypes != null && userGroupSearch.GroupTypes.Any())
                    {
                        query = query.Where(ug => userGroupSearch.GroupTypes.Contains(ug.GroupType));
                    }

                    if (userGroupSearch.GroupLeaderId != Guid.Empty)
                    {
                        query = query.Where(ug => ug.GroupLeaderId == userGroupSearch.GroupLeaderId);
                    }

                    if (userGroupSearch.GroupIds != null && userGroupSearch.GroupIds.Any())
                    {
                        query = query.Where(ug => userGroupSearch.GroupIds.Contains(ug.Id));
                    }

                    if (userGroupSearch.AssistantId != Guid.Empty)
                    {
                        // Keeps groups in which AssistantId is a member with type Assistant; the
                        // join yields one row per matching member row.
                        query = from pg in query
                                join cgm in linqProvider.UserGroupMembers.Where(gm => gm.MemberType == GroupMemberType.Assistant && gm.UserId == userGroupSearch.AssistantId)
                                    on pg.Id equals cgm.UserGroupId
                                select pg;
                    }

                    if (userGroupSearch.GroupMembers != null && userGroupSearch.GroupMembers.Any())
                    {
                        // Keeps groups that contain any of the listed users; a group with three of
                        // them as members yields three rows until Distinct removes the repeats.
                        var memberIds = userGroupSearch.GroupMembers.Select(gm => gm.UserId).ToList();
                        // UseJoinTable picks between storing the ids in a join group and joining
                        // on it, or passing them as a Contains list.
                        if (this.UseJoinTable(connection, memberIds))
                        {
                            joinGroup = this.CreateJoinGroup(connection, memberIds);
                            query = from pg in query
                                    join cgm in from gm in linqProvider.UserGroupMembers
                                                join j in linqProvider.JoinIds.Where(j => j.GroupId == joinGroup)
                                                    on gm.UserId equals j.Id
                                                select gm on pg.Id equals cgm.UserGroupId
                                    select pg;
                        }
                        else
                        {
                            query = from pg in query
                                    join cgm in linqProvider.UserGroupMembers.Where(gm => memberIds.Contains(gm.UserId))
                                        on pg.Id equals cgm.UserGroupId
                                    select pg;
                        }
                    }

                    query = query.Distinct();

                    if (userGroupSearch.FirstRow > 0)
                    {
                        query = query.Skip(userGroupSearch.FirstRow);
                    }

                    if (userGroupSearch.LastRow < int.MaxValue)
                    {
                        // Take receives LastRow minus FirstRow, so LastRow is an exclusive end
                        // row: FirstRow 20 and LastRow 30 skip 20 rows and return the next 10.
                        // Distinct runs before Skip and Take, so a group repeated by the member
                        // joins counts only once towards the page.
                        query = query.Take(userGroupSearch.LastRow - userGroupSearch.FirstRow);
                    }

                    // Level(2) is applied only when members are requested.
                    if (userGroupSearch.EnrichWithMembers)
                    {
                        query = query.Level(2);
                    }

                    // ToList runs the query before sorting, so OrderBy and ThenBy arrange the rows
                    // of the returned page in memory, by type and then by name.
                    return query.Distinct()
                        .ToList()
                        .OrderBy(ug => ug.GroupType)
                        .ThenBy(ug => ug.GroupName)
                        .ToList<IUserGroup>();
                }
            }
            finally
            {
                // Runs even when the query throws, so the join group rows do not outlive the
                // search.
                this.DeleteJoinGroup(connection, joinGroup);
            }
        }

        /// <summary>
        /// Returns member projections for the given users, with one select per distinct UserGroupId
        /// among the tuples.
        /// </summary>
        public List<IUserGroupMemberProjection> LoadUserGroupMembers(ITellaLinConnection connection, GroupType groupType, IEnumerable<UserGroupUserTuple> userIds)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            if (userIds == null)
            {
                throw new ArgumentNullException(nameof(userIds));
            }

            using (var mapper = this.CreateMapper(connection))
            {
                var result = new List<IUserGroupMemberProjection>();
                // Example: tuples (G1,U1), (G1,U2) and (Guid.Empty,U3) give two selects: one
                // limited to group G1 for U1 and U2, and one over every group for U3.
                foreach (var grouping in userIds.ToLookup(u => u.UserGroupId, u => u.UserId))
                {
                    var ids = grouping.ToList();
                    var joinGroup = Guid.Empty;
                    // Each grouping has its own join group, created only when UseJoinTable asks
                    // for one and removed in the finally block for that grouping.
                    if (this.UseJoinTable(connection, ids))
                    {
                        joinGroup = this.CreateJoinGroup(connection, ids);
                    }

                    try
                    {
                        // The four branches differ only in their conditions: GroupType None drops
                        // the type condition and a Guid.Empty key drops the group id condition.
                        // Each branch matches the user ids and joins member rows to their
                        // UserGroup.
                        if (groupType == GroupType.None)
                        {
                            if (grouping.Key != Guid.Empty)
                            {
                                result.AddRange(mapper.FlatSelect(
                                    typeof(UserGroupMemberProjection),
                                    new ConditionList(
                                        new AndCondition(typeof(UserGroupMember), nameof(Dao.Groups.UserGroupMember.UserGroupId), grouping.Key),
                                        joinGroup == Guid.Empty ? new InCondition(typeof(UserGroupMember), nameof(UserGroupMember.UserId), ids) : this.CreateJoinCondition(connection, typeof(UserGroupMember), nameof(UserGroupMember.UserId), joinGroup),
                                        new Join(typeof(UserGroupMember), nameof(Dao.Groups.UserGroupMember.UserGroupId), typeof(UserGroup), nameof(UserGroup.Id)))).Cast<IUserGroupMemberProjection>().ToList());
                            }
                            else
                            {
                                result.AddRange(mapper.FlatSelect(
                                    typeof(UserGroupMemberProjection),
                                    new ConditionList(
                                        joinGroup == Guid.Empty ? new InCondition(typeof(UserGroupMember), nameof(UserGroupMember.UserId), ids) : this.CreateJoinCondition(connection, typeof(UserGroupMember), nameof(UserGroupMember.UserId), joinGroup),
                                        new Join(typeof(UserGroupMember), nameof(Dao.Groups.UserGroupMember.UserGroupId), typeof(UserGroup), nameof(UserGroup.Id)))).Cast<IUserGroupMemberProjection>().ToList());
                            }
                        }
                        else
                        {
                            if (grouping.Key != Guid.Empty)
                            {
                                result.AddRange(mapper.FlatSelect(
                                    typeof(UserGroupMemberProjection),
                                    new ConditionList(
                                        new AndCondition(typeof(UserGroupMember), nameof(Dao.Groups.UserGroupMember.UserGroupId), grouping.Key),
                                        new AndCondition(typeof(UserGroupMember), nameof(Dao.Groups.UserGroupMember.GroupType), groupType),
                                        joinGroup == Guid.Empty ? new InCondition(typeof(UserGroupMember), nameof(UserGroupMember.UserId), ids) : this.CreateJoinCondition(connection, typeof(UserGroupMember), nameof(UserGroupMember.UserId), joinGroup),
                                        new Join(typeof(UserGroupMember), nameof(Dao.Groups.UserGroupMember.UserGroupId), typeof(UserGroup), nameof(UserGroup.Id)))).Cast<IUserGroupMemberProjection>().ToList());
                            }
                            else
                            {
                                result.AddRange(mapper.FlatSelect(
                                    typeof(UserGroupMemberProjection),
                                    new ConditionList(
                                        new AndCondition(typeof(UserGroupMember), nameof(Dao.Groups.UserGroupMember.GroupType), groupType),
                                        joinGroup == Guid.Empty ? new InCondition(typeof(UserGroupMember), nameof(UserGroupMember.UserId), ids) : this.CreateJoinCondition(connection, typeof(UserGroupMember), nameof(UserGroupMember.UserId), joinGroup),
                                        new Join(typeof(UserGroupMember), nameof(Dao.Groups.UserGroupMember.UserGroupId), typeof(UserGroup), nameof(UserGroup.Id)))).Cast<IUserGroupMemberProjection>().ToList());
                            }
                        }
                    }
                    finally
                    {
                        // The guard skips DeleteJoinGroup when the ids went into an InCondition
                        // instead of a join group.
                        if (joinGroup != Guid.Empty)
                        {
                            this.DeleteJoinGroup(connection, joinGroup);
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Runs deletes, then updates, then adds inside one transaction committed at the end; a
        /// null list is skipped.
        /// </summary>
        public void UpdateGroupMembers(ITellaLinConnection connection, GroupType groupType, IEnumerable<UserGroupUserTuple> toDelete,
            IEnumerable<IUserGroupMember> toUpdate, IEnumerable<IUserGroupMember> toAdd)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            using (var transaction = new Transaction(this, connection))
            {
                if (toDelete != null)
                {
                    // Deletes are grouped by UserGroupId; a Guid.Empty key removes these users'
                    // rows of the given type from every group rather than from one.
                    foreach (var grouping in toDelete.ToLookup(u => u.UserGroupId, u => u.UserId))
                    {
                        if (grouping.Key != Guid.Empty)
                        {
                            transaction.Mapper.Delete(
                                typeof(UserGroupMember),
                                new ConditionList(
                                    new AndCondition(typeof(UserGroupMember), nameof(Dao.Groups.UserGroupMember.UserGroupId), grouping.Key),
                                    new AndCondition(typeof(UserGroupMember), nameof(Dao.Groups.UserGroupMember.GroupType), groupType),
                                    new InCondition(typeof(UserGroupMember), nameof(Dao.Groups.UserGroupMember.UserId), grouping.ToList())));
                        }
                        else
                        {
                            transaction.Mapper.Delete(
                                typeof(UserGroupMember),
                                new ConditionList(
                                    new AndCondition(typeof(UserGroupMember), nameof(Dao.Groups.UserGroupMember.GroupType), groupType),
                                    new InCondition(typeof(UserGroupMember), nameof(Dao.Groups.UserGroupMember.UserId), grouping.ToList())));
                        }
                    }
                }

                if (toUpdate != null)
                {
                    // Each member is cloned into a UserGroupMember DAO and written with FlatSave,
                    // and None becomes Directory as it does in SaveUserGroup.
                    foreach (var userGroupMember in toUpdate.CloneCollection<UserGroupMember, IUserGroupMember>())
                    {
                        if (userGroupMember.MemberType == GroupMemberType.None)
                        {
                            userGroupMember.MemberType = GroupMemberType.Directory;
                        }

                        transaction.Mapper.FlatSave(userGroupMember);
                    }
                }

                if (toAdd != null)
                {
                    // Added members take the same path as updated ones, cloning, None mapped to
                    // Directory and FlatSave, so both lists are written in the same way.
                    foreach (var userGroupMember in toAdd.CloneCollection<UserGroupMember, IUserGroupMember>())
                    {
                        if (userGroupMember.MemberType == GroupMemberType.None)
                        {
                            userGroupMember.MemberType = GroupMemberType.Directory;
                        }

                        transaction.Mapper.FlatSave(userGroupMember);
                    }
                }

                // Commit is reached only when every delete and save above has finished without an
                // exception.
                transaction.Commit();
            }
        }
    }
}
