/*
 * Builds the property list of one CustomFieldsViewModel. It adds a descriptor for each entry of
 * the model's CustomFields to the properties the parent descriptor reports.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace TellaLin.Wpf.Common.UI.Controls
{
    public class CustomFieldsCustomTypeDescriptor : CustomTypeDescriptor
    {
        /// <summary>
        /// Filled once in the constructor, so later changes to the model's CustomFields do not show
        /// here.
        /// </summary>
        List<PropertyDescriptor> customFields = new List<PropertyDescriptor>();

        public CustomFieldsCustomTypeDescriptor(ICustomTypeDescriptor parent, object instance)
            : base(parent)
        {
            // Throws InvalidCastException if the instance is another type, and the Cast below
            // throws if any entry is not a CustomField.
            var model = (CustomFieldsViewModel)instance;

            customFields.AddRange(model.CustomFields.Cast<CustomField>().Select(f => new CustomFieldPropertyDescriptor(f)).Cast<PropertyDescriptor>());
        }

        public override PropertyDescriptorCollection GetProperties()
        {
            // Union lists the parent's properties first, then the custom ones, skipping any
            // descriptor equal to one already listed.
            return new PropertyDescriptorCollection(base.GetProperties().Cast<PropertyDescriptor>().Union(customFields).ToArray());
        }

        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // The attribute filter applies only to the parent's properties; custom fields are
            // always added.
            return new PropertyDescriptorCollection(base.GetProperties(attributes).Cast<PropertyDescriptor>().Union(customFields).ToArray());
        }
    }
}
