using System;
using TellaLin.Enums.Groups;

namespace TellaLin.Interfaces.UserGroupService
{
    [Serializable]
    public class UserGroupAlreadyExistsException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        public UserGroupAlreadyExistsException(string groupName, GroupType groupType)
            : base(string.Format(ExceptionResources.UserGroupAlreadyExistsException, groupName, groupType))
        {
        }
    }

    /// <summary>
    /// Thrown when a group cannot be deleted because other data still refers to it.
    /// </summary>
    [Serializable]
    public class CantDeleteUserGroupBecauseOfDependencies : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        public CantDeleteUserGroupBecauseOfDependencies()
            : base(ExceptionResources.CantDeleteUserGroupBecauseOfDependencies)
        {
        }
    }
}
