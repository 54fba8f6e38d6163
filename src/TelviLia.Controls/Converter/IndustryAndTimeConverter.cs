/*
 * Formats a duration given as a double or a TimeSpan according to the viewing system in the client
 * settings. Other input gives an empty string, and zero gives "---".
 */
using System;
using System.Globalization;
using System.Windows.Data;
using PrilaVia.Utils;
using static TellaLin.Business.Client.ClientFactory;
using TellaLin.Enums.Settings;
using TellaLin.Wpf.Common.UI.Resources;

namespace TellaLin.TelviLia.Controls.Converter {
   public class IndustryAndTimeConverter : IValueConverter {
      public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
         TimeSpan time;
         if (value is double d) {
            time = TimeHelper.ToTimeSpan(d);
         } else if (value is TimeSpan time1) {
            time = time1;
         } else {
            return string.Empty;
         }

         if (time.Equals(TimeSpan.Zero)) {
            return "---";
         }

         // The settings are loaded on every conversion.
         var tpSettings = TelviLiaProvider.LoadRegTpClientSettings();

         switch (tpSettings.ViewingSystem) {
            case ViewingSystem.OriginalSystem:
               int hourHelper = (int)TimeHelper.TotalHoursRounded(time);
               int minuteHelper = (int)time.TotalMinutes;
               // Durations under one rounded hour show seconds if below one minute, otherwise
               // minutes only.
               if (hourHelper < 1) {
                  if (minuteHelper < 1)
                     return $"{time.Seconds}{CoreStrings.Shortcut_Seconds}";
                  return $"{time.Minutes}{CoreStrings.Shortcut_Minutes}";
               }
               // Shows rounded hours followed by the minutes component as two digits.
               return $"{hourHelper}{CoreStrings.Shortcut_Hours} {time.Minutes:00}{CoreStrings.Shortcut_Minutes}";
            case ViewingSystem.Industry:
               // Industry shows decimal hours with two places.
               return $"{TimeHelper.TotalHoursRounded(time):0.00} {CoreStrings.Shortcut_Hours}";
            default:
               // Any other viewing system throws.
               throw new ArgumentOutOfRangeException();
         }
      }

      public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
         throw new NotSupportedException();
      }
   }
}
