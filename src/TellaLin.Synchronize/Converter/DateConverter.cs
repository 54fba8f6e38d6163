/*
 * Formats a DateTime for WPF bindings as a short date string; DateTime.MinValue is shown as the
 * localized AllTime text instead, and converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using TellaLin.Synchronize.Resources;

namespace TellaLin.Synchronize.Converter
{
    public class DateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast throws on null or on any value that is not a DateTime.
            DateTime date = (DateTime)value;
            if (date == DateTime.MinValue)
            {
                return Resource.AllTime;
            }
            return date.ToShortDateString();
        } 

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
