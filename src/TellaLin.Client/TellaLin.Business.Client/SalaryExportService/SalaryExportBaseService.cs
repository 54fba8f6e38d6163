/*
 * Turns monthly report data (summaries, time entries and daily summaries) into flat lists of
 * CostCenterEntry records. Each record pairs a cost center (empty when none applies), a wage type
 * number, a personnel number, an amount and, for some, an hourly wage. The four public mapping
 * methods are independent: none calls another and the class keeps no state, so callers can combine
 * their results in any order. Each method filters its input rows first and then projects or groups
 * what remains. MapSummaryToCostCenterEntries is virtual and can be overridden.
 */
using PrilaVia.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Enums.Users;
using TellaLin.UIDataModel.Datev;

namespace TellaLin.Business.Client.SalaryExportService {

    /// <summary>
    /// Holds no fields; every method works only on its arguments and returns a new list.
    /// </summary>
    public class SalaryExportBaseService {

        #region Implementation

        /// <summary>
        /// Emits one fixed-salary entry per Employee summary with a positive Salary, using an empty
        /// cost center and no hourly wage; other contracts and zero or negative salaries yield
        /// nothing.
        /// </summary>
        public List<CostCenterEntry> MapSalaryToCostCenterEntries(CostCenterDto salaryExport, IEnumerable<IReportSummary> summaries) {
            if (salaryExport == null) {
                throw new ArgumentNullException("salaryExport");
            }

            return 
                (from up in summaries
                 where up.WorkContract == WorkContract.Employee && up.Salary > 0
                 select new CostCenterEntry(string.Empty, up.FixedSalaryTypeNo, up.PersonnelNumber, up.Salary))
                 .ToList();
        }

