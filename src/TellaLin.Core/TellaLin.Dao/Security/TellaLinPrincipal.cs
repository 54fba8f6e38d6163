using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Xml.Serialization;
using TellaLin.Dao.Enums;
using TellaLin.Dao.Users;

namespace TellaLin.Dao.Security
{
    /// <summary>
    /// Implements a principal object.
    /// </summary>
    [Serializable]
    public class TellaLinPrincipal : MarshalByRefObject, IPrincipal
    {
        /// <summary>
        /// Not serialized, so a deserialized copy has a null identity while logonUser is still
        /// carried along.
        /// </summary>
        [XmlIgnore, NonSerialized] private TellaLinIdentity identity;
        private IUser logonUser;
        private List<string> functions = new List<string>();

        /// <summary>
        /// Creates a principal that has no identity and zero roles.
        /// </summary>
        public TellaLinPrincipal()
        {
        }

        /// <summary>
        /// Creates a <see cref="TellaLinPrincipal" /> instance.
        /// </summary>
        /// <param name="logonUserParam">User object that described the user.</param>
        /// <param name="identityParam">The identity associated with a Windows NT user.</param>
        public TellaLinPrincipal(IUser logonUserParam, TellaLinIdentity identityParam)
        {
            identity = identityParam;
            logonUser = logonUserParam;
        }

        /// <param name="functions">the permission strings ("area@function") the user is granted</param>
        public TellaLinPrincipal(IUser logonUser, IEnumerable<string> functions, TellaLinIdentity identity)
            : this(logonUser, identity)
        {
            this.functions = functions?.ToList() ?? new List<string>();
        }

        public TellaLinPrincipal(IUser logonUser, string customerToken, string origin, IEnumerable<string> functions, TellaLinIdentity identity)
            : this(logonUser, functions, identity)
        {
            CustomerToken = customerToken;
            Origin = origin;
        }

        public IEnumerable<string> LogonUserFunctions => functions;

        public string LogonName => logonUser?.LogonName;

        public string CustomerToken { get; }

        /// <summary>
        /// Where the user works from (client, app, terminal, ...); stored with the entries the user logs.
        /// </summary>
        public string Origin { get; set; }

        /// <summary>
        /// The user is an application account (web services), not a person.
        /// </summary>
        public bool IsTechnicalAccount => logonUser?.Rights == UserRights.TellaLinAppUser;

        /// <summary>
        /// Determines whether the principal is a member of the specified string-based role.
        /// </summary>
        /// <param name="role">
        /// The string-based representation of the role to check
        /// membership in. For users, this defines a specific user rights auctomatically.
        /// </param>
        /// <returns>
        /// <b>true</b> if the current principal is a member of the specified 
        /// role; otherwise, <b>false</b>.
        /// </returns>
        public bool IsInRole(string role)
        {
            // Checked before parsing, so without a logon user even an unknown role name returns
            // false instead of throwing.
            if (logonUser == null) return false;
            if (functions.Contains(role)) return true;
            if (!Enum.TryParse(role, out UserRights right)) return false;
            // Rights are ranked: a user passes every role whose value is at or below their own.
            return logonUser.Rights >= right;
        }

        /// <summary>
        /// Determines whether the principal is a member of the specified role.
        /// </summary>
        /// <param name="role">
        /// The role to query for membership from specified user rights.
        /// </param>
        /// <returns>
        /// <b>true</b> if the current principal is a member of the specified role; otherwise, <b>false</b>.
        /// </returns>
        public bool IsInRole(UserRights role)
        {
            return IsInRole(role.ToString());
        }

        /// <summary>
        /// Gets or sets the user's identity to the current principal.
        /// </summary>
        /// <returns>
        /// <see cref="TellaLinIdentity"/>: The <see cref="TellaLinIdentity"/> associated
        /// with this <see cref="TellaLinPrincipal" />.
        /// </returns>
        [XmlIgnore]
        public IIdentity Identity
        {
            get { return identity; }
            // Any IIdentity that is not a TellaLinIdentity is stored as null.
            set { identity = value as TellaLinIdentity; }
        }

        /// <summary>
        /// Gets the <see cref="Guid"/> of the logon user or <see cref="Guid.Empty"/> if no
        /// is defined.
        /// </summary>
        public Guid LogonUserId
        {
            get { return logonUser == null ? Guid.Empty : logonUser.Id; }
        }

        /// <summary>
        /// Sets the <see cref="User"/> that is logged on to a principal instance.
        /// </summary>
        public IUser LogonUser
        {
            set { logonUser = value; }
        }

        /// <summary>
        /// Downgrades a principals rights for a logon user.
        /// </summary>
        /// <param name="rights">Defines the new user rights.</param>
        public void DowngradePrincipal(UserRights rights)
        {
            // Equal rights pass; only a raise is rejected.
            if (logonUser.Rights < rights)
            {
                throw new ArgumentException(
                    "You can only downgrade the rights of a principal.", "rights");
            }
            // Changes Rights on the User object itself, so every holder of that User sees the
            // lower rank.
            logonUser.Rights = rights;
        }
    }
}
