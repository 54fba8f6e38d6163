/*
 * Wraps a licensing service and caches each user's licensing state per connection and application
 * key in a static cache shared by all instances. GetLicensingState tries each configured
 * application key in the cache before asking the wrapped service, and it caches only valid-license
 * and no-license results for twelve hours. Adding or removing an application license clears every
 * entry for the connection. Registering or unregistering users clears those users' entries on
 * every connection. All other calls pass straight through.
 */
using PrilaVia.Utils;
using Ninject;
using System;
using System.Collections.Generic;
using System.Linq;
using TellaLin.Dao.Licensing;
using TellaLin.Dao.Users;
using TellaLin.Interfaces.LicensingService;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Module.Infrastructure.LicensingService;
using ILicensingService = TellaLin.Interfaces.LicensingService.ILicensingService;
using TellaLin.Enums.Licenses;

namespace TellaLin.Business.CachedServices
{
    public class CachedTpClientLicensingService : CachedBusinessServiceBase<ILicensingService>,
        ILicensingService, ILicensingServiceCache
    {
        /// <summary>
        /// Static, so all instances read and clear the same cached states.
        /// </summary>
        private static readonly Cache LicenseCache = new Cache(typeof(LicensingStateCache));
        private string[] ApplicationKeys { get; }

        /// <summary>
        /// Passed with NoAbsoluteExpiration, so a cached state lasts this twelve-hour span.
        /// </summary>
        private readonly TimeSpan userTimeOut = new TimeSpan(12, 0, 0);

        /// <summary>
        /// Holds what GetLicensingState returns, so a cache hit can fill both out parameters
        /// without calling the service.
        /// </summary>
        private class LicensingStateCache
        {
            public LicensingStateCache(LicensingState state, int daysLeft, string applicationKey)
            {
                LicensingState = state;
                DaysLeft = daysLeft;
                ApplicationKey = applicationKey;
            }

            public LicensingState LicensingState { get; }
            public int DaysLeft { get; }
            public string ApplicationKey { get; }
        }

        [Inject]
        public CachedTpClientLicensingService(string[] applicationKeys, ILicensingService serviceImpl)
            : base(serviceImpl, LicenseCache)
        {
            ApplicationKeys = applicationKeys;
        }

        private string GetUserCacheKey(ITellaLinConnection connection, Guid userId, string applicationKey)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            // Connection name comes first and user id last, which the prefix and suffix matches in
            // the two removal methods rely on.
            return $"{connection.HardenedDisplayName}|{applicationKey}|{userId}";
        }

        private void RemoveCacheForConnection(ITellaLinConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            var key = connection.HardenedDisplayName;

            // Removes every entry whose key starts with the connection display name, across all
            // users and application keys.
            Cache.RemoveWithCheck<LicensingStateCache>((check, valueCheck) => check.StartsWith(key));
        }

        public void RemoveCacheForUserId(List<Guid> userIds)
        {
            var userIdStrings = userIds.Select(id => id.ToString());
            // Matches on the key's end, so a user's entries are removed for every connection and
            // application key.
            Cache.RemoveWithCheck<LicensingStateCache>((check, valueCheck) => userIdStrings.Any(check.EndsWith));
        }

