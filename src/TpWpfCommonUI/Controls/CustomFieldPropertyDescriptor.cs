/*
 * Exposes one custom field of a CustomFieldsViewModel as a read-write property. Reads and writes
 * go through the model's indexer, keyed by the field's name, and the property's type is the
 * field's DataType.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;

namespace TellaLin.Wpf.Common.UI.Controls
{
    public class CustomFieldPropertyDescriptor : PropertyDescriptor
    {
        public CustomField CustomField { get; private set; }
        /// <summary>
        /// The descriptor's name is the field's Name, and it carries no attributes.
        /// </summary>
        public CustomFieldPropertyDescriptor(CustomField customField)
            : base(customField.Name, new Attribute[0])
        {
            this.CustomField = customField;
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }
        public override Type ComponentType
        {
            get { return typeof(CustomFieldsViewModel); }
        }
        public override object GetValue(object component)
        {
            // A missing value of a value-type field comes back as that type's default, so an int
            // field with no entry reads as 0 instead of null.
            var o = ((CustomFieldsViewModel)component)[CustomField.Name];
            if (o == null && CustomField.DataType.IsValueType)
                o = Activator.CreateInstance(CustomField.DataType);
            return o;
        }
        public override bool IsReadOnly
        {
            get { return false; }
        }
        public override Type PropertyType
        {
            get { return this.CustomField.DataType; }
        }
        /// <summary>
        /// Does nothing; CanResetValue returns false.
        /// </summary>
        public override void ResetValue(object component)
        {
        }
        public override void SetValue(object component, object value)
        {
            ((CustomFieldsViewModel)component)[CustomField.Name] = value;
        }
        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }
    }
}
