/*
 * Describes a field change with raw object values and Type metadata, unlike the string-based
 * IAuditFieldModification; only the values and display strings can be set.
 */
using System;
using PrilaVia.Data;
using PrilaVia.Data.Fields;
using TellaLin.Dao.AuditTrail;
using TellaLin.Enums.Core;

namespace TellaLin.Common.DataAccess.AuditTrail
{
    /// <summary>
    /// Contract of FieldModification.
    /// </summary>
    public interface IFieldModification
    {
        Modification Modification { get; }
        object OldValue { get; set; }
        object NewValue { get; set; }
        string OldDisplayValue { get; set; }
        string NewDisplayValue { get; set; }
        string Property { get; }
        Type Type { get; }
        bool IsForeignKey { get; }
        Type ForeignType { get; }
    }
}