        /// <summary>
        /// Builds the per-person wage entries for one month from summaries alone. Employees
        /// contribute only paid overtime. Students and Trainees also get sickness, leave, special
        /// leave, short-time and several hourly-wage corrections, and Students alone get the paid
        /// bank holiday entry. Entries are not filtered by amount, so a student with no sick time
        /// still gets a zero SicknessTypeNo entry.
        /// </summary>
        public virtual List<CostCenterEntry> MapSummaryToCostCenterEntries(CostCenterDto salaryExport, IEnumerable<IReportSummary> summaries, bool isForecast) {
            if (salaryExport == null) {
                throw new ArgumentNullException("salaryExport");
            }

            // A null sequence becomes an empty list, which passes the month check and yields an
            // empty result.
            summaries = (summaries ?? new List<ReportSummaryDto>()).ToList();

            // Normalising each date to the first of its month accepts summaries from different
            // days of one month, while summaries from two months, say March and April, throw.
            if ((
                from t in summaries
                select TimeHelper.FirstDateInMonth(t.Date)).Distinct().Count() > 1) {

                throw new ArgumentOutOfRangeException("summaries", "Summaries must be from the same date");
            }

            // Rows without a personnel number are dropped only after the month check, so they
            // still count towards it.
            summaries = summaries.Where(up => !string.IsNullOrEmpty(up.PersonnelNumber));

            // Three overlapping groups: workers are Employee, Student and Trainee;
            // studentSummaries are Student and Trainee; internSummaries are Student only, so a
            // Trainee gets no bank-holiday entry.
            var workerSummaries = summaries.Where(up => up.WorkContract == WorkContract.Employee || up.WorkContract == WorkContract.Student || up.WorkContract == WorkContract.Trainee).ToList();
            var studentSummaries = summaries.Where(up => up.WorkContract == WorkContract.Student || up.WorkContract == WorkContract.Trainee).ToList();
            var internSummaries = summaries.Where(up => up.WorkContract == WorkContract.Student).ToList();

            // Students without a PaidTime value have their Overtime subtracted at the hourly wage.
            // The overtime-difference entry below adds Overtime minus CalculatedOvertime, so for
            // Overtime 5 and CalculatedOvertime 2 the two entries are -5 and +3 under the same
            // wage type.
            var fixedWorkCentered =
                studentSummaries.Where(s => !s.PaidTime.HasValue).Select(s =>
                    new CostCenterEntry(string.Empty, s.HourlyWageTypeNo, s.PersonnelNumber, -s.Overtime, s.HourlyWage)).ToList();

            // Sickness, leave and special leave entries carry no hourly wage, unlike the entries
            // booked under HourlyWageTypeNo.
            var studentSicknessCentered =
                studentSummaries.Select(s => new CostCenterEntry(string.Empty, s.SicknessTypeNo, s.PersonnelNumber,
                    s.PaidSick)).ToList();

            var studentHolidayCentered =
                studentSummaries.Select(s => new CostCenterEntry(string.Empty, s.LeaveTypeNo, s.PersonnelNumber, s.PaidLeave)).ToList();

            var studentSpecialHolidayCentered =
                studentSummaries.Select(s => new CostCenterEntry(string.Empty, s.SpecialLeaveTypeNo, s.PersonnelNumber,
                    s.SpecialLeave)).ToList();

            var studentHolidayHourlyCentered = internSummaries.Select(s => new CostCenterEntry(string.Empty, s.HourlyWageTypeNo, s.PersonnelNumber, s.PaidBankHoliday, s.HourlyWage)).ToList();

            // Forecasts get no paid overtime entries at all; otherwise only workers whose
            // DecreasePaidTime is exactly zero get one.
            var paidOvertimeCentered = isForecast ? new List<CostCenterEntry>() : workerSummaries.Where(s => s.DecreasePaidTime == 0).Select(s =>
                new CostCenterEntry(string.Empty, s.PaidOvertimeTypeNo, s.PersonnelNumber, s.PaidOvertime,
                    s.HourlyWage)).ToList();

            // Every student gets this entry even when DecreasePaidTime is zero; the amount is
            // negated, so a decrease of 4 books -4 at HourlyWageTypeNo.
            var studentDecreasePaidTimeCentered = studentSummaries.Select(s => new CostCenterEntry(string.Empty, s.HourlyWageTypeNo, s.PersonnelNumber, -s.DecreasePaidTime, s.HourlyWage)).ToList();

            var studentOvertimeTimeCentered = studentSummaries.Select(s => new CostCenterEntry(string.Empty, s.HourlyWageTypeNo, s.PersonnelNumber, s.Overtime - s.CalculatedOvertime, s.HourlyWage)).ToList();

            // Complement of the first filter: students with a PaidTime value get UnpaidTime
            // subtracted instead of Overtime.
            var studentUnpaidAccountTimeCentered = studentSummaries.Where(s => s.PaidTime.HasValue).Select(s =>
                new CostCenterEntry(string.Empty, s.HourlyWageTypeNo, s.PersonnelNumber, -s.UnpaidTime, s.HourlyWage)).ToList();

            var studentShortTimeCentered = studentSummaries.Select(s => new CostCenterEntry(string.Empty, s.ShortTimeWorkTypeNo, s.PersonnelNumber, s.ShortTimeWork, s.HourlyWage)).ToList();

            // The concatenation order fixes the output order: every person's entries of one kind
            // come before the next kind, so the result is not grouped by person.
            var centeredCostCenterEntries = fixedWorkCentered
                .Concat(studentSicknessCentered)
                .Concat(studentHolidayCentered)
                .Concat(studentSpecialHolidayCentered)
                .Concat(studentHolidayHourlyCentered)
                .Concat(paidOvertimeCentered)
                .Concat(studentDecreasePaidTimeCentered)
                .Concat(studentOvertimeTimeCentered)
                .Concat(studentUnpaidAccountTimeCentered)
                .Concat(studentShortTimeCentered).ToList();

            return centeredCostCenterEntries;
        }

