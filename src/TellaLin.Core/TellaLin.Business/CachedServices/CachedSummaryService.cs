/*
 * Wraps an ISummaryService held in Service with a cache of monthly summaries, per-month daily
 * summary lists, yearly summaries and user country information. Entries live under string keys
 * built from the connection's CacheDBKey, a kind label, the user id and month/year, and are
 * inserted with no absolute expiry and a twelve-hour time span. Reads try the cache first and fall
 * back to Service, storing what it returns. Writes call Service first and then refresh or drop the
 * affected entries. Forecast and backcast deletions walk month by month away from a start month,
 * removing entries until a month has none cached.
 */
#region using statements

using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils;
using Ninject;
using TellaLin.Dao.Core;
using TellaLin.Dao.Users;
using TellaLin.Enums.Users;
using TellaLin.Interfaces.Core;
using TellaLin.Interfaces.SummaryService;
using TellaLin.Module.Infrastructure;
using TellaLin.Module.Infrastructure.DatabaseProvider;

#endregion

namespace TellaLin.Business.CachedServices
{
    #region class CachedSummaryService
    /// <summary>
    /// Both ISummaryService and ISummaryServiceCache are implemented; UpdateYearlySummary is
    /// implemented explicitly once for each interface, with the same body.
    /// </summary>
    public class CachedSummaryService : CachedBusinessServiceBase<ISummaryService>, ISummaryService, ISummaryServiceCache
    {
        /// <summary>
        /// Time span passed with Cache.NoAbsoluteExpiration to every Cache.Insert in this class.
        /// </summary>
        private readonly TimeSpan summaryTimeOut = new TimeSpan(12, 0, 0);

        #region Constructor
        /// <summary>
        /// Ninject uses this constructor; the injected service is handed to the base and reached
        /// through Service by every delegating method.
        /// </summary>
        [Inject]
        public CachedSummaryService(ISummaryService nonChachedService) : base(nonChachedService, null) { }

        /// <summary>
        /// No wrapped service is handed to the base here, so methods that reach Service depend on
        /// one being supplied some other way.
        /// </summary>
        public CachedSummaryService() : base(null, null) { }
        #endregion
        #region Summary functions

        /// <summary>
        /// Example: month 3 and year 2024 give CacheDBKey + " MonthlySummary: " + id + " 3/2024";
        /// the month is not zero-padded.
        /// </summary>
        private static string GetSummaryKey(ITellaLinConnection connection, Guid id, int month, int year)
        {
            return GetSummaryKey(connection, id) + " " + month + "/" + year;
        }

        /// <summary>
        /// The country-info key is the monthly key with "/CountryInfo" appended, so it shares the
        /// monthly prefix and is also removed by the monthly prefix sweep in ClearSummaryCache.
        /// </summary>
        public static string GetSummaryKeyCountryInfo(ITellaLinConnection connection, Guid id, int month, int year)
        {
            return GetSummaryKey(connection, id) + " " + month + "/" + year + "/CountryInfo";
        }

        /// <summary>
        /// Prefix without month and year, used for the per-user prefix removal in ClearSummaryCache
        /// and as the base of both monthly-related keys.
        /// </summary>
        private static string GetSummaryKey(ITellaLinConnection connection, Guid id)
        {
            return CacheDBKey(connection) + " MonthlySummary: " + id;
        }

        private static string GetDailySummaryKey(ITellaLinConnection connection, Guid id, int month, int year)
        {
            return GetDailySummaryKey(connection, id) + " " + month + "/" + year;
        }

        private static string GetDailySummaryKey(ITellaLinConnection connection, Guid id)
        {
            return CacheDBKey(connection) + " DailySummary: " + id;
        }

        /// <summary>
        /// Yearly summaries get one key per month, so a single yearly summary is stored once for
        /// every month its range covers (see UpdateYearlySummaryInCache).
        /// </summary>
        private static string GetYearlySummaryKey(ITellaLinConnection connection, Guid id, int month, int year)
        {
            return GetYearlySummaryKey(connection, id) + " " + month + "/" + year;
        }

        private static string GetYearlySummaryKey(ITellaLinConnection connection, Guid id)
        {
            return CacheDBKey(connection) + " YearlySummaryStatics: " + id;
        }

