/*
 * Exposes user-profile operations as a per-call service: loading and saving details, sensitive
 * data, defaults and rights, creating users, moving profile images, searching and erasing old
 * profile data, and exporting or importing whole profiles. Nearly every public method follows the
 * same sequence. It evaluates the caller's authentication for a named permission and returns early
 * on a fault. It opens an AuditRegion for writes. It runs the real work inside
 * ServiceHelper.ExecuteSafeCall, which hands any exception to the tech log and whose return value
 * becomes the out fault. Business calls go through the *Bl members inherited from BaseServiceImpl,
 * and entity-to-DTO conversion goes through the mapping extension methods.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

using PrilaVia.Model.PublicHolidays;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;

using System.ServiceModel;

using MoreLinq;

using Ninject;

using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.AuthenticationService.Mappings;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Services.ProfileService;
using TellaLin.Core.Services.ProfileService.Dto;
using TellaLin.Core.Services.ProfileService.Mappings;
using TellaLin.Core.Services.Resources;
using TellaLin.Dao.AuditTrail;
using TellaLin.Dao.Groups;
using TellaLin.Dao.Licensing;
using TellaLin.Dao.Projects;
using TellaLin.Dao.Settings;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Dao.Users.Events;
using TellaLin.Enums.Configuration;
using TellaLin.Enums.Core;
using TellaLin.Enums.Groups;
using TellaLin.Enums.TimeEntries;
using TellaLin.Enums.Users;
using TellaLin.Interfaces.ConfigurationProvider;
using TellaLin.Interfaces.HolidayService;
using TellaLin.Interfaces.LicensingService;
using TellaLin.Interfaces.SummaryService;
using TellaLin.Interfaces.TimeEntryService;
using TellaLin.Interfaces.UserGroupService;
using TellaLin.Interfaces.UserService;
using TellaLin.Interfaces.WorkModelService;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.Core.Backend;
using TellaLin.Module.Infrastructure.DatabaseProvider;
#endregion

namespace TellaLin.Core.Services
{
    /// <summary>
    /// A new instance serves every call (PerCall), calls may run concurrently (Multiple), and
    /// messages are accepted whatever address they were sent to (Any); only the static random field
    /// is shared between calls.
    /// </summary>
    [ServiceBehavior(
        AddressFilterMode = AddressFilterMode.Any,
        ConcurrencyMode = ConcurrencyMode.Multiple,
        InstanceContextMode = InstanceContextMode.PerCall)]
    public class UserProfileServiceImpl : BaseServiceImpl, IUserProfileService
    {
        #region Fields

        /// <summary>
        /// Shared by all instances and threads, it supplies the bytes for NextRandom, which
        /// CreateKey uses to build throw-away passwords.
        /// </summary>
        private static readonly RandomNumberGenerator random = RandomNumberGenerator.Create();

        private readonly Guid workFreeTaskId = new("C4960389-E359-475E-9F6B-2E5F00074BAD");

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Passes null for every dependency; for ApplicationServerSettings the other constructor
        /// then falls back to the IoC kernel when a registration exists.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public UserProfileServiceImpl()
            : this(null, null, null, null, null, null, null, null, null, null, null)
        { }

        /// <summary>
        /// Hands all services except the settings to the base class, which exposes them as the *Bl,
        /// Authentication, LicensingServiceFunc and TechLogService members used throughout.
        /// </summary>
        public UserProfileServiceImpl(
            IInternalAuthentication internalAuthentication,
            IConfigurationProvider configurationProvider,
            IUserService userService,
            IHolidayService holidayService,
            ISummaryService summaryService,
            IUserGroupService userGroupService,
            Func<string[], ILicensingService> licensingServiceFunc,
            ITimeEntryService timeEntryService,
            IWorkModelService workModelService,
            IApplicationServerSettings applicationServerSettings,
            ITechLogService techLogService)
            : base(internalAuthentication, configurationProvider, summaryService, userService, userGroupService: userGroupService, techLogService: techLogService, licensingServiceFunc: licensingServiceFunc, holidayService: holidayService, timeEntryService: timeEntryService, workModelService: workModelService)
        {
            ApplicationServerSettings = applicationServerSettings;
            // When neither the caller nor the kernel supplies settings, the property stays null;
            // DownloadProfileImages copes with that by defaulting to user-and-password logon.
            if (ApplicationServerSettings.IsNull() && IoC.Kernel.IsRegistered<IApplicationServerSettings>())
                ApplicationServerSettings = IoC.Kernel.Get<IApplicationServerSettings>();
        }

        #endregion

        /// <summary>
        /// Read only in DownloadProfileImages, to decide how strictly an image download must be
        /// authenticated; may be null.
        /// </summary>
        protected IApplicationServerSettings ApplicationServerSettings { get; }

        /// <summary>
        /// Returns one details DTO per user covered for the caller, or null with a fault when
        /// authentication or the lookup fails.
        /// </summary>
        public List<UserProfileDetailsDto> LoadUserProfileDetails(
            out TpFault fault,
            TpAuthentication authentication,
            Guid[] userIds)
        {
            // A null or empty id array widens the search to every user covered for the caller. For
            // example, passing no ids returns all covered users, while passing two ids returns at
            // most those two. Both branches leave IsUserDeleted null.
            var userFilter = (userIds != null && userIds.Any())
                ? new UserSearchDto
                {
                    UserFiltering = UserFiltering.UserIds,
                    UserIds = userIds,
                    IsUserDeleted = null
                }
                : new UserSearchDto
                {
                    UserFiltering = UserFiltering.All,
                    IsUserDeleted = null
                };
            // The filter is built before authentication, but nothing is read until
            // "userProfiles@access" has been granted; the returned connection carries the caller's
            // identity into every later call.
            var connection = Authentication.Evaluate(authentication, out fault, "userProfiles@access");
            if (fault != null)
                return null;

            // Stays null unless the guarded block runs to the end, so a failed search yields null
            // together with the fault.
            List<UserProfileDetailsDto> result = null;
            fault = ServiceHelper.ExecuteSafeCall((exc) => TechLogService.LogException(typeof(UserProfileServiceImpl), exc),
                () =>
                {
                    using (new ProfileRegion(nameof(LoadUserProfileDetails)))
                    {
                        var users = UserServiceBl.SearchCoveredUsers(connection, userFilter.ToUserSearch(Authentication.IdentityId));
                        // A null country collection is replaced by an empty list so the loop and
                        // the mapping below never see null. The districts are then fetched once
                        // per country, so the mapping receives countries with their districts
                        // already filled in.
                        var countries = HolidayServiceBl.GetCountryCollection(connection) ?? new List<PrilaVia.Model.PublicHolidays.ICountry>();
                        foreach (var country in countries)
                            country.Districts = HolidayServiceBl.GetDistrictCollection(connection, country.Id);
                        result = users.Select(u => u.ToUserProfileDetailsDto(countries)).ToList();
                    }
                });
            return result;
        }

        /// <summary>
        /// Same shape as LoadUserProfileDetails, but guarded by the separate "userSensitive@access"
        /// permission and without the country data.
        /// </summary>
        public List<UserProfileSensitiveDto> LoadUserProfileSensitive(
            out TpFault fault,
            TpAuthentication authentication,
            Guid[] userIds)
        {
            var userFilter = (userIds != null && userIds.Any())
                ? new UserSearchDto
                {
                    UserFiltering = UserFiltering.UserIds,
                    UserIds = userIds,
                    IsUserDeleted = null
                }
                : new UserSearchDto
                {
                    UserFiltering = UserFiltering.All,
                    IsUserDeleted = null
                };
            var connection = Authentication.Evaluate(authentication, out fault, "userSensitive@access");
            if (fault != null)
                return null;
            List<UserProfileSensitiveDto> result = null;
            fault = ServiceHelper.ExecuteSafeCall((exc) => TechLogService.LogException(typeof(UserProfileServiceImpl), exc),
                () =>
                {
                    using (new ProfileRegion(nameof(LoadUserProfileSensitive)))
                    {
                        var users = UserServiceBl.SearchCoveredUsers(connection, userFilter.ToUserSearch(Authentication.IdentityId));
                        result = users.Select(u => u.ToUserProfileSensitiveDto()).ToList();
                    }
                });
            return result;
        }

        /// <summary>
        /// Same filtering as the other loaders; additionally fetches the summary locks of all found
        /// users in one call so each defaults DTO can be built from them.
        /// </summary>
        public List<UserProfileDefaultsDto> LoadUserProfileDefaults(
            out TpFault fault,
            TpAuthentication authentication,
            Guid[] userIds)
        {
            var userFilter = (userIds != null && userIds.Any())
                ? new UserSearchDto
                {
                    UserFiltering = UserFiltering.UserIds,
                    UserIds = userIds,
                    IsUserDeleted = null
                }
                : new UserSearchDto
                {
                    UserFiltering = UserFiltering.All,
                    IsUserDeleted = null
                };
            var connection = Authentication.Evaluate(authentication, out fault, "userProfiles@access");
            if (fault != null)
                return null;
            List<UserProfileDefaultsDto> result = null;
            fault = ServiceHelper.ExecuteSafeCall((exc) => TechLogService.LogException(typeof(UserProfileServiceImpl), exc),
                () =>
                {
                    using (new ProfileRegion(nameof(LoadUserProfileDefaults)))
                    {
                        var ids = UserServiceBl.SearchCoveredUsers(
                            connection, userFilter.ToUserSearch(Authentication.IdentityId));
                        // One lock query for the whole user set rather than one per user;
                        // ToUserProfileDefaultsDto receives the full collection.
                        var locks = SummaryServiceBl.GetSummaryLocks(connection, ids.Select(u => u.Id));
                        result = ids.Select(u => u.ToUserProfileDefaultsDto(locks)).ToList();
                    }
                });
            return result;
        }

        /// <summary>
        ///     Save the user details
        /// </summary>
        /// <param name="fault">NULL if no error situation occured, otherwise contains the error details</param>
        /// <param name="authentication">Authentication information</param>
        /// <param name="details">user profile details</param>
        public List<UserProfileDetailsDto> SaveUserProfileDetails(
            out TpFault fault,
            TpAuthentication authentication,
            List<UserProfileDetailsDto> details)
        {
            // A null or empty list returns immediately with no fault, before authentication and
            // without an audit entry.
            details = details ?? new List<UserProfileDetailsDto>();
            if (!details.Any())
            {
                fault = null;
                return details;
            }
            // Writing details needs "userProfiles@manage"; on failure nothing is audited and null
            // is returned.
            var connection = Authentication.Evaluate(authentication, out fault, "userProfiles@manage");
            if (fault != null)
                return null;

            // The message and hint are chosen lazily by count: one DTO uses the singular
            // resources, two or more the plural ones. The first DTO's id and the total count are
            // recorded alongside.
            using (var region = new AuditRegion(
                connection,
                authentication.Origin,
                AuditType.User,
                () => details.Count > 1 ? AuditResource.UPS_SaveUserProfileDetails : AuditResource.UPS_SaveUserProfileDetail,
                () => details.Count > 1 ? AuditResource.UPS_SaveUserProfileDetailsHint : AuditResource.UPS_SaveUserProfileDetailHint,
                Authentication.PrincipalId,
                details.FirstOrDefault()?.Id,
                details.Count))
            {
                // The user settings are passed into every UpdateWithUserProfileDetails call below.
                var userSettings = ConfigurationProviderBl.LoadUserSettings(connection);
                List<UserProfileDetailsDto> result = null;
                // Assigning the fault to the region as well lets the audit entry record whether
                // the save succeeded.
                region.Fault = fault = ServiceHelper.ExecuteSafeCall((exc) => TechLogService.LogException(typeof(UserProfileServiceImpl), exc),
                    () =>
                    {
                        using (new ProfileRegion(nameof(SaveUserProfileDetails)))
                        {
                            var ids = details.Select(upd => upd.Id).ToArray();
                            var userFilter = new UserSearchDto
                            {
                                UserFiltering = UserFiltering.UserIds,
                                UserIds = ids,
                                IsUserDeleted = null
                            };
                            var users = UserServiceBl.SearchCoveredUsers(
                                connection, userFilter.ToUserSearch(Authentication.IdentityId));
                            // An inner join keeps only DTOs whose id matches a covered user, so
                            // ids outside the caller's coverage are silently dropped. The order
                            // follows the incoming DTO list, and a duplicated id updates the same
                            // user twice.
                            users = details
                                .Join(
                                    users,
                                    d => d.Id,
                                    u => u.Id,
                                    (d, u) => u.UpdateWithUserProfileDetails(d, userSettings))
                                .ToList();
                            // Countries and districts are loaded only to build the returned DTOs,
                            // after the entities have been changed but before they are written.
                            var countries = HolidayServiceBl.GetCountryCollection(connection) ?? new List<PrilaVia.Model.PublicHolidays.ICountry>();
                            foreach (var country in countries)
                                country.Districts = HolidayServiceBl.GetDistrictCollection(connection, country.Id);
                            // The returned list, not the joined one, is mapped, so the result
                            // reflects what UpdateUserProfileDetails gives back.
                            users = UserServiceBl.UpdateUserProfileDetails(connection, users);
                            result = users.Select(u => u.ToUserProfileDetailsDto(countries)).ToList();
                        }
                    });
                return result;
            }
        }

        /// <summary>
        /// Mirrors SaveUserProfileDetails for sensitive data under "userSensitive@manage"; empty
        /// input returns at once without a fault or audit entry.
        /// </summary>
        public List<UserProfileSensitiveDto> SaveUserProfileSensitive(
            out TpFault fault,
            TpAuthentication authentication,
            List<UserProfileSensitiveDto> sensitive)
        {
            sensitive = sensitive ?? new List<UserProfileSensitiveDto>();
            if (!sensitive.Any())
            {
                fault = null;
                return sensitive;
            }
            var connection = Authentication.Evaluate(authentication, out fault, "userSensitive@manage");
            if (fault != null)
                return null;

            using (var region = new AuditRegion(
                       connection,
                       authentication.Origin,
                       AuditType.User,
                       () => sensitive.Count > 1 ? AuditResource.UPS_SaveUserProfileSensitives : AuditResource.UPS_SaveUserProfileSensitive,
                       () => sensitive.Count > 1 ? AuditResource.UPS_SaveUserProfileSensitivesHint : AuditResource.UPS_SaveUserProfileSensitiveHint,
                       Authentication.PrincipalId,
                       sensitive.FirstOrDefault()?.Id,
                       sensitive.Count))
            {
                List<UserProfileSensitiveDto> result = null;
                region.Fault = fault = ServiceHelper.ExecuteSafeCall((exc) => TechLogService.LogException(typeof(UserProfileServiceImpl), exc),
                    () =>
                    {
                        using (new ProfileRegion(nameof(SaveUserProfileSensitive)))
                        {
                            var ids = sensitive.Select(upd => upd.Id).ToArray();
                            var userFilter = new UserSearchDto
                            {
                                UserFiltering = UserFiltering.UserIds,
                                UserIds = ids,
                                IsUserDeleted = null
                            };
                            var users = UserServiceBl.SearchCoveredUsers(connection, userFilter.ToUserSearch(Authentication.IdentityId));
                            // The join again drops DTOs for users not covered for the caller
                            // before anything is written.
                            users = sensitive
                                .Join(
                                    users,
                                    d => d.Id,
                                    u => u.Id,
                                    (d, u) => u.UpdateWithUserProfileSensitive(d))
                                .ToList();
                            users = UserServiceBl.UpdateUserProfileSensitive(connection, users);
                            result = users.Select(u => u.ToUserProfileSensitiveDto()).ToList();
                        }
                    });
                return result;
            }
        }

        /// <summary>
        ///     Save the user defaults
        /// </summary>
        /// <param name="fault">NULL if no error situation occured, otherwise contains the error details</param>
        /// <param name="authentication">Authentication information</param>
        /// <param name="defaults">user profile defaults</param>
        public List<UserProfileDefaultsDto> SaveUserProfileDefaults(
            out TpFault fault,
            TpAuthentication authentication,
            List<UserProfileDefaultsDto> defaults)
        {
            // Empty or null input short-circuits exactly as in the other save methods.
            defaults = defaults ?? new List<UserProfileDefaultsDto>();
            if (!defaults.Any())
            {
                fault = null;
                return defaults;
            }
            var connection = Authentication.Evaluate(authentication, out fault, "userProfiles@manage");
            if (fault != null)
                return null;

            using (var region = new AuditRegion(
                       connection,
                       authentication.Origin,
                       AuditType.User,
                       () => defaults.Count > 1 ? AuditResource.UPS_SaveUserProfileDefaults : AuditResource.UPS_SaveUserProfileDefault,
                       () => defaults.Count > 1 ? AuditResource.UPS_SaveUserProfileDefaultsHint : AuditResource.UPS_SaveUserProfileDefaultHint,
                       Authentication.PrincipalId,
                       defaults.FirstOrDefault()?.Id,
                       defaults.Count))
            {
                List<UserProfileDefaultsDto> result = null;
                region.Fault = fault = ServiceHelper.ExecuteSafeCall((exc) => TechLogService.LogException(typeof(UserProfileServiceImpl), exc),
                    () =>
                    {
                        using (new ProfileRegion(nameof(SaveUserProfileDefaults)))
                        {
                            var ids = defaults.Select(upd => upd.Id).ToArray();
                            var userFilter = new UserSearchDto
                            {
                                UserFiltering = UserFiltering.UserIds,
                                UserIds = ids,
                                IsUserDeleted = null
                            };
                            var users = UserServiceBl.SearchCoveredUsers(
                                connection, userFilter.ToUserSearch(Authentication.IdentityId));
                            // The join applies each DTO to its matching covered user; unmatched
                            // DTOs disappear here.
                            users = defaults
                                .Join(
                                    users,
                                    d => d.Id,
                                    u => u.Id,
                                    (d, u) => u.UpdateWithUserProfileDefaults(d))
                                .ToList();
                            // The ids are re-read from the joined users, so summaries are
                            // recalculated only for users whose defaults were actually applied,
                            // not for every requested id.
                            ids = users.Select(upd => upd.Id).ToArray();
                            users = UserServiceBl.UpdateUserProfileDefaults(connection, users);
                            // Passing null instead of summary locks means the returned DTOs are
                            // built without lock information.
                            result = users.Select(u => u.ToUserProfileDefaultsDto(null)).ToList();
                            // Recalculation runs after the result is assigned. If it throws, the
                            // caller receives both the updated DTOs and a fault.
                            SummaryServiceBl.ReCalculateAllSummaries(connection, ids, null, false);
                        }
                    });
                return result;
            }
        }

        /// <summary>
        /// Builds a string of the requested length. For each character it first draws one of four
        /// classes with NextRandom(1, 5), giving 1 to 4, then draws a lowercase letter, an
        /// uppercase letter, a digit or one of the specialChars entries. A length of 0 yields an
        /// empty string.
        /// </summary>
        private static string CreateKey(int keylength)
        {
            const string specialChars = "-!§$%&/()={[]}?.:#";
            var key = new StringBuilder();
            for (var i = 0; i < keylength; i++)
            {
                switch (NextRandom(1, 5))
                {
                    case 1:
                        // The upper bound is exclusive in NextRandom, hence the + 1 to include
                        // 'z'; the same applies to 'Z' and '9' below.
                        key.Append((char)NextRandom('a', 'z' + 1));
                        break;
                    case 2:
                        key.Append((char)NextRandom('A', 'Z' + 1));
                        break;
                    case 3:
                        key.Append((char)NextRandom('0', '9' + 1));
                        break;
                    case 4:
                        // NextRandom(0, Length) yields an index from 0 to Length - 1, so it always
                        // stays inside the string.
                        key.Append(specialChars[NextRandom(0, specialChars.Length)]);
                        break;
                }
            }
            return key.ToString();
        }

        /// <summary>
        /// Returns a value in the half-open range [minValue, maxValue). Four random bytes are read
        /// as an unsigned integer, reduced modulo the range width and shifted by minValue. For
        /// example, NextRandom(1, 5) with a raw value of 10 gives 1 + 10 % 4 = 3. If maxValue
        /// equals minValue, the modulo by zero throws DivideByZeroException.
        /// </summary>
        private static int NextRandom(int minValue, int maxValue)
        {
            var bytes = new byte[4];
            random.GetBytes(bytes);
            return minValue + (int)(BitConverter.ToUInt32(bytes, 0) % (uint)(maxValue - minValue));
        }

        /// <summary>
        ///     Creates the specific user profile
        /// </summary>
        /// <param name="fault">NULL if no error situation occured, otherwise contains the error details</param>
        /// <param name="authentication">Authentication information</param>
        /// <param name="directLogon">Option to directly set a userprofile (e.g. for an easy onboarding process or easy tape)</param>
        /// <param name="permissions">Claims of the created user if directly logon has been requested</param>
        public UserProfileRightsDto CreateNewUserProfile(
            out TpFault fault,
            TpAuthentication authentication,
            string userName,
            Guid? copyFromUserId,
            Guid? teamId,
            Guid? departmentId,
            Guid? branchId,
            string[] applicationKeys,
            bool directLogon,
            out List<string> permissions)
        {
            permissions = null;
            // The identity to create is taken from Identity when present, otherwise from TpUser.
            // userName is used separately below as the display name.
            var userToCreate = !string.IsNullOrEmpty(authentication.Identity) ? authentication.Identity : authentication.TpUser; // we need this check to be backwards compatible in case our clients do not support the identity parameter yet
            authentication.Identity = null; // as"Tp" is used for logon and actual identity is stored at IdentityId, this mapping is expected to work
            // Only maps the connection here. The permission check that follows depends on whether
            // autoregistration is allowed.
            var connection = Authentication.MapTellaLinConnection(authentication, out fault);
            if (fault != null)
                return null;

            var autoregistration = ConfigurationProviderBl.LoadAutoRegistration(connection);
            if (!autoregistration.IsAutoregistrationAllowed) // without autoregistration the manage permission is required for creation
            {
                // Replaces the mapped connection with one evaluated for "userProfiles@manage"; a
                // fault here ends the call.
                connection = Authentication.Evaluate(authentication, out fault, "userProfiles@manage");
                if (fault != null)
                    return null;
            }
            else // autoregistration is activated then we require at least logon permissions
            {
                // If "core@logon" fails, the mapped connection is kept and processing continues.
                // The fault set here is later overwritten by the guarded call's result.
                var logonConnection = Authentication.Evaluate(authentication, out fault, "core@logon");
                if (fault == null)
                    connection = logonConnection;
            }

            // Direct logon writes the supplied hash as the new password, so a blank hash is
            // rejected before anything is created.
            if (directLogon && string.IsNullOrWhiteSpace(authentication.TpHashedPwd))
            {
                fault = TpAuthenticationFaultFactory.CreateAuthenticationFault(AuthenticationFailure.TpUserNotFound); // naming is strange not the "user" but the requesting user is not found in the database
                return null;
            }

            if (string.IsNullOrWhiteSpace(userToCreate))
            {
                fault = TpAuthenticationFaultFactory.CreateAuthenticationFault(AuthenticationFailure.UserNameIsEmpty);
                return null;
            }

            // The audit entry records the display name rather than an id, because the user does
            // not exist yet.
            using (var region = new AuditRegion(
                connection,
                authentication.Origin,
                AuditType.User,
                () => AuditResource.UPS_CreateNewUserProfile,
                () => AuditResource.UPS_CreateNewUserProfileHint,
                Authentication.PrincipalId,
                userName))
            {
                UserProfileRightsDto result = null;
                IUser createdUser = null;
                region.Fault = fault = ServiceHelper.ExecuteSafeCall((exc) => TechLogService.LogException(typeof(UserProfileServiceImpl), exc),
                    () =>
                    {
                        using (new ProfileRegion(nameof(CreateNewUserProfile)))
                        {
                            // A null or empty source id creates a fresh user with the
                            // autoregistration default rights. Any other id copies the existing
                            // user under the new identity.
                            createdUser = (copyFromUserId == null) || (copyFromUserId.Value == Guid.Empty)
                                ? UserServiceBl.CreateUser(connection, userToCreate, applicationKeys, autoregistration.DefaultUserRights)
                                : UserServiceBl.CopyUser(connection, userToCreate, applicationKeys, copyFromUserId.Value);
                            createdUser.UserName = userName;
                            // SplitUserName derives the first and last name from the display name;
                            // both overwrite whatever the create or copy produced.
                            UserStub.SplitUserName(userName, out var firstName, out var lastName);
                            createdUser.FirstName = firstName;
                            createdUser.LastName = lastName;

                            if (directLogon) createdUser.Md5PassHash = authentication.TpHashedPwd;
                            else createdUser.Md5PassHash = Crypt.ComputeMd5Hash(CreateKey(12)); // this ensures that no one knows the password and therefore it cannot be used directly

                            // SaveUser's return value feeds the result DTO, while createdUser
                            // keeps supplying the id for licensing, group membership and the later
                            // logging or deletion.
                            var user = UserServiceBl.SaveUser(connection, createdUser);
                            try
                            {
                                // A missing licence is only logged, so the user is still created
                                // and the rest of the setup continues without registration.
                                LicensingServiceFunc(applicationKeys).RegisterUsers(connection, new List<Guid> { createdUser.Id });
                            }
                            catch (NoUserLicenseLeftException ex) { TechLogService.LogException(GetType(), ex); }

                            // Each membership is added only for a non-null, non-empty id, as a
                            // fixed member of that single group. Team, department and branch are
                            // handled independently.
                            if (teamId is { } && teamId != Guid.Empty)
                            {
                                UserGroupServiceBl.SaveUserGroupMembers(connection, GroupType.Team, new[] { new UserGroupMemberStub
                                                                                                            {
                                                                                                                GroupType = GroupType.Team,
                                                                                                                UserGroupId = teamId.Value,
                                                                                                                MemberType = GroupMemberType.Fix,
                                                                                                                UserId = createdUser.Id
                                                                                                            } });
                            }
                            if (departmentId is { } && departmentId != Guid.Empty)
                            {
                                UserGroupServiceBl.SaveUserGroupMembers(connection, GroupType.Department, new[] { new UserGroupMemberStub
                                                                                                                    {
                                                                                                                        GroupType = GroupType.Department,
                                                                                                                        UserGroupId = departmentId.Value,
                                                                                                                        MemberType = GroupMemberType.Fix,
                                                                                                                        UserId = createdUser.Id
                                                                                                                    } });
                            }
                            if (branchId is { } && branchId != Guid.Empty)
                            {
                                UserGroupServiceBl.SaveUserGroupMembers(connection, GroupType.Branch, new[] { new UserGroupMemberStub
                                                                                                                    {
                                                                                                                        GroupType = GroupType.Branch,
                                                                                                                        UserGroupId = branchId.Value,
                                                                                                                        MemberType = GroupMemberType.Fix,
                                                                                                                        UserId = createdUser.Id
                                                                                                                    } });
                            }

                            result = user.ToUserProfileRightsDto();
                        }
                    });
                // Any failure in the guarded block returns null; the audit region already holds
                // the fault.
                if (fault != null)
                    return null;

                // Without direct logon the method ends here and permissions stays null.
                if (!directLogon)
                    return result;

                // Switches the connection to the new user, so validation and worktime logging
                // below run as that user.
                if (connection.IsNotNull())
                    connection.CurrentUserId = result.Id;
                // Validates the new user's credentials for the requested application keys. A null
                // validation result yields an empty permission list instead of null.
                permissions = Authentication.ValidateAuthentication(out fault, authentication, applicationKeys)?.ValidatedPermissions ?? new List<string>();
                if (fault == null)
                {
                    // Logging starts only when no application key maps to the attendance terminal
                    // product line. For example, a single terminal key among three keys skips this
                    // block entirely.
                    if (applicationKeys.All(line => ProductLineHelper.ToProductLine(line) != ProductLine.AttendanceTerminal))
                    {
                        // Overwrites the fault with the logging outcome, yet result is returned
                        // either way, so a logging failure arrives together with a created user.
                        fault = ServiceHelper.ExecuteSafeCall((exc) => TechLogService.LogException(typeof(UserProfileServiceImpl), exc),
                            () =>
                            {
                                using (new ProfileRegion("CreateNewUserProfile_StartLogging"))
                                {
                                    if (createdUser.Employed)
                                        UserServiceBl.CreateIdlePeriodForEmployee(connection, createdUser);
                                    UserServiceBl.StartInitialWorktimeLogging(connection, createdUser);
                                }
                            });
                    }
                    return result;
                }
                // When validation fails, the just-created user is hard-deleted. The fault from
                // that deletion is discarded, and the caller sees the validation fault with a null
                // result.
                ServiceHelper.ExecuteSafeCall((exc) => TechLogService.LogException(typeof(UserProfileServiceImpl), exc),
                    () =>
                    {
                        using (new ProfileRegion("CreateNewUserProfile_Delete"))
                        {
                            UserServiceBl.DeleteUser(connection, createdUser.Id, DeleteMode.Hard);
                        }
                    });

                return null;
            }
        }

        /// <summary>
        /// Reads rights for the same id-or-all filter as the other loaders, under
        /// "permissions@access".
        /// </summary>
        public List<UserProfileRightsDto> LoadUserProfileRights(
            out TpFault fault,
            TpAuthentication authentication,
            Guid[] userIds)
        {
            var userFilter = (userIds != null && userIds.Any())
                ? new UserSearchDto
                {
                    UserFiltering = UserFiltering.UserIds,
                    UserIds = userIds,
                    IsUserDeleted = null
                }
                : new UserSearchDto
                {
                    UserFiltering = UserFiltering.All,
                    IsUserDeleted = null
                };
            var connection = Authentication.Evaluate(authentication, out fault, "permissions@access");
            if (fault != null)
                return null;

            List<UserProfileRightsDto> result = null;
            fault = ServiceHelper.ExecuteSafeCall((exc) => TechLogService.LogException(typeof(UserProfileServiceImpl), exc),
                () =>
                {
                    using (new ProfileRegion(nameof(LoadUserProfileRights)))
                    {
                        var users = UserServiceBl.SearchCoveredUsers(connection, userFilter.ToUserSearch(Authentication.IdentityId));
                        result = users.Select(u => u.ToUserProfileRightsDto()).ToList();
                    }
                });
            return result;
        }

        /// <summary>
        /// Writes rights under "permissions@manage"; empty input returns immediately as in the
        /// other save methods.
        /// </summary>
        public List<UserProfileRightsDto> SaveUserProfileRights(
            out TpFault fault,
            TpAuthentication authentication,
            List<UserProfileRightsDto> rights)
        {
            rights = rights ?? new List<UserProfileRightsDto>();
            if (!rights.Any())
            {
                fault = null;
                return rights;
            }
            var connection = Authentication.Evaluate(authentication, out fault, "permissions@manage");
            if (fault != null)
                return null;

            using (var region = new AuditRegion(
                       connection,
                       authentication.Origin,
                       AuditType.User,
                       () => rights.Count > 1 ? AuditResource.UPS_SaveUserProfileRights : AuditResource.UPS_SaveUserProfileRight,
                       () => rights.Count > 1 ? AuditResource.UPS_SaveUserProfileRightsHint : AuditResource.UPS_SaveUserProfileRightHint,
                       Authentication.PrincipalId,
                       rights.FirstOrDefault()?.Id,
                       rights.Count))
            {
                List<UserProfileRightsDto> result = null;
                region.Fault = fault = ServiceHelper.ExecuteSafeCall((exc) => TechLogService.LogException(typeof(UserProfileServiceImpl), exc),
                    () =>
                    {
                        using (new ProfileRegion(nameof(SaveUserProfileRights)))
                        {
                            // The caller's own id is removed, so nobody can change their own
                            // rights. Because the caller's user is then absent from the search, a
                            // matching DTO is also dropped by the join.
                            var ids = rights.Select(upd => upd.Id).Except(new[] { Authentication.PrincipalId }).ToArray();
                            var userFilter = new UserSearchDto
                            {
                                UserFiltering = UserFiltering.UserIds,
                                UserIds = ids,
                                IsUserDeleted = null
                            };
                            // If only the caller's own entry was sent, an empty list is returned
                            // without a fault; the return leaves just the lambda.
                            if (!ids.Any())
                            {
                                result = new List<UserProfileRightsDto>();
                                return;
                            }
                            var principalRights = UserServiceBl.LoadUser(connection, Authentication.PrincipalId).Rights;
                            // The caller's stored rights are loaded to decide whether
                            // administrator-level assignments may stay in the list.
                            if (principalRights != UserRights.Administrator && principalRights != UserRights.SuperAdministrator) // only administrators can assign administrator rights to other users
                            {
                                // Removes the entries from the caller's own list object, so the
                                // input list is changed as a side effect. The ids already computed
                                // above still contain them, but the join below is driven by this
                                // list, so those users are not updated.
                                rights.RemoveAll(r => r.UserRights == UserRights.Administrator || r.UserRights == UserRights.SuperAdministrator);
                                if (rights.Count == 0)
                                {
                                    result = new List<UserProfileRightsDto>();
                                    return;
                                }
                            }

                            var users = UserServiceBl.SearchCoveredUsers(connection, userFilter.ToUserSearch(Authentication.IdentityId));
                            // For every matched user, termination, reactivation and archiving are
                            // tried in that order, and each may return a freshly reloaded user. At
                            // most one of them acts: None triggers termination, Archived triggers
                            // archiving, and any other value can trigger reactivation.
                            users = rights
                                .Join(
                                    users,
                                    d => d.Id,
                                    u => u.Id,
                                    (d, u) =>
                                    {
                                        u = ApplyUserTermination(connection, u, d);
                                        u = ApplyUserReactivation(connection, u, d);
                                        u = ApplyUserArchive(connection, u, d);
                                        return u.UpdateWithUserProfileRights(d);
                                    })
                                .ToList();
                            // Rights are persisted through UpdateUserProfileDetails, the same
                            // write path used by SaveUserProfileDetails.
                            users = UserServiceBl.UpdateUserProfileDetails(connection, users);
                            result = users.Select(u => u.ToUserProfileRightsDto()).ToList();
                        }
                    });
                return result;
            }
        }

        /// <summary>
        /// Acts only when the requested rights are None and the user currently has some other
        /// rights; in every other case the user is returned unchanged.
        /// </summary>
        private IUser ApplyUserTermination(ITellaLinConnection connection, IUser user, UserProfileRightsDto userProfileRightsDto)
        {
            if (userProfileRightsDto.UserRights != UserRights.None)
                return user;
            if (user.Rights == UserRights.None)
                return user;
            // A missing leaving date defaults to today and is set on the in-memory user only.
            if (user.DateOfLeaving == null)
                user.DateOfLeaving = DateTime.Today;

            var userIds = new[] { user.Id };
            var locks = SummaryServiceBl.GetSummaryLocks(connection, userIds);
            // Only the first lock's Item2 is compared. A leaving date earlier than that means the
            // empty work model and licence release are both skipped, and only a warning is logged.
            if (locks.Count > 0 && user.DateOfLeaving < locks.First().Item2)
            {
                TechLogService.LogWarning(GetType(), $"The user {user.SaveAsName} leave at {user.DateOfLeaving} which is in the locked time until {locks.First().Item2}. So we do not add an empty work model.");
                return user;
            }

            // First throws when no logon view exists. The exception ends the whole rights save as
            // a fault.
            var userLogon = UserServiceBl.SearchUserLogonViews(connection, new UserSearchStub
            {
                IsUserDeleted = null,
                UserId = user.Id,
                UserFiltering = UserFiltering.All
            }).First();
            // The empty work model starts the day after the leaving date, so the leaving day
            // itself still falls under the previous model.
            WorkModelServiceBl.AddEmptyWorkmodel(connection, userLogon, user.DateOfLeaving.Value.AddDays(1));

            // Frees the project schedule licence only; other product licences are not touched
            // here.
            LicensingServiceFunc(ProductLineHelper.ToApplicationKeys(ProductLine.ProjectSchedule)).UnregisterUsers(connection, new List<Guid>() { user.Id });
            // The returned user is reloaded from storage, not the instance whose DateOfLeaving was
            // set above.
            user = UserServiceBl.LoadUser(connection, user.Id);
            return user;
        }

        /// <summary>
        /// Acts only when the requested rights are neither None nor Archived and the user currently
        /// ranks below User in the UserRights ordering.
        /// </summary>
        private IUser ApplyUserReactivation(ITellaLinConnection connection, IUser user, UserProfileRightsDto userProfileRightsDto)
        {
            if (userProfileRightsDto.UserRights == UserRights.None || userProfileRightsDto.UserRights == UserRights.Archived)
                return user;
            if (user.Rights >= UserRights.User)
                return user;
            // A missing joining date defaults to today.
            if (user.DateOfJoining == null)
                user.DateOfJoining = DateTime.Today;

            var userIds = new[] { user.Id };
            var locks = SummaryServiceBl.GetSummaryLocks(connection, userIds);
            // As with termination, a joining date before the first lock's Item2 skips all
            // work-model changes.
            if (locks.Count > 0 && user.DateOfJoining < locks.First().Item2)
            {
                TechLogService.LogWarning(GetType(), $"The user {user.SaveAsName} joins at {user.DateOfJoining} which is in the locked time until {locks.First().Item2}. So we do not add an empty work model.");
                return user;
            }

            // search latest work model and just change valid since
            var workidModels = WorkModelServiceBl.LoadUserWorkModels(connection, new List<Guid> { user.Id });
            // Only each entry's current model is considered.
            var models = workidModels.Select(m => m.CurrentWorkModel).ToList();
            // The last model with positive weekly hours and no short-time work is copied and
            // re-dated to the joining date. When none exists, a new model starting on that date
            // with an eight-hour value is created.
            var modelForToday = models.LastOrDefault(m => m.HoursPerWeek > 0 && !m.IsShortTimeWork);
            IWorkModel workModel;
            if (modelForToday is not null)
            {
                workModel = WorkModelServiceBl.CopyWorkModel(modelForToday);
                workModel.ValidSince = user.DateOfJoining.Value;
            }
            else
                workModel =
                    WorkModelServiceBl.CreateWorkModel(user.DateOfJoining.Value, TimeSpan.FromHours(8));
            // Models starting on or after the joining date are removed before the new one is
            // appended. This leaves exactly one model effective from that day. For example, a
            // model that begins two days after joining is replaced.
            models.RemoveAll(m => m.ValidSince >= user.DateOfJoining);
            models.Add(workModel);
            // Saved under user.UserId, whereas the lock query and licensing use user.Id.
            WorkModelServiceBl.SaveUserWorkModels(connection, user.UserId, models, true);

            try
            {
                // A missing licence is swallowed silently here, without logging, so reactivation
                // still completes.
                LicensingServiceFunc(ProductLineHelper.ToApplicationKeys(ProductLine.ProjectSchedule)).RegisterUsers(connection, new List<Guid> { user.Id });
            }
            catch (NoUserLicenseLeftException) { }
            return UserServiceBl.LoadUser(connection, user.Id);
        }
        /// <summary>
        /// Acts only for a requested Archived right; the transponder id is removed and the user
        /// reloaded.
        /// </summary>
        private IUser ApplyUserArchive(ITellaLinConnection connection, IUser user, UserProfileRightsDto userProfileRightsDto)
        {
            if (userProfileRightsDto.UserRights != UserRights.Archived)
                return user;

            UserServiceBl.RemoveTransponderIdOfArchivedUser(connection, user.Id);

            return UserServiceBl.LoadUser(connection, user.Id);
        }

        public void UploadProfileImage(
            out TpFault fault,
            TpAuthentication authentication,
            UserProfileImageDto[] profileImages)
        {
            // A null array is treated as empty, and empty input returns without a fault or audit
            // entry.
            profileImages = profileImages ?? new UserProfileImageDto[0];
            if (!profileImages.Any())
            {
                fault = null;
                return;
            }
            // One image in any other format rejects the whole batch before authentication.
            if (profileImages.Any(pi => pi.ImageFormat != ImageFormat.Original))
            {
                fault = new TpFault("Only ImageFormat.Original is supported for user profile image upload");
                return;
            }
            var userFilter = new UserSearchDto
            {
                UserFiltering = UserFiltering.UserIds,
                UserIds = profileImages.Select(u => u.Id).ToArray(),
                IsUserDeleted = null
            };
            // Uploading is guarded by "userProfiles@access", the same permission the readers use.
            var connection = Authentication.Evaluate(authentication, out fault, "userProfiles@access");
            if (fault != null)
                return;

            using (var region = new AuditRegion(
                       connection,
                       authentication.Origin,
                       AuditType.User,
                       () => profileImages.Length > 1 ? AuditResource.UPS_UploadProfileImages : AuditResource.UPS_UploadProfileImage,
                       () => profileImages.Length > 1 ? AuditResource.UPS_UploadProfileImagesHint : AuditResource.UPS_UploadProfileImageHint,
                       Authentication.PrincipalId,
                       profileImages.FirstOrDefault()?.Id,
                       profileImages.Length))
            {
                region.Fault = fault = ServiceHelper.ExecuteSafeCall((exc) => TechLogService.LogException(typeof(UserProfileServiceImpl), exc),
                    () =>
                    {
                        using (new ProfileRegion(nameof(UploadProfileImage)))
                        {
                            var users = UserServiceBl.SearchCoveredUsers(
                                connection, userFilter.ToUserSearch(Authentication.IdentityId));
                            // Keeps only images whose id matches a covered user, so uploads for
                            // other users are dropped without a fault.
                            profileImages = profileImages.Join(
                                                              users,
                                                              i => i.Id,
                                                              u => u.Id,
                                                              (i, u) => i)
                                                         .ToArray();
                            // Each image is saved in its own call; a failure partway leaves the
                            // earlier images stored and reports the fault.
                            foreach (var profileImage in profileImages)
                                UserServiceBl.SaveProfileImage(connection, profileImage.Id, profileImage.ImageData);
                        }
                    });
            }
        }

        /// <summary>
        /// Returns one image per found user, substituting the default image when none is stored.
        /// Requests for the original format are refused.
        /// </summary>
        public List<UserProfileImageDto> DownloadProfileImages(
            out TpFault fault,
            TpAuthentication authentication,
            ImageFormat imageFormat,
            Guid[] userIds)
        {
            var userFilter = (userIds != null && userIds.Any())
                ? new UserSearchDto
                {
                    UserFiltering = UserFiltering.UserIds,
                    UserIds = userIds,
                    IsUserDeleted = null
                }
                : new UserSearchDto
                {
                    UserFiltering = UserFiltering.All,
                    IsUserDeleted = null
                };
            // The original format is accepted only for upload, so it is rejected here before any
            // authentication.
            if (imageFormat == ImageFormat.Original)
            {
                fault = new TpFault("The image has not been stored in Original image format. This is only supported for uploading the images.");
                return null;
            }
            // Missing settings or a missing configured method default to user-and-password logon,
            // which selects the lighter connection mapping below.
            var logonMethod = ApplicationServerSettings?.GetEmployeeLogonMethod(authentication.CustomerToken) ?? LogonMethod.UserAndPassword;
            var connection = logonMethod == LogonMethod.UserAndPassword
                ? Authentication.MapTellaLinConnection(authentication, out fault) // no check if user and pwd of the employee is correct required because in this case the users have all right for themself as this info is needed to be shown in the terminal 
                : Authentication.Evaluate(authentication, out fault, "core@logon"); // when tapcards are used, we need to check the logon permission because anyone could fetch the images for every employee
            if (fault != null)
                return null;

            var result = new List<UserProfileImageDto>();
            fault = ServiceHelper.ExecuteSafeCall((exc) => TechLogService.LogException(typeof(UserProfileServiceImpl), exc),
                () =>
                {
                    using (new ProfileRegion(nameof(DownloadProfileImages)))
                    {
                        // Uses SearchUsers rather than SearchCoveredUsers, unlike the other read
                        // methods in this class.
                        var users = UserServiceBl.SearchUsers(
                            connection, userFilter.ToUserSearch(Authentication.IdentityId));
                        // The requested ids are replaced by the ids actually found, so images are
                        // loaded only for existing users.
                        userIds = users.Select(u => u.Id).ToArray();
                        var userPictures = UserServiceBl.LoadProfileImages(connection, imageFormat, userIds);
                        var defaultImage = UserServiceBl.GetDefaultImageData(imageFormat);
                        foreach (var user in users)
                        {
                            // Stored pictures are matched on UserId by a linear search for each
                            // user.
                            var profile = userPictures.FirstOrDefault(tp => tp.UserId == user.UserId);
                            result.Add(user.ToUserProfileImageDto(imageFormat, profile == null ? defaultImage : profile.Picture));
                        }
                    }
                });
            // The list is created before the guarded call, so a failure partway can return the
            // DTOs added so far together with the fault.
            return result;
        }

        /// <summary>
        /// Lists profiles that qualify for removal under the olderThanYears rule, each enriched
        /// with the names of its groups. Requires "dsgvo@access".
        /// </summary>
        public List<UserDSGVOInfoDto> SearchUserProfilesToDelete(
            out TpFault fault,
            TpAuthentication authentication,
            int olderThanYears,
            UserSearchDto userSearchDto)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "dsgvo@access");
            if (fault != null)
                return null;
            var result = new List<UserDSGVOInfoDto>();
            fault = ServiceHelper.ExecuteSafeCall((exc) => TechLogService.LogException(typeof(UserProfileServiceImpl), exc),
                () =>
                {
                    using (new ProfileRegion(nameof(SearchUserProfilesToDelete)))
                    {
                        result.AddRange(UserServiceBl.SearchUserProfilesToDelete(connection, olderThanYears, userSearchDto.ToUserSearch(Authentication.IdentityId))
                            .Select(p => p.ToUserDSGVOInfoDto()));
                        // One query fetches the group memberships of all listed users, passing
                        // each user with an empty group id.
                        var groupMembers = UserGroupServiceBl.LoadUserGroupMembers(
                            connection,
                            GroupType.None,
                            result.Select(lv => new UserGroupUserTuple(Guid.Empty, lv.Id)));
                        foreach (var dsgvoInfoDto in result)
                        {
                            // Group names of one type are joined with ", ". For example, two
                            // branches A and B give "A, B", and no branch gives an empty string.
                            dsgvoInfoDto.Branch = string.Join(", ", groupMembers.Where(g => g.GroupType == GroupType.Branch && g.UserId == dsgvoInfoDto.Id).Select(g => g.GroupName));
                            dsgvoInfoDto.Department = string.Join(", ", groupMembers.Where(g => g.GroupType == GroupType.Department && g.UserId == dsgvoInfoDto.Id).Select(g => g.GroupName));
                            dsgvoInfoDto.Team = string.Join(", ", groupMembers.Where(g => g.GroupType == GroupType.Team && g.UserId == dsgvoInfoDto.Id).Select(g => g.GroupName));
                        }
                    }
                });
            return result;
        }

        /// <summary>
        /// Erases or trims profile data for the given users that is older than olderThanYears.
        /// Requires "dsgvo@manage".
        /// </summary>
        public void DeleteUserProfileDataOlderThan(
            out TpFault fault,
            TpAuthentication authentication,
            int olderThanYears,
            Guid[] userIds)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "dsgvo@manage");
            if (fault != null)
                return;
            using (var region = new AuditRegion(
                       connection,
                       authentication.Origin,
                       AuditType.User,
                       () => AuditResource.UPS_DeleteUserProfileDataOlderThan,
                       () => AuditResource.UPS_DeleteUserProfileDataOlderThanHint,
                       Authentication.PrincipalId,
                       userIds.Length,
                       olderThanYears))
            {
                region.Fault = fault = ServiceHelper.ExecuteSafeCall((exc) => TechLogService.LogException(typeof(UserProfileServiceImpl), exc),
                    () =>
                    {
                        using (new ProfileRegion(nameof(DeleteUserProfileDataOlderThan)))
                        {
                            // Paging is switched off so that every matching profile is processed
                            // in one pass.
                            var userFilters = new UserSearchDto
                            {
                                IsUserDeleted = null,
                                UserIds = userIds,
                                UserFiltering = UserFiltering.UserIds,
                                UsePaging = false
                            }.ToUserSearch(Authentication.IdentityId);
                            var userProfiles = UserServiceBl.SearchUserProfilesToDelete(connection, olderThanYears, userFilters);


                            foreach (var userProfile in userProfiles)
                            {
                                // A profile without any first entry is wiped completely: time
                                // entries, backcast and outdated yearly summaries, and both
                                // licences, and then the user is anonymised.
                                if (userProfile.FirstEntry is null)
                                {
                                    TimeEntryServiceBl.DeleteTimeEntries(connection, userProfile);

                                    SummaryServiceBl.DeleteBackcastSummaries(connection, userProfile.Id);
                                    SummaryServiceBl.DeleteOutdatedYearlySummaries(connection, userProfile.Id);

                                    LicensingServiceFunc(ProductLineHelper.ToApplicationKeys(ProductLine.ProjectSchedule)).UnregisterUsers(connection, new List<Guid>(1) { userProfile.Id });
                                    LicensingServiceFunc(ProductLineHelper.ToApplicationKeys(ProductLine.AttendanceTerminal)).UnregisterUsers(connection, new List<Guid>(1) { userProfile.Id });
                                    UserServiceBl.AnonymizeUser(connection, userProfile.Id);
                                }
                                else if (userProfile.DeleteUntil.HasValue)
                                {
                                    // A profile whose last entry is missing or not after
                                    // DeleteUntil is fully within the deletable range, so it gets
                                    // the same complete wipe.
                                    if (userProfile.LastEntry is null || userProfile.LastEntry <= userProfile.DeleteUntil)
                                    {
                                        TimeEntryServiceBl.DeleteTimeEntries(connection, userProfile);

                                        SummaryServiceBl.DeleteBackcastSummaries(connection, userProfile.Id);
                                        SummaryServiceBl.DeleteOutdatedYearlySummaries(connection, userProfile.Id);

                                        LicensingServiceFunc(ProductLineHelper.ToApplicationKeys(ProductLine.ProjectSchedule)).UnregisterUsers(connection, new List<Guid>(1) { userProfile.Id });
                                        LicensingServiceFunc(ProductLineHelper.ToApplicationKeys(ProductLine.AttendanceTerminal)).UnregisterUsers(connection, new List<Guid>(1) { userProfile.Id });
                                        UserServiceBl.AnonymizeUser(connection, userProfile.Id);
                                    }
                                    else
                                    {
                                        // Otherwise only data up to DeleteUntil goes. The
                                        // summaries for that month and year are loaded before any
                                        // deletion, so they still reflect the state before this
                                        // profile's entries are removed.
                                        var deleteUntil = userProfile.DeleteUntil.Value;
                                        var yearlySummaryToDelete = SummaryServiceBl.LoadYearlySummary(connection, userProfile.Id, deleteUntil.Month, deleteUntil.Year);
                                        var summaryToDelete = SummaryServiceBl.LoadSummary(connection, userProfile.Id, deleteUntil.Month, deleteUntil.Year);

                                        TimeEntryServiceBl.DeleteTimeEntries(connection, userProfile);

                                        SummaryServiceBl.DeleteBackcastSummaries(connection, userProfile.Id);
                                        SummaryServiceBl.DeleteOutdatedYearlySummaries(connection, userProfile.Id);

                                        // Work models that ended by DeleteUntil are removed, and
                                        // the user's defaults are then rebuilt from the first
                                        // entry and the two summaries loaded above.
                                        WorkModelServiceBl.DeleteOutdatedWorkmodels(connection, userProfile.Id, deleteUntil);

                                        UserServiceBl.UpdateUserProfileDefaults(connection, userProfile.Id, userProfile.FirstEntry, summaryToDelete, yearlySummaryToDelete);
                                    }
                                }
                                // Runs for every returned profile, including one with a first
                                // entry but no DeleteUntil, where this is the only change.
                                AuditTrailServiceBl.DeleteAuditDataFromUser(connection, userProfile);
                            }
                            // Runs once after all profiles, so content freed by any of the
                            // deletions above is cleaned up together.
                            DocumentServiceBl.DeleteUnreferencedDocumentContent(connection);
                        }
                    });
            }
        }

        /// <summary>
        /// Produces one combined DTO per covered user, sorted by SaveAsName. Requires
        /// "userProfiles@export".
        /// </summary>
        public List<UserProfileDataDto> ExportUserProfileData(out TpFault fault, TpAuthentication authentication, UserSearchDto search)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "userProfiles@export");
            if (fault != null)
                return null;
            var result = new List<UserProfileDataDto>();
            fault = ServiceHelper.ExecuteSafeCall((exc) => TechLogService.LogException(typeof(UserProfileServiceImpl), exc),
                () =>
                {
                    using (new ProfileRegion(nameof(ExportUserProfileData)))
                    {
                        var userFilter = search.ToUserSearch(Authentication.IdentityId);
                        var users = UserServiceBl.SearchCoveredUsers(connection, userFilter);
                        // Locks and countries are each loaded once and shared by all users'
                        // mappings.
                        var locks = SummaryServiceBl.GetSummaryLocks(connection, users.Select(u => u.Id));
                        var countries = HolidayServiceBl.GetCountryCollection(connection) ?? new List<PrilaVia.Model.PublicHolidays.ICountry>();
                        foreach (var country in countries)
                            country.Districts = HolidayServiceBl.GetDistrictCollection(connection, country.Id);
                        result = users.OrderBy(u => u.SaveAsName).Select(u =>
                                                                        new UserProfileDataDto
                                                                        {
                                                                            Profile = u.ToUserProfileDto(),
                                                                            Details = u.ToUserProfileDetailsDto(countries),
                                                                            Defaults = u.ToUserProfileDefaultsDto(locks),
                                                                            Rights = u.ToUserProfileRightsDto(),
                                                                            IsPasswordSet = !string.IsNullOrEmpty(u.Md5PassHash),
                                                                            Sensitive = Thread.CurrentPrincipal.IsInRole("userSensitive@export") ? u.ToUserProfileSensitiveDto() : null,
                                                                            PasswordWriteOnly = null // omit password hash export for security reasons - this contains md5 hashed passwords
                                                                        })
                                      .ToList();
                    }
                });
            return result;
        }

        /// <summary>
        /// Creates a new user for every incoming profile that has a logon name and returns the
        /// stored result in export format. Requires "userProfiles@import".
        /// </summary>
        public List<UserProfileDataDto> ImportUserProfileData(out TpFault fault, TpAuthentication authentication, List<UserProfileDataDto> userProfiles)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "userProfiles@import");
            if (fault != null)
                return null;
            using (var region = new AuditRegion(
                connection,
                authentication.Origin,
                AuditType.User,
                () => AuditResource.UPS_ImportUserProfileData,
                () => AuditResource.UPS_ImportUserProfileDataHint,
                Authentication.PrincipalId,
                userProfiles.Count))
            {
                var result = new List<UserProfileDataDto>();
                region.Fault = fault = ServiceHelper.ExecuteSafeCall((exc) => TechLogService.LogException(typeof(UserProfileServiceImpl), exc),
                    () =>
                    {
                        using (new ProfileRegion(nameof(ExportUserProfileData)))
                        {
                            var countries = HolidayServiceBl.GetCountryCollection(connection) ?? new List<PrilaVia.Model.PublicHolidays.ICountry>();
                            foreach (var country in countries)
                                country.Districts = HolidayServiceBl.GetDistrictCollection(connection, country.Id);

                            var importUsers = new List<IUser>();
                            // Profiles with a blank logon name are skipped, so the result can hold
                            // fewer entries than were sent.
                            foreach (var dataDto in userProfiles.Where(d => !string.IsNullOrWhiteSpace(d.Profile.LogonName))) // this ensures that in case we have "empty" userProfiles we at least have a valid logon-name.
                            {
                                // Country and district are matched by name, ignoring case under
                                // the current culture. Names that are not found become Guid.Empty,
                                // and the incoming DTO is modified in place.
                                var country = countries.FirstOrDefault(c => c.Name.Equals(dataDto.Details.Country.Name, StringComparison.CurrentCultureIgnoreCase));
                                dataDto.Details.Country.Id = country?.Id ?? Guid.Empty; // we do not clear all users groups and countries, but overwrite them if the assigned data could be found in the DB! - so an empty value here is okay because in this case the user has an empty value too
                                var district = country?.Districts.FirstOrDefault(d => d.Name.Equals(dataDto.Details.Region.Name, StringComparison.CurrentCultureIgnoreCase));
                                dataDto.Details.Region.Id = district?.Id ?? Guid.Empty;
                                // Every profile starts as a fresh user with a random Guid string
                                // as identity, the "Tp" key and User rights. The DTO updates below
                                // then override its values.
                                var importUser = UserServiceBl.CreateUser(
                                    connection,
                                    Guid.NewGuid().ToString(),
                                    new[] { "Tp" },
                                    UserRights.User);
                                importUser.UpdateWithUserProfileDetails(dataDto.Details, null);
                                importUser.UpdateWithUserProfileDefaults(dataDto.Defaults);
                                importUser.UpdateWithUserProfileRights(dataDto.Rights);

                                // A password is set only when both the flag and a plain value are
                                // present; the value is hashed before it is stored.
                                if (dataDto.IsPasswordSet && !string.IsNullOrEmpty(dataDto.PasswordWriteOnly)) // this guarantees that we have no empty md5 hash in the database
                                    importUser.Md5PassHash = Crypt.ComputeMd5Hash(dataDto.PasswordWriteOnly);
                                // Sensitive fields are applied only when the current principal
                                // holds "userSensitive@import"; otherwise they are ignored.
                                if (Thread.CurrentPrincipal.IsInRole("userSensitive@import"))
                                    importUser.UpdateWithUserProfileSensitive(dataDto.Sensitive);
                                importUser.UpdateCoreUser(dataDto.Profile);

                                importUsers.Add(importUser);
                            }

                            // All users are imported in a single call, and summaries for the
                            // returned ids are then recalculated.
                            var users = UserServiceBl.ImportUser(connection, importUsers.ToArray());
                            SummaryServiceBl.ReCalculateAllSummaries(connection, users.Select(u => u.Id), null, true);

                            // Locks are read after the recalculation, so the returned defaults
                            // reflect its outcome.
                            var locks = SummaryServiceBl.GetSummaryLocks(connection, users.Select(u => u.Id));
                            result = users
                                     .Select(
                                         u =>
                                         new UserProfileDataDto
                                         {
                                             Profile = u.ToUserProfileDto(),
                                             Details = u.ToUserProfileDetailsDto(countries),
                                             Defaults = u.ToUserProfileDefaultsDto(locks),
                                             Rights = u.ToUserProfileRightsDto(),
                                             IsPasswordSet = !string.IsNullOrEmpty(u.Md5PassHash),
                                             Sensitive = Thread.CurrentPrincipal.IsInRole("userSensitive@export") ? u.ToUserProfileSensitiveDto() : null,
                                             PasswordWriteOnly = null // omit password hash export for security reasons - this contains md5 hashed passwords
                                         })
                                     .ToList();
                        }
                    });
                return result;
            }
        }

        /// <summary>
        /// Always returns the current time in UTC with a null fault, without authentication or any
        /// data access.
        /// </summary>
        public virtual DateTime Sanity(out TpFault fault)
        {
            fault = null;
            return TimeHelper.Now().ToUniversalTime();
        }
    }
}
