/*
 * Formats a DateTime for WPF bindings as its short date and short time joined by one space;
 * DateTime.MinValue is shown as the localized AllTime text, and converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using TellaLin.Synchronize.Resources;

namespace TellaLin.Synchronize.Converter
{
    public class DateTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime dateTime = (DateTime)value;
            // MinValue is treated as a sentinel and mapped to the resource text rather than
            // formatted.
            if (dateTime == DateTime.MinValue)
            {
                return Resource.AllTime;
            }
            return string.Format("{0} {1}", dateTime.ToShortDateString(), dateTime.ToShortTimeString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