        /// <summary>
        /// An empty date yields a stub instead of a lookup. Otherwise the whole month is loaded
        /// through the range overload, which caches the full month. The entry with the same
        /// calendar date is then picked out, and Find gives null when no entry matches.
        /// </summary>
        public IDailyBasedSummary LoadDailySummary(ITellaLinConnection connection, Guid userId, DateTime date)
        {
            if (date.IsEmpty())
            {
                return new DailyBasedSummaryStub();
            }

            var result = LoadDailySummaries(connection, userId, TimeHelper.FirstDateInMonth(date), TimeHelper.LastDateInMonth(date));
            // The range covers exactly one month, so there is exactly one tuple and First takes
            // it.
            return result.First().Item2.Find(summary => summary.Date == date.Date);
        }

        public IDailyBasedSummary LoadSummarizedDailySummary(ITellaLinConnection connection, ISummary summary, double preTotalOvertime, DateTime date)
        {
            return Service.LoadSummarizedDailySummary(connection, summary, preTotalOvertime, date);
        }

        /// <summary>
        /// Cache-only read: a miss returns null and never reaches Service.
        /// </summary>
        public List<IDailyBasedSummary> LoadDailySummariesFromCache(ITellaLinConnection connection, Guid userId, int month, int year)
        {
            var key = GetDailySummaryKey(connection, userId, month, year);
            if (Cache.Contains(key))
            {
                return (List<IDailyBasedSummary>)Cache.Get(key);
            }

            return null;
        }

        /// <summary>
        /// Splits the range into calendar months and returns one tuple per month, keyed by that
        /// month's first day. Each month is cached as a complete list, and only the first and last
        /// months are trimmed to the requested dates. Example: 2024-01-15 to 2024-03-10 yields
        /// January filtered to 15–31, February whole, and March filtered to 1–10.
        /// </summary>
        public List<Tuple<DateTime, List<IDailyBasedSummary>>> LoadDailySummaries(ITellaLinConnection connection, Guid userId, DateTime fromDate, DateTime toDate)
        {
            // The parameters are overwritten inside the loop with per-month bounds, so the
            // requested bounds are kept here.
            var wantedFirst = fromDate;
            var wantedLast = toDate;

            var result = new List<Tuple<DateTime, List<IDailyBasedSummary>>>();
            // The loop runs from the first day of fromDate's month while current is no later than
            // the last day of toDate's month, so a partial final month is still visited.
            var last = TimeHelper.LastDateInMonth(toDate);
            for (var current = TimeHelper.FirstDateInMonth(fromDate); current <= last; current = current.AddMonths(1))
            {
                // The comparison is with the first day of the month, so it is true only on the
                // first iteration, whatever the day of fromDate.
                var isFirst = current == TimeHelper.FirstDateInMonth(fromDate);
                var isLast = current == TimeHelper.FirstDateInMonth(last);

                var first = TimeHelper.FirstDateInMonth(current);
                var lastday = TimeHelper.LastDateInMonth(current);

                fromDate = isFirst ? wantedFirst : first;
                toDate = isLast ? wantedLast : lastday;

                var summaries = new List<IDailyBasedSummary>();
                var key = GetDailySummaryKey(connection, userId, current.Month, current.Year);
                if (Cache.Contains(key))
                {
                    var summariesFromCache = (List<IDailyBasedSummary>)Cache.Get(key);
                    // A month requested in full is copied as is; otherwise only entries whose Date
                    // falls inside the per-month bounds are kept.
                    if (fromDate == first && toDate == lastday)
                    {
                        summaries.AddRange(summariesFromCache);
                    }
                    else
                    {
                        summaries.AddRange(summariesFromCache.Where(c => c.Date >= fromDate && c.Date <= toDate));
                    }
                }
                else
                {
                    // Service is always asked for the whole month, not the trimmed bounds, so the
                    // cached list stays complete for later calls. First throws if Service returns
                    // no tuples.
                    var items = Service.LoadDailySummaries(connection, userId, first, lastday).First().Item2;
                    Cache.Insert(key, items, Cache.NoAbsoluteExpiration, summaryTimeOut);
                    if (fromDate == first && toDate == lastday)
                    {
                        summaries.AddRange(items);
                    }
                    else
                    {
                        summaries.AddRange(items.Where(c => c.Date >= fromDate && c.Date <= toDate));
                    }
                }

                result.Add(new Tuple<DateTime, List<IDailyBasedSummary>>(current, summaries));
            }

            return result;
        }


