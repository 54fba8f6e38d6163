/*
 * Divides a number by 100 in one direction, and parses text that has percent signs in the other.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace TellaLin.Wpf.Extensions.Converter
{
    public class PercentageConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // E.g. 25.0 becomes 0.25; a boxed value that is not a double throws.
            return (double) value/100;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double d;
            // "25%" parses to 25, using the binding culture; text that cannot be parsed is
            // returned as is.
            if (double.TryParse(value.ToString().Trim('%'), NumberStyles.Any, culture, out d))
            {
                return d;
            }

            return value;
        }

        #endregion
    }
}
