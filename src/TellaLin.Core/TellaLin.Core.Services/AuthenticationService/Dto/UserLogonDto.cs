/*
 * Logon view of a user profile that adds rights, first and last entry times, an inactive flag, a
 * lock time, a coverage flag and an OAuth2 provider to UserProfileDto.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Enums.Users;

namespace TellaLin.Core.Services.AuthenticationService.Dto
{
    /// <summary>
    /// Represents a user profile a user can logon with.
    /// </summary>
    [Serializable]
    [DataContract]
    public class UserLogonDto : UserProfileDto
    {
        [DataMember]
        public UserRights Rights { get; set; }

        [DataMember]
        public DateTime? FirstEntry { get; set; }
        [DataMember]
        public DateTime? LastEntry { get; set; }

        [DataMember]
        public bool IsUserProfileInactive { get; set; }

        /// <summary>
        /// These Order values place the members after the unordered ones in serialized form, with
        /// OAuth2Provider last.
        /// </summary>
        [DataMember(Order = 2)]
        public DateTime? LockedUpTo { get; set; }

        [DataMember(Order = 2)]
        public bool IsInCoverage { get; set; }

        [DataMember(Order = 530)]
        public string OAuth2Provider { get; set; }

    }
}