        /// <summary>
        /// Uses the same key as the range overload, so either method fills the cache for the other.
        /// A null result from Service is returned but not cached.
        /// </summary>
        public List<IDailyBasedSummary> LoadDailySummaries(ITellaLinConnection connection, Guid userId, int month, int year)
        {
            var key = GetDailySummaryKey(connection, userId, month, year);
            if (Cache.Contains(key))
            {
                return (List<IDailyBasedSummary>)Cache.Get(key);
            }

            var result = Service.LoadDailySummaries(connection, userId, month, year);
            if (result != null)
            {
                Cache.Insert(key, result, Cache.NoAbsoluteExpiration, summaryTimeOut);
            }

            return result;
        }

        /// <summary>
        /// Passes straight through without reading or changing the cache.
        /// </summary>
        public ISummary CreateSummary(ITellaLinConnection connection, Guid userId, int month, int year)
        {
            return Service.CreateSummary(connection, userId, month, year);
        }

        /// <summary>
        /// Removal is left entirely to the base RemoveFromCache for this connection.
        /// </summary>
        public void ClearAllCacheData(ITellaLinConnection connection)
        {
            RemoveFromCache(connection);
        }

        /// <summary>
        /// A hit returns ForceClone of the cached object. On a miss the Service result is stored
        /// through ForceClone, its country and district are cached under the country-info key, and
        /// the Service instance itself is returned.
        /// </summary>
        public ISummary LoadSummary(ITellaLinConnection connection, Guid userId, int month, int year)
        {
            var key = GetSummaryKey(connection, userId, month, year);

            if (Cache.Contains(key))
            {
                return (Cache.Get(key) as ISummary)?.ForceClone<Summary, ISummary>();
            }

            var summary = Service.LoadSummary(connection, userId, month, year);
            if (summary != null)
            {
                Cache.Insert(key, summary.ForceClone<Summary, ISummary>(), Cache.NoAbsoluteExpiration, summaryTimeOut);
                var key2 = GetSummaryKeyCountryInfo(connection, userId, month, year);
                Cache.Insert(key2, new UserCountryInformation(userId, summary.CountryId, summary.DistrictId), Cache.NoAbsoluteExpiration, summaryTimeOut);
            }

            return summary;
        }

        /// <summary>
        /// Unlike LoadSummary, the cached object is returned as stored, without ForceClone, and a
        /// miss returns null without calling Service.
        /// </summary>
        public ISummary LoadSummaryFromCache(ITellaLinConnection connection, Guid userId, int month, int year)
        {
            var key = GetSummaryKey(connection, userId, month, year);
            if (Cache.Contains(key))
            {
                return Cache.Get(key) as ISummary;
            }

            return null;
        }

        /// <summary>
        /// Unlike CalculateMonthlySummary, this leaves the cache untouched.
        /// </summary>
        public ISummary CalculateSummary(ITellaLinConnection connection, Guid userId, int month, int year)
        {
            return Service.CalculateSummary(connection, userId, month, year);
        }

        /// <summary>
        /// A non-null result replaces the month's summary and country info. The month's daily list
        /// is dropped so that the next daily read reloads it from Service.
        /// </summary>
        public ISummary CalculateMonthlySummary(ITellaLinConnection connection, Guid userId, int month, int year)
        {
            var result = Service.CalculateMonthlySummary(connection, userId, month, year);
            if (result != null)
            {
                var key = GetSummaryKey(connection, userId, month, year);
                Cache.Insert(key, result.ForceClone<Summary, ISummary>(), Cache.NoAbsoluteExpiration, summaryTimeOut);

                var key2 = GetSummaryKeyCountryInfo(connection, userId, month, year);
                Cache.Insert(key2, new UserCountryInformation(userId, result.CountryId, result.DistrictId), Cache.NoAbsoluteExpiration, summaryTimeOut);

                key = GetDailySummaryKey(connection, userId, month, year);
                Cache.Remove(key);
            }

            return result;
        }

