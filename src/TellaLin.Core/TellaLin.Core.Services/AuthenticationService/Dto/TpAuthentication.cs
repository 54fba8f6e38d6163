/*
 * Holds the credentials and context passed to the service operations: culture, customer token,
 * user, password value, identity and origin. It also holds a local permission set that is never
 * serialized. Constructors either build a fresh instance, which requires a culture, or copy
 * another one. Copying from a ValidatedAuthenticationDto swaps in its validated permission list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.AuthenticationService.Dto
{
    [Serializable]
    [DataContract]
    [KnownType(typeof(ValidatedAuthenticationDto))]
    public class TpAuthentication
    {
        /// <summary>
        /// Copies all seven properties. Permissions gets its own HashSet, so adding to or removing
        /// from either instance's set does not affect the other, and a null source set becomes
        /// empty.
        /// </summary>
        public TpAuthentication(TpAuthentication copyAuthentication)
        {
            Culture = copyAuthentication.Culture;
            TpUser = copyAuthentication.TpUser;
            TpHashedPwd = copyAuthentication.TpHashedPwd;
            Identity = copyAuthentication.Identity;
            CustomerToken = copyAuthentication.CustomerToken;
            Permissions = copyAuthentication.Permissions == null
                ? new HashSet<string>()
                : new HashSet<string>(copyAuthentication.Permissions);
            Origin = copyAuthentication.Origin;

        }

        /// <summary>
        /// Runs the copy constructor first and then replaces the copied Permissions with
        /// ValidatedPermissions, so a null validated list yields an empty set even when Permissions
        /// had entries.
        /// </summary>
        public TpAuthentication(ValidatedAuthenticationDto copyAuthentication) : this((TpAuthentication)copyAuthentication)
        {
            Permissions = copyAuthentication.ValidatedPermissions == null
                ? new HashSet<string>()
                : new HashSet<string>(copyAuthentication.ValidatedPermissions);
        }

        public TpAuthentication(string cultureInfo, string customerToken, string user, string hashedPassword) : this(cultureInfo, customerToken, user, hashedPassword, null) { }

        public TpAuthentication(string cultureInfo, string customerToken, string user, string hashedPassword, string origin)
        {
            if (String.IsNullOrEmpty(cultureInfo))
            {
                throw new ArgumentNullException("cultureInfo");
            }

            // Stores an empty customer token as null, so empty and missing tokens end up in the
            // same state.
            CustomerToken = String.IsNullOrEmpty(customerToken) ? null : customerToken;

            Culture = cultureInfo;
            TpUser = user;
            TpHashedPwd = hashedPassword;
            Origin = origin;
            Permissions = new HashSet<string>();
        }

        public TpAuthentication()
        {
            Permissions = new HashSet<string>();
        }

        public static TpAuthentication Empty { get { return new TpAuthentication(); } }

        [DataMember]
        public string CustomerToken { get; set; }

        [DataMember(IsRequired = true)]
        public string TpUser { get; set; }

        [DataMember]
        public string TpHashedPwd { get; set; }

        [DataMember]
        public string Identity { get; set; }

        [DataMember(IsRequired = true)]
        public string Culture { get; set; }

        [DataMember(IsRequired = false)]
        public string Origin { get; set; }

        /// <summary>
        /// Excluded from the data contract, so it is not transmitted; both copy constructors turn a
        /// null set into an empty one.
        /// </summary>
        [IgnoreDataMember]
        public HashSet<string> Permissions { get; set; }

    }
}
