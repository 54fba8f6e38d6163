/*
 * Chooses the text brush for a region entry from the current region id and a RegionDto, given in
 * that order.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using TellaLin.Core.Services.HolidayService.Dto;

namespace TellaLin.TelviLia.Controls.Converter {
   public class RegionColorConverter : IMultiValueConverter {
      public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) {
         var currentRegionId = (Guid?)values[0];
         var region = (RegionDto)values[1];

         if (region == null)
            return Brushes.Black;

         // Silver marks a region with a real id while no current region is set (null or
         // Guid.Empty).
         if (region.Id != Guid.Empty && (currentRegionId == Guid.Empty || currentRegionId == null))
            return Brushes.Silver;

         // Black covers a null region and every other combination.
         return Brushes.Black;
      }

      public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) {
         throw new NotSupportedException();
      }
   }
}