        /// <summary>
        /// The result is written under every month key from its StartOfYearlySummary up to, not
        /// including, its EndOfYearlySummary.
        /// </summary>
        public IYearlySummary CalculateYearlySummary(ITellaLinConnection connection, Guid userId, int month, int year)
        {
            var result = Service.CalculateYearlySummary(connection, userId, month, year);

            if (result != null)
            {
                UpdateYearlySummaryInCache(connection, result, result.StartOfYearlySummary, result.EndOfYearlySummary);
            }

            return result;
        }

        /// <summary>
        /// Removes, for this user and connection key, every yearly, monthly and daily entry by
        /// prefix; country info goes with the monthly prefix.
        /// </summary>
        public void ClearSummaryCache(ITellaLinConnection connection, Guid userId)
        {
            var yearlySummary = GetYearlySummaryKey(connection, userId);
            Cache.RemoveWithCheck(((key, _) => key.StartsWith(yearlySummary)));

            var monthlySummary = GetSummaryKey(connection, userId);
            Cache.RemoveWithCheck(((key, _) => key.StartsWith(monthlySummary)));

            var dailySummary = GetDailySummaryKey(connection, userId);
            Cache.RemoveWithCheck(((key, _) => key.StartsWith(dailySummary)));
        }

        public void ClearYearlySummaryCacheData(ITellaLinConnection connection, Guid userId)
        {
            var yearlySummary = GetYearlySummaryKey(connection, userId);
            Cache.RemoveWithCheck(((key, _) => key.StartsWith(yearlySummary)));
        }

        /// <summary>
        /// The cache is refreshed from current whatever SaveSummary returns. IsNew is cleared only
        /// on Success and before the clone is taken, so the cached copy carries the flag. The
        /// month's daily list is dropped afterwards.
        /// </summary>
        public SummaryResult SaveSummary(ITellaLinConnection connection, ISummary current)
        {
            var result = Service.SaveSummary(connection, current);

            if (result == SummaryResult.Success)
            {
                current.IsNew = false;
            }

            var key = GetSummaryKey(connection, current.UserId, current.Month, current.Year);
            Cache.Insert(key, current.ForceClone<Summary, ISummary>(), Cache.NoAbsoluteExpiration, summaryTimeOut);

            var key2 = GetSummaryKeyCountryInfo(connection, current.UserId, current.Month, current.Year);
            Cache.Insert(key2, new UserCountryInformation(current.UserId, current.CountryId, current.DistrictId), Cache.NoAbsoluteExpiration, summaryTimeOut);

            key = GetDailySummaryKey(connection, current.UserId, current.Month, current.Year);
            Cache.Remove(key);

            return result;
        }

        /// <summary>
        /// Clears the deleted month itself (includingTheCurrent is true) and then every following
        /// month that still has cached entries.
        /// </summary>
        public void DeleteSummary(ITellaLinConnection connection, Guid userId, int month, int year)
        {
            Service.DeleteSummary(connection, userId, month, year);
            RemoveForecastSummariesFromCache(connection, userId, month, year, true);
        }

        /// <summary>
        /// Uses Get without Contains; a missing or differently typed entry counts as a miss. On a
        /// miss the out values from Service are cached as they are, including empty Guids.
        /// </summary>
        public void GetCountryInformation(ITellaLinConnection connection, Guid userId, DateTime currentDate, out Guid country, out Guid district)
        {
            var key = GetSummaryKeyCountryInfo(connection, userId, currentDate.Month, currentDate.Year);
            var data = Cache.Get(key) as UserCountryInformation;
            if (data != null)
            {
                country = data.CountryId;
                district = data.DistrictId;
                return;
            }

            Service.GetCountryInformation(connection, userId, currentDate, out country, out district);
            Cache.Insert(key, new UserCountryInformation(userId, country, district), Cache.NoAbsoluteExpiration, summaryTimeOut);
        }

