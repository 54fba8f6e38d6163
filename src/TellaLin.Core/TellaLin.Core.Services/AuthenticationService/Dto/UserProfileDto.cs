using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.SyncService.Dto;
using TellaLin.Core.Services.UserGroupService.Dto;

namespace TellaLin.Core.Services.AuthenticationService.Dto
{
    /// <summary>
    /// Every subclass sent where a UserProfileDto is declared must be listed here, or the
    /// serializer rejects it at run time.
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType(typeof(UserGroupMemberDto))]
    [KnownType(typeof(ProjectUserDto))]
    [KnownType(typeof(SyncUserProfileDto))]
    [KnownType(typeof(UserGroupSaveMemberDto))]
    [KnownType(typeof(UserLogonDto))]
    [KnownType(typeof(TellaLin.Core.Services.ProfileService.Dto.UserProfileDefaultsDto))]
    [KnownType(typeof(TellaLin.Core.Services.ProfileService.Dto.UserProfileDetailsDto))]
    [KnownType(typeof(TellaLin.Core.Services.ProfileService.Dto.UserProfileImageDto))]
    [KnownType(typeof(TellaLin.Core.Services.ProfileService.Dto.UserProfileRightsDto))]
    [KnownType(typeof(ProjectUserRelationSaveDto))]
    [KnownType(typeof(TellaLin.Core.Services.ProfileService.Dto.UserProfileSensitiveDto))]
    [KnownType(typeof(TellaLin.Core.Services.ProfileService.Dto.UserDSGVOInfoDto))]
    [KnownType(typeof(LeadingUserDto))]
    public class UserProfileDto
    {
        /// <summary>
        /// The serializer fails when reading a message that lacks a member marked IsRequired.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(IsRequired = true)]
        public string SaveAsName { get; set; }

        /// <summary>
        /// The logon name the user must use to logon with this profile.
        /// 
        /// Usernames can be edited by updating the underlying user profile(s)
        /// </summary>
        [DataMember(IsRequired = true)]
        public string LogonName { get; set; }

        /// <summary>
        /// The name of the user as it was last stored in the underlying user profile.
        /// 
        /// User names can be edited by updating the underlying user profile(s)
        /// </summary>
        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string Email { get; set; }
    }
}
