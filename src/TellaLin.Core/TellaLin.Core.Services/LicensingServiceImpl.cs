/*
 * Exposes licence management as a single WCF service instance: adding, exchanging and removing
 * application licences, listing licences and user licences, registering and unregistering users,
 * and reporting licensing state. Nearly every operation follows the same path. It first gets a
 * connection from Authentication, either by checking a named right or through
 * MapTellaLinConnection. It then builds a licensing service for the requested application keys
 * through LicensingServiceFunc. Finally it does its work inside ServiceHelper.ExecuteSafeCall and
 * a ProfileRegion, returning results directly and errors through the out fault. Adding, exchanging
 * and removing licences also move administrators onto licences through
 * UpgradeAdminsToCurrentLicense.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TellaLin.Enums.Core;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.AuthenticationService.Mappings;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Services.LicensingService.Dto;
using TellaLin.Core.Services.LicensingService.Mappings;
using TellaLin.Dao.Licensing;
using TellaLin.Dao.Users;
using TellaLin.Enums.Licenses;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Module.Infrastructure.LicensingService;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using PrilaVia.Utils.Mapping;
using TellaLin.Enums.Users;
using TellaLin.Interfaces.LicensingService;
using TellaLin.Interfaces.UserService;
using MoreLinq;
using System.ServiceModel;

namespace TellaLin.Core.Services
{
    /// <summary>
    /// One instance serves every call, and ConcurrencyMode.Multiple lets calls run on it at the
    /// same time, so each operation keeps its working state in locals rather than fields.
    /// AddressFilterMode.Any accepts messages whatever their To address.
    /// </summary>
    [ServiceBehavior(AddressFilterMode = AddressFilterMode.Any, ConcurrencyMode = ConcurrencyMode.Multiple, InstanceContextMode = InstanceContextMode.Single)]
    public class LicensingServiceImpl : BaseServiceImpl, LicensingService.ILicensingService
    {
        /// <summary>
        /// Name of the Ninject constructor parameter that carries the application keys when a
        /// licensing service is resolved in GetTpClientLicensingService.
        /// </summary>
        public const string APP_KEY = "applicationKeys";

        public static readonly string[] AllApplicationKeys = { "Ten", "Tp", "One", "BI", "WAT", "WAL", "STU", "STL", "PZE", "PZL", "ONL", "OLL", "DIG", "MNG", "DF" };

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public LicensingServiceImpl()
            : this(null, null, null, null) { }

        public LicensingServiceImpl(
            IInternalAuthentication internalAuthentication,
            IUserService userService,
            ITechLogService techLogService,
            Func<string[], ILicensingService> licensingServiceFunc)
            : base(
                internalAuthentication: internalAuthentication,
                userService: userService,
                licensingServiceFunc: licensingServiceFunc,
                techLogService: techLogService)
        { }

        public static ILicensingService GetTpClientLicensingService(string[] applicationKeys)
        {
            // The third argument is Ninject's shouldInherit flag, so the keys are also passed down
            // to dependencies resolved for this service.
            return IoC.Kernel.Get<ILicensingService>(new Ninject.Parameters.Parameter(APP_KEY, applicationKeys, true));
        }

        #region Implementation
        public ApplicationLicenseDto AddLicense(out TpFault fault, TpAuthentication authentication, string[] applicationKeys, string licensedFor, string licenseCode)
        {
            // A licence fault alone is cleared so a licence can still be added when licensing
            // itself is what failed. Any other authentication fault ends the call with null.
            var connection = Authentication.Evaluate(authentication, out fault, "licenses@manage", null);
            if (fault is TpLicenseFault)
                fault = null;

            if (fault != null)
                return null;
           
            ApplicationLicenseDto applicationLicenseDto = null;
            // fault is overwritten with whatever ExecuteSafeCall returns. applicationLicenseDto
            // stays null unless the body reaches its mapping step.
            fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(LicensingServiceImpl), exc),
                () =>
                    {
                        using (new ProfileRegion("AddLicense"))
                        {
                            var licenseService = LicensingServiceFunc(applicationKeys);
                            IApplicationLicense license;
                            try
                            {
                                license = licenseService.AddApplicationLicense(connection, licensedFor, licenseCode);
                            }
                            catch (ApplicationLicenseExistsException)
                            {
                                // Adding a code that is already stored falls back to the stored
                                // licence with the same code. If none matches, license is null,
                                // and UpgradeAdminsToCurrentLicense then only registers
                                // administrators who have no licence yet.
                                license = licenseService.GetApplicationLicenses(connection).FirstOrDefault(el => el.LicenseCode == licenseCode);
                            }

                            // Upgrade administrators to new license (if possible)
                            foreach (var admin in UserServiceBl.SearchUsers(connection, new UserSearchStub
                            {
                                Rights = UserRights.Administrate,
                                UserFiltering = UserFiltering.SearchAll
                            }) ?? new List<IUser>())
                            {
                                // One fixed administrator id is left out of the upgrade loop.
                                if (admin.Id == new Guid("277B45D9-5DF0-4C21-A57C-A29FA5FC7BB2")) continue;
                                
                                // Failures for one administrator are logged inside the helper, so
                                // the loop continues with the next administrator.
                                UpgradeAdminsToCurrentLicense(licenseService, admin.Id, connection, license);
                            }

                            applicationLicenseDto = ApplicationLicenseDtoMapping.ToApplicationLicenseDto(license);
                            int daysLeft;
                            // Validity is computed from the mapped ValidUntil and ValidForVersion.
                            // The days-left output is discarded.
                            applicationLicenseDto.IsLicenseValid = licenseService.IsLicenseValid(connection, applicationLicenseDto.ValidUntil,
                            applicationLicenseDto.ValidForVersion, out daysLeft);
                        }
                    });

            return applicationLicenseDto;
        }

        public ApplicationLicenseDto ExchangeLicense(out TpFault fault, TpAuthentication authentication, string[] applicationKeys, Guid applicationLicenseId, string licensedFor, string licenseCode)
        {
            // Unlike AddLicense, a licence fault is not cleared here, so any authentication fault
            // returns null.
            ITellaLinConnection connection = Authentication.Evaluate(authentication, out fault, "licenses@manage", null);
            if (fault != null)
                return null;

            ApplicationLicenseDto applicationLicenseDto = null;
            fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(LicensingServiceImpl), exc),
                () =>
                    {
                        using (new ProfileRegion("ExchangeLicense"))
                        {
                            var licenseService = LicensingServiceFunc(applicationKeys);

                            IApplicationLicense applicationLicense = licenseService.GetApplicationLicense(connection, applicationLicenseId);
                            // An unknown licence id ends the body without setting the DTO, so the
                            // method returns null.
                            if (applicationLicense == null)
                                return;

                            IApplicationLicense newLicense;

                            try
                            {
                                // 1) add new license
                                newLicense = licenseService.AddApplicationLicense(connection, licensedFor, licenseCode);

                                // 2) move users
                                var curUserLicenses = licenseService.GetUserLicenseForApplication(connection, applicationLicense.Id);
                                // Only as many users as the new licence has free keys are moved.
                                // For example, with 5 free keys and 8 current user licences, all 8
                                // are unregistered below but only the first 5, in the order
                                // returned, are registered on the new licence.
                                var freeKeys = Math.Min(newLicense.FreeKeys, curUserLicenses.Count);

                                // Unregistering and registering use services built from each
                                // licence's own AppKey rather than the requested keys. The old
                                // licence's users are all removed before any are added, and the
                                // old licence is removed last.
                                LicensingServiceFunc(new[] { applicationLicense.AppKey }).
                                    UnregisterUsers(connection, curUserLicenses.Select(u => u.UserId).ToList(), applicationLicense.Id);

                                LicensingServiceFunc(new[] { newLicense.AppKey }).
                                    RegisterUsers(connection, curUserLicenses.Take(freeKeys).Select(u => u.UserId).ToList(), newLicense.Id);

                                // 3) remove old license
                                licenseService.RemoveApplicationLicense(connection, applicationLicense.Id);

                            }
                            catch (ApplicationLicenseExistsException)
                            {
                                // When the code already exists, nothing is moved or removed. The
                                // stored licence with that code is returned instead, or null when
                                // no stored licence has that code.
                                newLicense = licenseService.GetApplicationLicenses(connection).FirstOrDefault(el => el.LicenseCode == licenseCode);
                            }

                            applicationLicenseDto = ApplicationLicenseDtoMapping.ToApplicationLicenseDto(newLicense);
                            int daysLeft;
                            applicationLicenseDto.IsLicenseValid = licenseService.IsLicenseValid(connection, applicationLicenseDto.ValidUntil,
                            applicationLicenseDto.ValidForVersion, out daysLeft);
                        }
                    });

            return applicationLicenseDto;
        }

        /// <summary>
        /// Decides whether one administrator should move onto a licence. With no current user
        /// licence the administrator is simply registered. A licence from the TellaLin product line
        /// is replaced only when it is no longer valid; any other licence is replaced whenever it
        /// differs from the added one. Errors are logged and swallowed so one administrator cannot
        /// abort the loop over all of them.
        /// </summary>
        private void UpgradeAdminsToCurrentLicense(ILicensingService service, Guid userId, ITellaLinConnection connection, IApplicationLicense addedLicense)
        {
            try
            {
                // there is no license for the user - OK
                var machedLicense = service.SearchUserLicenses(connection, new UserSearchStub { UserId = userId }).FirstOrDefault();
                // Only the first user licence found for the administrator is considered.
                if (machedLicense != null)
                {
                    // does the currently mached license grants only MANGEMENT rights and this newly added license grants something else?
                    if (ProductLine.TellaLin.ToApplicationKeys().Contains(machedLicense.AppKey))
                    {
                        // is the mached license invalid?
                        var appLicense = service.GetApplicationLicense(connection, machedLicense.ApplicationLicenseId);
                        int daysLeft;
                        // When addedLicense is null, an administrator who already has a licence is
                        // left unchanged.
                        if ((!service.IsLicenseValid(connection, appLicense.ValidUntil, appLicense.ValidForVersion, out daysLeft)) && addedLicense != null)
                        {
                            if (machedLicense.ApplicationLicenseId != addedLicense.Id) // just to be sure we don't accidentaly break already matched valid license
                            {
                                // This removes the whole application licence, not just this user's
                                // assignment. RegisterUsers is then called without a licence id,
                                // unlike the calls in ExchangeLicense.
                                service.RemoveApplicationLicense(connection, appLicense.Id);
                                service.RegisterUsers(connection, new List<Guid> {userId});
                            }
                        }
                    }
                    // higher level license has been added, remove the old one - OK
                    else if (addedLicense != null && machedLicense.ApplicationLicenseId != addedLicense.Id)
                    {
                        // Any licence outside ProductLine.TellaLin's keys is replaced whenever it
                        // differs from the added one, regardless of validity.
                        service.RemoveApplicationLicense(connection, machedLicense.ApplicationLicenseId);
                        service.RegisterUsers(connection, new List<Guid> {userId});
                    }
                } else
                {
                    // Administrators without any user licence are registered even when
                    // addedLicense is null.
                    service.RegisterUsers(connection, new List<Guid> {userId});
                }
            }
            catch (Exception exc)
            {
                TechLogService.LogException(typeof(LicensingServiceImpl), exc);
            }
        }

        public void RemoveLicenses(out TpFault fault, TpAuthentication authentication, string[] applicationKeys, Guid[] applicationLicenseIds)
        {
            ITellaLinConnection connection = Authentication.Evaluate(authentication, out fault, "licenses@manage", null);
            if (fault != null)
                return;

            fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(LicensingServiceImpl), exc),
                () =>
                {
                    using (new ProfileRegion("RemoveLicenses"))
                    {
                        // 1) remove licenses
                        ILicensingService licenseService = LicensingServiceFunc(applicationKeys);
                        // A null id array throws here, inside the safe call, so it surfaces as the
                        // returned fault. Each removal runs before any administrator is
                        // reassigned.
                        foreach (Guid applicationLicenseId in applicationLicenseIds)
                            licenseService.RemoveApplicationLicense(connection, applicationLicenseId);

                        // 2) Upgrade administrators to new license (if possible)
                        var adminsWithUcm = UserServiceBl.SearchUsers(connection, new UserSearchStub
                        {
                            Rights = UserRights.Administrate,
                            UserFiltering = UserFiltering.SearchAll
                        }) ?? new List<IUser>();

                        // Every administrator is tried against every remaining licence, so 3
                        // licences and 4 administrators give 12 upgrade calls. An administrator
                        // can be moved again as later licences are considered. Unlike AddLicense,
                        // no administrator id is skipped here.
                        foreach (var license in licenseService.GetApplicationLicenses(connection))
                        {
                            foreach (var admin in adminsWithUcm)
                            {
                                UpgradeAdminsToCurrentLicense(licenseService, admin.Id, connection, license);
                            }
                        }
                    }
                });
        }

        public ApplicationLicenseDto[] GetApplicationLicenses(out TpFault fault, TpAuthentication authentication, string[] applicationKeys)
        {
            // Listing needs only the logon right, and a licence fault is not cleared, so it
            // returns null.
            ITellaLinConnection connection = Authentication.Evaluate(authentication, out fault, "core@logon", null);
            if (fault != null)
                return null;


            var result = new List<ApplicationLicenseDto>();
            // result is returned even when a fault is set, holding any DTOs added before the
            // failure. With no licences the result is an empty array.
            fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(LicensingServiceImpl), exc),
                () =>
                {
                    using (new ProfileRegion("GetApplicationLicenses"))
                    {
                        ILicensingService licenseService = LicensingServiceFunc(applicationKeys);
                        foreach (IApplicationLicense license in licenseService.GetApplicationLicenses(connection))
                        {
                            var dto = ApplicationLicenseDtoMapping.ToApplicationLicenseDto(license);
                            int daysLeft;
                            // Each DTO's validity is computed separately, and the days-left value
                            // is discarded.
                            dto.IsLicenseValid = licenseService.IsLicenseValid(connection, dto.ValidUntil,
                                                                               dto.ValidForVersion, out daysLeft);

                            result.Add(dto);
                        }
                    }
                });
            return result.ToArray();
        }

        public UserLicenseDto[] GetUserLicenses(out TpFault fault, TpAuthentication authentication, string[] applicationKeys, UserSearchDto searchDto)
        {
            ITellaLinConnection connection = Authentication.Evaluate(authentication, out fault, "core@logon", null);
            // A licence fault is cleared so user licences can still be listed when the caller's
            // own licensing check failed.
            if (fault is TpLicenseFault)
                fault = null;
            
            if (fault != null)
                return null;

            var result = new List<UserLicenseDto>();
            fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(LicensingServiceImpl), exc),
                () =>
                {
                    using (new ProfileRegion("GetUserLicenses"))
                    {
                        // The search is built for the calling identity, and its coverage is
                        // limited to the authenticated principal.
                        IUserSearch search = UserSearchMapping.ToUserSearch(searchDto, Authentication.IdentityId);
                        search.SetCoverageUserId(Authentication.PrincipalId);

                        ILicensingService licenseService = LicensingServiceFunc(applicationKeys);
                        List<IUserLicense> users = licenseService.SearchUserLicenses(connection, search);
                        // The same search is passed to the user search so that licences can be
                        // paired with their users below.
                        List<IUser> user = UserServiceBl.SearchUsers(connection, search);

                        // Each licence is paired with the first user whose Id matches its UserId.
                        // When no user matches, null is passed to the mapping.
                        result = users.Select(l => UserLicenseDtoMapping.ToUserLicenseDto(l, user.FirstOrDefault(u => u.Id == l.UserId))).ToList();
                    }
                });

            return result.ToArray();
        }

        public void RegisterUsers(out TpFault fault, TpAuthentication authentication, string[] applicationKeys, List<Guid> userIds)
        {
            ITellaLinConnection connection = Authentication.Evaluate(authentication, out fault, "licenses@manage", null);
            // A licence fault is cleared so users can be registered while licensing is in a failed
            // state.
            if (fault is TpLicenseFault)
                fault = null;

            if (fault != null)
                return;

            fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(LicensingServiceImpl), exc),
                () =>
                {
                    using (new ProfileRegion("RegisterUsers"))
                    {
                        ILicensingService licenseService = LicensingServiceFunc(applicationKeys);
                        licenseService.RegisterUsers(connection, userIds);
                    }
                });
        }

        public void UnregisterUsers(out TpFault fault, TpAuthentication authentication, string[] applicationKeys, List<Guid> userIds)
        {
            ITellaLinConnection connection = Authentication.Evaluate(authentication, out fault, "licenses@manage", null);
            // A licence fault is cleared here too, so users can be unregistered when licensing has
            // failed.
            if (fault is TpLicenseFault)
                fault = null;

            if (fault != null)
                return;

            fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(LicensingServiceImpl), exc),
                () =>
                    {
                        using (new ProfileRegion("UnregisterUsers"))
                        {
                            ILicensingService licenseService = LicensingServiceFunc(applicationKeys);
                            licenseService.UnregisterUsers(connection, userIds);
                        }
                    });
        }

        public LicensingState GetLicensingState(out TpFault fault, TpAuthentication authentication, string[] applicationKeys, out int daysLeft, out string applicationKey)
        {
            ITellaLinConnection connection = Authentication.Evaluate(authentication, out fault, "core@logon", null);
            // These defaults are returned when the body does not set them: NoLicenseRegistered, -1
            // days left and an empty key.
            LicensingState result = LicensingState.NoLicenseRegistered;
            int daysLeftResult = -1;
            string applicationKeyResult = string.Empty;
            fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(LicensingServiceImpl), exc),
                () =>
                {
                    using (new ProfileRegion("GetLicensingState"))
                    {
                        ILicensingService licenseService = LicensingServiceFunc(applicationKeys);
                        result = licenseService.GetLicensingState(connection, Authentication.IdentityId, out daysLeftResult, out applicationKeyResult);
                    }
                });
            // C# lambdas cannot capture out parameters, so the body writes to locals that are
            // copied to the outputs here.
            daysLeft = daysLeftResult;
            applicationKey = applicationKeyResult;
            return result;
        }

        public bool IsLicenseUpgradeNeeded(out TpFault fault, TpAuthentication authentication, string[] applicationKeys, string version)
        {
            // The connection comes from MapTellaLinConnection without any named right being
            // checked. Any fault returns false.
            ITellaLinConnection connection = Authentication.MapTellaLinConnection(authentication, out fault);
            if (fault != null)
                return false;

            bool result = false;
            fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(LicensingServiceImpl), exc),
                () =>
                {
                    using (new ProfileRegion("IsLicenseUpgradeNeeded"))
                    {
                        ILicensingService licenseService = LicensingServiceFunc(applicationKeys);
                        result = licenseService.IsLicenseUpgradeNeeded(connection, version);
                    }
                });

            return result;
        }

        public RequestOfferResult RequestUpgradeOffer(out TpFault fault, TpAuthentication authentication, string[] applicationKeys, RequestUpgradeOfferDto requestUpgradeOffer)
        {
            ITellaLinConnection connection = Authentication.MapTellaLinConnection(authentication, out fault);
            if (fault != null)
                return default(RequestOfferResult);

            RequestOfferResult result = default(RequestOfferResult);
            fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(LicensingServiceImpl), exc),
                () =>
                {
                    using (new ProfileRegion("RequestUpgradeOffer"))
                    {
                        ILicensingService licenseService = LicensingServiceFunc(applicationKeys);
                        // Only the four contact fields are copied into the stub. A null
                        // requestUpgradeOffer throws inside the safe call and comes back as the
                        // fault.
                        result = licenseService.RequestUpgradeOffer(connection, new RequestUpgradeOfferStub
                        {
                            Email = requestUpgradeOffer.Email,
                            FullName = requestUpgradeOffer.FullName,
                            Company = requestUpgradeOffer.Company,
                            Phone = requestUpgradeOffer.Phone
                        });
                    }
                });

            return result;
        }

        public virtual DateTime Sanity(out TpFault fault)
        {
            // Needs no authentication and always reports no fault, returning the current time from
            // TimeHelper converted to UTC.
            fault = null;
            return TimeHelper.Now().ToUniversalTime();
        }
        #endregion
    }
}
