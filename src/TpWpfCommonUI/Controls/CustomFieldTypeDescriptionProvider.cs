/*
 * Adds custom fields to type description of CustomFieldsViewModel. For an instance, it wraps the
 * default descriptor in a CustomFieldsCustomTypeDescriptor holding that instance's fields. Without
 * an instance, it returns the default descriptor unchanged.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;

namespace TellaLin.Wpf.Common.UI.Controls
{
    public class CustomFieldTypeDescriptionProvider : TypeDescriptionProvider
    {
        /// <summary>
        /// Taken once, when the class is initialised, and passed to the base so that base calls
        /// fall through to it.
        /// </summary>
        static TypeDescriptionProvider defaultTypeProvider = TypeDescriptor.GetProvider(typeof(CustomFieldsViewModel));

        public CustomFieldTypeDescriptionProvider()
            : base(defaultTypeProvider)
        {
        }

        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            ICustomTypeDescriptor defaultDescriptor
                                        = base.GetTypeDescriptor(objectType, instance);

            // Fields belong to each model, so a request for the type alone (null instance) gets
            // only the default properties.
            if (instance != null)
            {
                ICustomTypeDescriptor typeDesc = new CustomFieldsCustomTypeDescriptor(
                                                                defaultDescriptor, instance);
                return typeDesc;
            }
            else
            {
                return defaultDescriptor;
            }
        }
    }
}
