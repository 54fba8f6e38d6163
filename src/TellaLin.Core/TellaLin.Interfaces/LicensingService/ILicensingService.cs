/*
 * Declares the licensing contract. It covers a user's licensing state; application licenses, added
 * from a licensed-for text and a code and removed by id; users registered to or unregistered from
 * licenses; and validity and upgrade checks against a version string. ILicensingServiceCache is a
 * separate interface whose single member drops cached entries for a list of user ids.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ServiceModel;

using TellaLin.Dao.Users;
using TellaLin.Enums.Core;
using TellaLin.Enums.Licenses;
using TellaLin.Interfaces.Core;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Module.Infrastructure.LicensingService;

namespace TellaLin.Interfaces.LicensingService
{
    public interface ILicensingService : ITellaLinService
    {
        /// <summary>
        /// Returns the state and also delivers daysLeft and applicationKey through out parameters,
        /// which every implementation must assign on each normal return.
        /// </summary>
        LicensingState GetLicensingState(ITellaLinConnection connection, Guid userId, out int daysLeft, out string applicationKey);
        IApplicationLicense AddApplicationLicense(ITellaLinConnection connection, string licensedFor, string licenseCode);
        void RemoveApplicationLicense(ITellaLinConnection connection, Guid applicationLicenseId);
        /// <summary>
        /// applicationLicenseId defaults to null, so a call that omits it passes no license id;
        /// UnregisterUsers has the same default.
        /// </summary>
        void RegisterUsers(ITellaLinConnection connection, List<Guid> userIds, Guid? applicationLicenseId = null);
        void UnregisterUsers(ITellaLinConnection connection, List<Guid> userIds, Guid? applicationLicenseId = null);
        List<IApplicationLicense> GetApplicationLicenses(ITellaLinConnection connection);
        IApplicationLicense GetApplicationLicense(ITellaLinConnection connection, Guid applicationLicenseId);
        List<IUserLicense> SearchUserLicenses(ITellaLinConnection connection, IUserSearch search);
        List<IUserLicense> GetUserLicenseForApplication(ITellaLinConnection connection, Guid applicationLicenseId);
        /// <summary>
        /// daysLeft is an out parameter here as well and is set alongside the bool result.
        /// </summary>
        bool IsLicenseValid(ITellaLinConnection connection, DateTime validUntil, string validForVersion, out int daysLeft);
        bool IsLicenseUpgradeNeeded(ITellaLinConnection connection, string validForVersion);
        RequestOfferResult RequestUpgradeOffer(ITellaLinConnection connection, IRequestUpgradeOffer request);
    }

    public interface ILicensingServiceCache
    {
        void RemoveCacheForUserId(List<Guid> userIds);
    }
}
