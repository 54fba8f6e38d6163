/*
 * Publishes a start event when an audited action begins and an end event when it is disposed, both
 * through Aggregator. The constructor reads the caller's identity from the thread principal, runs
 * the title and hint delegates once and publishes the start event right away. Dispose publishes
 * the end event. Both events carry the same cache key taken from the connection. Fault is read
 * only at disposal, so callers must set it before then, usually inside a using block.
 */
using System;
using System.Threading;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Dao.AuditTrail;
using TellaLin.Dao.Security;
using TellaLin.Module.Infrastructure.Core.Backend;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Core.Services.Core
{
    /// <summary>
    /// Brackets one audited service action: announces the region when created and closes it with
    /// its Fault when disposed; the audit trail collects the object modifications in between.
    /// </summary>
    public sealed class AuditRegion : IDisposable
    {
        /// <summary>
        /// Computed once from the connection and sent unchanged with both the start and the end
        /// event.
        /// </summary>
        private readonly string cacheKey;
        private readonly string globalKey;

        public TpFault Fault { get; set; }

        /// <summary>
        /// The hint is formatted with the replacements; ids among them are shown by name in the
        /// audit trail.
        /// </summary>
        public AuditRegion(ITellaLinConnection connection, string origin, AuditType auditType, Func<string> title, Func<string> hint, params object[] replacements)
            : this(connection, origin, auditType, null, null, title, hint, replacements)
        {
        }

        /// <summary>
        /// Single-day form, which passes the same date as both the start date and the end date.
        /// </summary>
        public AuditRegion(ITellaLinConnection connection, string origin, AuditType auditType, DateTime date, Func<string> title, Func<string> hint, params object[] replacements)
            : this(connection, origin, auditType, date, date, title, hint, replacements)
        {
        }

        /// <summary>
        /// Requires a non-null connection, title and hint: the connection's ConnectionString is
        /// read and both delegates are invoked here. A null date is sent as DateTime.MinValue.
        /// </summary>
        public AuditRegion(ITellaLinConnection connection, string origin, AuditType auditType, DateTime? startDate, DateTime? endDate, Func<string> title, Func<string> hint, params object[] replacements)
        {
            cacheKey = AuditObjectModificationEvent.GetCacheKey(connection);
            // The cast gives null when the thread principal is of another type. The later ?. and
            // ?? guards then yield Guid.Empty ids and a false technical-account flag instead of
            // throwing.
            var principal = Thread.CurrentPrincipal as TellaLinPrincipal;
            var principalId = principal?.LogonUserId ?? Guid.Empty;
            // IdentityId differs from PrincipalId only when the identity is a TellaLinIdentity,
            // and otherwise falls back to the principal id. Time is local time, not UTC.
            var start = new AuditRegionStartEvent
            {
                CacheKey = cacheKey,
                ConnectionString = connection.ConnectionString,
                AuditType = auditType,
                Origin = origin,
                PrincipalId = principalId,
                IdentityId = principal?.Identity is TellaLinIdentity identity ? identity.UserId : principalId,
                IsTechnicalAccount = principal?.IsTechnicalAccount ?? false,
                Title = title(),
                Hint = hint(),
                Replacements = replacements,
                Time = DateTime.Now,
                StartDate = startDate ?? DateTime.MinValue,
                EndDate = endDate ?? DateTime.MinValue
            };
            // The principal id and the evaluated title are joined with no separator, so Guid.Empty
            // with title "Save" gives the empty guid's text followed by "Save".
            globalKey = principalId + start.Title;
            // Published during construction, so the start event always comes before any work done
            // inside the region.
            Aggregator.PublishMessage(start);
        }

        public void Dispose()
        {
            // Sends whatever Fault holds at this moment, which may be null.
            Aggregator.PublishMessage(new AuditRegionEndEvent { CacheKey = cacheKey, GlobalKey = globalKey, Fault = Fault });
        }
    }
}
