/*
 * Formats a duration as short localized text in hours and minutes. The duration comes in as a
 * double or a TimeSpan, and TimeHelper turns a double into a TimeSpan; any other input yields an
 * empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using PrilaVia.Utils;
using TellaLin.Wpf.Extensions.Resources;

namespace TellaLin.Wpf.Extensions.Converter
{
    public class DoubleToTimeConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            TimeSpan ts;
            if (value is double)
            {
                ts = TimeHelper.ToTimeSpan((double) value);
            }
            else if (value is TimeSpan)
            {
                ts = (TimeSpan) value;
            }
            else
            {
                return string.Empty;
            }

            // Hours come from TimeHelper's rounded total, while minutes use the truncated
            // TotalMinutes, which decides the under-one-minute case.
            var hours = (int) TimeHelper.TotalHoursRounded(ts);
            var allMinutes = (int) ts.TotalMinutes;

            if (hours < 1)
            {
                if (allMinutes < 1)
                {
                    return CoreStrings.Time_Less;
                }

                // Under one hour only the minute component is shown, e.g. 45 minutes gives 45
                // followed by the minutes shortcut.
                return string.Format("{0}{1}",
                    ts.Minutes,
                    CoreStrings.Shortcut_Minutes);
            }

                // Minutes are padded to two digits, e.g. 2 hours 5 minutes gives 2, the hours
                // shortcut, a space, then 05 and the minutes shortcut.
                return string.Format("{0}{1} {2}{3}",
                    hours,
                    CoreStrings.Shortcut_Hours,
                    ts.Minutes.ToString("00"),
                    CoreStrings.Shortcut_Minutes);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