        /// <summary>
        /// Cached users go into the result first, and all misses are then fetched with one Service
        /// call. Service is called even when every user was cached, with an empty list. The result
        /// order is therefore cached users first, not the order of userIds, and users Service does
        /// not return are absent.
        /// </summary>
        public List<UserCountryInformation> GetCountryInformation(ITellaLinConnection connection, List<Guid> userIds, DateTime currentDate)
        {
            var result = new List<UserCountryInformation>();
            var notInCache = new List<Guid>();

            foreach (var userId in userIds)
            {
                var key = GetSummaryKeyCountryInfo(connection, userId, currentDate.Month, currentDate.Year);
                var data = Cache.Get(key) as UserCountryInformation;
                if (data != null)
                {
                    result.Add(data);
                }
                else
                {
                    notInCache.Add(userId);
                }
            }

            foreach (var info in Service.GetCountryInformation(connection, notInCache, currentDate))
            {
                var key = GetSummaryKeyCountryInfo(connection, info.UserId, currentDate.Month, currentDate.Year);
                Cache.Insert(key, info, Cache.NoAbsoluteExpiration, summaryTimeOut);
                result.Add(info);
            }

            return result;
        }

        /// <summary>
        /// A null date means nothing to clear. Otherwise cache clearing starts with the month after
        /// the returned date's month, leaving that month itself in place.
        /// </summary>
        public DateTime? DeleteForecastSummaries(ITellaLinConnection connection, Guid userId)
        {
            var since = Service.DeleteForecastSummaries(connection, userId);

            if (since != null)
            {
                RemoveForecastSummariesFromCache(connection, userId, since.Value.Month, since.Value.Year, false);
            }

            return since;
        }

        /// <summary>
        /// Optionally clears the given month outright, then steps forward one month at a time,
        /// removing the monthly, country-info and daily entries and any yearly entry whose summary
        /// ended before the start month. The walk stops at the first month where none of these was
        /// present or removed. Example: with entries for April, May and July, starting at March
        /// without the current month, April and May are cleared, June has nothing, and July stays.
        /// </summary>
        public void RemoveForecastSummariesFromCache(ITellaLinConnection connection, Guid userId, int month, int year, bool includingTheCurrent)
        {
            // The month must be 1–12, or the DateTime constructor throws
            // ArgumentOutOfRangeException.
            var current = new DateTime(year, month, 1);
            var start = current;

            if (includingTheCurrent)
            {
                var key = GetSummaryKey(connection, userId, current.Month, current.Year);
                Cache.Remove(key);

                key = GetSummaryKeyCountryInfo(connection, userId, current.Month, current.Year);
                Cache.Remove(key);

                key = GetDailySummaryKey(connection, userId, current.Month, current.Year);
                Cache.Remove(key);
                var summary = LoadYearlySummaryFromCache(connection, userId, current.Month, current.Year);
                if (summary != null)
                {
                    if (start > summary.EndOfYearlySummary)
                    {
                        key = GetYearlySummaryKey(connection, userId, current.Month, current.Year);
                        Cache.Remove(key);
                    }
                }
            }

            bool existingSummary, existingDaily, existingYearlyStatics, existingCountryInfo;
            do
            {
                current = current.AddMonths(1);

                var key = GetSummaryKey(connection, userId, current.Month, current.Year);
                existingSummary = Cache.Contains(key);
                if (existingSummary)
                {
                    Cache.Remove(key);
                }

                key = GetSummaryKeyCountryInfo(connection, userId, current.Month, current.Year);
                existingCountryInfo = Cache.Contains(key);
                if (existingCountryInfo)
                {
                    Cache.Remove(key);
                }

                key = GetDailySummaryKey(connection, userId, current.Month, current.Year);
                existingDaily = Cache.Contains(key);
                if (existingDaily)
                {
                    Cache.Remove(key);
                }

                // A cached yearly summary that is kept does not count as found, so it alone does
                // not extend the walk.
                var summary = LoadYearlySummaryFromCache(connection, userId, current.Month, current.Year);
                if (summary != null)
                {
                    if (start > summary.EndOfYearlySummary)
                    {
                        key = GetYearlySummaryKey(connection, userId, current.Month, current.Year);
                        existingYearlyStatics = true;
                        Cache.Remove(key);
                    }
                    else
                    {
                        existingYearlyStatics = false;
                    }
                }
                else
                {
                    existingYearlyStatics = false;
                }
            } while (existingSummary || existingDaily || existingYearlyStatics || existingCountryInfo);
        }

