/*
 * Formats a nullable DateTime as a short date string for a date picker text box, falling back to
 * today when the text cannot be parsed.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using PrilaVia.Utils;

namespace TellaLin.TelviLia.Controls.Converter {
   public class DatePickerTextBoxConverter : IValueConverter {
      public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
         DateTime? date = value as DateTime?;
         if (!date.HasValue)
            return string.Empty;
         // DateTime.MinValue is shown as today's date instead of the minimum date.
         if (date.Value == DateTime.MinValue)
            return TimeHelper.Today.ToShortDateString();
         return date.Value.ToShortDateString();
      }

      public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
         if (DateTime.TryParse(value?.ToString(), out var date))
            return date;
         // The fallback is a DateTime, not null.
         return TimeHelper.Today;
      }
   }
}
