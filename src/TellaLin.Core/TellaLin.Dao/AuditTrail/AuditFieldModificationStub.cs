/*
 * Serializable implementation of IAuditFieldModification for one changed property. It keeps the
 * old and new values and their display forms as strings, the property, display and type names, and
 * whether the field is a foreign key and to which type.
 */
using TellaLin.Dao.Core;
using Newtonsoft.Json;
using PrilaVia.Data;
using System;
using TellaLin.Common.DataAccess;
using TellaLin.Enums.Core;

namespace TellaLin.Dao.AuditTrail
{
    [Serializable]
    public class AuditFieldModificationStub : EntityStub, IAuditFieldModification
    {
        public Modification Modification { get; set; }
        public string OldValue { get; set; }
        public string NewValue { get; set; }
        public string OldDisplayValue { get; set; }
        public string NewDisplayValue { get; set; }
        public string PropertyName { get; set; }
        public string DisplayName { get; set; }
        public string TypeName { get; set; }
        public bool IsForeignKey { get; set; }
        public string ForeignType { get; set; }
    }
}
