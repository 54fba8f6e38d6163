/*
 * Scales a fraction to a percentage for display and back.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace TellaLin.TelviLia.Controls.Converter {
   public class DoubleToPercentageConverter : IValueConverter {
      public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
         double? maybeValue = (double?)value;
         double factor = 100.0;
         // A null input stays null, while 0.25 gives 25.
         return maybeValue * factor;
      }

      public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
         // Text "25" returns 0.25; text that does not parse returns the integer 0.
         if (double.TryParse(value?.ToString(), out double dValue))
            return dValue / 100;
         return 0;
      }
   }
}
