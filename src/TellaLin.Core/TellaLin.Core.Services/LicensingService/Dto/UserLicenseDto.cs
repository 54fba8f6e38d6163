/*
 * Links one user to an application license through the license id and application key. The user is
 * carried as a full UserProfileDto, not as an id.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.Core.Services.LicensingService.Dto
{
    [Serializable]
    [DataContract]
    public class UserLicenseDto : EntityDto
    {
        [DataMember]
        public string ApplicationKey { get; set; }

        [DataMember]
        public Guid ApplicationLicenseId { get; set; }

        [DataMember]
        public UserProfileDto User { get; set; }
    }
}
