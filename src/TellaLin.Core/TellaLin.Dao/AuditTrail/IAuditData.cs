/*
 * Entity contract for one audit record, implemented by AuditDataStub. It covers the acting
 * principal and identity, timing, descriptive text, an optional group id, origin, fault and audit
 * type.
 */
using System;
using System.Collections.Generic;
using PrilaVia.Data;
using PrilaVia.Data.Repository.EntityRelation;
using PrilaVia.Utils;
using TellaLin.Common.DataAccess;
using TellaLin.Enums.Users;

namespace TellaLin.Dao.AuditTrail
{
    /// <summary>
    /// Contract of AuditData.
    /// </summary>
    public interface IAuditData : IEntity
    {
        DateTime Time { get; set; }
        int ChangeId { get; set; }
        DateTime StartDate { get; set; }
        DateTime EndDate { get; set; }
        UserAccountType UserAccountType { get; set; }
        Guid PrincipalId { get; set; }
        string PrincipalName { get; set; }
        Guid IdentityId { get; set; }
        string IdentityName { get; set; }
        string Title { get; set; }
        string Description { get; set; }
        Guid? GroupId { get; set; }
        string Origin { get; set; }
        string Fault { get; set; }
        AuditType AuditType { get; set; }
        /// <summary>
        /// Holds object-level changes, each of which holds its field-level changes, so a record
        /// forms a record, object, field tree.
        /// </summary>
        List<IAuditObjectModification> ObjectModifications { get; set; }
    }
}
