/*
 * Holds one custom field's definition and its current value. The constructor fixes every
 * descriptive member and they stay read-only; Value is the only settable one, so a caller can
 * change the content without building a new field.
 */
using TellaLin.Enums.Core;
using TellaLin.Enums.CustomFields;
using System;
using System.ComponentModel;
using TellaLin.Core.Services.Core;

namespace TellaLin.Core.Services.CustomFieldService
{
    [Serializable]
    public class CustomField : ICustomField
    {
        /// <summary>
        /// Parameters come in a different order from the properties: groupName is stored as Group
        /// and fieldType as CustomFieldType.
        /// </summary>
        public CustomField(Guid customFieldId, string accessPermission, bool isEditable, string groupName, string description, string name, Type dataType, object value, CustomFieldType fieldType)
        {
            Description = description;
            Name = name;
            DataType = dataType;
            Value = value;
            CustomFieldId = customFieldId;
            IsEditable = isEditable;
            AccessPermission = accessPermission;
            Group = groupName;
            CustomFieldType = fieldType;
        }

        public Guid CustomFieldId { get; }
        public object Value { get; set; }
        public string Name { get; }
        public string Description { get; }
        public Type DataType { get; }
        public bool IsEditable { get; }

        public string AccessPermission { get; }

        public string Group { get; }
        public CustomFieldType CustomFieldType { get; }
    }
}
