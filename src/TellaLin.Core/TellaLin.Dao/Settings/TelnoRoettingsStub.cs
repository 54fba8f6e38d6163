/*
 * Obsolete serializable settings entity on the shared entity base, storing the default user rights
 * in a plain backing field.
 */
using System;
using TellaLin.Dao.Core;
using TellaLin.Enums.Users;

namespace TellaLin.Dao.Settings
{
    [Serializable]
    [Obsolete]
    public class TelnoRoettingsStub : EntityStub, ITelnoRoettings
    {
        private UserRights defaultUserRights;

        public UserRights DefaultUserRights { get { return defaultUserRights; } set { defaultUserRights = value; } }
    }
}
