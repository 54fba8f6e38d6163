/*
 * Wraps an IHolidayService with a cache in front of it, so reads of countries, districts and
 * holiday search results are served from the base class's Cache when possible and fetched from the
 * wrapped Service otherwise. Entries are stored with no absolute expiry and a 12-hour timeout, and
 * their keys start with the connection's CacheDBKey so that different databases never share
 * entries. GetHolidayDefinitionsFromDb also seeds the per-country and per-district entries that
 * LoadCountry and LoadDistrict later read. Both write methods clear the connection's cached
 * entries before delegating. Bank-holiday checks and public-holiday loading always go straight to
 * the wrapped service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Model.PublicHolidays;
using PrilaVia.Utils;
using Ninject;
using TellaLin.Dao.Holidays;
using TellaLin.Dao.TimeEntries;
using TellaLin.Interfaces.HolidayService;

namespace TellaLin.Business.CachedServices
{
    public class CachedHolidayService : CachedBusinessServiceBase<IHolidayService>, IHolidayService
    {
        /// <summary>
        /// Passed to every Insert after Cache.NoAbsoluteExpiration, so it acts as the sliding
        /// timeout of each cached entry.
        /// </summary>
        readonly TimeSpan holidayTimeOut = new TimeSpan(12, 0, 0);

        [Inject]
        public CachedHolidayService(IHolidayService nonChachedService)
            : base(nonChachedService)
        {
        }

        public List<ICountry> GetHolidayDefinitionsFromDb(ITellaLinConnection connection, Guid? countryId)
        {
            // The database read always happens here; the cache is only filled afterwards, never
            // consulted.
            var countries = this.Service.GetHolidayDefinitionsFromDb(connection, countryId);
            foreach (var country in countries)
            {
                // Uses the same key shape as LoadCountry, so a later LoadCountry for any of these
                // ids is a cache hit.
                this.Cache.Insert(this.CacheKey(connection, country), country, Cache.NoAbsoluteExpiration, this.holidayTimeOut);
                foreach (var district in country.Districts)
                {
                    this.Cache.Insert(this.CacheKey(connection, district), district, Cache.NoAbsoluteExpiration, this.holidayTimeOut);
                }
            }
            return countries;
        }

        public void SetHolidayDefinitionsToDb(ITellaLinConnection connection, List<ICountry> countryVOCollection,
                                              bool deleteNoneExisting = true)
        {
            // The cache is cleared before the write, so no stale definitions are served once the
            // new ones are stored.
            this.RemoveFromCache(connection);
            this.Service.SetHolidayDefinitionsToDb(connection, countryVOCollection, deleteNoneExisting);
        }        

        public List<ITimeEntry> SearchHolidays(ITellaLinConnection connection, IHolidaySearch search)
        {
            // The key holds country, district and date range but not the user, so users with equal
            // criteria share one entry.
            var cacheKey = this.CacheKey(connection, search);
            if (this.Cache.Contains(cacheKey))
            {
                // A cached value that is not a List<ITimeEntry> gives null and falls through to a
                // fresh service call.
                var results = this.Cache.Get(cacheKey) as List<ITimeEntry>;
                if (results != null)
                {
                    return results.Select(
                        h =>
                            {
                                // Each hit is cloned into a new TimeEntryStub so that stamping the
                                // caller's UserId never changes the shared cached entries.
                                ITimeEntry hr = ObjectHelper.ForceClone<TimeEntryStub, ITimeEntry>(h);
                                hr.UserId = search.UserId;
                                return hr;
                            }).ToList();
                }
            }
            var valueCollection = this.Service.SearchHolidays(connection, search);
            // On a miss the service's list is both cached and returned as it is, without the
            // clone-and-stamp step used on hits.
            this.Cache.Insert(cacheKey, valueCollection, Cache.NoAbsoluteExpiration, this.holidayTimeOut);
            return valueCollection;
        }

        public bool IsBankHoliday(ITellaLinConnection connection, Guid userId, DateTime date, out bool isHalfday)
        {
            return this.Service.IsBankHoliday(connection, userId, date, out isHalfday);
        }

        public List<ITimeEntry> GetBankHolidays(ITellaLinConnection connection, Guid userId, DateTime startDate,
                                                DateTime endDate)
        {
            return this.Service.GetBankHolidays(connection, userId, startDate, endDate);
        }

        public List<ICountry> GetCountryCollection(ITellaLinConnection connection)
        {
            // Countries are not scoped by a parent, so Guid.Empty fills the id slot of the
            // collection key.
            var cacheKey = this.CollectionCacheKey(connection, "Country", Guid.Empty);
            if (this.Cache.Contains(cacheKey))
            {
                return this.Cache.Get(cacheKey) as List<ICountry>;
            }
            var valueCollection = this.Service.GetCountryCollection(connection);
            this.Cache.Insert(cacheKey, valueCollection, Cache.NoAbsoluteExpiration, this.holidayTimeOut);
            return valueCollection;
        }

        public List<IDistrict> GetDistrictCollection(ITellaLinConnection connection, Guid countryId)
        {
            // The key is per country, so each country's district list is cached on its own.
            var cacheKey = this.CollectionCacheKey(connection, "District", countryId);
            if (this.Cache.Contains(cacheKey))
            {
                return this.Cache.Get(cacheKey) as List<IDistrict>;
            }
            var valueCollection = this.Service.GetDistrictCollection(connection, countryId);
            this.Cache.Insert(cacheKey, valueCollection, Cache.NoAbsoluteExpiration, this.holidayTimeOut);
            return valueCollection;
        }

        public IDistrict LoadDistrict(ITellaLinConnection connection, Guid districtId)
        {
            // A stub holding only the id lets the district overload of CacheKey be reused, so hits
            // include entries seeded by GetHolidayDefinitionsFromDb.
            IDistrict value = new DistrictStub {Id = districtId};
            var cacheKey = this.CacheKey(connection, value);
            if (this.Cache.Contains(cacheKey))
            {
                // A cached object that is not an IDistrict comes back as null here rather than
                // being reloaded.
                return this.Cache.Get(cacheKey) as IDistrict;
            }
            value = this.Service.LoadDistrict(connection, districtId);
            this.Cache.Insert(cacheKey, value, Cache.NoAbsoluteExpiration, this.holidayTimeOut);
            return value;
        }

        public ICountry LoadCountry(ITellaLinConnection connection, Guid countryId)
        {
            ICountry value = new CountryStub {Id = countryId};
            var cacheKey = this.CacheKey(connection, value);
            if (this.Cache.Contains(cacheKey))
            {
                return this.Cache.Get(cacheKey) as ICountry;
            }
            value = this.Service.LoadCountry(connection, countryId);
            this.Cache.Insert(cacheKey, value, Cache.NoAbsoluteExpiration, this.holidayTimeOut);
            return value;
        }

        public void SavePublicHolidays(ITellaLinConnection connection, Guid? countryId, int? year,
                                       IEnumerable<IPublicHoliday> publicHolidayDtos)
        {
            // Clears cached entries for this connection first, so later searches fetch holidays
            // again.
            this.RemoveFromCache(connection);
            this.Service.SavePublicHolidays(connection, countryId, year, publicHolidayDtos);
        }

        public IEnumerable<IPublicHoliday> LoadPublicHolidays
            (ITellaLinConnection connection, Guid? countryId = null, int? year = null)
        {
            return this.Service.LoadPublicHolidays(connection, countryId, year);
        }

        string CacheKey(ITellaLinConnection connection, IHolidaySearch search)
        {
            // Example key shape: "<db key> <country> - <district> : <start> - <end>"; searches
            // that differ only in user map to the same key.
            return string.Format("{0} {1} - {2} : {3} - {4}", CachedBusinessServiceBase<IHolidayService>.CacheDBKey(connection),
                                 search.CountryId, search.DistrictId, search.StartRange, search.EndRange);
        }

        string CacheKey(ITellaLinConnection connection, ICountry country)
        {
            return string.Format("{0} Country: {1}", CachedBusinessServiceBase<IHolidayService>.CacheDBKey(connection), country.Id);
        }

        string CacheKey(ITellaLinConnection connection, IDistrict district)
        {
            return string.Format("{0} District: {1}", CachedBusinessServiceBase<IHolidayService>.CacheDBKey(connection), district.Id);
        }

        /// <summary>
        /// The identifier ("Country" or "District") is followed by "Col", so collection keys never
        /// clash with the single-item "Country:" and "District:" keys.
        /// </summary>
        string CollectionCacheKey(ITellaLinConnection connection, string identifier, Guid districtOrCountry)
        {
            return string.Format("{0} {1}Col: {2}", CachedBusinessServiceBase<IHolidayService>.CacheDBKey(connection), identifier, districtOrCountry);
        }
    }
}
