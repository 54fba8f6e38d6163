/*
 * Holds a user's salary export settings as a data contract: shift time bounds as doubles and
 * wage-type codes as strings, with no logic of its own. ReportUserDto derives from this class, so
 * every user record carries these values. ReportSummaryDto reads several of the codes back through
 * its User property. Data contract serialization writes only the DataMember properties, and the
 * Serializable attribute also lets field-based serializers copy the auto-property backing fields.
 */
using System;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.ReportingService.Dto
{
    [Serializable]
    [DataContract]
    public class ReportSalaryExportDto : ReportAuditEntityDto, IReportSalaryExport
    {
        /// <summary>
        /// The morning and evening bounds are non-nullable doubles, so an unset value arrives as 0
        /// rather than null.
        /// </summary>
        [DataMember]
        public double EveningShiftEndTime { get; set; }

        [DataMember]
        public double EveningShiftStartTime { get; set; }

        [DataMember]
        public string EveningShiftTypeNo { get; set; }

        [DataMember]
        public string FixedSalaryTypeNo { get; set; }

        [DataMember]
        public string HourlyWageTypeNo { get; set; }

        [DataMember]
        public string LeaveTypeNo { get; set; }

        [DataMember]
        public double MorningShiftEndTime { get; set; }

        [DataMember]
        public double MorningShiftStartTime { get; set; }

        [DataMember]
        public string MorningShiftTypeNo { get; set; }

        [DataMember]
        public string NightShiftCoreTypeNo { get; set; }

        /// <summary>
        /// Unlike the morning and evening bounds, the night shift values are nullable, so a missing
        /// value can be told apart from 0. The window has one start value and two end values.
        /// </summary>
        [DataMember]
        public double? NightShiftEndTime1 { get; set; }

        [DataMember]
        public double? NightShiftEndTime2 { get; set; }

        [DataMember]
        public double? NightShiftStartTime { get; set; }

        [DataMember]
        public string NightShiftTypeNo { get; set; }

        [DataMember]
        public string OfficialBankHolidayTypeNo { get; set; }

        [DataMember]
        public string OnCallServiceTypeNo { get; set; }

        [DataMember]
        public string OvertimeTypeNo { get; set; }

        [DataMember]
        public string PaidOfficialBankHolidayTypeNo { get; set; }

        [DataMember]
        public string PaidOvertimeTypeNo { get; set; }

        /// <summary>
        /// Nullable, so null and 0 stay distinct states for whoever reads it; the Saturday work
        /// codes that follow are kept as separate AM and PM entries.
        /// </summary>
        [DataMember]
        public double? SaturdaySplitTime { get; set; }

        [DataMember]
        public string SaturdayWorkAmTypeNo { get; set; }

        [DataMember]
        public string SaturdayWorkPmTypeNo { get; set; }

        [DataMember]
        public string ShortTimeWorkTypeNo { get; set; }

        [DataMember]
        public string SicknessNotPaidTypeNo { get; set; }

        [DataMember]
        public string SicknessTypeNo { get; set; }

        [DataMember]
        public string SpecialLeaveTypeNo { get; set; }

        [DataMember]
        public string StatisticLeaveAsDaysTypeNo { get; set; }

        [DataMember]
        public string StatisticRemainingLeaveAsDaysTypeNo { get; set; }

        [DataMember]
        public string StatisticSickAsDaysTypeNo { get; set; }

        [DataMember]
        public string StatisticWorkAccountTypeNo { get; set; }

        [DataMember]
        public string SundayWorkTypeNo { get; set; }

        [DataMember]
        public string TemporaryHourlyWageTypeNo { get; set; }
    }
}
