/*
 * Shows an element only when the bound enum value matches one of the '|'-separated names in the
 * parameter, e.g. "A|B" keeps it visible for A or B and collapses it otherwise.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace TellaLin.Wpf.Extensions.Converter
{
    public class EnumToVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var targets = parameter as string;
            if (targets == null)
                return DependencyProperty.UnsetValue;

            // A null parameter or an undefined value, like an unnamed flags combination, yields
            // UnsetValue.
            if (!Enum.IsDefined(value.GetType(), value))
                return DependencyProperty.UnsetValue;

            var actualValue = value;
            var possibleValues = targets
                .Split(new[] {'|'}, StringSplitOptions.RemoveEmptyEntries)
                .Select(p => Enum.Parse(value.GetType(), p, true))
                .ToArray();

            return possibleValues.Contains(actualValue) ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Binding back passes the value through untouched.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        #endregion
    }
}
