/*
 * Reads and writes per-user monthly summaries, yearly summaries with their statics rows, and
 * summary locks through mapper and LINQ access over an ITellaLinConnection. Writes are serialized
 * per user through process-wide lock objects, one set for monthly data and one for yearly data,
 * while reads take no lock. Monthly bulk deletes run native SQL inside one transaction, removing
 * custom field and document child rows before the summary rows they join to. Multi-user queries
 * may stage user ids in a join group, which a finally block hands to DeleteJoinGroup. InitBinding
 * binds this class as the singleton ISummaryStorage.
 */
using PrilaVia.Data;
using PrilaVia.Data.Queries;
using PrilaVia.Data.Util;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using PrilaVia.Utils.Mapping;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using TellaLin.Business.DatabaseHelper;
using TellaLin.Business.DataAccess;
using TellaLin.Business.Mappings;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.Core;
using TellaLin.Dao.Security;
using TellaLin.Dao.Users;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.DataAccess {
    [ExcludeFromCodeCoverage]
    public class SummaryStorage : TellaLinDataAccessBase, ISummaryStorage {
        #region static variables

        /// <summary>
        /// Holds one lock object per user id for monthly summary writes; being static, it is shared
        /// by every instance, and this class never removes entries.
        /// </summary>
        private static ConcurrentDictionary<Guid, object> SummaryLock { get; } =
            new ConcurrentDictionary<Guid, object>();
        /// <summary>
        /// Guards the check-then-add in GetSummaryLock so that concurrent callers asking for the
        /// same user get the same lock object.
        /// </summary>
        private static readonly object lockGetSummaryLock = new object();

        /// <summary>
        /// Per-user locks for yearly data, kept apart from SummaryLock so yearly writes do not
        /// block monthly writes for the same user.
        /// </summary>
        private static ConcurrentDictionary<Guid, object> YearlySummaryLock { get; } =
            new ConcurrentDictionary<Guid, object>();
        private static readonly object lockGetYearlySummaryLock = new object();

        private const string NATIVE_DELETE_YEARLY_SUMMARY = "DELETE FROM TP_YEARLYSUMMARY WHERE [USER]=@p01 AND CUR_YEAR=@p02";
        private const string NATIVE_DELETE_YEARLY_SUMMARY_STATICS = "DELETE FROM TP_YEARLYSUMMARY_STATICS WHERE [USER]=@p01 AND CUR_YEAR=@p02";

        private const string NATIVE_DELETE_SUMMARY_ALL = "DELETE FROM TP_SUMMARY WHERE [USER]=@p01";
        /// <summary>
        /// Child rows are found through their parent summary, so this must run before the summary
        /// delete; afterwards the join would match nothing and the rows would remain.
        /// </summary>
        private const string NATIVE_DELETE_CUSTOM_FIELDS_ALL = @"DELETE cf FROM TP_SUMMARY_CF cf
		 INNER JOIN TP_SUMMARY s ON s.ID = cf.PARENT_ID
		 WHERE s.[USER]=@p01";
        private const string NATIVE_DELETE_DOCUMENTS_ALL = @"DELETE doc FROM TP_SUMMARY_DOC doc
		 inner join TP_SUMMARY s ON s.ID = doc.PARENT_ID
		 WHERE [USER]=@p01";

        private const string NATIVE_DELETE_BACK_CAST_SUMMARY = @"DELETE FROM TP_SUMMARY WHERE [USER]=@p01 AND ((CUR_MONTH<@p02 AND CUR_YEAR=@p03) OR CUR_YEAR<@p03)";
        private const string NATIVE_DELETE_BACK_CAST_CUSTOM_FIELDS = @"DELETE cf FROM TP_SUMMARY_CF cf
		 INNER JOIN TP_SUMMARY s ON s.ID = cf.PARENT_ID
		 WHERE s.[USER]=@p01 AND ((s.CUR_MONTH<@p02 AND s.CUR_YEAR=@p03) OR s.CUR_YEAR<@p03)";
        private const string NATIVE_DELETE_BACK_CAST_DOCUMENTS = @"DELETE doc FROM TP_SUMMARY_DOC doc
		 inner join TP_SUMMARY s ON s.ID = doc.PARENT_ID
		 WHERE [USER]=@p01 AND ((CUR_MONTH<@p02 AND CUR_YEAR=@p03) OR CUR_YEAR<@p03)";

        private const string NATIVE_DELETE_FORE_CAST_SUMMARY = @"DELETE FROM TP_SUMMARY WHERE [USER]=@p01 AND ((CUR_MONTH>@p02 AND CUR_YEAR=@p03) OR CUR_YEAR>@p03)";
        private const string NATIVE_DELETE_FORE_CAST_CUSTOM_FIELDS = @"DELETE cf FROM TP_SUMMARY_CF cf
		 inner join TP_SUMMARY s ON s.ID = cf.PARENT_ID
		 WHERE s.[USER]=@p01 AND ((s.CUR_MONTH>@p02 AND s.CUR_YEAR=@p03) OR s.CUR_YEAR>@p03)";
        private const string NATIVE_DELETE_FORE_CAST_DOCUMENTS = @"DELETE doc FROM TP_SUMMARY_DOC doc
		 inner join TP_SUMMARY s ON s.ID = doc.PARENT_ID
		 WHERE [USER]=@p01 AND ((CUR_MONTH>@p02 AND CUR_YEAR=@p03) OR CUR_YEAR>@p03)";

        #endregion

        /// <summary>
        /// Binds only when Mapper.TryRegister returns true for the class's full name, so the
        /// binding is made when that registration succeeds.
        /// </summary>
        public static void InitBinding() {
            if(!Mapper.TryRegister(typeof(SummaryStorage).FullName))
                return;
            IoC.Kernel.Bind<ISummaryStorage>().To<SummaryStorage>().InSingletonScope();
        }

        public SummaryStorage(ITechLogService logService) : base(logService) {
        }

        #region public methods

        /// <summary>
        /// Gets a list of SummaryLock for a list of users.
        /// </summary>
        /// <param name="connection">TellaLinConnection</param>
        /// <param name="userIds">A list with user ids. Can be null or empty to get all locks.</param>
        /// <returns>The list with locks</returns>
        public List<ISummaryLock> GetSummaryLocks(ITellaLinConnection connection, List<Guid> userIds) {
            // Returns the locks for the given users, or every lock when the list is null or empty.
            if(connection == null) throw new ArgumentNullException("connection");
            // A null list becomes empty so the Any check below works, and an empty list applies no
            // filter.
            userIds = userIds ?? new List<Guid>();

            using(LinqProvider lp = new LinqProvider(connection)) {
                IEnumerable<SummaryLock> locks = lp.SummaryLocks;

                // A lock row's Id is matched against user ids, so it holds the id of the user it
                // belongs to.
                if(userIds.Any())
                    locks = locks.Where(s => userIds.Contains(s.Id));

                // ToList runs the query before the cast so the cast applies to loaded objects.
                return locks.ToList().Cast<ISummaryLock>().ToList();
            }
        }

        /// <summary>
        /// Loads the summary from a given user, month and year.
        /// </summary>
        /// <param name="connection">The tellalin connection</param>
        /// <param name="userId">The id of the user</param>
        /// <param name="month">The month of the time entry</param>
        /// <param name="year">The year of the time entry</param>
        /// <returns>The corresponding ISummary</returns>
        public ISummary LoadSummary(ITellaLinConnection connection, Guid userId, int month, int year) {
            if(connection == null) throw new ArgumentNullException("connection");

            using(ObjectMapper om = CreateMapper(connection)) {
                // Matches exactly one user, month and year; the as-cast yields null if FlatLoad
                // returns nothing or an object that is not an ISummary.
                ICondition condition = GetSummaryCondition(month, userId, year);

                return om.FlatLoad(typeof(Summary), condition) as ISummary;
            }
        }

        /// <summary>
        /// Deletes a summary from the database.
        /// </summary>
        /// <param name="connection">Tellalin connection</param>
        /// <param name="userId">The id of the user</param>
        /// <param name="summaryId">The id of the summary</param>
        public void DeleteSummary(ITellaLinConnection connection, Guid userId, Guid summaryId) {
            if(connection == null) throw new ArgumentNullException("connection");

            // userId serves only to pick the lock, and the row is deleted by summaryId; sharing
            // the lock with SaveSummaries keeps a delete from falling between its lookup and its
            // save.
            object staticsLock = GetSummaryLock(userId);
            lock(staticsLock) {
                using(Transaction t = new Transaction(this, connection)) {
                    t.Mapper.Delete(typeof(Summary), summaryId);
                    t.Commit();
                }
            }
        }

        /// <summary>
        /// Checks if a summary is locked for a given user.
        /// </summary>
        /// <param name="connection">Tellalin connection</param>
        /// <param name="userId">the id of the user</param>
        /// <param name="month">The month of the time entry</param>
        /// <param name="year">The year of the time entry</param>
        public bool IsSummaryLocked(ITellaLinConnection connection, Guid userId, int month, int year) {
            if(connection == null) throw new ArgumentNullException("connection");

            using(LinqProvider lp = new LinqProvider(connection)) {
                // With no lock row for the user the result is false.
                SummaryLock summaryLock = lp.SummaryLocks.FirstOrDefault(s => s.Id == userId);
                // The month is compared by its first day: with Locked on 31 May 2023, May gives 1
                // May <= 31 May and is locked, June is not; a month outside 1 to 12 makes the
                // DateTime constructor throw.
                return summaryLock != null && new DateTime(year, month, 1) <= summaryLock.Locked;
            }
        }

        /// <summary>
        /// Deletes the user's summaries before the month of firstEntry, or all of them when
        /// firstEntry is null.
        /// </summary>
        public void DeleteBackcastSummaries(ITellaLinConnection connection, Guid userId, DateTime? firstEntry) {
            if(connection == null) throw new ArgumentNullException("connection");

            object staticsLock = GetSummaryLock(userId);
            lock(staticsLock) {
                using(ObjectMapper om = CreateMapper(connection)) {
                    using(Transaction tr = new Transaction(om)) {
                        // The native statements go through the persister of the mapper that tr was
                        // created on.
                        ITpDatabase db = (ITpDatabase)om.Persister;
                        // Without a first entry there is no lower bound, so every summary of the
                        // user is removed.
                        if(!firstEntry.HasValue) {
                            object[] param = { userId };
                            // Order is custom fields, documents, then summaries, because the child
                            // deletes need their parent rows to join to.
                            string nativeSql = db.PrepareSql(NATIVE_DELETE_CUSTOM_FIELDS_ALL);
                            db.ExecuteWithParameter(nativeSql, param);
                            nativeSql = db.PrepareSql(NATIVE_DELETE_DOCUMENTS_ALL);
                            db.ExecuteWithParameter(nativeSql, param);
                            nativeSql = db.PrepareSql(NATIVE_DELETE_SUMMARY_ALL);
                            db.ExecuteWithParameter(nativeSql, param);
                        }
                        else {
                            // Only month and year of firstEntry are used; day and time are
                            // ignored.
                            object[] param = { userId, firstEntry.Value.Month, firstEntry.Value.Year };
                            string nativeSql = db.PrepareSql(NATIVE_DELETE_BACK_CAST_CUSTOM_FIELDS);
                            db.ExecuteWithParameter(nativeSql, param);
                            nativeSql = db.PrepareSql(NATIVE_DELETE_BACK_CAST_DOCUMENTS);
                            db.ExecuteWithParameter(nativeSql, param);
                            nativeSql = db.PrepareSql(NATIVE_DELETE_BACK_CAST_SUMMARY);
                            db.ExecuteWithParameter(nativeSql, param);
                        }
                        // One commit after all three statements; an exception before it leaves the
                        // transaction uncommitted.
                        tr.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of DeleteBackcastSummaries: deletes the user's summaries after the month of
        /// lastEntry, or all of them when lastEntry is null.
        /// </summary>
        public void DeleteForecastSummaries(ITellaLinConnection connection, Guid userId, DateTime? lastEntry) {
            if(connection == null) throw new ArgumentNullException("connection");

            object staticsLock = GetSummaryLock(userId);
            lock(staticsLock) {
                using(ObjectMapper om = CreateMapper(connection)) {
                    using(Transaction tr = new Transaction(om)) {
                        ITpDatabase db = (ITpDatabase)om.Persister;
                        if(!lastEntry.HasValue) {
                            object[] param = { userId };
                            string nativeSql = db.PrepareSql(NATIVE_DELETE_CUSTOM_FIELDS_ALL);
                            db.ExecuteWithParameter(nativeSql, param);
                            nativeSql = db.PrepareSql(NATIVE_DELETE_DOCUMENTS_ALL);
                            db.ExecuteWithParameter(nativeSql, param);
                            nativeSql = db.PrepareSql(NATIVE_DELETE_SUMMARY_ALL);
                            db.ExecuteWithParameter(nativeSql, param);
                        }
                        else {
                            // For a lastEntry in October 2023 the parameters are user, 10, 2023.
                            object[] param = { userId, lastEntry.Value.Month, lastEntry.Value.Year };
                            string nativeSql = db.PrepareSql(NATIVE_DELETE_FORE_CAST_CUSTOM_FIELDS);
                            db.ExecuteWithParameter(nativeSql, param);
                            nativeSql = db.PrepareSql(NATIVE_DELETE_FORE_CAST_DOCUMENTS);
                            db.ExecuteWithParameter(nativeSql, param);
                            nativeSql = db.PrepareSql(NATIVE_DELETE_FORE_CAST_SUMMARY);
                            db.ExecuteWithParameter(nativeSql, param);
                        }
                        tr.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Returns summaries whose month falls between startDate's month and endDate's month
        /// inclusive; days are ignored and an empty or null user list means all users.
        /// </summary>
        public List<ISummary> LoadSummaries(ITellaLinConnection connection, List<Guid> userIds, DateTime startDate,
            DateTime endDate) {
            if(connection == null)
                throw new ArgumentNullException("connection");
            userIds = userIds ?? new List<Guid>();
            // Guid.Empty marks that no join group was created; the finally block passes it to
            // DeleteJoinGroup either way.
            Guid joinGroup = Guid.Empty;

            try {
                using(LinqProvider lp = new LinqProvider(connection)) {
                    IQueryable<Summary> summaries = lp.Summaries;
                    // A single id is filtered by plain equality.
                    if(userIds.Count == 1) {
                        Guid userId = userIds[0];
                        summaries = summaries.Where(s => s.UserId == userId);
                    }
                    else if(userIds.Count > 1) {
                        // For several ids, UseJoinTable decides whether to stage them as a join
                        // group; if no group results, the Contains filter is used instead.
                        if(UseJoinTable(connection, userIds))
                            joinGroup = CreateJoinGroup(connection, userIds);
                        summaries = joinGroup != Guid.Empty
                            ? summaries.Join(lp.JoinIds.Where(j => j.GroupId == joinGroup), s => s.UserId, ji => ji.Id,
                                (s, ji) => s)
                            : summaries.Where(s => userIds.Contains(s.UserId));
                    }
                    int startYear = startDate.Year, startMonth = startDate.Month;
                    int endYear = endDate.Year, endMonth = endDate.Month;
                    // A range over years keeps the tail of the start year, every year between and
                    // the head of the end year: November 2022 to February 2024 gives November and
                    // December 2022, all of 2023, and January and February 2024.
                    if(startYear != endYear)
                        summaries = summaries.Where(s =>
                            s.Year == startYear && s.Month >= startMonth ||
                            s.Year == endYear && s.Month <= endMonth ||
                            s.Year > startYear && s.Year < endYear);
                    else
                        summaries = summaries.Where(s =>
                            s.Year == startYear && s.Month >= startMonth && s.Month <= endMonth);
                    return summaries.ToList().Cast<ISummary>().ToList();
                }
            }
            finally {
                // Runs even when the query throws.
                DeleteJoinGroup(connection, joinGroup);
            }
        }


        private static object GetSummaryLock(Guid userId) {
            // Under the global lock, returns the existing object or adds one and reads it back, so
            // every caller for a user gets the same object.
            lock(lockGetSummaryLock) {
                object lockSummary;
                if(SummaryLock.TryGetValue(userId, out lockSummary)) return lockSummary;
                SummaryLock.TryAdd(userId, new object());
                SummaryLock.TryGetValue(userId, out lockSummary);
                return lockSummary;
            }
        }

        /// <summary>
        /// Saves each summary and returns the saved Summary objects in input order; a null or empty
        /// list returns an empty list without locking.
        /// </summary>
        public List<ISummary> SaveSummaries(ITellaLinConnection connection, List<ISummary> summaries) {
            if(connection == null)
                throw new ArgumentNullException("connection");
            summaries = summaries ?? new List<ISummary>();
            List<ISummary> storedSummaries = new List<ISummary>();
            if(!summaries.Any())
                return storedSummaries;

            // The lock is taken for the first summary's user only.
            object summaryLock = GetSummaryLock(summaries.First().UserId);
            lock(summaryLock) {
                using(Transaction t = new Transaction(this, connection)) {
                    foreach(ISummary summary in summaries) {
                        // Saving works on a Summary made by ObjectHelper.Clone, and these are what
                        // the returned list holds.
                        Summary newSummary = ObjectHelper.Clone<Summary, ISummary>(summary);

                        // A new summary for a user, month and year that already has a row takes
                        // over that row's Id and is saved as an update rather than inserting a
                        // second row.
                        if(newSummary.IsNew) {
                            Summary existing =
                                t.Mapper.FlatLoad(typeof(Summary),
                                    new ConditionList(new AndCondition(typeof(Summary), "UserId", newSummary.UserId),
                                        new AndCondition(typeof(Summary), "Month", newSummary.Month),
                                        new AndCondition(typeof(Summary), "Year", newSummary.Year))) as
                                    Summary;
                            if(existing != null) {
                                newSummary.Id = existing.Id;
                                // do not set UID to new since it cannot be deleted after being changed.
                                newSummary.IsNew = false;
                            }
                        }
                        t.Mapper.FlatSave(newSummary);

                        // Inside a nested transaction each save is flushed right away rather than
                        // waiting for the commit below.
                        if(t.IsNestedTransaction) {
                            t.Flush();
                        }
                        storedSummaries.Add(newSummary);
                    }
                    // One commit covers the whole batch.
                    t.Commit();
                }
            }

            return storedSummaries;
        }

        /// <summary>
        /// Empty or null user and year lists each mean no filter on that dimension.
        /// </summary>
        public List<IYearlySummary> LoadYearlySummaries(ITellaLinConnection connection, List<Guid> userIds,
            List<int> years) {
            if(connection == null) throw new ArgumentNullException("connection");
            userIds = userIds ?? new List<Guid>();
            years = years ?? new List<int>();

            using(LinqProvider lp = new LinqProvider(connection)) {
                IQueryable<YearlySummary> yearlySummaries = lp.YearlySummaries;

                // A single user is filtered by equality, several by Contains.
                if(userIds.Count == 1) {
                    Guid userid = userIds[0];
                    yearlySummaries = yearlySummaries.Where(s => s.UserId == userid);
                }
                else if(userIds.Count > 1) {
                    yearlySummaries = yearlySummaries.Where(s => userIds.Contains(s.UserId));
                }

                // Years follow the same rule: one value by equality, several by Contains.
                if(years.Count == 1) {
                    int year = years[0];
                    yearlySummaries = yearlySummaries.Where(s => s.Year == year);
                }
                else if(years.Count > 1) {
                    yearlySummaries = yearlySummaries.Where(s => years.Contains(s.Year));
                }

                return yearlySummaries.ToList().Cast<IYearlySummary>().ToList();
            }
        }


        private static object GetYearlySummaryLock(Guid userId) {
            // Same check-then-add as GetSummaryLock, against the yearly dictionary.
            lock(lockGetYearlySummaryLock) {
                object lockSummary;
                if(YearlySummaryLock.TryGetValue(userId, out lockSummary)) return lockSummary;
                YearlySummaryLock.TryAdd(userId, new object());
                YearlySummaryLock.TryGetValue(userId, out lockSummary);
                return lockSummary;
            }
        }

        /// <summary>
        /// Inserts or updates a yearly summary together with its statics row and returns the stored
        /// YearlySummary; a null argument returns null without locking.
        /// </summary>
        public IYearlySummary SaveYearlySummary(ITellaLinConnection connection, IYearlySummary yearlySummary) {
            if(connection == null) throw new ArgumentNullException("connection");
            if(yearlySummary == null) return null;

            // The argument must also implement IYearlySummarySave, since the cast for UserId
            // otherwise throws.
            object summaryLock = GetYearlySummaryLock(((IYearlySummarySave)yearlySummary).UserId);
            lock(summaryLock) {
                using(Transaction tr = new Transaction(this, connection)) {
                    YearlySummary ys;
                    // A new summary gets a fresh statics row filled from it; the statics is saved
                    // before the summary that refers to it through StaticsId.
                    if(yearlySummary.IsNew) {
                        ys = ObjectHelper.Clone<YearlySummary, IYearlySummary>(yearlySummary);
                        YearlySummaryStatics ysStatics = new YearlySummaryStatics();
                        YearlySummaryMapping.UpdateYearlySummaryStatics(ys, ysStatics);
                        ys.StaticsId = ysStatics.Id;
                        tr.Mapper.FlatSave(ysStatics);
                        tr.Mapper.FlatSave(ys);
                    }
                    else {
                        // The stored summary and statics are loaded by the argument's Id and its
                        // StaticsId, read through IYearlySummaryDbFields.
                        ys = tr.Mapper.FlatLoad(typeof(YearlySummary), yearlySummary.Id) as YearlySummary;
                        YearlySummaryStatics ysStatics =
                            tr.Mapper.FlatLoad(typeof(YearlySummaryStatics), ((IYearlySummaryDbFields)yearlySummary).StaticsId) as
                                YearlySummaryStatics;
                        // The statics row is written only when its IYearlySummarySave members
                        // differ from the argument.
                        if(!ObjectHelper.MemberCompare<IYearlySummarySave>(ysStatics, yearlySummary, true)) {
                            YearlySummaryMapping.UpdateYearlySummaryStatics(yearlySummary, ysStatics);
                            tr.Mapper.FlatSave(ysStatics);
                        }
                        // The summary row is written only when its IYearlySummaryDbFields members
                        // differ, so unchanged input causes no writes.
                        if(!ObjectHelper.MemberCompare<IYearlySummaryDbFields>(ys, yearlySummary, true)) {
                            ObjectHelper.CopyMembers<IYearlySummary>(yearlySummary, ys, true, true);
                            tr.Mapper.FlatSave(ys);
                        }
                    }
                    tr.Commit();
                    // Returns the stored instance, not the argument.
                    return ys;
                }
            }
        }

        /// <summary>
        /// Deletes yearly summaries and their statics for every combination of the given users and
        /// years.
        /// </summary>
        public void DeleteYearlySummaries(ITellaLinConnection connection, List<Guid> userIds, List<int> years) {
            if(connection == null) throw new ArgumentNullException("connection");
            userIds = userIds ?? new List<Guid>();
            years = years ?? new List<int>();

            // Unlike the loads, an empty list here deletes nothing rather than everything.
            if(!userIds.Any() || !years.Any()) return;
            // The lock is taken for the first user only.
            object summaryLock = GetYearlySummaryLock(userIds.First());
            lock(summaryLock) {
                using(ObjectMapper om = CreateMapper(connection)) {
                    using(Transaction tr = new Transaction(om)) {
                        ITpDatabase db = (ITpDatabase)om.Persister;
                        // Two users and three years give six passes and twelve statements.
                        foreach(Guid userId in userIds) {
                            foreach(int year in years) {
                                object[] param = { userId, year };
                                // Statics rows are matched by their own user and year columns, so
                                // their deletion does not depend on the summary delete before it.
                                string nativeSql = db.PrepareSql(NATIVE_DELETE_YEARLY_SUMMARY);
                                db.ExecuteWithParameter(nativeSql, param);
                                nativeSql = db.PrepareSql(NATIVE_DELETE_YEARLY_SUMMARY_STATICS);
                                db.ExecuteWithParameter(nativeSql, param);
                                // Flushes after each user and year pair; one commit follows the
                                // loops.
                                tr.Flush();
                            }
                        }
                        tr.Commit();
                    }
                }
            }
        }

        public void GetTimeEntryRange(ITellaLinConnection connection, Guid userId, out DateTime? firstEntry,
            out DateTime? lastEntry) {
            if(connection == null) throw new ArgumentNullException("connection");

            using(LinqProvider lp = new LinqProvider(connection)) {
                // Both outputs are null when no logon view row exists for the user.
                UserLogonView user = lp.UserLogonViews.FirstOrDefault(l => l.Id == userId);
                firstEntry = user?.FirstEntry;
                lastEntry = user?.LastEntry;
            }
        }

        public WorkContract GetWorkContract(ITellaLinConnection connection, Guid userId, DateTime date) {
            if(connection == null) throw new ArgumentNullException("connection");
            int month = date.Month;
            int year = date.Year;

            using(LinqProvider lp = new LinqProvider(connection)) {
                // The cast to nullable makes a missing month give null, so the user's own contract
                // is used; if the user is missing too, default(WorkContract) is returned.
                return lp.Summaries.Where(s => s.UserId == userId && s.Month == month && s.Year == year)
                    .Select(s => (WorkContract?)s.WorkContract).FirstOrDefault() ??
                       lp.Users.Where(s => s.Id == userId).Select(s => s.WorkContract).FirstOrDefault();
            }
        }

        /// <summary>
        /// Loads statics rows whose Id is in staticIds, the ids held in yearly summaries'
        /// StaticsId.
        /// </summary>
        public List<IYearlySummaryStatics> LoadYearlySummaryStatics(ITellaLinConnection connection, List<Guid> staticIds) {
            if(connection == null) throw new ArgumentNullException("connection");
            using(LinqProvider lp = new LinqProvider(connection)) {
                return lp.YearlySummaryStatics.Where(ys => staticIds.Contains(ys.Id)).ToList().Cast<IYearlySummaryStatics>().ToList();
            }
        }

        public List<ISummary> SearchSummaries(ITellaLinConnection connection, ISummarySearch searchCriteria) {

            // The criteria are cloned so setting UserId and FilterUserCondition leaves the
            // caller's object unchanged.
            SummarySearch ss = ObjectHelper.Clone<SummarySearch, ISummarySearch>(searchCriteria);
            // The user id comes from the thread principal when it is a TellaLinPrincipal,
            // otherwise from the connection.
            TellaLinIdentity userIdentity = Thread.CurrentPrincipal is TellaLinPrincipal ? ((TellaLinPrincipal)Thread.CurrentPrincipal).Identity as TellaLinIdentity : null;
            // The user id comes from the thread identity when available, otherwise from the
            // connection.
            ss.UserId = userIdentity != null ? userIdentity.UserId : connection.CurrentUserId;
            Guid joinGroup = Guid.Empty;
            // Over 500 filter users, the user condition is replaced by a join against staged ids,
            // and joinGroup records the group for cleanup.
            if(ss.UserFiltering == UserFiltering.Users && ss.FilterUsers.Count > 500) {
                ss.FilterUserCondition = CreateJoinCondition(connection, typeof(Summary), "UserId", ss.FilterUsers, out joinGroup);
            }

            try {
                using(ObjectMapper om = CreateMapper(connection)) {
                    // Rows are selected with the condition built from the cloned criteria.
                    List<ISummary> result = new List<ISummary>(new ListAdapter<ISummary>(om.FlatSelect(typeof(Summary), ss.Condition)));
                    // Sorting is in memory by user, then year, then month, so two users' rows come
                    // out grouped with each user's months in calendar order.
                    result.Sort((a, b) => {
                        int res = a.UserId.CompareTo(b.UserId);
                        if(res != 0) return res;
                        res = a.Year.CompareTo(b.Year);
                        if(res != 0) return res;
                        return a.Month.CompareTo(b.Month);
                    });
                    return result;
                }
            }
            finally {
                // Removes the staged join group, if any, even when the select throws.
                DeleteJoinGroup(connection, joinGroup);
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Builds the AND condition on user, month and year used by LoadSummary.
        /// </summary>
        private static ICondition GetSummaryCondition(int month, Guid userId, int year) {
            var condition = new ConditionList(
                new AndCondition(typeof(Summary), X.Prop<Summary>(a => a.UserId), "=", userId),
                new AndCondition(typeof(Summary), X.Prop<Summary>(a => a.Month), "=", month),
                new AndCondition(typeof(Summary), X.Prop<Summary>(a => a.Year), "=", year));
            return condition;
        }

        #endregion
    }
}
