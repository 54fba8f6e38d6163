/*
 * Caches work models and workdays in front of an IWorkModelService. Reads of single workdays,
 * workday ranges and per-user model lists come from Cache when present; otherwise they are loaded
 * from the wrapped Service and stored with a 12-hour timeout. Cache keys are built from the
 * connection's HardenedDisplayName, then optionally the user id and the day, as nested prefixes,
 * so removing by a connection or user prefix clears everything beneath it. Write methods clear the
 * affected users' entries, and the methods without caching simply forward to Service.
 */
using PrilaVia.Utils;
using Ninject;
using System;
using System.Collections.Generic;
using System.Linq;
using TellaLin.Dao.Users;
using TellaLin.Interfaces.SummaryService;
using TellaLin.Interfaces.UserService;
using TellaLin.Interfaces.WorkModelService;
namespace TellaLin.Business.CachedServices
{
    public class CachedWorkModelService : CachedBusinessServiceBase<IWorkModelService>, IWorkModelService, IWorkModelServiceCache
    {
        /// <summary>
        /// Timeout of 12 hours passed with NoAbsoluteExpiration on every Insert in this class.
        /// </summary>
        private readonly TimeSpan workModelTimeOut = new TimeSpan(12, 0, 0);
        [Inject]
        public CachedWorkModelService(IWorkModelService serviceObject) : base(serviceObject, null) { }
        /// <summary>
        /// Forwarded as is; these results neither read nor enter Cache.
        /// </summary>
        public List<IWorkModels> GetWorkModelsAtDate(TellaLin.Module.Infrastructure.DatabaseProvider.ITellaLinConnection connection, List<Guid> userIds, DateTime date) => Service.GetWorkModelsAtDate(connection, userIds, date);
        /// <summary>
        /// Returns the cached range only when every day from startDate to endDate is cached. The
        /// first miss discards the partial result, reloads the whole range from Service and caches
        /// each returned day. Example: in a three-day range where days one and two are cached and
        /// day three is missing, one Service call fetches all three days. If startDate is after
        /// endDate the loop never runs, and an empty dictionary is returned without calling
        /// Service.
        /// </summary>
        public Dictionary<DateTime, IWorkday> GetWorkDayModels(TellaLin.Module.Infrastructure.DatabaseProvider.ITellaLinConnection connection, Guid userId, DateTime startDate, DateTime endDate)
        {
            // Truncating to midnight makes the loop dates and the returned dictionary keys line up
            // with the per-day cache keys.
            startDate = startDate.Date;
            endDate = endDate.Date;
            // check cache
            var retArray = new Dictionary<DateTime, IWorkday>();
            var notInCache = false;
            for (var date = startDate; date <= endDate; date = date.AddDays(1))
            {
                var key = GetWorkModelsKey(connection, userId, date);
                var cachedValue = Cache.Get(key) as IWorkday;
                if (cachedValue != null)
                    retArray.Add(date, cachedValue);
                else
                {
                    notInCache = true;
                    break;
                }
            }
            if (!notInCache)
                return retArray;
            // several not in cache 
            retArray = Service.GetWorkDayModels(connection, userId, startDate, endDate);
            // Only days that Service returns are cached, so a day missing from its result misses
            // again on the next call and forces another full reload.
            foreach (var workday in retArray)
            {
                var key = GetWorkModelsKey(connection, userId, workday.Key);
                Cache.Insert(key, workday.Value, Cache.NoAbsoluteExpiration, workModelTimeOut);
            }
            return retArray;
        }
        public IWorkday GetWorkDayModel(TellaLin.Module.Infrastructure.DatabaseProvider.ITellaLinConnection connection, Guid userId, DateTime date)
        {
            date = date.Date;
            var key = GetWorkModelsKey(connection, userId, date);
            var cachedWorkday = Cache.Get(key) as IWorkday;
            if (cachedWorkday != null)
                return cachedWorkday;
            //not in cache so get it from database
            cachedWorkday = Service.GetWorkDayModel(connection, userId, date);
            // A null result is not cached, so a day without a model goes to Service on every call.
            if (cachedWorkday == null)
                return null;
            Cache.Insert(key, cachedWorkday, Cache.NoAbsoluteExpiration, workModelTimeOut);
            return cachedWorkday;
        }
        /// <summary>
        /// Keys nest by prefix: "DB name" for the connection, "DB name, U:id" for a user's model
        /// list, and "DB name, U:id,date" for one workday, with the date formatted by
        /// ToShortDateString. Removal by StartsWith on a shorter key therefore also removes every
        /// longer key beneath it.
        /// </summary>
        private string GetWorkModelsKey(TellaLin.Module.Infrastructure.DatabaseProvider.ITellaLinConnection connection) => "DB " + connection.HardenedDisplayName;
        private string GetWorkModelsKey(TellaLin.Module.Infrastructure.DatabaseProvider.ITellaLinConnection connection, Guid userId) => string.Format("DB {0}, U:{1}", connection.HardenedDisplayName, userId);
        private string GetWorkModelsKey(TellaLin.Module.Infrastructure.DatabaseProvider.ITellaLinConnection connection, Guid userId, DateTime workday) => string.Format("DB {0}, U:{1},{2}", connection.HardenedDisplayName, userId, workday.Date.ToShortDateString());
        public IWorkModel CreateWorkModel(DateTime validSince, TimeSpan defaultBeginOfWork) => Service.CreateWorkModel(validSince, defaultBeginOfWork);
        public IWorkModel CopyWorkModel(IWorkModel model) => Service.CopyWorkModel(model);
        /// <summary>
        /// Cached users' lists are taken from Cache, and only the remaining users are loaded from
        /// Service in one call. The loaded rows are grouped by UserId, and each group is cached as
        /// that user's list. A requested user with no rows gets no entry and is loaded again next
        /// time. The result lists cached users' models first, then the loaded ones.
        /// </summary>
        public List<IWorkModels> LoadUserWorkModels(TellaLin.Module.Infrastructure.DatabaseProvider.ITellaLinConnection connection, List<Guid> users)
        {
            var retArray = new List<IWorkModels>();
            var cachedIds = new List<Guid>();

            // First check which Users are memory cached
            foreach (var userId in users)
            {
                var key = GetWorkModelsKey(connection, userId);
                if (Cache.Contains(key))
                {
                    retArray.AddRange(Cache.Get(key) as List<IWorkModels>);
                    cachedIds.Add(userId);
                }
            }
            // All users cached yet?
            users = users.Except(cachedIds).ToList();
            if (users.Count == 0)
                return retArray;
            // There remain users who are not cached yet
            var dbItems = Service.LoadUserWorkModels(connection, users);
            // Organize by users
            foreach (var userItems in dbItems.GroupBy(w => w.UserId))
            {
                var key = GetWorkModelsKey(connection, userItems.Key);
                var cachable = userItems.ToList();
                Cache.Insert(key, cachable, Cache.NoAbsoluteExpiration, workModelTimeOut);
            }
            retArray.AddRange(dbItems);
            return retArray;
        }
        public List<IWorkModel> SaveUserWorkModels(TellaLin.Module.Infrastructure.DatabaseProvider.ITellaLinConnection connection, Guid userId, List<IWorkModel> workmodels, bool recalculateSummary)
        {
            // These entries are cleared before the save runs: this service's entries for the user,
            // the user service's entry, and the summary service's backcast and forecast entries
            // for today's month and year. A foreign cache is skipped when that service does not
            // implement its cache interface.
            RemoveUserFromCache(connection, userId);
            (Factory.UserService as IUserServiceCache)?.DeleteFromCache(connection, userId);
            (Factory.SummaryService as ISummaryServiceCache)?.RemoveBackcastSummariesFromCache(connection, userId, TimeHelper.Today.Month, TimeHelper.Today.Year, true);
            (Factory.SummaryService as ISummaryServiceCache)?.RemoveForecastSummariesFromCache(connection, userId, TimeHelper.Today.Month, TimeHelper.Today.Year, true);
            return Service.SaveUserWorkModels(connection, userId, workmodels, recalculateSummary);
        }
        public Dictionary<Tuple<Guid, DateTime>, IWorkday> GetWorkdays(TellaLin.Module.Infrastructure.DatabaseProvider.ITellaLinConnection connection, List<Guid> users, DateTime startDate, DateTime endDate) => Service.GetWorkdays(connection, users, startDate, endDate);
        public void DeleteOutdatedWorkmodels(TellaLin.Module.Infrastructure.DatabaseProvider.ITellaLinConnection connection, Guid userId, DateTime deleteUntil)
        {
            // Service runs first and the user's entries are cleared afterwards, the same order as
            // in AddEmptyWorkmodel and UpdateWorkModels.
            Service.DeleteOutdatedWorkmodels(connection, userId, deleteUntil);
            RemoveUserFromCache(connection, userId);
        }
        public void AddEmptyWorkmodel(TellaLin.Module.Infrastructure.DatabaseProvider.ITellaLinConnection connection, TellaLin.Dao.Users.IUserLogonView user, DateTime dateOfLeaving)
        {
            Service.AddEmptyWorkmodel(connection, user, dateOfLeaving);
            RemoveUserFromCache(connection, user.Id);
        }
        public void UpdateWorkModels(TellaLin.Module.Infrastructure.DatabaseProvider.ITellaLinConnection connection, List<IWorkModel> models)
        {
            Service.UpdateWorkModels(connection, models);
            // Each distinct user among the updated models has both their model list and their
            // workday entries cleared.
            var affectedUsers = models.Select(m => m.UserId).Distinct().ToList();
            foreach (var userId in affectedUsers)
                RemoveUserFromCache(connection, userId);
        }
        public void RemoveConnectionFromCache(TellaLin.Module.Infrastructure.DatabaseProvider.ITellaLinConnection connection)
        {
            var key = GetWorkModelsKey(connection);
            // Matches every key starting with "DB name" for this connection, which covers all of
            // its users and days.
            Cache.RemoveWithCheck<object>((k, value) => k.StartsWith(key));
        }
        public void RemoveUserFromCache(TellaLin.Module.Infrastructure.DatabaseProvider.ITellaLinConnection connection, Guid userId)
        {
            var key = GetWorkModelsKey(connection, userId);
            Cache.RemoveWithCheck<object>((k, value) => k.StartsWith(key));
        }
    }
}
