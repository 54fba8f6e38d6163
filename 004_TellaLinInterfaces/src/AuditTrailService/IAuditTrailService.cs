using System.Collections.Generic;

using TellaLin.Dao.AuditTrail;
using TellaLin.Interfaces.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Interfaces.AuditTrailService
{
    public interface IAuditTrailService : ITellaLinService
    {
        List<IAuditData> SearchAuditData(ITellaLinConnection connection, IAuditDataSearch auditDataSearch);
    }
}
