/*
 * Entity contract for one changed object within an audit record, implemented by
 * AuditObjectModificationStub. It gives the object's identity, the modification kind, parent and
 * user ids, descriptive text, and its field changes both as JSON and as a typed list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Data;
using PrilaVia.Utils;
using Newtonsoft.Json;
using TellaLin.Common.DataAccess;
using TellaLin.Enums.Core;

namespace TellaLin.Dao.AuditTrail
{
    /// <summary>
    /// Contract of AuditObject.
    /// </summary>
    public interface IAuditObjectModification : IEntity
    {
        Guid ParentDataId { get; set; }
        Modification Modification { get; set; }
        string ObjectType { get; set; }
        Guid ObjectId { get; set; }
        string DisplayName { get; set; }
        string AdditionalInfo { get; set; }
        Guid ParentObjectId { get; set; }
        Guid UserId { get; set; }
        string TimeEntryDescription { get; set; }
        string FieldModificationJson { get; set; }
        List<IAuditFieldModification> FieldModifications { get; set; }
    }
}
