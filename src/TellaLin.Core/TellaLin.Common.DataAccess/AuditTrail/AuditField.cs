/*
 * Holds one property's value read from a reloaded entity, so it can sit in a persistent object's
 * field list and later become a FieldModification. The public constructor takes the foreign type
 * from the property's ForeignKeyAttribute when the field is a foreign key. Clone goes through the
 * private constructor, which copies that foreign type directly instead of reading attributes
 * again, and carries over all three state flags.
 */
using System;
using PrilaVia.Data;

namespace TellaLin.Common.DataAccess.AuditTrail
{
    public class AuditField : IModification, ICloneable
    {
        /// <summary>
        /// All three flags start as true, and FieldModification checks IsNew first, so a fresh
        /// AuditField is reported as New unless a caller resets the flags.
        /// </summary>
        public bool IsModified { get; set; } = true;
        
        public bool IsDeleted { get; set; } = true;

        public bool IsNew { get; set; } = true;

        public AuditField(Type type, string propertyName, object value, bool isForeignKey, System.Reflection.PropertyInfo propertyInfo)
        {
            Type = type;
            PropertyName = propertyName;
            Value = value;
            IsForeignKey = isForeignKey;

            if (IsForeignKey)
            {
                // Precondition: a property marked as a foreign key carries at least one
                // ForeignKeyAttribute (inherited ones count), and the first one found supplies the
                // foreign type.
                var fkAttribute = propertyInfo.GetCustomAttributes(typeof(ForeignKeyAttribute), true)[0] as ForeignKeyAttribute;
                ForeignType = fkAttribute?.GetForeignType();
            }
        }

        private AuditField(Type type, string propertyName, object value, bool isForeignKey, Type foreignType)
        {
            Type = type;
            PropertyName = propertyName;
            Value = value;
            IsForeignKey = isForeignKey;
            ForeignType = foreignType;
        }

        public object Clone()
        {
            return new AuditField(Type, PropertyName, Value, IsForeignKey, ForeignType)
            {
                IsModified = IsModified,
                IsDeleted = IsDeleted,
                IsNew = IsNew
            };
        }

        public string PropertyName { get; }

        public object Value { get; }

        public Type Type { get; set; }

        public bool IsForeignKey { get; }

        public Type ForeignType { get; }
    }
}
