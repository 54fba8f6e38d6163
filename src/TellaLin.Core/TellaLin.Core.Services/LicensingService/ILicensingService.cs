/*
 * WCF licensing contract covering adding, exchanging and removing application licenses, listing
 * application and user licenses, registering users, and querying state, upgrade need and offers.
 * Every operation except Sanity takes the caller's authentication and an array of application
 * keys. Each one reports a TpFault through its first out parameter.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Module.Infrastructure.LicensingService;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.LicensingService.Dto;
using TellaLin.Enums.Licenses;

namespace TellaLin.Core.Services.LicensingService
{
    [ServiceContract]
    public interface ILicensingService
    {
        [OperationContract]
        ApplicationLicenseDto AddLicense(out TpFault fault, TpAuthentication authentication, string[] applicationKeys, string licensedFor, string licenseCode);

        /// <summary>
        /// The license to replace is named by applicationLicenseId; the new code and holder text
        /// arrive as strings.
        /// </summary>
        [OperationContract]
        ApplicationLicenseDto ExchangeLicense(out TpFault fault, TpAuthentication authentication, string[] applicationKeys, Guid applicationLicenseId, string licensedFor, string licenseCode);

        /// <summary>
        /// Removes several licenses in one call, identified by their ids.
        /// </summary>
        [OperationContract]
        void RemoveLicenses(out TpFault fault, TpAuthentication authentication, string[] applicationKeys, Guid[] applicationLicenseIds);

        [OperationContract]
        ApplicationLicenseDto[] GetApplicationLicenses(out TpFault fault, TpAuthentication authentication, string[] applicationKeys);

        /// <summary>
        /// User licenses are filtered by a UserSearchDto.
        /// </summary>
        [OperationContract]
        UserLicenseDto[] GetUserLicenses(out TpFault fault, TpAuthentication authentication, string[] applicationKeys, UserSearchDto searchDto);

        /// <summary>
        /// Takes the user ids as a List, unlike the arrays used for the keys.
        /// </summary>
        [OperationContract]
        void RegisterUsers(out TpFault fault, TpAuthentication authentication, string[] applicationKeys, List<Guid> userIds);

        [OperationContract]
        void UnregisterUsers(out TpFault fault, TpAuthentication authentication, string[] applicationKeys, List<Guid> userIds);

        /// <summary>
        /// Besides the state, returns a day count and an application key as extra out values.
        /// </summary>
        [OperationContract]
        LicensingState GetLicensingState(out TpFault fault, TpAuthentication authentication, string[] applicationKeys, out int daysLeft, out string applicationKey);

        /// <summary>
        /// The version is passed as free text and the answer is a plain bool.
        /// </summary>
        [OperationContract]
        bool IsLicenseUpgradeNeeded(out TpFault fault, TpAuthentication authentication, string[] applicationKeys, string version);

        /// <summary>
        /// The contact details come in a RequestUpgradeOfferDto, and the outcome is a
        /// RequestOfferResult.
        /// </summary>
        [OperationContract]
        RequestOfferResult RequestUpgradeOffer(out TpFault fault, TpAuthentication authentication, string[] applicationKeys, RequestUpgradeOfferDto requestUpgradeOffer);

        [OperationContract]
        DateTime Sanity(out TpFault fault);
    }
}
