using System;
using TellaLin.Dao.Core;

namespace TellaLin.Dao.AuditTrail
{
  public interface IAuditDataSearch : IPagingContext
  {
    /// <summary>
    /// Only audit data from this time on (DateTime.MinValue: any time)
    /// </summary>
    DateTime Time { get; set; }
    Guid IdentityId { get; set; }
    /// <summary>
    /// Full name of the type of the audited objects
    /// </summary>
    string ObjectType { get; set; }
    Guid ObjectId { get; set; }
    Guid[] ParentAuditDataIds { get; set; }
    Guid[] ParentAuditObjectIds { get; set; }
    /// <summary>
    /// Load the object modifications of the audit data too
    /// </summary>
    bool IncludeDetails { get; set; }
  }
}
