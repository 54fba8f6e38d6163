/*
 * Turns a UserRights value into its localized label for one-way display.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using TellaLin.Enums.Users;

namespace TellaLin.TelviLia.Controls.Converter {
   public class UserRightsToTextConverter : IValueConverter {
      public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
         UserRights userRight = (UserRights)value;
         // Each of the ten listed rights has its own resource string, and any other value throws.
         switch (userRight) {
            case UserRights.Deleted:
               return UserRightsRes.Deleted;
            case UserRights.None:
               return UserRightsRes.None;
            case UserRights.Fired:
               return UserRightsRes.Fired;
            case UserRights.View:
               return UserRightsRes.View;
            case UserRights.Edit:
               return UserRightsRes.Edit;
            case UserRights.Full:
               return UserRightsRes.Full;
            case UserRights.Admin:
               return UserRightsRes.Admin;
            // Personnel maps to the HumanResource text, so resource keys do not match the enum
            // names here.
            case UserRights.Personnel:
               return UserRightsRes.HumanResource;
            // The combined right likewise uses HumanResourceAndProjectManager.
            case UserRights.PersonnelAndProjectManager:
               return UserRightsRes.HumanResourceAndProjectManager;
            case UserRights.PrivacyOfficer:
               return UserRightsRes.PrivacyOfficer;
            default:
               throw new ArgumentOutOfRangeException();
         }
      }

      public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
         // Labels cannot be converted back to rights.
         throw new NotSupportedException();
      }
   }
}
