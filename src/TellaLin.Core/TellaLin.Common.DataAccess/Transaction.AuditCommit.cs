using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TellaLin.Module.Infrastructure.Core.Backend;
using TellaLin.Dao.AuditTrail;
using TellaLin.Dao.Security;

namespace TellaLin.Common.DataAccess
{
    public partial class Transaction
    {
        /// <summary>
        /// Audit key (see AuditObjectModificationEvent.GetCacheKey) of the connection this thread last opened a mapper on.
        /// </summary>
        [ThreadStatic]
        internal static string AuditCacheKey;

        /// <summary>
        /// Collects the audit modifications of everything saved or deleted so far.
        /// </summary>
        public void Flush()
        {
            SafeCall(() =>
            {
                Mapper.Flush();
                modifications?.AddRange(GetModifications(Mapper.ObjectHash));
                Mapper.ObjectHash.Clear();
            });
        }

        /// <summary>
        /// Only the outermost transaction commits; a nested one leaves that to it. After the commit the
        /// collected modifications are published, as one list of AuditObjectModificationEvent, and returned.
        /// </summary>
        public List<IObjectModification> Commit()
        {
            if (IsNestedTransaction)
            {
                return new List<IObjectModification>();
            }

            Flush();
            SafeCall(() => Mapper.Commit());
            var committed = GetPendingModifications();
            if (committed.Count == 0)
            {
                return committed;
            }

            var identityId = (Thread.CurrentPrincipal?.Identity as TellaLinIdentity)?.UserId ?? Guid.Empty;
            var customerToken = (Thread.CurrentPrincipal as TellaLinPrincipal)?.CustomerToken;
            var events = modifications.Select(m => new AuditObjectModificationEvent { CacheKey = AuditCacheKey, Object = m, IdentityId = identityId, CustomerToken = customerToken }).ToList();
            modifications = new List<IObjectModification>();
            Aggregator.PublishMessage(events);
            return committed;
        }

        /// <summary>The audit modifications flushed so far and not yet committed.</summary>
        public List<IObjectModification> GetPendingModifications() => modifications ?? new List<IObjectModification>();
    }
}
