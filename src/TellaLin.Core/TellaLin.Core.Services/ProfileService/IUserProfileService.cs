/*
 * Declares the WCF contract for user profile data, with separate load and save pairs for details,
 * sensitive data, defaults and rights. It also covers profile image upload and download, deletion
 * of old profile data, bulk export and import, and a Sanity check. Every operation reports failure
 * through its leading out TpFault parameter. Every operation except Sanity takes a
 * TpAuthentication. Load calls take a batch of user ids and return a list, and save calls take and
 * return lists of the same DTO type, so one round trip serves many users.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ProfileService.Dto;
using TellaLin.Enums.Users;

namespace TellaLin.Core.Services.ProfileService
{
    [ServiceContract]
    public interface IUserProfileService
    {
        [OperationContract]
        List<UserProfileDetailsDto> LoadUserProfileDetails(out TpFault fault, TpAuthentication authentication, Guid[] userIds);

        [OperationContract]
        List<UserProfileSensitiveDto> LoadUserProfileSensitive(out TpFault fault, TpAuthentication authentication, Guid[] userIds);

        [OperationContract]
        List<UserProfileDefaultsDto> LoadUserProfileDefaults(out TpFault fault, TpAuthentication authentication, Guid[] userIds);

        [OperationContract]
        List<UserProfileDetailsDto> SaveUserProfileDetails(out TpFault fault, TpAuthentication authentication, List<UserProfileDetailsDto> details);

        [OperationContract]
        List<UserProfileSensitiveDto> SaveUserProfileSensitive(out TpFault fault, TpAuthentication authentication, List<UserProfileSensitiveDto> sensitive);

        [OperationContract]
        List<UserProfileDefaultsDto> SaveUserProfileDefaults(out TpFault fault, TpAuthentication authentication, List<UserProfileDefaultsDto> defaults);

        /// <summary>
        /// Besides the returned rights, the permissions come back through a second out parameter;
        /// the nullable copy, team, department and branch ids may be left null.
        /// </summary>
        [OperationContract]
        UserProfileRightsDto CreateNewUserProfile(out TpFault fault, TpAuthentication authentication, string userName, Guid? copyFromUserId, Guid? teamId, Guid? departmentId, Guid? branchId, string[] applicationKeys, bool directLogon, out List<string> permissions);

        [OperationContract]
        List<UserProfileRightsDto> LoadUserProfileRights(out TpFault fault, TpAuthentication authentication, Guid[] userIds);

        [OperationContract]
        List<UserProfileRightsDto> SaveUserProfileRights(out TpFault fault, TpAuthentication authentication, List<UserProfileRightsDto> rights);

        [OperationContract]
        void UploadProfileImage(out TpFault fault, TpAuthentication authentication, UserProfileImageDto[] profileImages);

        [OperationContract]
        List<UserProfileImageDto> DownloadProfileImages(out TpFault fault, TpAuthentication authentication, ImageFormat imageFormat, Guid[] userIds);

        /// <summary>
        /// Takes the same whole-year threshold as DeleteUserProfileDataOlderThan, which acts on a
        /// given set of user ids instead of a search.
        /// </summary>
        [OperationContract]
        List<UserDSGVOInfoDto> SearchUserProfilesToDelete(out TpFault fault, TpAuthentication authentication, int olderThanYears, UserSearchDto userSearchDto);

        [OperationContract]
        void DeleteUserProfileDataOlderThan(out TpFault fault, TpAuthentication authentication, int olderThanYears, Guid[] userIds);

        [OperationContract]
        List<UserProfileDataDto> ExportUserProfileData(out TpFault fault, TpAuthentication authentication, UserSearchDto search);

        [OperationContract]
        List<UserProfileDataDto> ImportUserProfileData(out TpFault fault, TpAuthentication authentication, List<UserProfileDataDto> userProfiles);

        /// <summary>
        /// The only operation here that takes no authentication.
        /// </summary>
        [OperationContract]
        DateTime Sanity(out TpFault fault);
    }
}
