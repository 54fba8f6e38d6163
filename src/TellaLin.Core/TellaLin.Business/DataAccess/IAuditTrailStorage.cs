/*
 * Storage contract for audit data: saving one record, loading by date, searching by criteria, and
 * deleting by user or by object.
 */
using System;
using System.Collections.Generic;
using TellaLin.Dao.AuditTrail;
using TellaLin.Dao.Users;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.DataAccess
{
    public interface IAuditTrailStorage
    {
        void SaveAuditData(ITellaLinConnection connection, IAuditData auditData);
        List<IAuditData> LoadAuditData(ITellaLinConnection connection, DateTime searchDate);
        List<IAuditData> SearchAuditData(ITellaLinConnection connection, IAuditDataSearch auditDataSearch);
        List<IAuditObjectModification> SearchAuditObjectModification(ITellaLinConnection connection, IAuditDataSearch auditDataSearch);
        /// <summary>
        /// Takes a runtime Type and an untyped key value, so one method serves audited objects of
        /// any entity type.
        /// </summary>
        IAuditDisplay LoadAuditObject(ITellaLinConnection connection, Type foreignType, object value);
        void DeleteAuditDataFromUser(ITellaLinConnection connection, IUserDelete userDelete);
        /// <summary>
        /// Identifies the object by a type name string plus entity id, unlike the Type-based lookup
        /// above.
        /// </summary>
        void DeleteAuditDataForObject(ITellaLinConnection connection, string typeName, Guid entityId);
    }
}
