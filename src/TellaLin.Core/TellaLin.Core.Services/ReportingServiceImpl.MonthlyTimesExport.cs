/*
 * Builds the salary time export rows for one calendar month from a set of per-user report
 * summaries. ExportMonthlyTimes checks its inputs, drops summaries without a personnel number, and
 * splits the rest into groups by work contract. It then appends one row per matching summary for
 * each booking category, such as normal work time, sickness, leave, statistics, bank holidays and
 * overtime. Each row comes from ReportServiceFactory.CreateReportSalaryTimeDto, with cost centers
 * taken from the given ICostCenter and wage type numbers from the summary. When isForecast is
 * true, four categories are left out (remaining leave, time balance, paid time from overtime and
 * surcharged overtime), and no row is switched to the paid overtime type.
 */
using PrilaVia.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Services.ReportingService;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Core.Services.ReportingService.Events;
using TellaLin.Dao.AuditTrail;
using TellaLin.Dao.Settings;
using TellaLin.Dao.Users.Events;
using TellaLin.Enums.Reporting;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.Events;
using static PrilaVia.Utils.TimeHelper;

namespace TellaLin.Core.Services
{
    public partial class ReportingServiceImpl : BaseServiceImpl, IReportingService, IDisposable, IHandleBackendMessage<AuditObjectModificationEvent>, IHandleBackendMessage<List<AuditObjectModificationEvent>>, IHandleBackendMessage<SetUserAttendanceEvent>, IHandleBackendMessage<RemoveUserFromCache>
    {
        /// <summary>
        /// Negative overtime is booked back as positive hours. For example, with Overtime = -3 on a
        /// worker whose paid time is calculated, the normal worktime row carries 3 hours. It uses
        /// PaidOvertimeTypeNo only when bookMissingButPaidWorkTimesToPaidOvertime is true and
        /// isForecast is false; otherwise it uses HourlyWageTypeNo. The unpaid time row applies the
        /// same switch when UnpaidTime is below zero.
        /// </summary>
        private List<ReportSalaryTimeDto> ExportMonthlyTimes(DateTime startDate, ICostCenter salaryExport, IEnumerable<IReportSummary> summaries, bool isForecast, bool bookMissingButPaidWorkTimesToPaidOvertime)
        {
            // Most rows read a cost center from salaryExport, so it must be present before any row
            // is built.
            if (salaryExport == null)
            {
                throw new ArgumentNullException(nameof(salaryExport));
            }

            // A null collection counts as empty. ToList materialises the input, so the later
            // filters, which enumerate it several times, do not re-run the caller's query.
            summaries = (summaries ?? new List<ReportSummaryDto>()).ToList();

            // All summaries must fall in one calendar month, compared by the first day of their
            // month, and an empty set passes. This check runs before the personnel number filter,
            // so summaries that are dropped later still count here.
            if (summaries.Select(t => TimeHelper.FirstDateInMonth(t.Date)).Distinct().Count() > 1)
            {
                throw new ArgumentOutOfRangeException(nameof(summaries), "Summaries must be from the same date");
            }

            // Summaries without a personnel number produce no rows at all, including the statistic
            // rows that run over all summaries.
            summaries = summaries.Where(up => !string.IsNullOrEmpty(up.PersonnelNumber));

            // The three groups nest. workingStudents holds Casual, Intern and Substitute, workers
            // leaves out Casual, and interns keeps only Intern. Summaries with any other contract
            // get only the statistic rows.
            List<IReportSummary> workingStudents = summaries.Where(up => up.WorkContract == WorkContract.Casual || up.WorkContract == WorkContract.Intern || up.WorkContract == WorkContract.Substitute).ToList();
            List<IReportSummary> workers = summaries.Where(up => up.WorkContract == WorkContract.Intern || up.WorkContract == WorkContract.Substitute).ToList();
            List<IReportSummary> interns = summaries.Where(up => up.WorkContract == WorkContract.Intern).ToList();

            // Rows are appended block by block in a fixed order, one per matching summary, and are
            // never merged, so one user can appear in many rows.
            var exports = new List<ReportSalaryTimeDto>();

            // Normal Worktime
            exports.AddRange(workers.Where(s => s.IsPaidTimeCalculated).Select(s => ReportServiceFactory.CreateReportSalaryTimeDto(s.User, startDate, SalaryType.RealTimes, salaryExport.CorrectionCostCenter, ((-s.Overtime) > 0) & !isForecast & bookMissingButPaidWorkTimesToPaidOvertime ? s.PaidOvertimeTypeNo : s.HourlyWageTypeNo, s.PersonnelNumber, -s.Overtime, s.HourlyWage, 0)));

            // Sickness
            exports.AddRange(workers.Select(s => ReportServiceFactory.CreateReportSalaryTimeDto(s.User, startDate, SalaryType.RealTimes, salaryExport.SicknessCostcenter, s.SicknessTypeNo, s.PersonnelNumber, s.PaidSick, s.HourlyWage, s.SickAsDays)));

            // Leave
            exports.AddRange(workers.Select(s => ReportServiceFactory.CreateReportSalaryTimeDto(s.User, startDate, SalaryType.RealTimes, salaryExport.LeaveCostcenter, s.LeaveTypeNo, s.PersonnelNumber, s.PaidLeave, s.HourlyWage, s.LeaveAsDays)));

            // Leave statistic
            exports.AddRange(summaries.Where(s => !string.IsNullOrEmpty(s.StatisticLeaveAsDaysTypeNo)).Select(s => ReportServiceFactory.CreateReportSalaryTimeDto(s.User, startDate, SalaryType.RealTimes, string.Empty, s.StatisticLeaveAsDaysTypeNo, s.PersonnelNumber, s.Leave, null, s.LeaveAsDays)));

            // Remaining leave statistic until leave expiration date
            exports.AddRange(isForecast ? new List<ReportSalaryTimeDto>() : summaries.Where(s => !string.IsNullOrEmpty(s.StatisticRemainingLeaveAsDaysTypeNo)).Select(s => ReportServiceFactory.CreateReportSalaryTimeDto(s.User, startDate, SalaryType.RealTimes, string.Empty, s.StatisticRemainingLeaveAsDaysTypeNo, s.PersonnelNumber, Today < s.LeaveExpirationDate ? s.RemainingLeaveUntilExpiration ?? 0 : s.RemainingLeaveNewPeriod ?? 0, null, Today < s.LeaveExpirationDate ? s.RemainingLeaveAsDaysUntilExpiration : s.RemainingLeaveAsDaysNewPeriod)));

            // Sick statistic
            exports.AddRange(summaries.Where(s => !string.IsNullOrEmpty(s.StatisticSickAsDaysTypeNo)).Select(s => ReportServiceFactory.CreateReportSalaryTimeDto(s.User, startDate, SalaryType.RealTimes, string.Empty, s.StatisticSickAsDaysTypeNo, s.PersonnelNumber, s.Sick, null, s.SickAsDays)));

            // Time balance
            exports.AddRange(isForecast ? new List<ReportSalaryTimeDto>() : summaries.Where(s => !string.IsNullOrEmpty(s.StatisticWorkAccountTypeNo)).Select(s => ReportServiceFactory.CreateReportSalaryTimeDto(s.User, startDate, SalaryType.RealTimes, string.Empty, s.StatisticWorkAccountTypeNo, s.PersonnelNumber, s.TotalOvertime, null, null)));

            // Bankholidays
            exports.AddRange(interns.Select(s => ReportServiceFactory.CreateReportSalaryTimeDto(s.User, startDate, SalaryType.RealTimes, salaryExport.OfficialBankHolidayCostCenter, s.PaidOfficialBankHolidayTypeNo, s.PersonnelNumber, s.PaidBankHoliday, s.HourlyWage, s.BankHolidayAsDays)));

            // Paid time from overtime
            exports.AddRange(isForecast ? new List<ReportSalaryTimeDto>() : workingStudents.Where(s => s.DecreasePaidTime == 0).Select(s => ReportServiceFactory.CreateReportSalaryTimeDto(s.User, startDate, SalaryType.RealTimes, salaryExport.CorrectionCostCenter, s.PaidOvertimeTypeNo, s.PersonnelNumber, s.PaidOvertime, s.HourlyWage)));

            // Overtime
            exports.AddRange(workers.Select(s => ReportServiceFactory.CreateReportSalaryTimeDto(s.User, startDate, SalaryType.RealTimes, salaryExport.CorrectionCostCenter, s.HourlyWageTypeNo, s.PersonnelNumber, s.Overtime - s.CalculatedOvertime, s.HourlyWage, 0)));

            // Decreased paid time
            exports.AddRange(workingStudents.Select(s => ReportServiceFactory.CreateReportSalaryTimeDto(s.User, startDate, SalaryType.RealTimes, salaryExport.CorrectionCostCenter, s.HourlyWageTypeNo, s.PersonnelNumber, -s.DecreasePaidTime, s.HourlyWage, 0)));

            // Unpaid time
            exports.AddRange(workers.Where(s => !s.IsPaidTimeCalculated).Select(s => ReportServiceFactory.CreateReportSalaryTimeDto(s.User, startDate, SalaryType.RealTimes, salaryExport.CorrectionCostCenter, s.UnpaidTime < 0 && !isForecast & bookMissingButPaidWorkTimesToPaidOvertime ? s.PaidOvertimeTypeNo : s.HourlyWageTypeNo, s.PersonnelNumber, -s.UnpaidTime, s.HourlyWage, 0)));

            // Short timework
            exports.AddRange(workers.Select(s => ReportServiceFactory.CreateReportSalaryTimeDto(s.User, startDate, SalaryType.RealTimes, string.Empty, s.ShortTimeWorkTypeNo, s.PersonnelNumber, s.ShortTimeWork, s.HourlyWage)));

            // SurchargedOvertime
            exports.AddRange(isForecast ? new List<ReportSalaryTimeDto>() : workingStudents.Where(s => !string.IsNullOrEmpty(s.OvertimeTypeNo)).Select(s => ReportServiceFactory.CreateReportSalaryTimeDto(s.User, startDate, SalaryType.WorkingStudentTimes, string.Empty, s.OvertimeTypeNo, s.PersonnelNumber, s.SurchargedOvertime, s.HourlyWage)));

            // ToList returns a fresh copy of the collected rows.
            return exports.ToList();
        }
    }
}
