/*
 * Answers log-on checks, user lookups and account updates over WCF, as one service instance that
 * serves calls concurrently. An operation that evaluates credentials returns at once, with a null
 * result, when Evaluate reports a fault. Otherwise it runs its work through
 * ServiceHelper.ExecuteSafeCall with LogException and takes that call's fault as its own. Results
 * are gathered in locals inside the lambda and returned after it, so every return value is null
 * whenever evaluation fails.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using Ninject;
using PrilaVia.Utils.Logging;
using TellaLin.Core.Services.AuthenticationService;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.AuthenticationService.Mappings;
using TellaLin.Core.Services.Core;
using TellaLin.Dao.Users;
using TellaLin.Enums.Core;
using TellaLin.Interfaces.ConfigurationProvider;
using TellaLin.Interfaces.DatabaseProvider;
using TellaLin.Interfaces.UserService;
using TellaLin.Module.Infrastructure.Core;

namespace TellaLin.Core.Services
{
    /// <summary>
    /// Log-on and user lookups; every call first evaluates the credentials through the internal
    /// authentication.
    /// </summary>
    [ServiceBehavior(AddressFilterMode = AddressFilterMode.Any, ConcurrencyMode = ConcurrencyMode.Multiple, InstanceContextMode = InstanceContextMode.Single)]
    public class TpAuthenticationService : BaseServiceImpl, ITpAuthenticationService
    {
        /// <summary>
        /// Parameterless form that passes null for all four dependencies to the main constructor.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public TpAuthenticationService() : this(null, null, null, null) { }

        /// <summary>
        /// Hands only the internal authentication, configuration provider, user service and tech
        /// log service to the base; every other base dependency is null.
        /// </summary>
        public TpAuthenticationService(IInternalAuthentication internalAuthentication, IUserService userService, IConfigurationProvider configurationProvider, ITechLogService techLogService)
            : base(internalAuthentication, configurationProvider, null, userService, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, techLogService, null, null) { }

        /// <summary>
        /// Logs under this service's type and is passed to every ExecuteSafeCall below.
        /// </summary>
        private void LogException(Exception exception) => TechLogService.LogException(typeof(TpAuthenticationService), exception);

        /// <summary>
        /// Evaluates with moduleKeys as application keys, then checks the evaluated connection with
        /// an IDatabaseProvider resolved from IoC.Kernel on each call. Here fault is the last
        /// parameter, unlike in the other operations.
        /// </summary>
        public void IsDatabaseValid(TpAuthentication authentication, string[] moduleKeys, out TpFault fault)
        {
            var connection = Authentication.Evaluate(authentication, out fault, applicationKeys: moduleKeys);
            if (fault != null)
                return;

            fault = ServiceHelper.ExecuteSafeCall(LogException, () => IoC.Kernel.Get<IDatabaseProvider>().IsDatabaseValid(connection));
        }

        /// <summary>
        /// Delegates wholly to the internal authentication with no Evaluate call first, and the
        /// product line variant below does the same.
        /// </summary>
        public ValidatedAuthenticationDto ValidateAuthentication(out TpFault fault, TpAuthentication authentication, string[] applicationKeys)
        {
            return Authentication.ValidateAuthentication(out fault, authentication, applicationKeys);
        }

        public ValidatedAuthenticationDto ValidateAuthenticationWithProductLine(out TpFault fault, TpAuthentication authentication, string[] applicationKeys, out ProductLine licensedProductLine)
        {
            return Authentication.ValidateAuthenticationWithProductLine(out fault, authentication, applicationKeys, out licensedProductLine);
        }

        public void GetPrincipalAndIdentityProfile(out TpFault fault, TpAuthentication authentication, out UserProfileDto principalDto, out UserProfileDto identityDto)
        {
            // Cleared first, so both outs stay null when evaluation fails.
            principalDto = identityDto = null;
            var connection = Authentication.Evaluate(authentication, out fault);
            if (fault != null)
                return;

            // Locals are needed because a lambda cannot capture out parameters, so the outs get
            // their values only after ExecuteSafeCall returns. If the second load fails,
            // principalDto can come back filled next to a null identityDto.
            UserProfileDto principal = null, identity = null;
            fault = ServiceHelper.ExecuteSafeCall(LogException, () =>
            {
                principal = UserServiceBl.LoadUser(connection, Authentication.PrincipalId).ToUserProfileDto();
                identity = UserServiceBl.LoadUser(connection, Authentication.IdentityId).ToUserProfileDto();
            });
            principalDto = principal;
            identityDto = identity;
        }

        /// <summary>
        /// All authorized users for a caller who may switch identity, else the caller alone.
        /// </summary>
        public List<UserProfileDto> GetCoveredUserProfiles(out TpFault fault, TpAuthentication authentication)
        {
            var connection = Authentication.Evaluate(authentication, out fault);
            if (fault != null)
                return null;

            List<UserProfileDto> result = null;
            fault = ServiceHelper.ExecuteSafeCall(LogException, () =>
            {
                // The core@switchIdentity role decides between all authorized users found with an
                // empty UserSearchStub and a one-item list holding the user of
                // connection.CurrentUserId, not Authentication.IdentityId.
                result = Thread.CurrentPrincipal.IsInRole("core@switchIdentity")
                    ? UserServiceBl.SearchAuthorizedUsers(connection, new UserSearchStub()).Select(u => u.ToUserProfileDto()).ToList()
                    : new List<UserProfileDto> { UserServiceBl.LoadUser(connection, connection.CurrentUserId).ToUserProfileDto() };
            });
            return result;
        }

        /// <summary>
        /// Authorized users holding a valid licence for one of the application keys.
        /// </summary>
        public List<UserProfileDto> GetLicensedUserProfiles(out TpFault fault, TpAuthentication authentication, string[] applicationKeys)
        {
            var connection = Authentication.Evaluate(authentication, out fault, applicationKeys: applicationKeys);
            if (fault != null)
                return null;

            List<UserProfileDto> result = null;
            fault = ServiceHelper.ExecuteSafeCall(LogException, () =>
            {
                // Works in three passes: the ids of application licences that IsLicenseValid
                // accepts, then the ids of users whose licence points at one of them, then the
                // authorized users among those ids.
                var licensingService = LicensingServiceFunc(applicationKeys);
                var validLicenseIds = licensingService.GetApplicationLicenses(connection)
                    .Where(l => licensingService.IsLicenseValid(connection, l.ValidUntil, l.ValidForVersion, out _)).Select(l => l.Id).ToList();
                var licensedUserIds = licensingService.SearchUserLicenses(connection, new UserSearchStub())
                    .Where(l => validLicenseIds.Contains(l.ApplicationLicenseId)).Select(l => l.UserId).ToList();
                result = UserServiceBl.SearchAuthorizedUsers(connection, new UserSearchStub())
                    .Where(u => licensedUserIds.Contains(u.Id)).Select(u => u.ToUserProfileDto()).ToList();
            });
            return result;
        }

        public List<UserProfileDto> SearchAuthorizedUsers(out TpFault fault, TpAuthentication authentication, UserSearchDto userSearchDto)
        {
            return SearchUsers(out fault, authentication, userSearchDto, UserServiceBl.SearchAuthorizedUsers);
        }

        public List<UserProfileDto> SearchCoveredUsers(out TpFault fault, TpAuthentication authentication, UserSearchDto userSearchDto)
        {
            return SearchUsers(out fault, authentication, userSearchDto, UserServiceBl.SearchCoveredUsers);
        }

        /// <summary>
        /// Shared by the authorized and covered searches, which differ only in the UserServiceBl
        /// method passed as search. The DTO becomes a user search bound to
        /// Authentication.IdentityId.
        /// </summary>
        private List<UserProfileDto> SearchUsers(out TpFault fault, TpAuthentication authentication, UserSearchDto userSearchDto, Func<Module.Infrastructure.DatabaseProvider.ITellaLinConnection, IUserSearch, List<IUser>> search)
        {
            var connection = Authentication.Evaluate(authentication, out fault);
            if (fault != null)
                return null;

            List<UserProfileDto> result = null;
            fault = ServiceHelper.ExecuteSafeCall(LogException, () =>
            {
                result = search(connection, userSearchDto.ToUserSearch(Authentication.IdentityId)).Select(u => u.ToUserProfileDto()).ToList();
            });
            return result;
        }

        public List<UserLogonDto> SearchUserLogons(out TpFault fault, TpAuthentication authentication, UserSearchDto userSearchDto)
        {
            var connection = Authentication.Evaluate(authentication, out fault);
            if (fault != null)
                return null;

            List<UserLogonDto> result = null;
            fault = ServiceHelper.ExecuteSafeCall(LogException, () =>
            {
                // Same pattern as SearchUsers, but it reads logon views and yields UserLogonDto.
                result = UserServiceBl.SearchUserLogonViews(connection, userSearchDto.ToUserSearch(Authentication.IdentityId)).Select(u => u.ToUserLogonDto()).ToList();
            });
            return result;
        }

        /// <summary>
        /// Stores the already hashed password of the logged-on user.
        /// </summary>
        public void SetPassword(out TpFault fault, TpAuthentication authentication, string newHashedPwd)
        {
            var connection = Authentication.Evaluate(authentication, out fault);
            if (fault != null)
                return;

            fault = ServiceHelper.ExecuteSafeCall(LogException, () =>
            {
                // Acts on PrincipalId, not IdentityId, so the principal's own account changes even
                // while another identity is in use; the value is stored exactly as given.
                var user = UserServiceBl.LoadUser(connection, Authentication.PrincipalId);
                user.Md5PassHash = newHashedPwd;
                UserServiceBl.SaveUser(connection, user);
            });
        }

        public void ConnectWithOAuth2(out TpFault fault, TpAuthentication authentication, string oAuth2UserId, string oAuth2Provider)
        {
            var connection = Authentication.Evaluate(authentication, out fault);
            if (fault != null)
                return;

            fault = ServiceHelper.ExecuteSafeCall(LogException, () =>
            {
                // Also acts on the principal's account: both OAuth 2 values are overwritten and
                // saved in one SaveUser call.
                var user = UserServiceBl.LoadUser(connection, Authentication.PrincipalId);
                user.OAuth2UserId = oAuth2UserId;
                user.OAuth2Provider = oAuth2Provider;
                UserServiceBl.SaveUser(connection, user);
            });
        }

        public AutoregistrationDto GetAutoRegistration(out TpFault fault, TpAuthentication authentication, string clientVersion)
        {
            var connection = Authentication.Evaluate(authentication, out fault);
            if (fault != null)
                return null;

            AutoregistrationDto result = null;
            fault = ServiceHelper.ExecuteSafeCall(LogException, () => result = ConfigurationProviderBl.LoadAutoRegistration(connection).ToAutoregistrationDto());
            return result;
        }

        public void SaveAutoRegistration(out TpFault fault, TpAuthentication authentication, AutoregistrationDto autoregistration)
        {
            // Only this operation passes core@administrate to Evaluate; reading the same data in
            // GetAutoRegistration passes no such argument.
            var connection = Authentication.Evaluate(authentication, out fault, "core@administrate");
            if (fault != null)
                return;

            fault = ServiceHelper.ExecuteSafeCall(LogException, () => ConfigurationProviderBl.SaveAutoRegistration(connection, autoregistration.ToAutoregistration()));
        }

        /// <summary>
        /// Needs no credentials and never sets a fault, and answers with TimeHelper.Now() converted
        /// to UTC. It is virtual, so a derived service can change it.
        /// </summary>
        public virtual DateTime Sanity(out TpFault fault)
        {
            fault = null;
            return TimeHelper.Now().ToUniversalTime();
        }
    }
}
