/*
 * Adds custom fields to an object's component-model properties. For each non-null instance, the
 * provider wraps the default descriptor in CustomFieldsCustomTypeDescriptor, which appends one
 * CustomFieldPropertyDescriptor per field of that instance to the base property list. Calls
 * without an instance get the plain default descriptor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace TellaLin.Core.Services.CustomFieldService
{
    public class CustomFieldsCustomTypeDescriptor : CustomTypeDescriptor
    {
        private readonly List<PropertyDescriptor> customFields =
            new List<PropertyDescriptor>();

        /// <summary>
        /// The descriptors are built once here from the owner's CustomFields, so fields added or
        /// removed later do not show through this descriptor. An instance that is not ICustomFields
        /// throws InvalidCastException.
        /// </summary>
        public CustomFieldsCustomTypeDescriptor(ICustomTypeDescriptor parent, object instance) : base(parent)
        {
            var customFieldsOwner = (ICustomFields)instance;
            customFields.AddRange(customFieldsOwner.CustomFields.Select(f => new CustomFieldPropertyDescriptor(f)));
        }

        /// <summary>
        /// Union also drops any custom descriptor that is equal to one already in the base list.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties()
        {
            return new PropertyDescriptorCollection(base.GetProperties()
                                                        .Cast<PropertyDescriptor>()
                                                        .Union(customFields)
                                                        .ToArray()
                                                   );
        }

        /// <summary>
        /// The custom fields are appended without the attribute filter, which narrows only the base
        /// properties.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return new PropertyDescriptorCollection(base.GetProperties(attributes)
                                                        .Cast<PropertyDescriptor>()
                                                        .Union(customFields)
                                                        .ToArray()
                                                    );
        }
    }


    public class CustomFieldTypeDescriptionProvider : TypeDescriptionProvider
    {
        private static readonly TypeDescriptionProvider defaultTypeProvider =
            TypeDescriptor.GetProvider(typeof(ICustomField));

        public CustomFieldTypeDescriptionProvider() : base(defaultTypeProvider)
        {
        }

        public override ICustomTypeDescriptor GetTypeDescriptor(System.Type objectType, object instance)
        {
            ICustomTypeDescriptor defaultDescriptor = base.GetTypeDescriptor(objectType, instance);
            return instance == null
                 ? defaultDescriptor
                 : new CustomFieldsCustomTypeDescriptor(defaultDescriptor, instance);
        }
    }
}
