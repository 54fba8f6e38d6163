using TellaLin.Enums.Users;
using System;
using System.Runtime.Serialization;
using TellaLin.Enums.Configuration;

namespace TellaLin.Core.Services.AuthenticationService.Dto
{
    /// <summary>
    ///     Holds the The configuration of logon methods.
    /// </summary>
    [Serializable]
    [DataContract]
    public class AutoregistrationDto
    {
        /// <summary>
        ///     Gets or sets a value indicating whether autoregistration of new users is allowed.
        /// </summary>
        [DataMember]
        public bool IsAutoregistrationAllowed { get; set; }

        /// <summary>
        ///     Gets or sets default user rights of new users.
        /// </summary>
        [DataMember]
        public UserRights DefaultUserRights { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether each new user gets a license automatically.
        /// </summary>
        [DataMember]
        public bool IsAutomaticLicensing { get; set; }

        /// <summary>
        ///     Gets or sets the server logon method.
        /// </summary>
        [DataMember]
        public LogonMethod ServerLogonMethod { get; set; }
        [DataMember]
        public string ProxySettings { get; set; }

        [DataMember]
        public bool TryToAuthenticationWithLocalAD { get; set; }
    }
}