        /// <summary>
        /// Turns each positive working-time entry into one entry with the time entry's cost center
        /// and the matching summary's personnel number and hourly wage. When the time entry has no
        /// WorkTypeNo, Students and Trainees fall back to HourlyWageTypeNo and Employees to
        /// TemporaryHourlyWageTypeNo.
        /// </summary>
        public List<CostCenterEntry> MapWorkToCostCenterEntries(CostCenterDto datevExport, IEnumerable<IReportTimeEntry> timeEntries, IEnumerable<IReportSummary> summaries) {
            if (datevExport == null) {
                throw new ArgumentNullException("datevExport");
            }

            // Null inputs become empty lists; with no time entries both checks pass and the result
            // is empty.
            timeEntries = (timeEntries ?? new List<ReportTimeEntryDto>()).ToList();
            summaries = (summaries ?? new List<ReportSummaryDto>()).ToList();

            // Check if all time entries are within a single month
            if ((
                from t in timeEntries
                select TimeHelper.FirstDateInMonth(t.LogonTime)).Distinct().Count() > 1) {

                throw new ArgumentOutOfRangeException("timeEntries", "Time entries must be within a single month");
            }

            // Assert there are no time entries without user
            if ((
                from t in timeEntries
                select t.UserId).Distinct().Count()
                !=
                (
                    from t in timeEntries
                    join up in summaries on t.UserId equals up.UserId
                    select up.UserId).Distinct().Count()) {

                // Any time-entry user with no summary makes the two distinct counts differ. The
                // check runs before the personnel-number and contract filters, so even entries
                // dropped later must have a summary.
                throw new ArgumentOutOfRangeException("summaries", "Missing referenced user profiles");
            }

            // Filter entries without Personel number
            timeEntries = timeEntries.Where(up => !string.IsNullOrEmpty(up.PersonnelNumber));
            // Summaries with other contracts are dropped here, so their users' time entries fall
            // out of the join without an exception.
            summaries = summaries.Where(up => up.WorkContract == WorkContract.Trainee || up.WorkContract == WorkContract.Employee || up.WorkContract == WorkContract.Student);

            // The join below matches UserId plus the LogonTime month and year against the
            // summary's Month and Year. A summary for another month therefore matches nothing, and
            // two summaries with the same key would produce one entry each for the same time
            // entry.
            timeEntries = timeEntries.Where(te => te.Worktime100 > 0);

            // Merge users and time entries
            return 
                (from te in timeEntries
                 join s in summaries on new { te.UserId, te.LogonTime.Month, te.LogonTime.Year } equals new { s.UserId, s.Month, s.Year }
                 select  new { Time = te, User = s }
                ).Select(t =>
                    new CostCenterEntry(
                        t.Time.CostCenter,
                        string.IsNullOrWhiteSpace(t.Time.WorkTypeNo)
                            ? (t.User.WorkContract == WorkContract.Student || t.User.WorkContract == WorkContract.Trainee
                                ? t.User.HourlyWageTypeNo
                                : t.User.TemporaryHourlyWageTypeNo)
                            : t.Time.WorkTypeNo,
                        t.User.PersonnelNumber,
                        t.Time.Worktime100,
                        t.User.HourlyWage)).ToList();
        }

