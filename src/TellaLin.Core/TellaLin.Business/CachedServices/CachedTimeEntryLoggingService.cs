/*
 * Wraps a time-entry logging service and caches each user's active time entry for one second,
 * keyed by user and connection display name. Reads of the active entry go through the cache, and
 * every call that starts, ends, commits, cancels, saves or deletes an entry first passes through
 * to the wrapped service and drops that user's cached entry. Other calls pass straight through
 * with no caching.
 */
using PrilaVia.Utils;
using Ninject;
using System;
using System.Collections.Generic;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.TimeEntries;
using TellaLin.Interfaces.TimeEntryLoggingService;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.CachedServices
{
    public class CachedTimeEntryLoggingService : CachedBusinessServiceBase<ITimeEntryLoggingService>, ITimeEntryLoggingService, ITimeEntryLoggingServiceCache
    {
        private const string ACTIVE_TIME_ENTRY_KEY = "ATE: ";
        /// <summary>
        /// Passed with NoAbsoluteExpiration when inserting, so a cached active entry lasts only
        /// this one-second span.
        /// </summary>
        private readonly TimeSpan logEntryCacheTime = new TimeSpan(0, 0, 1);

        [Inject]
        public CachedTimeEntryLoggingService(ITimeEntryLoggingService serviceParameter) : base(serviceParameter, null) { }

        public TimeEntryLoggingState GetUserLoggingState(ITellaLinConnection connection, Guid userId)
        {
            return Service.GetUserLoggingState(connection, userId);
        }

        /// <summary>
        /// The cached entry is dropped before the call and again in finally, so a read made while
        /// the service runs cannot leave an old entry behind, and the entry is cleared even if the
        /// service throws.
        /// </summary>
        public void StartWorkTimeLogging(ITellaLinConnection connection, Guid userId, Guid projectId, Guid taskId, Guid customerId, string description)
        {
            DeleteActiveEntryFromCache(connection, userId);

            try
            {
                Service.StartWorkTimeLogging(connection, userId, projectId, taskId, customerId, description);
            }
            finally
            {
                DeleteActiveEntryFromCache(connection, userId);
            }
        }

        public void StartBreakTimeLogging(ITellaLinConnection connection, Guid userId)
        {
            DeleteActiveEntryFromCache(connection, userId);

            try
            {
                Service.StartBreakTimeLogging(connection, userId);
            }
            finally
            {
                DeleteActiveEntryFromCache(connection, userId);
            }
        }

        /// <summary>
        /// Unlike the start methods, this clears the cache only after the service call; finally
        /// still clears it when the call throws.
        /// </summary>
        public void CommitLogging(ITellaLinConnection connection, Guid userId)
        {
            try
            {
                Service.CommitLogging(connection, userId);
            }
            finally
            {
                DeleteActiveEntryFromCache(connection, userId);
            }
        }

        public void EndLogging(ITellaLinConnection connection, Guid userId, out TimeSpan? committedWorkTime)
        {
            try
            {
                Service.EndLogging(connection, userId, out committedWorkTime);
            }
            finally
            {
                DeleteActiveEntryFromCache(connection, userId);
            }
        }

        public void CancelLogging(ITellaLinConnection connection, Guid userId)
        {
            try
            {
                Service.CancelLogging(connection, userId);
            }
            finally
            {
                DeleteActiveEntryFromCache(connection, userId);
            }
        }

        /// <summary>
        /// A hit returns whatever Get yields cast to IActiveTimeEntry. A miss asks the service and
        /// caches its result, so repeated reads within one second make a single service call.
        /// </summary>
        public IActiveTimeEntry LoadActiveTimeEntry(ITellaLinConnection connection, Guid userId)
        {

            var key = CreateActiveTimeEntryKey(connection, userId);
            if (Cache.Contains(key))
            {
                return Cache.Get(key) as IActiveTimeEntry;
            }

            var result = Service.LoadActiveTimeEntry(connection, userId);
            Cache.Insert(key, result, Cache.NoAbsoluteExpiration, logEntryCacheTime);

            return result;
        }

        public List<IActiveTimeEntry> LoadActiveTimeEntries(ITellaLinConnection connection, List<Guid> timeEntryIds)
        {
            return Service.LoadActiveTimeEntries(connection, timeEntryIds);
        }

        /// <summary>
        /// The cached entry is dropped before saving, so the next LoadActiveTimeEntry reads the
        /// saved state from the service.
        /// </summary>
        public IActiveTimeEntry SaveActiveTimeEntry(ITellaLinConnection connection, IActiveTimeEntry timeEntry)
        {
            DeleteActiveEntryFromCache(connection, timeEntry.UserId);
            return Service.SaveActiveTimeEntry(connection, timeEntry);
        }

        public void DeleteActiveTimeEntry(ITellaLinConnection connection, IActiveTimeEntry timeEntry)
        {
            DeleteActiveEntryFromCache(connection, timeEntry.UserId);
            Service.DeleteActiveTimeEntry(connection, timeEntry);
        }

        public void LockSesssion(ITellaLinConnection connection, Guid userId, DateTime? lockTime)
        {
            Service.LockSesssion(connection, userId, lockTime);
        }

        public IActiveTimeEntry UnlockSession(ITellaLinConnection connection, Guid userId, DateTime? unlockTime)
        {
            return Service.UnlockSession(connection, userId, unlockTime);
        }

        public List<IActiveTimeEntry> SearchActiveTimeEntries(ITellaLinConnection connection,
            IActiveTimeEntryFilter filterCriteria)
        {
            return Service.SearchActiveTimeEntries(connection, filterCriteria);
        }

        /// <summary>
        /// Public so that callers can drop a user's cached entry outside the logging calls above.
        /// </summary>
        public void DeleteActiveEntryFromCache(ITellaLinConnection connection, Guid userId)
        {
            var key = CreateActiveTimeEntryKey(connection, userId);
            Cache.Remove(key);
        }

        /// <summary>
        /// Including the connection display name keeps the same user on different connections
        /// apart, giving keys of the form "ATE: {userId}|{HardenedDisplayName}".
        /// </summary>
        private static string CreateActiveTimeEntryKey(ITellaLinConnection connection, Guid userId)
        {
            return ACTIVE_TIME_ENTRY_KEY + userId + "|" + connection.HardenedDisplayName;
        }
    }
}
