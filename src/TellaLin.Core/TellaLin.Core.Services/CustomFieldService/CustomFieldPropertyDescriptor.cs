/*
 * Exposes one custom field as a component-model property on any object that implements
 * ICustomFields. Both constructors name the property after the field and attach a
 * UIDescriptionAttribute built from the field's description, access permission and group. Reads
 * and writes go through the owner's string indexer, keyed by that name.
 */
using TellaLin.Enums.Core;
using System;
using System.ComponentModel;

namespace TellaLin.Core.Services.CustomFieldService
{
    public class CustomFieldPropertyDescriptor : PropertyDescriptor
    {
        public ICustomField CustomField { get; private set; }

        public CustomFieldPropertyDescriptor(ICustomField customField) : base(customField.Name, new Attribute[] { new UIDescriptionAttribute(null, customField.Description, customField.AccessPermission)
        {
            Group = customField.Group
        }})
        {
            CustomField = customField;
        }

        /// <summary>
        /// Works like the single-argument constructor but also sets the attribute's ToolTip to the
        /// given text.
        /// </summary>
        public CustomFieldPropertyDescriptor(ICustomField customField, string toolTipProperty) : base(customField.Name,
            new Attribute[]
            {
                new UIDescriptionAttribute(null, customField.Description, customField.AccessPermission)
                {
                    Group = customField.Group,
                    ToolTip = toolTipProperty
                }
            })
        {
            CustomField = customField;
        }

        /// <summary>
        /// Reset is never offered, which matches ResetValue throwing.
        /// </summary>
        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override Type ComponentType => typeof(ICustomFields);

        /// <summary>
        /// A null from the indexer becomes a default instance for value types, so an int field
        /// reads as 0 and a bool field as false; reference types return null.
        /// </summary>
        public override object GetValue(object component)
        {
            object retVal = ((ICustomFields)component)[CustomField.Name];

            if (retVal == null)
            {
                if (!CustomField.DataType.IsValueType)
                {
                    return null;
                }
                retVal = Activator.CreateInstance(CustomField.DataType);
            }

            return retVal;
        }

        public override bool IsReadOnly => false;

        public override Type PropertyType => CustomField.DataType;

        public override void ResetValue(object component)
        {
            throw new NotSupportedException();
        }

        public override void SetValue(object component, object value)
        {
            ((ICustomFields)component)[CustomField.Name] = value;
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }
    }
}
