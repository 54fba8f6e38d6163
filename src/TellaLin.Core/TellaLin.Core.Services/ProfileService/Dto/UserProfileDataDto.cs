/*
 * Groups a user's profile with its defaults, details, rights and sensitive parts in one contract,
 * along with password fields. Each part is a separate DTO and may be null independently.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.Core.Services.ProfileService.Dto
{
    [Serializable]
    [DataContract]
    public class UserProfileDataDto
    {
        [DataMember]
        public UserProfileDefaultsDto Defaults { get; set; }

        [DataMember]
        public UserProfileDetailsDto Details { get; set; }

        [DataMember]
        public bool IsPasswordSet { get; set; }

        /// <summary>
        /// Carried next to IsPasswordSet as a separate string; the flag does not depend on it here.
        /// </summary>
        [DataMember]
        public string PasswordWriteOnly { get; set; }

        [DataMember]
        public UserProfileDto Profile { get; set; }

        [DataMember]
        public UserProfileRightsDto Rights { get; set; }

        [DataMember]
        public UserProfileSensitiveDto Sensitive { get; set; }
    }
}
