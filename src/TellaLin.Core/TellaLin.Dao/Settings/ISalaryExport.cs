/*
 * Declares a settings contract of seventeen read-write string properties, each holding a type
 * number for one kind of pay or time, from fixed salary and wages through absence, holidays,
 * weekend and night work, overtime, on-call and short-time work.
 */
namespace TellaLin.Dao.Settings {
    public interface ISalaryExport {
        string FixedSalaryTypeNo { get; set; }
        string TemporaryHourlyWageTypeNo { get; set; }
        string HourlyWageTypeNo { get; set; }
        string SicknessTypeNo { get; set; }
        string LeaveTypeNo { get; set; }
        string SpecialLeaveTypeNo { get; set; }
        string PaidOvertimeTypeNo { get; set; }
        string PaidOfficialBankHolidayTypeNo { get; set; }
        string OfficialBankHolidayTypeNo { get; set; }
        /// <summary>
        /// Saturday work has separate morning and afternoon type numbers, while Sunday has one.
        /// </summary>
        string SaturdayWorkAmTypeNo { get; set; }
        string SaturdayWorkPmTypeNo { get; set; }
        string SundayWorkTypeNo { get; set; }
        string NightShiftTypeNo { get; set; }
        string NightShiftCoreTypeNo { get; set; }
        string OvertimeTypeNo { get; set; }
        string OnCallServiceTypeNo { get; set; }
        string ShortTimeWorkTypeNo { get; set; }
    }
}
