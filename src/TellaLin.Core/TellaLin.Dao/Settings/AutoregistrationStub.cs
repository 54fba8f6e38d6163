/*
 * Serializable auto-registration settings: whether it is allowed, the default UserRights, and
 * whether licensing happens automatically.
 */
using System;
using TellaLin.Enums.Users;

namespace TellaLin.Dao.Settings
{
    [Serializable]
    public class AutoregistrationStub : IAutoregistration
    {
        public bool IsAutoregistrationAllowed { get; set; }
        public UserRights DefaultUserRights { get; set; }
        public bool IsAutomaticLicensing { get; set; }
    }
}
