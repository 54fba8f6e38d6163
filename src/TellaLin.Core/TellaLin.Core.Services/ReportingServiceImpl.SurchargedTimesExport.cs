/*
 * Turns a period's time entries and daily summaries into surcharge-only salary rows, all stamped
 * with the same start date. Entries without a personnel number are dropped first. The rest are
 * grouped per user and type number, and one row is built per group and surcharge kind through
 * ReportServiceFactory.CreateReportSalaryTimeDto. Each row carries the summed amount and the
 * number of distinct dates on which that amount was positive.
 */
namespace TellaLin.Core.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using MoreLinq.Extensions;
    using Core;
    using Dao.AuditTrail;
    using Dao.Users.Events;
    using Enums.Reporting;
    using Module.Infrastructure.Events;
    using ReportingService;
    using ReportingService.Dto;
    using ReportingService.Events;

    public partial class ReportingServiceImpl : BaseServiceImpl, IReportingService, IHandleBackendMessage<AuditObjectModificationEvent>, IHandleBackendMessage<List<AuditObjectModificationEvent>>, IHandleBackendMessage<SetUserAttendanceEvent>, IHandleBackendMessage<RemoveUserFromCache>
    {
        /// <summary>
        /// Returns a fresh list built fresh on each call. Empty inputs yield an empty list, and the
        /// inputs are enumerated more than once.
        /// </summary>
        private IEnumerable<ReportSalaryTimeDto> ExportSurchargedTimes(DateTime startDate, IEnumerable<IReportTimeEntry> timeEntries, IEnumerable<IReportDailySummary> specialTimes)
        {
            var salaryRegistrations = new List<ReportSalaryTimeDto>();

            // The filtered sequences replace the parameters, so the on-call step further down also
            // sees only entries that have a personnel number.
            timeEntries = timeEntries.Where(t => !String.IsNullOrEmpty(t.PersonnelNumber));
            specialTimes = specialTimes.Where(t => !String.IsNullOrEmpty(t.PersonnelNumber));

            var dayRegs = timeEntries
                .Where(te => te.Worktime100 > 0)
                .GroupBy(te => new { te.User, te.CostCenter, te.PersonnelNumber, NightShiftCoreTypeNo = string.IsNullOrEmpty(te.NightShiftCoreTypeNo) ? te.NightShiftTypeNo : te.NightShiftCoreTypeNo, te.NightShiftTypeNo, te.SaturdayWorkAmTypeNo, te.SaturdayWorkPmTypeNo, te.SundayWorkTypeNo, te.OfficialBankHolidayTypeNo, te.EveningShiftTypeNo, te.MorningShiftTypeNo })
                .ToList();

            // Overtime groups carry no cost center and no Worktime100 filter, unlike the day
            // groups above.
            var overtimeRegs = specialTimes
                .GroupBy(te => new { te.User, te.PersonnelNumber, te.OvertimeTypeNo })
                .ToList();

            // Every group whose type number is non-empty yields a row, even when the sum is zero.
            // For example, Mon 2.0, Mon 1.5 and Tue 0 give an amount of 3.5 and a day count of 1,
            // because only Monday is positive and its two entries collapse by Date.
            salaryRegistrations.AddRange(dayRegs.Where(entry => !String.IsNullOrEmpty(entry.Key.MorningShiftTypeNo)).Select(entry => ReportServiceFactory.CreateReportSalaryTimeDto(entry.Key.User, startDate, SalaryType.SurchargesOnly, entry.Key.CostCenter, entry.Key.MorningShiftTypeNo, entry.Key.PersonnelNumber, entry.Sum(t => t.MorningSurchargeTime100), null, entry.Where(e => e.MorningSurchargeTime100 > 0).DistinctBy(e => e.Date).Count())));
            salaryRegistrations.AddRange(dayRegs.Where(entry => !String.IsNullOrEmpty(entry.Key.EveningShiftTypeNo)).Select(entry => ReportServiceFactory.CreateReportSalaryTimeDto(entry.Key.User, startDate, SalaryType.SurchargesOnly, entry.Key.CostCenter, entry.Key.EveningShiftTypeNo, entry.Key.PersonnelNumber, entry.Sum(t => t.EveningSurchargeTime100), null, entry.Where(e => e.EveningSurchargeTime100 > 0).DistinctBy(e => e.Date).Count())));
            salaryRegistrations.AddRange(dayRegs.Where(entry => !String.IsNullOrEmpty(entry.Key.NightShiftCoreTypeNo)).Select(entry => ReportServiceFactory.CreateReportSalaryTimeDto(entry.Key.User, startDate, SalaryType.SurchargesOnly, entry.Key.CostCenter, entry.Key.NightShiftCoreTypeNo, entry.Key.PersonnelNumber, entry.Sum(t => t.NightSurchargeCoretime100), null, entry.Where(e => e.NightSurchargeCoretime100 > 0).DistinctBy(e => e.Date).Count())));
            salaryRegistrations.AddRange(dayRegs.Where(entry => !String.IsNullOrEmpty(entry.Key.NightShiftTypeNo)).Select(entry => ReportServiceFactory.CreateReportSalaryTimeDto(entry.Key.User, startDate, SalaryType.SurchargesOnly, entry.Key.CostCenter, entry.Key.NightShiftTypeNo, entry.Key.PersonnelNumber, entry.Sum(t => t.NightSurchargeTime100), null, entry.Where(e => e.NightSurchargeTime100 > 0).DistinctBy(e => e.Date).Count())));
            salaryRegistrations.AddRange(dayRegs.Where(entry => !String.IsNullOrEmpty(entry.Key.SaturdayWorkAmTypeNo)).Select(entry => ReportServiceFactory.CreateReportSalaryTimeDto(entry.Key.User, startDate, SalaryType.SurchargesOnly, entry.Key.CostCenter, entry.Key.SaturdayWorkAmTypeNo, entry.Key.PersonnelNumber, entry.Sum(t => t.SaturdayWorktimeAm100), null, entry.Where(e => e.SaturdayWorktimeAm100 > 0).DistinctBy(e => e.Date).Count())));
            salaryRegistrations.AddRange(dayRegs.Where(entry => !String.IsNullOrEmpty(entry.Key.SaturdayWorkPmTypeNo)).Select(entry => ReportServiceFactory.CreateReportSalaryTimeDto(entry.Key.User, startDate, SalaryType.SurchargesOnly, entry.Key.CostCenter, entry.Key.SaturdayWorkPmTypeNo, entry.Key.PersonnelNumber, entry.Sum(t => t.SaturdayWorktimePm100), null, entry.Where(e => e.SaturdayWorktimePm100 > 0).DistinctBy(e => e.Date).Count())));
            salaryRegistrations.AddRange(dayRegs.Where(entry => !String.IsNullOrEmpty(entry.Key.SundayWorkTypeNo)).Select(entry => ReportServiceFactory.CreateReportSalaryTimeDto(entry.Key.User, startDate, SalaryType.SurchargesOnly, entry.Key.CostCenter, entry.Key.SundayWorkTypeNo, entry.Key.PersonnelNumber, entry.Sum(t => t.SundayWorktime100), null, entry.Where(e => e.SundayWorktime100 > 0).DistinctBy(e => e.Date).Count())));
            salaryRegistrations.AddRange(dayRegs.Where(entry => !String.IsNullOrEmpty(entry.Key.OfficialBankHolidayTypeNo)).Select(entry => ReportServiceFactory.CreateReportSalaryTimeDto(entry.Key.User, startDate, SalaryType.SurchargesOnly, entry.Key.CostCenter, entry.Key.OfficialBankHolidayTypeNo, entry.Key.PersonnelNumber, entry.Sum(t => t.PublicHolidayWorktime100), null, entry.Where(e => e.PublicHolidayWorktime100 > 0).DistinctBy(e => e.Date).Count())));
            // Overtime rows pass String.Empty as the cost center, since their groups have none.
            salaryRegistrations.AddRange(overtimeRegs.Where(entry => !String.IsNullOrEmpty(entry.Key.OvertimeTypeNo)).Select(entry => ReportServiceFactory.CreateReportSalaryTimeDto(entry.Key.User, startDate, SalaryType.SurchargesOnly, String.Empty, entry.Key.OvertimeTypeNo, entry.Key.PersonnelNumber, entry.Sum((t => t.DailySurchargedOvertime)), null, entry.Where(e => e.DailySurchargedOvertime > 0).DistinctBy(e => e.Date).Count())));

            // On-call entries skip the Worktime100 filter, so an entry with no regular work still
            // counts here.
            var onCallServiceEntries = timeEntries.Where(te => te.IsOnCallService);
            var onCallService = onCallServiceEntries.GroupBy(te => new { te.User, te.CostCenter, te.PersonnelNumber, te.OtherTypeNo, te.OnCallServiceTypeNo });
            // OtherTypeNo wins unless it is null or whitespace, in which case OnCallServiceTypeNo
            // is used. No group is skipped for an empty type number.
            salaryRegistrations.AddRange(onCallService.Select(entry => ReportServiceFactory.CreateReportSalaryTimeDto(entry.Key.User, startDate, SalaryType.SurchargesOnly, entry.Key.CostCenter, string.IsNullOrWhiteSpace(entry.Key.OtherTypeNo) ? entry.Key.OnCallServiceTypeNo : entry.Key.OtherTypeNo, entry.Key.PersonnelNumber, entry.Sum(t => t.OnCallService100), null, entry.Where(t => t.OnCallService100 > 0).DistinctBy(t => t.Date).Count())));

            // Rows come out in block order: morning, evening, night core, night, Saturday AM,
            // Saturday PM, Sunday, public holiday, overtime, on-call.
            return salaryRegistrations;
        }
    }
}
