/*
 * Entity contract for one field change inside an audited object, implemented by
 * AuditFieldModificationStub. Values are kept as strings, so properties of any type can be stored;
 * the property type travels as a name.
 */
using System;
using PrilaVia.Data;
using Newtonsoft.Json;
using TellaLin.Common.DataAccess;
using TellaLin.Enums.Core;

namespace TellaLin.Dao.AuditTrail
{
    /// <summary>
    /// Contract of AuditField.
    /// </summary>
    public interface IAuditFieldModification : IEntity
    {
        Modification Modification { get; set; }
        string OldValue { get; set; }
        string NewValue { get; set; }
        string OldDisplayValue { get; set; }
        string NewDisplayValue { get; set; }
        string PropertyName { get; set; }
        string DisplayName { get; set; }
        string TypeName { get; set; }
        bool IsForeignKey { get; set; }
        string ForeignType { get; set; }
    }
}
