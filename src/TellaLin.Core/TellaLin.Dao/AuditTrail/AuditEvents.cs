using System;
using System.Collections.Generic;
using System.Threading;
using TellaLin.Common.DataAccess;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.AuditTrail
{
    /// <summary>
    /// Opens an audited region; the object modifications committed under its CacheKey collect in Modifications.
    /// </summary>
    public class AuditRegionStartEvent
    {
        public string CacheKey { get; set; }
        public string ConnectionString { get; set; }
        public AuditType AuditType { get; set; }
        public string Origin { get; set; }
        public Guid PrincipalId { get; set; }
        public Guid IdentityId { get; set; }
        public bool IsTechnicalAccount { get; set; }
        public string Title { get; set; }
        public string Hint { get; set; }
        public object[] Replacements { get; set; }
        public DateTime Time { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public List<AuditObjectModificationEvent> Modifications { get; } = new List<AuditObjectModificationEvent>();

        /// <summary>
        /// The hint with the replacements filled in; throws FormatException when they do not fit.
        /// </summary>
        public string Description => Replacements == null || Replacements.Length == 0 ? Hint : string.Format(Hint ?? string.Empty, Replacements);
    }

    public class AuditRegionEndEvent
    {
        public string CacheKey { get; set; }
        public string GlobalKey { get; set; }
        public TpFault Fault { get; set; }
    }

    /// <summary>
    /// One audited object that a committed transaction created, saved or deleted.
    /// </summary>
    public class AuditObjectModificationEvent
    {
        public string CacheKey { get; set; }
        public IObjectModification Object { get; set; }
        public Guid IdentityId { get; set; }
        public string CustomerToken { get; set; }

        /// <summary>
        /// Regions and the modifications saved inside them meet under this key: one per database and thread.
        /// </summary>
        public static string GetCacheKey(ITellaLinConnection connection) =>
            connection.ConnectionString + "#" + Thread.CurrentThread.ManagedThreadId;
    }

    /// <summary>
    /// An audited region whose audit data has been stored.
    /// </summary>
    public class AuditRegionCompleteEvent
    {
        public IAuditData AuditData { get; set; }
        public ITellaLinConnection Connection { get; set; }
        public bool IsTechnicalAccount { get; set; }
    }
}