        /// <summary>
        /// Mirror of RemoveForecastSummariesFromCache going backwards. Here a yearly entry is
        /// removed only when the start month lies before that yearly summary's
        /// StartOfYearlySummary.
        /// </summary>
        public void RemoveBackcastSummariesFromCache(ITellaLinConnection connection, Guid userId, int month, int year, bool includingTheCurrent)
        {
            var current = new DateTime(year, month, 1);
            var start = current;

            if (includingTheCurrent)
            {
                var key = GetSummaryKey(connection, userId, current.Month, current.Year);
                Cache.Remove(key);

                key = GetSummaryKeyCountryInfo(connection, userId, current.Month, current.Year);
                Cache.Remove(key);

                key = GetDailySummaryKey(connection, userId, current.Month, current.Year);
                Cache.Remove(key);
                var summary = LoadYearlySummaryFromCache(connection, userId, current.Month, current.Year);
                if (summary != null)
                {
                    if (start < summary.StartOfYearlySummary)
                    {
                        key = GetYearlySummaryKey(connection, userId, current.Month, current.Year);
                        Cache.Remove(key);
                    }
                }
            }

            bool existingSummary, existingDaily, existingYearlyStatics, existingCountryInfo;
            do
            {
                current = current.AddMonths(-1);

                var key = GetSummaryKey(connection, userId, current.Month, current.Year);
                existingSummary = Cache.Contains(key);
                if (existingSummary)
                {
                    Cache.Remove(key);
                }

                key = GetSummaryKeyCountryInfo(connection, userId, current.Month, current.Year);
                existingCountryInfo = Cache.Contains(key);
                if (existingCountryInfo)
                {
                    Cache.Remove(key);
                }

                key = GetDailySummaryKey(connection, userId, current.Month, current.Year);
                existingDaily = Cache.Contains(key);
                if (existingDaily)
                {
                    Cache.Remove(key);
                }

                var summary = LoadYearlySummaryFromCache(connection, userId, current.Month, current.Year);
                if (summary != null)
                {
                    if (start < summary.StartOfYearlySummary)
                    {
                        key = GetYearlySummaryKey(connection, userId, current.Month, current.Year);
                        existingYearlyStatics = true;
                        Cache.Remove(key);
                    }
                    else
                    {
                        existingYearlyStatics = false;
                    }
                }
                else
                {
                    existingYearlyStatics = false;
                }
            } while (existingSummary || existingDaily || existingYearlyStatics || existingCountryInfo);
        }

        /// <summary>
        /// Passes straight through; yearly entries already cached are not touched.
        /// </summary>
        public void DeleteOutdatedYearlySummaries(ITellaLinConnection connection, Guid userId)
        {
            Service.DeleteOutdatedYearlySummaries(connection, userId);
        }

        #endregion
        #region SummaryLocking Functions

        /// <summary>
        /// The locking methods below all delegate to Service and use no cache.
        /// </summary>
        public List<DateTime> GetSummaryLocking(ITellaLinConnection connection, Guid userId, out DateTime? lockedUpTo)
        {
            return Service.GetSummaryLocking(connection, userId, out lockedUpTo);
        }

        public List<Tuple<Guid, DateTime?>> GetSummaryLocks(ITellaLinConnection connection, IEnumerable<Guid> userIds)
        {
            return Service.GetSummaryLocks(connection, userIds);
        }

        public bool SetSummaryLocking(ITellaLinConnection connection, Guid userId, DateTime lockUpTo)
        {
            return Service.SetSummaryLocking(connection, userId, lockUpTo);
        }

        public bool IsSummaryLocked(ITellaLinConnection connection, Guid userId, int month, int year)
        {
            return Service.IsSummaryLocked(connection, userId, month, year);
        }

        #endregion
        #region BackcastAndForecast Functions

