/*
 * Formats a bound value for display by appending the localized seconds label after a space.
 * Converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using TellaLin.Studio.Resources;

namespace TellaLin.Studio.Converter
{
    public class IntegerToSecondConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value of 60 renders as 60, a space, then the label. A null value renders as a
            // space and the label.
            return $"{value} {TellaLinStudioStrings.Second}";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
