/*
 * Collapses an element when the bound enum value is among the '|'-separated names in the parameter
 * and shows it otherwise, the reverse of EnumToVisibilityConverter.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace TellaLin.Wpf.Extensions.Converter
{
    public class EnumToInvertedVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var targets = parameter as string;
            if (targets == null)
                return DependencyProperty.UnsetValue;

            // A null parameter or an undefined value gives UnsetValue; names are parsed
            // case-insensitively and an unknown name throws.
            if (!Enum.IsDefined(value.GetType(), value))
                return DependencyProperty.UnsetValue;

            var actualValue = value;
            var possibleValues = targets
                .Split(new[] {'|'}, StringSplitOptions.RemoveEmptyEntries)
                .Select(p => Enum.Parse(value.GetType(), p, true))
                .ToArray();

            return possibleValues.Contains(actualValue) ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// Binding back returns the Visibility unchanged, without mapping it to an enum.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        #endregion
    }
}
