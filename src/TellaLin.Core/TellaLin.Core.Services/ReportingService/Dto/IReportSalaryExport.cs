/*
 * Read-only contract listing, as strings, the salary type numbers an export assigns to each kind
 * of time. These cover fixed salary and hourly wages, temporary wages, leave and special leave,
 * sickness paid and unpaid, overtime paid and unpaid, official bank holidays, night shifts,
 * Saturday AM and PM work, Sunday work, on-call service, short-time work and several statistic
 * values. It also carries a nullable night-shift start time, two nullable end times and a nullable
 * Saturday split time.
 */
using System;

namespace TellaLin.Core.Services.ReportingService.Dto
{
    public interface IReportSalaryExport
    {
        string FixedSalaryTypeNo { get; }
        string HourlyWageTypeNo { get; }
        string LeaveTypeNo { get; }
        string NightShiftCoreTypeNo { get; }
        double? NightShiftEndTime1 { get; }
        double? NightShiftEndTime2 { get; }
        double? NightShiftStartTime { get; }
        string NightShiftTypeNo { get; }
        string OfficialBankHolidayTypeNo { get; }
        string OnCallServiceTypeNo { get; }
        string OvertimeTypeNo { get; }
        string PaidOfficialBankHolidayTypeNo { get; }
        string PaidOvertimeTypeNo { get; }
        double? SaturdaySplitTime { get; }
        string SaturdayWorkAmTypeNo { get; }
        string SaturdayWorkPmTypeNo { get; }
        string ShortTimeWorkTypeNo { get; }
        string SicknessNotPaidTypeNo { get; }
        string SicknessTypeNo { get; }
        string SpecialLeaveTypeNo { get; }
        string StatisticLeaveAsDaysTypeNo { get; }
        string StatisticRemainingLeaveAsDaysTypeNo { get; }
        string StatisticSickAsDaysTypeNo { get; }
        string StatisticWorkAccountTypeNo { get; }
        string SundayWorkTypeNo { get; }
        string TemporaryHourlyWageTypeNo { get; }
    }
}
