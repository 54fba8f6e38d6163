/*
 * Turns one changed field into an audit record holding its old and new values, the property name
 * and type, and any foreign-key target type. It can be built from a tracked Field or from an
 * AuditField snapshot. The display strings are left empty here; Transaction.GetModifications fills
 * them for foreign keys.
 */
using System;
using PrilaVia.Data;
using PrilaVia.Data.Fields;
using TellaLin.Dao.AuditTrail;
using TellaLin.Enums.Core;

namespace TellaLin.Common.DataAccess.AuditTrail
{
    public class FieldModification : IFieldModification
    {
        public Modification Modification { get; }
        public object OldValue { get; set; }
        public object NewValue { get; set; }
        public string OldDisplayValue { get; set; }
        public string NewDisplayValue { get; set; }
        public string Property { get; }
        public Type Type { get; }
        public bool IsForeignKey { get; }
        public Type ForeignType { get; }

        public FieldModification(Field field)
        {
            // Only one flag is recorded, with precedence New, then Delete, then Modify. A field
            // that is both new and modified is recorded as New only. A field with none of the
            // flags keeps the default Modification value.
            if (field.IsNew)
            {
                Modification |= Modification.New;
            }
            else if (field.IsDeleted)
            {
                Modification |= Modification.Delete;
            }
            else if (field.IsModified)
            {
                Modification |= Modification.Modify;
            }

            OldValue = field.OldValue;
            NewValue = field.Value;
            Property = field.PropertyName;
            Type = field.Type;
            // Foreign-key status comes from the field's mapping meta info, and the target type
            // from the ForeignKeyAttribute on the mapped property.
            IsForeignKey = field.FieldDescription.CustomProperty.MetaInfo.IsForeignKey;
            if (IsForeignKey) { 
                var fkAttribute = field.FieldDescription.CustomProperty.PropertyInfo.GetCustomAttributes(typeof(ForeignKeyAttribute), true)[0] as ForeignKeyAttribute;
                ForeignType = fkAttribute?.GetForeignType();
            }
        }

        public FieldModification(AuditField field)
        {
            if (field.IsNew)
            {
                Modification |= Modification.New;
            }
            else if (field.IsDeleted)
            {
                Modification |= Modification.Delete;
            }
            else if (field.IsModified)
            {
                Modification |= Modification.Modify;
            }

            // An AuditField carries only the value read from the database before the change. That
            // value becomes OldValue and NewValue stays null, which later makes the new display
            // value empty.
            OldValue = field.Value;
            NewValue = null;
            Property = field.PropertyName;
            Type = field.Type;
            IsForeignKey = field.IsForeignKey;
            ForeignType = field.ForeignType;
        }
    }
}
