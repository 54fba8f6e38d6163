/*
 * Holds one custom field's id, editability, name, type and changeable value, and answers the rest
 * of ICustomField with fixed values.
 */
using System;
using System.Windows.Controls;
using TellaLin.Core.Services.CustomFieldService;
using TellaLin.Enums.CustomFields;

namespace TellaLin.Wpf.Common.UI.Controls
{
    /// <summary>
    /// A user-defined field; Name is also the key used to read and write its value on
    /// CustomFieldsViewModel.
    /// </summary>
    public class CustomField : ICustomField
    {
        /// <summary>
        /// Only Value can change after construction; the other arguments are stored as given, with
        /// no check for null or for a value that doesn't match dataType.
        /// </summary>
        public CustomField(Guid customFieldId, bool isEditable, string name, Type dataType, object value)
        {
            this.IsEditable = isEditable;
            this.Name = name;
            this.DataType = dataType;
            this.Value = value;
            this.CustomFieldId = customFieldId;
        }

        public Guid CustomFieldId { get; }
        public object Value { get; set; }
        public string Name { get; }
        public Type DataType { get; }
        public bool IsEditable { get; }
        /// <summary>
        /// Description always equals Name; the three members below always return null, null and
        /// CustomFieldType's default.
        /// </summary>
        public string Description => Name;
        public string AccessPermission => null;
        public string Group => null;
        public CustomFieldType CustomFieldType => default;
    }
}
