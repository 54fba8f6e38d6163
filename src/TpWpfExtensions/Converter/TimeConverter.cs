/*
 * Formats a nullable DateTime as a short time in the current UI culture, or a TimeSpan as a
 * clock-style duration. Null, DateTime.MinValue and TimeSpan.Zero all show the Time_Empty text.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Data;
using TellaLin.Wpf.Extensions.Resources;

namespace TellaLin.Wpf.Extensions.Converter
{
    public class TimeConverter : IValueConverter
    {
        #region IValueConverter Members

        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return CoreStrings.Time_Empty;
            }

            // A boxed DateTime also passes this test, so plain DateTime values are handled here.
            if (value is DateTime?)
            {
                var date = (DateTime?) value;
                if (date == null || date == DateTime.MinValue)
                {
                    return CoreStrings.Time_Empty;
                }

                // Uses the short time pattern of the current thread's UI culture, not the culture
                // argument.
                return date.Value.ToString(Thread.CurrentThread.CurrentUICulture.DateTimeFormat.ShortTimePattern);
            }

            if (value is TimeSpan?)
            {
                var ts = (TimeSpan?) value;
                if (ts == null || ts == TimeSpan.Zero)
                {
                    return CoreStrings.Time_Empty;
                }

                // A negative span shows the Time_LessZero text instead of a signed value.
                if (ts.Value.TotalSeconds < 0)
                {
                    return CoreStrings.Time_LessZero;
                }

                // Days are folded into hours so spans over a day keep counting up, e.g. 1 day 2 h
                // 3 min 4 s gives 26:03:04.
                var hours = ts.Value.Hours + ts.Value.Days*24;

                if (hours > 0)
                {
                    return string.Format("{0:####00}:{1:00}:{2:00}", hours, ts.Value.Minutes, ts.Value.Seconds);
                }

                // Under an hour only minutes and seconds show, e.g. 5 min 9 s gives 05:09.
                return String.Format("{0:00}:{1:00}", ts.Value.Minutes, ts.Value.Seconds);
            }

            // Any type other than DateTime or TimeSpan throws.
            throw new NotImplementedException();
        }

        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
