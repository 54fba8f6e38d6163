/*
 * Holds the wage type numbers of a salary export as plain strings. It lacks the export target,
 * statistic fields, shift times and SicknessNotPaidTypeNo that GlobalSalaryExportStub carries.
 * ILexwareExport extends the ISalaryExport contract implemented here without adding members.
 */
namespace TellaLin.Dao.Settings
{
    public class SalaryExportStub : ISalaryExport
    {
        public string FixedSalaryTypeNo { get; set; }
        public string TemporaryHourlyWageTypeNo { get; set; }
        public string HourlyWageTypeNo { get; set; }
        public string SicknessTypeNo { get; set; }
        public string LeaveTypeNo { get; set; }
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
    }
}
