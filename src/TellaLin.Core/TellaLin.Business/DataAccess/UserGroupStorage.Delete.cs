/*
 * Deletes a set of user groups together with their member rows, running both deletes in one
 * transaction on the given connection.
 */
namespace TellaLin.Business.DataAccess
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using PrilaVia.Data.Queries;
    using TellaLin.Common.DataAccess;
    using TellaLin.Dao.Groups;
    using TellaLin.Module.Infrastructure.DatabaseProvider;

    public partial class UserGroupStorage
    {
        /// <summary>
        /// Deletes the groups and their member rows in one transaction.
        /// </summary>
        public void DeleteUserGroups(ITellaLinConnection connection, IEnumerable<Guid> userGroupIds)
        {
            // The ids are read once into a list because they are used by both deletes; a lazy
            // sequence would otherwise be run twice.
            var ids = userGroupIds.ToList();
            using (var transaction = new Transaction(this, connection))
            {
                // Member rows go first, so no member row is left pointing to a group that has
                // already been deleted.
                transaction.Mapper.Delete(typeof(UserGroupMember), new ConditionList(new InCondition(typeof(UserGroupMember), nameof(UserGroupMember.UserGroupId), ids)));
                transaction.Mapper.Delete(typeof(UserGroup), new ConditionList(new InCondition(typeof(UserGroup), nameof(UserGroup.Id), ids)));
                // Commit is the last step, so the result is committed only after both deletes have
                // run.
                transaction.Commit();
            }
        }
    }
}
