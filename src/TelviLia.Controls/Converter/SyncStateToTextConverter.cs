/*
 * Maps a SyncState to its localized text for one-way display.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using TellaLin.Enums.MobileSync;

namespace TellaLin.TelviLia.Controls.Converter {
   public class SyncStateToTextConverter : IValueConverter {
      public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
         SyncState syncState = (SyncState)value;

         // Only NotSynced, ReceiveData, SendData and Both have texts, and any other value throws.
         switch (syncState) {
            case SyncState.NotSynced:
               return SyncStateRes.NotSynced;
            case SyncState.ReceiveData:
               return SyncStateRes.ReceiveData;
            case SyncState.SendData:
               return SyncStateRes.SendData;
            case SyncState.Both:
               return SyncStateRes.Both;
            default:
               throw new ArgumentOutOfRangeException();
         }
      }

      public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
         // Returns null without converting, so the binding gets no value back.
         return null;
      }
   }
}
