/*
 * Maps an enum value to true when it is among the names listed in the parameter. ConvertBack turns
 * a true bool back into the named value.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace TellaLin.Wpf.Extensions.Converter
{
    public class EnumBooleanConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var targets = parameter as string;
            if (targets == null)
                return DependencyProperty.UnsetValue;

            // A value not defined in its enum, such as a combination of flags, yields UnsetValue;
            // a null value throws on GetType.
            if (!Enum.IsDefined(value.GetType(), value))
                return DependencyProperty.UnsetValue;

            var actualValue = value;
            // The parameter is split on '|' and each name is parsed case-insensitively, so
            // "Red|green" matches both; an unknown name makes Enum.Parse throw.
            var possibleValues = targets
                .Split(new[] {'|'}, StringSplitOptions.RemoveEmptyEntries)
                .Select(p => Enum.Parse(value.GetType(), p, true))
                .ToArray();

            return possibleValues.Contains(actualValue);
        }

        /// <summary>
        /// Returns the parameter's enum value when the incoming bool is true (nothing when it is
        /// false), so the parameter should name exactly one member.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A false value leaves the source unchanged; a value that is not a bool falls through
            // and is treated like true.
            if (value is bool && !(bool)value)
                return Binding.DoNothing;

            var assignValue = parameter as string;
            if (assignValue == null)
                return DependencyProperty.UnsetValue;

            return Enum.Parse(targetType, assignValue, true);
        }

        #endregion
    }
}