        public LicensingState GetLicensingState(ITellaLinConnection connection, Guid userId, out int daysLeft, out string applicationKey)
        {
            // Keys are tried in ApplicationKeys order, and the first cached hit wins. With keys
            // {"A","B"} and a valid license stored under "B", the lookup misses "conn|A|user",
            // then hits "conn|B|user".
            foreach (var k in ApplicationKeys)
            {
                var key = GetUserCacheKey(connection, userId, k);
                if (Cache.Contains(key))
                {
                    var cachedLicensingState = Cache.Get(key) as LicensingStateCache;

                    if (cachedLicensingState != null)
                    {
                        daysLeft = cachedLicensingState.DaysLeft;
                        applicationKey = cachedLicensingState.ApplicationKey;

                        return cachedLicensingState.LicensingState;
                    }
                }
            }

            var result = Service.GetLicensingState(connection, userId, out daysLeft, out applicationKey);

            // A valid license is stored only under the application key the service returned. Other
            // states are not cached and go to the service on every call.
            if (result == LicensingState.HasValidLicense)
            {
                var cachedLicensingState = new LicensingStateCache(result, daysLeft, applicationKey);
                var key = GetUserCacheKey(connection, userId, applicationKey);
                Cache.Insert(key, cachedLicensingState, Cache.NoAbsoluteExpiration, userTimeOut);
            }
            // we have to check all
            else if (result == LicensingState.NoLicenseDefinedForUser)
            {
                // One entry is written under each configured key with an empty application key, so
                // a later lookup hits on the first key it tries.
                foreach (var k in ApplicationKeys)
                {
                    var key = GetUserCacheKey(connection, userId, k);
                    var cachedLicensingState = new LicensingStateCache(result, daysLeft, string.Empty);
                    Cache.Insert(key, cachedLicensingState, Cache.NoAbsoluteExpiration, userTimeOut);
                }
            }

            return result;
        }

        /// <summary>
        /// The whole connection's cache is cleared before the change, because any user's state may
        /// depend on this license.
        /// </summary>
        public IApplicationLicense AddApplicationLicense(ITellaLinConnection connection, string licensedFor, string licenseCode)
        {
            RemoveCacheForConnection(connection);
            return Service.AddApplicationLicense(connection, licensedFor, licenseCode);
        }

        public void RemoveApplicationLicense(ITellaLinConnection connection, Guid applicationLicenseId)
        {
            RemoveCacheForConnection(connection);
            Service.RemoveApplicationLicense(connection, applicationLicenseId);
        }

        /// <summary>
        /// The cache is cleared before the service call, so those users' next lookup reads fresh
        /// state.
        /// </summary>
        public void RegisterUsers(ITellaLinConnection connection, List<Guid> userIds, Guid? applicationLicenseId = null)
        {
            RemoveCacheForUserId(userIds);
            Service.RegisterUsers(connection, userIds, applicationLicenseId);
        }

        public void UnregisterUsers(ITellaLinConnection connection, List<Guid> userIds, Guid? applicationLicenseId = null)
        {
            RemoveCacheForUserId(userIds);
            Service.UnregisterUsers(connection, userIds, applicationLicenseId);
        }

        /// <summary>
        /// Listing and validation calls bypass the cache.
        /// </summary>
        public List<IApplicationLicense> GetApplicationLicenses(ITellaLinConnection connection)
        {
            return Service.GetApplicationLicenses(connection);
        }

        public IApplicationLicense GetApplicationLicense(ITellaLinConnection connection, Guid applicationLicenseId)
        {
            return Service.GetApplicationLicense(connection, applicationLicenseId);
        }

        public List<IUserLicense> SearchUserLicenses(ITellaLinConnection connection, IUserSearch search)
        {
            return Service.SearchUserLicenses(connection, search);
        }

        public List<IUserLicense> GetUserLicenseForApplication(ITellaLinConnection connection, Guid applicationLicenseId)
        {
            return Service.GetUserLicenseForApplication(connection, applicationLicenseId);
        }

        public bool IsLicenseValid(ITellaLinConnection connection, DateTime validUntil, string validForVersion, out int daysLeft)
        {
            return Service.IsLicenseValid(connection, validUntil, validForVersion, out daysLeft);
        }

        public bool IsLicenseUpgradeNeeded(ITellaLinConnection connection, string validForVersion)
        {
            return Service.IsLicenseUpgradeNeeded(connection, validForVersion);
        }

        public RequestOfferResult RequestUpgradeOffer(ITellaLinConnection connection, IRequestUpgradeOffer request)
        {
            return Service.RequestUpgradeOffer(connection, request);
        }
    }
}
