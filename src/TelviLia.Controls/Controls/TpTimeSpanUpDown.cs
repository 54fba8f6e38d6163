/*
 * Restricts a toolkit TimeSpan spinner to times under 24 hours, shown as hh:mm. Typed text is
 * parsed by ConvertTextToValue and at once reformatted by ConvertValueToText, and an emptied box
 * clears Value on focus loss.
 */
using System;
using System.Windows.Input;
using Xceed.Wpf.Toolkit;

namespace TellaLin.TelviLia.Controls.Controls {
   public class TpTimeSpanUpDown : TimeSpanUpDown {
      protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e) {
         base.OnLostKeyboardFocus(e);
         // Runs after base handling so that an empty box leaves Value null.
         if (base.TextBox?.Text == string.Empty)
            base.Value = null;
      }

      protected override void OnTextChanged(string previousValue, string currentValue) {
         // Round-tripping turns unparseable text into null and redisplays valid text as hh:mm,
         // dropping seconds.
         currentValue = ConvertValueToText(ConvertTextToValue(currentValue));

         base.OnTextChanged(previousValue, currentValue);
      }

      protected override TimeSpan? ConvertTextToValue(string text) {
         if (string.IsNullOrEmpty(text)) return null;
         if (TimeSpan.TryParse(text, out TimeSpan value)) {
            if (value < TimeSpan.FromDays(1)) {
               return value;
            }

            // A bare number first parses as days, so "5" is retried as hours (05:00); "30" is 30
            // hours, still too long, so it becomes 30 minutes (00:30).
            if (double.TryParse(text, out double doubleValue)) {
               value = TimeSpan.FromHours(doubleValue);
               if (value < TimeSpan.FromDays(1)) {
                  return value;
               }

               value = TimeSpan.FromMinutes(doubleValue);
               if (value < TimeSpan.FromDays(1)) {
                  return value;
               }
            }
         }

         return null;
      }

      protected string ConvertValueToText(TimeSpan? value) {
         if (value == null) return null;
         return value.Value.ToString(@"hh\:mm");
      }

      protected override string ConvertValueToText() {
         return ConvertValueToText(this.Value);
      }
   }
}
