/*
 * Shows only the date part of a DateTime and rebuilds a DateTime when the user picks a date.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using PrilaVia.Utils;

namespace TellaLin.TelviLia.Controls.Converter {
   public class ChangeDateConverter : IValueConverter {
      private DateTime completeTime;

      public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
         DateTime date = (DateTime)value;
         // Convert must run before ConvertBack, which reuses this stored value, so each binding
         // needs its own instance.
         this.completeTime = date;
         return date.Date;
      }

      public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
         return TimeHelper.MergeDateTime((DateTime)value, completeTime);
      }
   }
}
