/*
 * Serializable global salary export settings holding the export target and type, statistic type
 * numbers each with a Checked flag, and wage type numbers for salary, absences, surcharges and
 * shifts. It also holds time windows for night, morning, evening and Saturday work and one booking
 * flag. MergedSalaryExportStub inherits it, so every property here is also part of the merged
 * view.
 */
using System;
using TellaLin.Enums.Configuration;

namespace TellaLin.Dao.Settings
{
    [Serializable]
    public class GlobalSalaryExportStub : IGlobalSalaryExport
    {
        public SalaryExportTarget ExportTarget { get; set; }
        public SalaryExportType ExportType { get; set; }
        /// <summary>
        /// Each Statistic type number string has a matching Checked flag below; they are separate
        /// properties and nothing here ties the flag to the string.
        /// </summary>
        public String StatisticLeaveAsDaysTypeNo { get; set; }
        public String StatisticSickAsDaysTypeNo { get; set; }
        public String StatisticRemainingLeaveAsDaysTypeNo { get; set; }
        public String StatisticWorkAccountTypeNo { get; set; }
        public bool StatisticLeaveAsDaysTypeNoChecked { get; set; }
        public bool StatisticSickAsDaysTypeNoChecked { get; set; }
        public bool StatisticRemainingLeaveAsDaysTypeNoChecked { get; set; }
        public bool StatisticWorkAccountTypeNoChecked { get; set; }
        public string FixedSalaryTypeNo { get; set; }
        public string TemporaryHourlyWageTypeNo { get; set; }
        public string HourlyWageTypeNo { get; set; }
        public string SicknessTypeNo { get; set; }
        public string LeaveTypeNo { get; set; }
        public string SicknessNotPaidTypeNo { get; set; }
        public string SpecialLeaveTypeNo { get; set; }
        public string PaidOvertimeTypeNo { get; set; }
        public string PaidOfficialBankHolidayTypeNo { get; set; }
        public string OfficialBankHolidayTypeNo { get; set; }
        public string SaturdayWorkAmTypeNo { get; set; }
        public string SaturdayWorkPmTypeNo { get; set; }
        public string SundayWorkTypeNo { get; set; }
        public string NightShiftTypeNo { get; set; }
        public string NightShiftCoreTypeNo { get; set; }
        public string OvertimeTypeNo { get; set; }
        public string OnCallServiceTypeNo { get; set; }
        public string ShortTimeWorkTypeNo { get; set; }
        /// <summary>
        /// These four TimeSpan properties carry the same names as in ICalculationInternals; in
        /// MergedSalaryExportStub they are the single storage that both copy steps write to.
        /// </summary>
        public TimeSpan NightShiftStartTime { get; set; }
        public TimeSpan NightShiftEndTime1 { get; set; }
        public TimeSpan NightShiftEndTime2 { get; set; }
        public TimeSpan SaturdaySplitTime { get; set; }
        /// <summary>
        /// Morning and evening shifts each pair a type number with a start and end TimeSpan,
        /// non-nullable here unlike the nullable ones in UserSalaryExportStub.
        /// </summary>
        public string MorningShiftTypeNo { get; set; }
        public TimeSpan MorningShiftStartTime { get; set; }
        public TimeSpan MorningShiftEndTime { get; set; }
        public string EveningShiftTypeNo { get; set; }
        public TimeSpan EveningShiftStartTime { get; set; }
        public TimeSpan EveningShiftEndTime { get; set; }
        public bool BookMissingButPaidWorkTimesToPaidOvertime { get; set; }
    }
}
