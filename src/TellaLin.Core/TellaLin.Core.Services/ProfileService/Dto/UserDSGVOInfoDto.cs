/*
 * Carries a user's identifying names, email, branch, department and team, together with two
 * nullable dates, FirstEntry and DeleteUntil. It inherits from EntityDto.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;

namespace TellaLin.Core.Services.ProfileService.Dto
{
    [Serializable]
    [DataContract]
    public class UserDSGVOInfoDto : EntityDto
    {
        [DataMember]
        public string Branch { get; set; }

        /// <summary>
        /// Nullable, so a user may have no DeleteUntil date.
        /// </summary>
        [DataMember]
        public DateTime? DeleteUntil { get; set; }

        [DataMember]
        public string Department { get; set; }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public DateTime? FirstEntry { get; set; }

        [DataMember]
        public string LogonName { get; set; }

        [DataMember]
        public string SaveAsName { get; set; }

        [DataMember]
        public string Team { get; set; }

        [DataMember]
        public string UserName { get; set; }
    }
}
