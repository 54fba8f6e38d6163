/*
 * Turns a bool into localized yes or no text for one-way bindings. The parameter can limit which
 * of the two words is shown, leaving the other as an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using TellaLin.Wpf.Extensions.Resources;

namespace TellaLin.Wpf.Extensions.Converter
{
    public class BooleanYesNoConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var yes = string.Empty;
            var no = string.Empty;

            if (parameter == null)
            {
                yes = CoreStrings.Yes;
                no = CoreStrings.No;
            }
            else
            {
                // The match is a case-sensitive substring test, so a parameter of "yes" leaves
                // false blank and "yesno" enables both words.
                if (parameter.ToString().Contains("yes"))
                {
                    yes = CoreStrings.Yes;
                }

                if (parameter.ToString().Contains("no"))
                {
                    no = CoreStrings.No;
                }
            }


            // Null counts as false; a value that is not a bool throws on the cast.
            if (value == null || !(bool) value)
            {
                return no;
            }

            return yes;
        }

        /// <summary>
        /// Conversion is one-way; binding back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
