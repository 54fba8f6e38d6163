/*
 * An EnumConverter that, for string targets, returns the text
 * UIDescriptionAttribute.GetDisplayValue yields for a member. It falls back to normal enum
 * conversion when none is found, the value is null, or the target is another type.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace TellaLin.Enums.Core
{
    /// <summary>
    /// Converts enum members to their UIDescription text.
    /// </summary>
    public class UITypeConverter : EnumConverter
    {
        public UITypeConverter(Type type) : base(type) { }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value != null && UIDescriptionAttribute.GetDisplayValue(EnumType, value, out var text))
                return text;
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
