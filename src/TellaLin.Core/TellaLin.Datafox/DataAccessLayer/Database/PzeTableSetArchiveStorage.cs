/*
 * Archives logged time entries and reads them back. Entries are cloned into ArchiveTableSet
 * objects before saving, so the caller's instances are never the ones written. Archived rows start
 * with Processed null, which is exactly what LoadUnprocessedArchiveLogs selects.
 * MarkArchivedTableSetAsProcessed then stamps Processed, the result and any error, and that takes
 * the row out of that list. ArchiveLogs first resolves each record's owner through its
 * transponder, then saves the whole batch in one transaction. SearchArchivePzeTableSets builds one
 * filtered, newest-first, paged query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils;
using PrilaVia.Utils.Logging;
using TellaLin.Common.DataAccess;
using TellaLin.Datafox.DataAccessLayer.Database;
using TellaLin.Datafox.Enums;
using TellaLin.Dao.Core;
using TellaLin.Dao.Users;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using User = TellaLin.Common.DataAccess.User;

namespace TellaLin.Datafox.DataAccessLayer.Database
{
    /// <summary>
    /// Basic implementation of the IPzeTableSetArchiveStorage interface
    /// </summary>
    public class PzeTableSetArchiveStorage : DatafoxDataAccessBase, IPzeTableSetArchiveStorage
    {
        public PzeTableSetArchiveStorage(ITechLogService logService)
            : base(logService) { }

        /// <summary>
        /// Archives the given tableset
        /// </summary>
        /// <param name="connection">The connection</param>
        /// <param name="tableSet">The tableset</param>
        /// <returns></returns>
        public IArchiveTableSet ArchivePzeTableSet(ITellaLinConnection connection, IPzeTableSet tableSet)
        {
            if (tableSet == null)
            {
                throw new ArgumentNullException(nameof(tableSet));
            }

            TechLogService.LogMethodInvocation(GetType(), nameof(ArchivePzeTableSet), tableSet);
            // The clone is what gets saved and returned, so later changes to tableSet do not reach
            // the archived row.
            var archiveTableSet = ObjectHelper.Clone<ArchiveTableSet, IPzeTableSet>(tableSet);
            using (var transaction = new Transaction(this, connection))
            {
                transaction.Mapper.FlatSave(archiveTableSet);
                // Commit runs only if FlatSave did not throw, because the using block disposes the
                // transaction either way.
                transaction.Commit();
            }
            return archiveTableSet;
        }

        /// <summary>
        /// Fills SaveAsName and LogonName on the passed object from the user whose Id equals
        /// tableSet.UserId. It saves nothing. When no user matches, for example when UserId is
        /// Guid.Empty, both come from an "unknown" placeholder user.
        /// </summary>
        public void UpdateUserData(ITellaLinConnection connection,IPzeTableSet tableSet)
        {
            using (var linqProvider = new LinqProvider(connection))
            {
                var user = linqProvider.Users.FirstOrDefault(u => u.Id == tableSet.UserId);
                user = user ?? new User { UserName = "unknown", LogonName = "unknown" };
                tableSet.SaveAsName = UserStub.GetSaveAsName(user.UserName, user.LogonName);
                tableSet.LogonName = user.LogonName;
            }
        }

        /// <summary>
        /// Marks as archived tableset as processed
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="archivedSet">The archived set</param>
        /// <param name="result">The result</param>
        /// <param name="error">The error, if an error occured</param>
        public void MarkArchivedTableSetAsProcessed(ITellaLinConnection connection, IArchiveTableSet archivedSet, LoggingResult result, string error)
        {
            if (archivedSet == null)
            {
                throw new ArgumentNullException(nameof(archivedSet));
            }

            TechLogService.LogMethodInvocation(GetType(), nameof(MarkArchivedTableSetAsProcessed), archivedSet);
            // Changes go to a clone, so the caller's archivedSet keeps its old Processed, Result
            // and Error values.
            var clone = ObjectHelper.Clone<ArchiveTableSet, IArchiveTableSet>(archivedSet);
            clone.Processed = TimeHelper.Now();
            if (!string.IsNullOrEmpty(error))
            {
                // A null or empty error leaves the Error value copied from archivedSet. Otherwise
                // the text is cut to one line of at most 255 characters.
                clone.Error = TypeHelper.LimitOneLine(error, 255);
            }
            clone.Result = result;

            using (var transaction = new Transaction(this, connection))
            {
                transaction.Mapper.FlatSave(clone);
                transaction.Commit();
            }
        }

        /// <summary>
        /// Searches for archive entries into the database.
        /// </summary>
        /// <param name="connection">The connection</param>
        /// <param name="search">The search</param>
        /// <returns></returns>
        public IEnumerable<IArchiveTableSet> SearchArchivePzeTableSets(ITellaLinConnection connection, IArchiveTableSetSearch search)
        {
            // A null search is replaced by default criteria, so the later filters read a real
            // object.
            search = search ?? new ArchiveTableSetSearchStub();
            // These results count as successful entries. ShowFaultyEntries true keeps only rows
            // whose result is outside this list, false keeps only rows inside it, and null applies
            // no result filter.
            LoggingResult[] validResults = { 
                                               LoggingResult.Ok, 
                                               LoggingResult.TransponderCorrect, 
                                               LoggingResult.PinEnteredCorrectly, 
                                               LoggingResult.MasterPinEnteredCorectly,
                                               LoggingResult.MasterTransponderCorrect
                                           };

            TechLogService.LogMethodInvocation(GetType(), nameof(SearchArchivePzeTableSets), search);
            using (var linqProvider = new LinqProvider(connection))
            {
                var allQuery = linqProvider.ArchiveTableSets;
                if (search.UserId != Guid.Empty)
                {
                    allQuery = allQuery.Where(t => t.UserId == search.UserId);
                }

                if (search.SearchFromDate != null)
                {
                    // The from-date is inclusive, compared against LoggedTime as given.
                    allQuery = allQuery.Where(t => t.LoggedTime >= search.SearchFromDate);
                }

                if (search.SearchToDate != null)
                {
                    // Adding a day and comparing with < makes the to-date cover its whole day. A
                    // to-date at midnight of day D keeps entries up to just before midnight of
                    // D+1.
                    allQuery = allQuery.Where(t => t.LoggedTime < search.SearchToDate.Value.AddDays(1));
                }

                if (!string.IsNullOrEmpty(search.TransponderId))
                {
                    allQuery = allQuery.Where(t => t.TransponderId == search.TransponderId);
                }

                if (!string.IsNullOrEmpty(search.SerialNr))
                {
                    allQuery = allQuery.Where(t => t.SerialNr == search.SerialNr);
                }

                // TimeEntryUsage.None means no usage filter.
                if (search.Usage != TimeEntryUsage.None)
                {
                    allQuery = allQuery.Where(t => t.Usage == search.Usage);
                }
                if (search.ShowFaultyEntries != null)
                {
                    allQuery = search.ShowFaultyEntries.Value ? allQuery.Where(t => !validResults.Contains(t.Result)) : allQuery.Where(t => validResults.Contains(t.Result));
                }

                if (!string.IsNullOrEmpty(search.SearchValue))
                {
                    // Name, error, project and task are matched case-insensitively by lowering
                    // both sides. The transponder id is matched case-sensitively.
                    allQuery = allQuery.Where(t => t.SaveAsName.ToLower().Contains(search.SearchValue.ToLower()) || t.Error.ToLower().Contains(search.SearchValue.ToLower()) || t.ProjectName.ToLower().Contains(search.SearchValue.ToLower()) || t.TaskName.ToLower().Contains(search.SearchValue.ToLower()) || t.TransponderId.Contains(search.SearchValue));
                }

                // Newest first, ordered before paging so pages follow that order.
                allQuery = allQuery.OrderByDescending(t => t.LoggedTime);

                // FirstRow is a zero-based start, and LastRow acts as an exclusive end. For
                // FirstRow 20 and LastRow 40 the query skips 20 and takes 20, giving rows 20 to
                // 39. LastRow equal to int.MaxValue means no upper limit.
                if (search.FirstRow > 0)
                {
                    allQuery = allQuery.Skip(search.FirstRow);
                }

                if (search.LastRow < int.MaxValue)
                {
                    allQuery = allQuery.Take(search.LastRow - search.FirstRow);
                }

                // ToList runs the query before the LinqProvider is disposed.
                return allQuery.ToList();
            }
        }

        /// <summary>
        /// Returns archived rows still waiting for MarkArchivedTableSetAsProcessed, typed as
        /// IPzeTableSet.
        /// </summary>
        public IEnumerable<IPzeTableSet> LoadUnprocessedArchiveLogs(ITellaLinConnection connection)
        {
            TechLogService.LogMethodInvocation(GetType(), nameof(LoadUnprocessedArchiveLogs));
            using (var linqAccess = new LinqProvider(connection))
            {
                // ToList materialises the rows before the provider is disposed.
                var unprocessedArchiveLogs = linqAccess.ArchiveTableSets.Where(ts => ts.Processed == null).ToList();
                return unprocessedArchiveLogs;
            }
        }

        /// <summary>
        /// Rebuilds owner data for each record from the transponder table before archiving. A null
        /// list throws in Any, and an empty list returns at once.
        /// </summary>
        public void ArchiveLogs(ITellaLinConnection connection, List<IPzeTableSet> records)
        {
            if (!records.Any())
            {
                return;
            }
            var archiveTableSets = new List<ArchiveTableSet>();
            using (var linqAccess = new LinqProvider(connection))
            {
                // Transponders are loaded into memory and keyed by TransponderId. Two rows with
                // the same id would make ToDictionary throw.
                var transponders = linqAccess.Transponders.ToList().Where(t => t.UserId != null).ToDictionary(t => t.TransponderId, t => t);
                if (!transponders.Any())
                {
                    // With no transponders at all, none of the records is archived.
                    return;
                }
                var userIds = transponders.Values.Select(t => t.UserId).Distinct().ToList();
                if (!userIds.Any())
                {
                    return;
                }
                var users = linqAccess.Users.Where(u => userIds.Contains(u.Id)).ToList().ToDictionary(u => u.UserId, u => u);
                foreach (var pzeTableSet in records)
                {
                    var archiveSet = ObjectHelper.Clone<ArchiveTableSet, IPzeTableSet>(pzeTableSet);
                    // Records whose transponder id is not in the dictionary are skipped and never
                    // archived.
                    if (!transponders.TryGetValue(archiveSet.TransponderId, out var transponder))
                    {
                        continue;
                    }

                    // A missing user does not skip the record. It falls back to the "unknown"
                    // placeholder name on the next line.
                    users.TryGetValue(transponder.UserId, out var user);
                    user = user ?? new User { UserName = "unknown", LogonName = "unknown" };
                    // UserId comes from the transponder, replacing whatever the record carried.
                    archiveSet.UserId = transponder.UserId;
                    archiveSet.SaveAsName = UserStub.GetSaveAsName(user.UserName, user.LogonName);
                    archiveTableSets.Add(archiveSet);
                }
            }

            // Saving happens only after the read provider is disposed, with one commit for the
            // whole batch.
            using (var transaction = new Transaction(this, connection))
            {
                foreach (var archiveTableSet in archiveTableSets)
                {
                    transaction.Mapper.FlatSave(archiveTableSet);
                }
                transaction.Commit();
            }
        }
    }
}
