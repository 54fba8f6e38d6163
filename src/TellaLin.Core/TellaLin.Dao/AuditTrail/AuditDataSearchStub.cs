/*
 * Serializable search criteria for audit data. They add a time, an identity, an object type and
 * id, arrays of parent audit data and object ids, and a details flag to the inherited paging
 * window.
 */
using System;
using TellaLin.Dao.Core;

namespace TellaLin.Dao.AuditTrail
{
    [Serializable]
    public class AuditDataSearchStub : PagingContextStub, IAuditDataSearch
    {
        public DateTime Time { get; set; }
        public Guid IdentityId { get; set; }
        public string ObjectType { get; set; }
        public Guid ObjectId { get; set; }
        public Guid[] ParentAuditDataIds { get; set; }
        public Guid[] ParentAuditObjectIds { get; set; }
        public bool IncludeDetails { get; set; }
    }
}
