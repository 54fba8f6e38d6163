/*
 * Turns a TimeEntryType into its localized label from the ProjectTasksView resources, for display
 * only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using TellaLin.Enums.TimeEntries;
using TellaLin.TelviLia.Controls.Resources;

namespace TellaLin.TelviLia.Controls.Converter {
   public class TimeEntryTypeConverter : IValueConverter {
      public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
         TimeEntryType timeEntryType = (TimeEntryType)value;
         // Nine types have labels: the eight from WorkTime to Absence, plus OnCallService.
         switch (timeEntryType) {
            case TimeEntryType.WorkTime:
               return ProjectTasksView.WorkTime;
            case TimeEntryType.DrivingTime:
               return ProjectTasksView.DrivingTime;
            case TimeEntryType.Leave:
               return ProjectTasksView.Leave;
            case TimeEntryType.Sickness:
               return ProjectTasksView.Sickness;
            case TimeEntryType.SicknessNotPaid:
               return ProjectTasksView.SicknessNotPaid;
            case TimeEntryType.OvertimeCompensation:
               return ProjectTasksView.OvertimeCompensation;
            case TimeEntryType.SpecialLeave:
               return ProjectTasksView.SpecialLeave;
            case TimeEntryType.Absence:
               return ProjectTasksView.Absence;
            // UndefinedAbsence, Free, OnDuty and OffDuty have no label and throw
            // NotSupportedException, so bound lists must exclude them.
            case TimeEntryType.UndefinedAbsence:
               throw new NotSupportedException();
            case TimeEntryType.Free:
               throw new NotSupportedException();
            case TimeEntryType.OnDuty:
               throw new NotSupportedException();
            case TimeEntryType.OffDuty:
               throw new NotSupportedException();
            case TimeEntryType.OnCallService:
               return ProjectTasksView.OnCallService;
            // Values outside the enum throw ArgumentOutOfRangeException, which differs from the
            // unsupported members above.
            default:
               throw new ArgumentOutOfRangeException();
         }
      }

      public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
         // Labels cannot be converted back to types.
         throw new NotSupportedException();
      }
   }
}
