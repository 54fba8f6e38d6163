using System;
using System.Globalization;
using System.Windows.Data;

namespace TellaLin.Metro.Wpf.Converter
{
    /// <summary>Shows a DateTime? as its short time (e.g. 08:30) and reads such a text back; empty text is null.</summary>
    public class ShortTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as DateTime?)?.ToString(culture.DateTimeFormat.ShortTimePattern, culture) ?? string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value as string;
            return string.IsNullOrWhiteSpace(text) ? (DateTime?)null : DateTime.Parse(text, culture);
        }
    }

    /// <summary>Shows a double? with two decimals (e.g. 12.50) and reads such a text back; empty text is null.</summary>
    public class ShortTime100NullableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as double?)?.ToString("0.00", culture) ?? string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value as string;
            return string.IsNullOrWhiteSpace(text) ? (double?)null : double.Parse(text, culture);
        }
    }
}
