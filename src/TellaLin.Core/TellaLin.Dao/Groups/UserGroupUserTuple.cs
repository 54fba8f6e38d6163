using System;

namespace TellaLin.Dao.Groups
{
    /// <summary>
    /// A user in a user group; equal when both ids are equal
    /// </summary>
    [Serializable]
    public class UserGroupUserTuple : Tuple<Guid, Guid>
    {
        public UserGroupUserTuple(Guid userGroupId, Guid userId) : base(userGroupId, userId)
        {
        }

        public Guid UserGroupId => Item1;

        public Guid UserId => Item2;
    }
}
