/*
 * WCF contract for checking a database, validating credentials and querying user profiles, and for
 * handling passwords, OAuth2 links and auto-registration. Every operation returns its error state
 * through an out TpFault, and all operations except Sanity take the caller's TpAuthentication.
 * ValidateAuthentication returns a ValidatedAuthenticationDto. Passing that to the matching
 * TpAuthentication constructor gives an instance whose Permissions come from the validated list.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Enums.Core;
using TellaLin.Module.Infrastructure.LicensingService;

namespace TellaLin.Core.Services.AuthenticationService
{
    [ServiceContract]
    public interface ITpAuthenticationService
    {
        /// <summary>
        /// Returns nothing, so the out fault is the only result of the check.
        /// </summary>
        [OperationContract]
        void IsDatabaseValid(TpAuthentication authentication, string[] moduleKeys, out TpFault fault);

        [OperationContract]
        ValidatedAuthenticationDto ValidateAuthentication(out TpFault fault, TpAuthentication authentication, string[] applicationKeys);

        /// <summary>
        /// Takes the same inputs as ValidateAuthentication and also returns the licensed
        /// ProductLine as a second out value.
        /// </summary>
        [OperationContract]
        ValidatedAuthenticationDto ValidateAuthenticationWithProductLine(out TpFault fault, TpAuthentication authentication, string[] applicationKeys, out ProductLine licensedProductLine);

        /// <summary>
        /// Returns a principal profile and an identity profile through out parameters.
        /// </summary>
        [OperationContract]
        void GetPrincipalAndIdentityProfile(out TpFault fault, TpAuthentication authentication, out UserProfileDto principalDto, out UserProfileDto identityDto);

        [OperationContract]
        List<UserProfileDto> GetCoveredUserProfiles(out TpFault fault, TpAuthentication authentication);

        [OperationContract]
        List<UserProfileDto> GetLicensedUserProfiles(out TpFault fault, TpAuthentication authentication, string[] applicationKeys);

        /// <summary>
        /// Each of these three searches takes a UserSearchDto; only SearchUserLogons returns the
        /// richer UserLogonDto.
        /// </summary>
        [OperationContract]
        List<UserProfileDto> SearchAuthorizedUsers(out TpFault fault, TpAuthentication authentication, UserSearchDto userSearchDto);

        [OperationContract]
        List<UserProfileDto> SearchCoveredUsers(out TpFault fault, TpAuthentication authentication, UserSearchDto userSearchDto);

        [OperationContract]
        List<UserLogonDto> SearchUserLogons(out TpFault fault, TpAuthentication authentication, UserSearchDto userSearchDto);

        [OperationContract]
        void SetPassword(out TpFault fault, TpAuthentication authentication, string newHashedPwd);

        [OperationContract]
        void ConnectWithOAuth2(out TpFault fault, TpAuthentication authentication, string oAuth2UserId, string oAuth2Provider);

        [OperationContract]
        AutoregistrationDto GetAutoRegistration(out TpFault fault, TpAuthentication authentication, string clientVersion);

        [OperationContract]
        void SaveAutoRegistration(out TpFault fault, TpAuthentication authentication, AutoregistrationDto autoregistration);

        /// <summary>
        /// Sanity check for service availability
        /// </summary>
        /// <returns>Server date time</returns>
        [OperationContract]
        DateTime Sanity(out TpFault fault);
    }
}
