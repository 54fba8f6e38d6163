/*
 * Declares the audit trail contract. It offers a search driven by an IAuditDataSearch and two
 * deletes: one for the audit data of given entities, and one for the data tied to a user deletion
 * described by an IUserDelete.
 */
using System.Collections.Generic;

using TellaLin.Dao.AuditTrail;
using TellaLin.Dao.Users;
using TellaLin.Interfaces.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Interfaces.AuditTrailService
{
    public interface IAuditTrailService : ITellaLinService
    {
        List<IAuditData> SearchAuditData(ITellaLinConnection connection, IAuditDataSearch auditDataSearch);
        void DeleteAuditDataForObjects(ITellaLinConnection connection, IEnumerable<IEntity> entities);
        void DeleteAuditDataFromUser(ITellaLinConnection connection, IUserDelete userDelete);
    }
}