        /// <summary>
        /// As in DeleteForecastSummaries, a null date means nothing to clear, and clearing starts
        /// with the month before the returned date's month.
        /// </summary>
        public DateTime? DeleteBackcastSummaries(ITellaLinConnection connection, Guid userId)
        {
            var since = Service.DeleteBackcastSummaries(connection, userId);
            if (since != null)
            {
                RemoveBackcastSummariesFromCache(connection, userId, since.Value.Month, since.Value.Year, false);
            }

            return since;
        }
        #endregion
        #region YearlySummary Functions

        /// <summary>
        /// Inserts a separate ForceClone result under each month key from startRange while current
        /// is before endRange, so the end is exclusive. Example: 2024-01-01 to 2024-12-31 visits
        /// January 1 through December 1 and stores 12 entries. Equal bounds store nothing, and an
        /// end before the start throws.
        /// </summary>
        public void UpdateYearlySummaryInCache(ITellaLinConnection connection, IYearlySummary updateSummary, DateTime startRange, DateTime endRange)
        {
            if (endRange < startRange)
            {
                throw new ArgumentOutOfRangeException("endRange", $"End date ({endRange}) is lower than start date ({startRange})");
            }

            for (var current = startRange; current < endRange; current = current.AddMonths(1))
            {
                var newYearlySummary = updateSummary.ForceClone<YearlySummary, IYearlySummary>();
                var key = GetYearlySummaryKey(connection, updateSummary.UserId, current.Month, current.Year);
                Cache.Insert(key, newYearlySummary, Cache.NoAbsoluteExpiration, summaryTimeOut);
            }
        }

        /// <summary>
        /// The cache range comes from the yearlySummary passed in, not from the returned result.
        /// </summary>
        IYearlySummary ISummaryServiceCache.UpdateYearlySummary(ITellaLinConnection connection, IYearlySummary yearlySummary, DateTime endRange, IUser user, DateTime? firstTimeEntryDate, DateTime? lastTimeEntryDate)
        {
            var result = Service.UpdateYearlySummary(connection, yearlySummary, endRange, user, firstTimeEntryDate, lastTimeEntryDate);
            if (result != null)
            {
                UpdateYearlySummaryInCache(connection, result, yearlySummary.StartOfYearlySummary, yearlySummary.EndOfYearlySummary);
            }

            return result;
        }
        #endregion

        /// <summary>
        /// Only summaries with no cached entry are inserted, together with their country info.
        /// Summaries already cached are neither overwritten nor refreshed.
        /// </summary>
        public List<ISummary> SearchSummaries(ITellaLinConnection connection, ISummarySearch searchCriteria)
        {
            var result = Service.SearchSummaries(connection, searchCriteria);
            foreach (var summary in result)
            {
                var key = GetSummaryKey(connection, summary.UserId, summary.Month, summary.Year);
                if (!Cache.Contains(key))
                {
                    Cache.Insert(key, summary.ForceClone<Summary, ISummary>(), Cache.NoAbsoluteExpiration, summaryTimeOut);

                    key = GetSummaryKeyCountryInfo(connection, summary.UserId, summary.Month, summary.Year);
                    Cache.Insert(key, new UserCountryInformation(summary.UserId, summary.CountryId, summary.DistrictId), Cache.NoAbsoluteExpiration, summaryTimeOut);
                }
            }

            return result;
        }

        /// <summary>
        /// With a user list, every cache entry whose key contains a user's id string is removed,
        /// whatever its kind or connection key. With null users, the base RemoveFromCache clears
        /// this connection and null is forwarded to Service.
        /// </summary>
        public void ReCalculateAllSummaries(ITellaLinConnection connection, IEnumerable<Guid> users, DateTime? startCalculationAtDate, bool forceUnlock)
        {
            List<Guid> idsForClaculation = null;
            if (users != null)
            {
                // A List argument is reused as is; any other sequence is materialized once so that
                // it is enumerated only once here.
                idsForClaculation = users as List<Guid> ?? users.ToList();
                foreach (var userId in idsForClaculation)
                {
                    var id = userId;
                    Cache.RemoveWithCheck(((key, value) => key.Contains(id.ToString())));
                }
            }
            else
            {
                RemoveFromCache(connection);
            }

            Service.ReCalculateAllSummaries(connection, idsForClaculation, startCalculationAtDate, forceUnlock);
        }

