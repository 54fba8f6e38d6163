/*
 * Reads and writes transponders, resolving each one's user from the shared user list and keeping
 * its device links in DF_TRANSPONDER_DEVICE. LoadTransponders is the single read path: it loads
 * all rows or one by id and attaches users by UserId; SearchForTransponder filters that full set
 * in memory and may page it. Saving replaces each transponder's device links inside one
 * transaction for the whole batch, and EnhanceTransponderWithUserId is meant to run first so
 * transponders known only by logon name get a UserId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Data;
using PrilaVia.Data.Queries;
using PrilaVia.Utils;
using PrilaVia.Utils.Logging;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Datafox.DataAccessLayer.Database
{
    /// <summary>
    /// DAO for transponders, their users and their device links (DF_TRANSPONDER_DEVICE).
    /// </summary>
    public class TransponderStorage : DatafoxDataAccessBase, ITransponderStorage
    {
        public TransponderStorage(ITechLogService logService)
            : base(logService)
        {
        }

        public IEnumerable<ITransponder> SearchForTransponder(ITellaLinConnection connection, ITransponderSearch searchFields)
        {
            TechLogService.LogMethodInvocation(GetType(), nameof(SearchForTransponder), searchFields);
            IEnumerable<Transponder> result = LoadTransponders(connection, null);
            // Without search fields every loaded transponder is returned, unfiltered and unpaged.
            if (searchFields == null)
            {
                return result.ToList();
            }

            if (!string.IsNullOrEmpty(searchFields.TransponderId))
            {
                // Transponder id matching is case-sensitive: strict search requires a prefix,
                // loose search any substring.
                result = searchFields.IsStrictSearch
                    ? result.Where(t => t.TransponderId.StartsWith(searchFields.TransponderId))
                    : result.Where(t => t.TransponderId.Contains(searchFields.TransponderId));
            }

            // Guid.Empty means no user filter.
            if (searchFields.UserId != Guid.Empty)
            {
                result = result.Where(t => t.UserId == searchFields.UserId);
            }

            if (!string.IsNullOrEmpty(searchFields.UserName))
            {
                // The user-name term matches either the user name or the logon name; transponders
                // without a user never match.
                result = result.Where(t => Matches(t.User?.UserName, searchFields.UserName, searchFields.IsStrictSearch)
                                           || Matches(t.User?.LogonName, searchFields.UserName, searchFields.IsStrictSearch));
            }

            if (!string.IsNullOrEmpty(searchFields.UserCode))
            {
                result = result.Where(t => Matches(t.User?.UserCode, searchFields.UserCode, searchFields.IsStrictSearch));
            }

            // Paging applies only when the search object is also an IPagingContext with LastRow
            // above 0 and below int.MaxValue; FirstRow 10 and LastRow 30 skip 10 rows and take 20.
            if (searchFields is IPagingContext paging && paging.LastRow > 0 && paging.LastRow < int.MaxValue)
            {
                result = result.Skip(paging.FirstRow).Take(paging.LastRow - paging.FirstRow);
            }

            return result.ToList();
        }

        public void SaveTransponderData(ITellaLinConnection connection, IEnumerable<ITransponder> transponder)
        {
            if (transponder == null)
            {
                throw new ArgumentNullException(nameof(transponder));
            }

            TechLogService.LogMethodInvocation(GetType(), nameof(SaveTransponderData), transponder);
            using (var trans = new Transaction(this, connection))
            {
                var persister = (INativePersister)trans.Mapper.Persister;
                // All items share one transaction, committed only after every transponder and its
                // links are written.
                foreach (var item in transponder)
                {
                    var dbTransponder = ObjectHelper.Clone<Transponder, ITransponder>(item);
                    // UserId is copied from the source item explicitly after cloning, so the saved
                    // row carries the id set by EnhanceTransponderWithUserId.
                    dbTransponder.UserId = item.UserId;
                    trans.Mapper.FlatSave(dbTransponder);
                    // Old device links are deleted and the current ValidPzeMasters written back; a
                    // null list leaves the transponder with no links.
                    persister.ExecuteWithParameter("DELETE FROM #SR#DF_TRANSPONDER_DEVICE WHERE PARENTOBJECT=@p01", dbTransponder.Id);
                    foreach (var device in item.ValidPzeMasters ?? new List<IDevice>())
                    {
                        persister.ExecuteWithParameter("INSERT INTO #SR#DF_TRANSPONDER_DEVICE (PARENTOBJECT, PROPERTY) VALUES (@p01, @p02)", dbTransponder.Id, device.Id);
                    }
                }

                trans.Commit();
            }
        }

        public ITransponder LoadTransponderData(ITellaLinConnection connection, Guid transponderId)
        {
            TechLogService.LogMethodInvocation(GetType(), nameof(LoadTransponderData), transponderId);
            return LoadTransponders(connection, transponderId).FirstOrDefault();
        }

        public void DeleteTransponderData(ITellaLinConnection connection, IEnumerable<Guid> transponderIds)
        {
            if (transponderIds == null)
            {
                throw new ArgumentNullException(nameof(transponderIds));
            }

            TechLogService.LogMethodInvocation(GetType(), nameof(DeleteTransponderData), transponderIds);
            using (var trans = new Transaction(this, connection))
            {
                var persister = (INativePersister)trans.Mapper.Persister;
                foreach (var id in transponderIds)
                {
                    // Link rows go before the transponder row, for every id in the same
                    // transaction.
                    persister.ExecuteWithParameter("DELETE FROM #SR#DF_TRANSPONDER_DEVICE WHERE PARENTOBJECT=@p01", id);
                    persister.ExecuteWithParameter("DELETE FROM #SR#DF_TRANSPONDER WHERE ID=@p01", id);
                }

                trans.Commit();
            }
        }

        /// <summary>
        /// Sets UserId (and User) of transponders that carry only a user's logon name.
        /// </summary>
        public void EnhanceTransponderWithUserId(ITellaLinConnection connection, List<ITransponder> transponder)
        {
            using (var provider = new LinqProvider(connection))
            {
                var users = provider.Users.ToList();
                // Only transponders without a UserId but with a User object are looked at; the
                // match is the first user whose logon name is equal ignoring case, and unmatched
                // items stay unchanged.
                foreach (var item in transponder.Where(t => t.UserId == Guid.Empty && t.User != null))
                {
                    var user = users.FirstOrDefault(u => string.Equals(u.LogonName, item.User.LogonName, StringComparison.OrdinalIgnoreCase));
                    if (user != null)
                    {
                        item.User = user;
                        item.UserId = user.UserId;
                    }
                }
            }
        }

        /// <summary>
        /// Strict matching means a case-insensitive suffix, loose matching a case-insensitive
        /// substring; a null value never matches.
        /// </summary>
        private static bool Matches(string value, string search, bool strict) =>
            value != null && (strict
                ? value.EndsWith(search, StringComparison.OrdinalIgnoreCase)
                : value.IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0);

        private List<Transponder> LoadTransponders(ITellaLinConnection connection, Guid? id)
        {
            using (var provider = new LinqProvider(connection))
            {
                var condition = id == null ? null : new AndCondition(typeof(Transponder), nameof(Transponder.Id), id.Value);
                var transponders = provider.Mapper.Select(typeof(Transponder), condition, null, 1).Cast<Transponder>().ToList();
                // ToDictionary throws if two users share a UserId.
                var users = provider.Users.ToList().ToDictionary(u => u.UserId);
                foreach (var transponder in transponders)
                {
                    // A UserId with no matching user sets User to null but keeps the stored
                    // UserId.
                    users.TryGetValue(transponder.UserId, out var user);
                    transponder.User = user;
                    transponder.UserId = user?.UserId ?? transponder.UserId;
                }

                return transponders;
            }
        }
    }
}
