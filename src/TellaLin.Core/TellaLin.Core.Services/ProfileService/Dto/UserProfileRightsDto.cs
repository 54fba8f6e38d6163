/*
 * Carries a user's rights as one UserRights value, with the user's names and email.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Dao.Enums;
using TellaLin.Enums.Users;

namespace TellaLin.Core.Services.ProfileService.Dto
{
    [Serializable]
    [DataContract]
    public class UserProfileRightsDto : EntityDto
    {
        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public string LogonName { get; set; }

        [DataMember]
        public string SaveAsName { get; set; }

        [DataMember]
        public string UserName { get; set; }

        /// <summary>
        /// All rights travel together in this single UserRights value.
        /// </summary>
        [DataMember]
        public UserRights UserRights { get; set; }
    }
}
