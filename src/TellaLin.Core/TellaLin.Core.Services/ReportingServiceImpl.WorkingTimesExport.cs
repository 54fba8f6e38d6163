/*
 * Turns report time entries and daily summaries into ReportSalaryTimeDto rows for a salary export.
 * Each export method first turns null inputs into empty lists. It then filters the entries by
 * personnel number plus a condition of its own, and rejects entries that span more than one month.
 * Each remaining row is mapped through ReportServiceFactory.CreateReportSalaryTimeDto with the
 * caller's startDate and a SalaryType. The worktime and special-leave exports also require a
 * summary for every user of an entry, and keep only entries that match a summary with a non-zero
 * WorkContract on user, month and year.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using PrilaVia.Utils;
using Newtonsoft.Json;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Services.ReportingService;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Dao.AuditTrail;
using TellaLin.Dao.Customers;
using TellaLin.Dao.Users;
using TellaLin.Dao.Users.Events;
using TellaLin.Enums.Reporting;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.Events;

namespace  TellaLin.Core.Services
{
    public partial class ReportingServiceImpl : BaseServiceImpl,  ReportingService.IReportingService
    {

        #region Export Times
        /// <summary>
        /// Builds Worktime rows. The wage type number is WorkTypeNo if it is non-blank; otherwise
        /// the matching summary's contract chooses between the hourly and temporary hourly type
        /// numbers.
        /// </summary>
        private IEnumerable<ReportSalaryTimeDto> ExportWorkingTimes(DateTime startDate, IEnumerable<IReportTimeEntry> timeEntries, IEnumerable<IReportSummary> summaries) {
            // ToList makes a snapshot, because the sequence is enumerated several times below
            // (Any, the month check, the profile check and the join).
            timeEntries = (timeEntries ?? new List<ReportTimeEntryDto>()).ToList();
            summaries = (summaries ?? new List<ReportSummaryDto>()).ToList();

            // Entries with no personnel number, or with Worktime100 zero or below, are dropped
            // before the checks, so they can never make the month or profile check fail.
            timeEntries = timeEntries
                .Where(te => !string.IsNullOrEmpty(te.PersonnelNumber) && te.Worktime100 > 0)
                .ToList();

            if (!timeEntries.Any())
                return new ReportSalaryTimeDto[] {};

            // Distinct FirstDateInMonth values: bookings on two dates in one month give one value
            // and pass, while bookings in two different months give two values and throw.
            if (timeEntries.Select(t => t.BookingDate.FirstDateInMonth()).Distinct().Count() > 1) {
                throw new ArgumentOutOfRangeException(nameof(timeEntries), "Time entries must be within a single month");
            }

            // Counts distinct entry users against distinct users that find at least one summary.
            // For example, entries for users 1, 2 and 3 with summaries only for 1 and 3 give 3
            // against 2, so this throws. Summaries for users without entries do not affect the
            // check.
            if (timeEntries.Select(t => t.UserId).Distinct().Count() != timeEntries.Join(summaries, t => t.UserId, up => up.UserId, (t, up) => up).Select(up => up.UserId).Distinct().Count()) {
                throw new ArgumentOutOfRangeException(nameof(summaries), "Missing referenced user profiles");
            }

            // Summaries with a zero WorkContract are left out of the join. Entries that match only
            // such a summary, or only a summary for another month or year, produce no row and
            // raise no error.
            var validSummaries = summaries.Where(up => up.WorkContract != 0);

            // This is an inner join, so a user with two summaries for the same month and year gets
            // each entry emitted twice. In the result selector, User is the summary and Time.User
            // is the entry's own user.
            return timeEntries
                .Join(validSummaries,
                    t => new {t.UserId, Month = t.BookingDate.Month, Year = t.BookingDate.Year},
                    s => new {s.UserId, s.Month, s.Year},
                    (t, s) => new {Time = t, User = s})
                .Select(t => ReportServiceFactory.CreateReportSalaryTimeDto(
                    t.Time.User,
                    startDate,
                    SalaryType.Worktime,
                    t.Time.CostCenter,
                        string.IsNullOrWhiteSpace(t.Time.WorkTypeNo) ? t.User.WorkContract == WorkContract.SalaryLocal || t.User.WorkContract == WorkContract.SalaryLocalWithNacht
                        ? t.Time.HourlyWageTypeNo
                        : t.Time.TemporaryHourlyWageTypeNo
                        : t.Time.WorkTypeNo,
                    t.Time.PersonnelNumber,
                    t.Time.Worktime100,
                    t.Time.HourlyWage,
                    t.Time.WorktimeAsDays))
                .ToList();
        }

        /// <summary>
        /// Builds one Worktime row per daily summary with a non-zero WorkContract, with an empty
        /// cost center, DailyWorktimeOffset as the amount and 0 days. There is no personnel-number
        /// filter, no month check and no WorkTypeNo override.
        /// </summary>
        private IEnumerable<ReportSalaryTimeDto> ExportDailySummaryOffset(DateTime startDate, IEnumerable<IReportDailySummary> dailySummaries) {
            dailySummaries = (dailySummaries ?? new List<ReportDailySummaryDto>()).ToList();

            return dailySummaries
                .Where(up => up.WorkContract != 0)
                .Select(t => ReportServiceFactory.CreateReportSalaryTimeDto(
                    t.User,
                    startDate,
                    SalaryType.Worktime,
                    string.Empty,
                    t.WorkContract == WorkContract.SalaryLocal || t.WorkContract == WorkContract.SalaryLocalWithNacht
                        ? t.HourlyWageTypeNo
                        : t.TemporaryHourlyWageTypeNo,
                    t.PersonnelNumber,
                    t.DailyWorktimeOffset,
                    t.HourlyWage,
                    0))
                .ToList();
        }

        /// <summary>
        /// Builds Absence rows for unpaid sickness. No summaries are consulted, so WorkContract has
        /// no effect here, and the wage is passed as null.
        /// </summary>
        private IEnumerable<ReportSalaryTimeDto> ExportSickNotPaidTimes( DateTime startDate, IEnumerable<IReportTimeEntry> timeEntries) {
            timeEntries = (timeEntries ?? new List<ReportTimeEntryDto>()).ToList();

            timeEntries = timeEntries
                .Where(te => !string.IsNullOrEmpty(te.PersonnelNumber) && te.IsSicknessNotPaid)
                .ToList();

            if (!timeEntries.Any())
                return new ReportSalaryTimeDto[] { };

            if (timeEntries.Select(t => t.BookingDate.FirstDateInMonth()).Distinct().Count() > 1) {
                throw new ArgumentOutOfRangeException(nameof(timeEntries), "Time entries must be within a single month");
            }

            // OtherTypeNo, when non-blank, takes precedence over SicknessNotPaidTypeNo. The
            // personnel number passed on is read from t.User.
            return timeEntries
                .Select(t => ReportServiceFactory.CreateReportSalaryTimeDto(
                    t.User,
                    startDate,
                    SalaryType.Absence,
                    t.CostCenter,
                    string.IsNullOrWhiteSpace(t.OtherTypeNo) ? t.SicknessNotPaidTypeNo : t.OtherTypeNo,
                    t.User.PersonnelNumber,
                    t.SickNotPaid100,
                    null,
                    t.SickNotPaidAsDays))
                .ToList();
        }

        /// <summary>
        /// Applies the same validation and join as ExportWorkingTimes, but keeps entries flagged
        /// IsSpecialLeave and has no worktime threshold.
        /// </summary>
        private IEnumerable<ReportSalaryTimeDto> ExportSpecialLeaveTimes(DateTime startDate, IEnumerable<IReportTimeEntry> timeEntries, IEnumerable<IReportSummary> summaries) {
            timeEntries = (timeEntries ?? new List<ReportTimeEntryDto>()).ToList();
            summaries = (summaries ?? new List<ReportSummaryDto>()).ToList();

            timeEntries = timeEntries
                .Where(te => !string.IsNullOrEmpty(te.PersonnelNumber) && te.IsSpecialLeave)
                .ToList();

            if (!timeEntries.Any())
                return new ReportSalaryTimeDto[] { };

            if (timeEntries.Select(t => t.BookingDate.FirstDateInMonth()).Distinct().Count() > 1) {
                throw new ArgumentOutOfRangeException(nameof(timeEntries), "Time entries must be within a single month");
            }

            if (timeEntries.Select(t => t.UserId).Distinct().Count() != timeEntries.Join(summaries, t => t.UserId, up => up.UserId, (t, up) => up).Select(up => up.UserId).Distinct().Count()) {
                throw new ArgumentOutOfRangeException(nameof(summaries), "Missing referenced user profiles");
            }

            var validSummaries = summaries.Where(up => up.WorkContract != 0);

            // The result selector discards the summary, so it only decides whether a row is
            // emitted. The amount comes from Duration100 and DurationAsDay, and OtherTypeNo again
            // overrides SpecialLeaveTypeNo.
            return timeEntries
                .Join(validSummaries,
                    t => new { t.UserId, Month = t.BookingDate.Month, Year = t.BookingDate.Year },
                    s => new { s.UserId, s.Month, s.Year },
                    (t, _) => t)
                .Select(t => ReportServiceFactory.CreateReportSalaryTimeDto(
                    t.User,
                    startDate,
                    SalaryType.Absence,
                    t.CostCenter,
                    string.IsNullOrWhiteSpace(t.OtherTypeNo) ? t.SpecialLeaveTypeNo : t.OtherTypeNo,
                    t.PersonnelNumber,
                    t.Duration100,
                    null,
                    t.DurationAsDay))
                .ToList();
        }
        #endregion
    }
}
