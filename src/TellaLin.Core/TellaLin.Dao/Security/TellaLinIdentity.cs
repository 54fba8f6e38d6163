using System;
using System.Security.Principal;
using TellaLin.Dao.Users;

namespace TellaLin.Dao.Security
{
    /// <summary>
    /// TellaLin implementation of a identity.
    /// </summary>
    [Serializable]
    public class TellaLinIdentity : GenericIdentity
    {
        private readonly Guid userId;

        /// <summary>
        /// Creates a new <see cref="TellaLinIdentity"/> instance.
        /// </summary>
        /// <param name="userIdentity">Defines the user object.</param>
        public TellaLinIdentity(TellaLin.Module.Infrastructure.DatabaseProvider.ICoreUser userIdentity) : base(userIdentity.LogonName)
        {
            // Name comes from LogonName through the base class, which throws ArgumentNullException
            // for a null name; the Guid is kept separately.
            userId = userIdentity.Id;
        }

        /// <summary>
        /// Gets the user identifier.
        /// </summary>
        public Guid UserId
        {
            get { return userId; }
        }
    }
}