        /// <summary>
        /// Collects surcharge entries per cost center and person for night, Saturday, Sunday and
        /// bank-holiday work, per person for daily overtime, and per cost center and person for
        /// on-call service. Each group yields one entry per non-empty type number, including zero
        /// sums.
        /// </summary>
        public List<CostCenterEntry> MapSurchargedWorkToCostCenterEntries(CostCenterDto salaryExport, IEnumerable<IReportTimeEntry> timeEntries, IEnumerable<IReportDailySummary> specialTimes) {
            var datevEntries = new List<CostCenterEntry>();

            // Filter entries without Personel number
            timeEntries = timeEntries.Where(t => !string.IsNullOrEmpty(t.PersonnelNumber));
            // These filters stay lazy; workedTimes and dailyTimes are materialized below, while
            // the on-call grouping enumerates timeEntries again when AddRange reads it.
            specialTimes = specialTimes.Where(t => !string.IsNullOrEmpty(t.PersonnelNumber));

            // Location Surcharged Work
            var workedTimes =
                (from te in timeEntries
                 where te.Worktime100 > 0
                 group te by new { te.CostCenter, te.PersonnelNumber, NightShiftCoreTypeNo = string.IsNullOrEmpty(te.NightShiftCoreTypeNo) ? te.NightShiftTypeNo : te.NightShiftCoreTypeNo, te.NightShiftTypeNo, te.SaturdayWorkAmTypeNo, te.SaturdayWorkPmTypeNo, te.SundayWorkTypeNo, te.OfficialBankHolidayTypeNo } into wtGroup
                 select wtGroup).ToList();

            // Daily summaries are grouped by person and overtime type only, and their entries get
            // an empty cost center.
            var dailyTimes =
                (from te in specialTimes
                 group te by new { te.PersonnelNumber, te.OvertimeTypeNo } into dtGroup
                 select dtGroup).ToList();

            // Groups contain entries with positive Worktime100, keyed by cost center, personnel
            // number and all six surcharge type numbers, so entries that differ in any type number
            // land in separate groups. The core key falls back to NightShiftTypeNo when the core
            // type is empty; a group with NightShiftTypeNo X then yields two X entries, one
            // summing NightSurchargeCoretime100 and one summing NightSurchargeTime100.
            datevEntries.AddRange(workedTimes.Where(entry => !string.IsNullOrEmpty(entry.Key.NightShiftCoreTypeNo)).Select(entry =>
                new CostCenterEntry(entry.Key.CostCenter, entry.Key.NightShiftCoreTypeNo, entry.Key.PersonnelNumber,
                    entry.Sum(t => t.NightSurchargeCoretime100))));
            datevEntries.AddRange(workedTimes.Where(entry => !string.IsNullOrEmpty(entry.Key.NightShiftTypeNo)).Select(entry =>
                new CostCenterEntry(entry.Key.CostCenter, entry.Key.NightShiftTypeNo, entry.Key.PersonnelNumber,
                    entry.Sum(t => t.NightSurchargeTime100))));
            datevEntries.AddRange(workedTimes.Where(entry => !string.IsNullOrEmpty(entry.Key.SaturdayWorkAmTypeNo))
                .Select(entry => new CostCenterEntry(entry.Key.CostCenter, entry.Key.SaturdayWorkAmTypeNo, entry.Key.PersonnelNumber,
                    entry.Sum(t => t.SaturdayWorktimeAm100))));
            datevEntries.AddRange(workedTimes.Where(entry => !string.IsNullOrEmpty(entry.Key.SaturdayWorkPmTypeNo))
                .Select(entry => new CostCenterEntry(entry.Key.CostCenter, entry.Key.SaturdayWorkPmTypeNo, entry.Key.PersonnelNumber,
                    entry.Sum(t => t.SaturdayWorktimePm100))));
            datevEntries.AddRange(workedTimes.Where(entry => !string.IsNullOrEmpty(entry.Key.SundayWorkTypeNo))
                .Select(entry => new CostCenterEntry(entry.Key.CostCenter, entry.Key.SundayWorkTypeNo, entry.Key.PersonnelNumber,
                    entry.Sum(t => t.SundayWorktime100))));
            datevEntries.AddRange(workedTimes.Where(entry => !string.IsNullOrEmpty(entry.Key.OfficialBankHolidayTypeNo)).Select(entry =>
                new CostCenterEntry(entry.Key.CostCenter, entry.Key.OfficialBankHolidayTypeNo, entry.Key.PersonnelNumber,
                    entry.Sum(t => t.PublicHolidayWorktime100))));

            // Daily Surcharges
            datevEntries.AddRange(dailyTimes.Where(entry => !string.IsNullOrEmpty(entry.Key.OvertimeTypeNo)).Select(entry =>
                new CostCenterEntry(string.Empty, entry.Key.OvertimeTypeNo, entry.Key.PersonnelNumber,
                    entry.Sum(t => t.DailySurchargedOvertime))));

            // On Call Services
            var onCallGroups = timeEntries.Where(te => te.IsOnCallService).GroupBy(te => new { te.CostCenter, te.PersonnelNumber, te.OtherTypeNo, te.OnCallServiceTypeNo });

            // Unlike the surcharge groups, on-call entries are not limited to positive
            // Worktime100; a non-blank OtherTypeNo replaces OnCallServiceTypeNo as the wage type.
            datevEntries.AddRange(onCallGroups.Select(entry =>
                new CostCenterEntry(entry.Key.CostCenter,
                    string.IsNullOrWhiteSpace(entry.Key.OtherTypeNo) ? entry.Key.OnCallServiceTypeNo : entry.Key.OtherTypeNo, entry.Key.PersonnelNumber,
                    entry.Sum(t => t.OnCallService100))));

            // The output order follows the AddRange calls: night core, night, Saturday morning,
            // Saturday afternoon, Sunday, bank holiday, daily overtime, then on-call.
            return datevEntries;
        }

        #endregion Implementation
    }
}
