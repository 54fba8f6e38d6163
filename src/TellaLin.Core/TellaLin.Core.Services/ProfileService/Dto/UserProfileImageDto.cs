/*
 * Carries a user's profile image as raw bytes with its ImageFormat, alongside the user's names and
 * email.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Enums.Users;

namespace TellaLin.Core.Services.ProfileService.Dto
{
    [Serializable]
    [DataContract]
    public class UserProfileImageDto : EntityDto
    {
        [DataMember]
        public string Email { get; set; }

        /// <summary>
        /// Raw image bytes, whose encoding is given by ImageFormat.
        /// </summary>
        [DataMember]
        public byte[] ImageData { get; set; }

        [DataMember]
        public ImageFormat ImageFormat { get; set; }

        [DataMember]
        public string LogonName { get; set; }

        [DataMember]
        public string SaveAsName { get; set; }

        [DataMember]
        public string UserName { get; set; }
    }
}