        #region YearlySummary Functions

        /// <summary>
        /// A hit returns ForceClone of the cached entry. On a miss the Service result is spread
        /// over its own range and returned directly. If the requested month lies outside that
        /// range, its key stays empty and later calls go back to Service.
        /// </summary>
        public IYearlySummary LoadYearlySummary(ITellaLinConnection connection, Guid userId, int month, int year)
        {
            var key = GetYearlySummaryKey(connection, userId, month, year);
            if (Cache.Contains(key))
            {
                return (Cache.Get(key) as IYearlySummary)?.ForceClone<YearlySummary, IYearlySummary>();
            }
            var summary = Service.LoadYearlySummary(connection, userId, month, year);

            if (summary != null)
            {
                UpdateYearlySummaryInCache(connection, summary, summary.StartOfYearlySummary, summary.EndOfYearlySummary);
            }

            return summary;
        }

        /// <summary>
        /// Cache-only read without ForceClone. The removal walks use it to inspect yearly ranges.
        /// </summary>
        public IYearlySummary LoadYearlySummaryFromCache(ITellaLinConnection connection, Guid userId, int month, int year)
        {
            var key = GetYearlySummaryKey(connection, userId, month, year);
            if (Cache.Contains(key))
            {
                return Cache.Get(key) as IYearlySummary;
            }
            return null;
        }

        /// <summary>
        /// The year-only overload, LoadAllYearlySummaries and ReCalculateYearlySummary bypass the
        /// cache, and their results are not stored.
        /// </summary>
        public IYearlySummary LoadYearlySummary(ITellaLinConnection connection, Guid userId, int year)
        {
            return Service.LoadYearlySummary(connection, userId, year);
        }

        public List<IYearlySummary> LoadAllYearlySummaries(ITellaLinConnection connection, Guid userId)
        {
            return Service.LoadAllYearlySummaries(connection, userId);
        }

        public void ReCalculateYearlySummary(ITellaLinConnection connection, Guid userId)
        {
            Service.ReCalculateYearlySummary(connection, userId);
        }

        /// <summary>
        /// A non-null result is written to every month key in its own start-to-end range.
        /// </summary>
        public IYearlySummary SaveYearlySummaryOrUpdateUserDetails(ITellaLinConnection connection, IYearlySummary yearlySummary)
        {
            var result = Service.SaveYearlySummaryOrUpdateUserDetails(connection, yearlySummary);
            if (result != null)
            {
                UpdateYearlySummaryInCache(connection, result, result.StartOfYearlySummary, result.EndOfYearlySummary);
            }

            return result;
        }

        /// <summary>
        /// Same body as the ISummaryServiceCache implementation; the cache range again comes from
        /// the input summary.
        /// </summary>
        IYearlySummary ISummaryService.UpdateYearlySummary(ITellaLinConnection connection, IYearlySummary yearlySummary, DateTime endRange, IUser user, DateTime? firstTimeEntryDate, DateTime? lastTimeEntryDate)
        {
            var result = Service.UpdateYearlySummary(connection, yearlySummary, endRange, user, firstTimeEntryDate, lastTimeEntryDate);
            if (result != null)
            {
                UpdateYearlySummaryInCache(connection, result, yearlySummary.StartOfYearlySummary, yearlySummary.EndOfYearlySummary);
            }

            return result;
        }

        #endregion

        /// <summary>
        /// A pure calculation delegated to Service without a connection or cache.
        /// </summary>
        public double OvertimeStartCut(double previousMonthOvertime, double currentOvertime, double overtimeStartsCountingFrom, bool exceptionForMinusWorkingTimeAccount)
        {
            return Service.OvertimeStartCut(previousMonthOvertime, currentOvertime, overtimeStartsCountingFrom, exceptionForMinusWorkingTimeAccount);
        }

        /// <summary>
        /// Statics are loaded from Service on every call and are not cached.
        /// </summary>
        public List<IYearlySummaryStatics> LoadYearlySummaryStatics(ITellaLinConnection connection, List<Guid> staticIds)
        {
            return Service.LoadYearlySummaryStatics(connection, staticIds);
        }
    }
    #endregion
}
