/*
 * Joins the messages of a binding's WPF validation errors into one string for display; any other
 * input, null included, yields an empty string.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Windows.Data;

namespace TellaLin.Synchronize.Converter
{
    public class ErrorsToMessageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            StringBuilder stringBuilder = new StringBuilder();

            // The type pattern skips any value that is not a read-only collection of
            // ValidationError, so unexpected input throws no exception.
            if (value is ReadOnlyCollection<ValidationError> errors)
            {
                // Errors with null content are skipped, and each remaining one adds its text and a
                // line break, so errors A and B give "A", newline, "B", newline, ending in a line
                // break.
                foreach (var validationError in errors.Where(e => e.ErrorContent != null))
                {
                    stringBuilder.AppendLine(validationError.ErrorContent.ToString());
                }
            }
            return stringBuilder.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
