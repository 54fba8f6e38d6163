/*
 * Obsolete settings entity contract carrying only the default user rights.
 */
using System;
using TellaLin.Dao.Core;
using TellaLin.Enums.Users;

namespace TellaLin.Dao.Settings
{
    [Obsolete]
    public interface ITelnoRoettings : IEntity
    {
        UserRights DefaultUserRights { get; set; }
    }
}
