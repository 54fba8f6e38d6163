/*
 * Turns report data into CostCenterEntry lists, where each entry pairs a cost center, a wage type
 * number read from a DatevExportDto, a personnel number and an amount. InitBinding registers the
 * class once in the IoC kernel as the singleton IDatevService. Each Map method stands alone: it
 * checks its inputs, filters rows by personnel number, work contract or positive work time, and
 * projects them into entries. Callers get separate lists per kind of booking and combine them
 * themselves. The binding flag is the only state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.ClientInterfaces.DatevService;
using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Enums.Users;
using TellaLin.UIDataModel.Datev;

namespace TellaLin.Business.Client
{
    public class DatevService : IDatevService
    {
        /// <summary>
        /// Set only after Bind returns, so a bind that throws leaves it false and a later call
        /// tries again.
        /// </summary>
        private static bool isInitialized;

        public static void InitBinding()
        {
            if (isInitialized)
            {
                return;
            }

            PrilaVia.Utils.IoC.IoC.Kernel.Bind<IDatevService>().To<DatevService>().InSingletonScope();

            isInitialized = true;
        }

        /// <summary>
        /// Only Fixed contracts with a positive salary produce an entry, booked without a cost
        /// center under FixedSalaryTypeNo. Unlike the other methods, summaries is not replaced by
        /// an empty list when null.
        /// </summary>
        public List<CostCenterEntry> MapSalaryToCostCenterEntries(DatevExportDto datevExport, IEnumerable<IReportSummary> summaries)
        {
            if (datevExport == null)
            {
                throw new ArgumentNullException("datevExport");
            }

            return
                summaries.Where(up => up.WorkContract == WorkContract.Fixed && up.Salary > 0)
                .Select(us => new CostCenterEntry(String.Empty, datevExport.FixedSalaryTypeNo, us.PersonnelNumber, us.Salary)).ToList();
        }

        public List<CostCenterEntry> MapWorkToCostCenterEntries(DatevExportDto datevExport, IEnumerable<IReportTimeEntry> timeEntries, IEnumerable<IReportSummary> summaries)
        {
            if (datevExport == null)
            {
                throw new ArgumentNullException("datevExport");
            }

            // Materialized so the checks below and the final join each enumerate a fixed list;
            // null becomes empty, which passes both checks and yields an empty result.
            timeEntries = (timeEntries ?? new List<ReportTimeEntryDto>()).ToList();
            summaries = (summaries ?? new List<ReportSummaryDto>()).ToList();

            // Entries on 31 January and 1 February give two distinct first days of a month and
            // throw.
            if (timeEntries.Select(t => t.LogonTime.FirstDateInMonth()).Distinct().Count() > 1)
            {
                throw new ArgumentOutOfRangeException("timeEntries", "Time entries must be within a single month");
            }

            // Every user in the time entries needs at least one summary. With time entries for
            // users A and B but a summary only for A, the counts are 2 and 1 and the call throws;
            // duplicate summaries don't matter because of Distinct.
            if (timeEntries.Select(t => t.UserId).Distinct().Count() != timeEntries.Join(summaries, t => t.UserId, up => up.UserId, (t, up) => up).Select(up => up.UserId).Distinct().Count())
            {
                throw new ArgumentOutOfRangeException("summaries", "Missing referenced user profiles");
            }

            // These filters run after the checks, so the checks still see entries without a
            // personnel number or work time.
            timeEntries = timeEntries.Where(up => !String.IsNullOrEmpty(up.PersonnelNumber));
            summaries = summaries.Where(up => up.WorkContract == WorkContract.Hourly || up.WorkContract == WorkContract.Temporary || up.WorkContract == WorkContract.Seasonal);
            timeEntries = timeEntries.Where(te => te.Worktime100 > 0);

            // Joining on user, month and year keeps summaries of another month from matching; two
            // summaries for the same user and month would double every time entry. Hourly and
            // Seasonal contracts book under HourlyWageTypeNo, Temporary under
            // TemporaryHourlyWageTypeNo, with the personnel number taken from the summary.
            return timeEntries.Join(summaries,
                t => new { UserId = t.UserId, Month = t.LogonTime.Month, Year = t.LogonTime.Year },
                s => new { UserId = s.UserId, Month = s.Month, Year = s.Year },
                (t, s) => new { Time = t, User = s })
                .Select(t => new CostCenterEntry(t.Time.CostCenter, (t.User.WorkContract == WorkContract.Hourly || t.User.WorkContract == WorkContract.Seasonal) ? datevExport.HourlyWageTypeNo : datevExport.TemporaryHourlyWageTypeNo, t.User.PersonnelNumber, t.Time.Worktime100))
                .ToList();
        }

        public List<CostCenterEntry> MapSummaryToCostCenterEntries(DatevExportDto datevExport, IEnumerable<IReportSummary> summaries, bool isForecast)
        {
            if (datevExport == null)
            {
                throw new ArgumentNullException("datevExport");
            }

            summaries = (summaries ?? new List<ReportSummaryDto>()).ToList();

            // All summaries must fall in the same calendar month, judged by their Date.
            if (summaries.Select(t => t.Date.FirstDateInMonth()).Distinct().Count() > 1)
            {
                throw new ArgumentOutOfRangeException("summaries", "Summaries must be from the same date");
            }

            summaries = summaries.Where(up => !String.IsNullOrEmpty(up.PersonnelNumber));
            // hourlyOrSeasonal holds Fixed, Hourly and Seasonal contracts; temporaryWorkers holds
            // Hourly and Seasonal; Temporary contracts get no entries from this method.
            var hourlyOrSeasonal = summaries.Where(up => up.WorkContract == WorkContract.Fixed || up.WorkContract == WorkContract.Hourly || up.WorkContract == WorkContract.Seasonal).ToList();

            var temporaryWorkers = summaries.Where(up => up.WorkContract == WorkContract.Hourly || up.WorkContract == WorkContract.Seasonal).ToList();

            var hourly = summaries.Where(up => up.WorkContract == WorkContract.Hourly).ToList();

            // KORREKTUR
            var correction = temporaryWorkers.Where(s => !s.PaidTime.HasValue).Select(s => new CostCenterEntry(datevExport.CorrectionCostCenter, datevExport.HourlyWageTypeNo, s.PersonnelNumber, -s.Overtime));

            // KRANKE STUNDEN
            var sick = temporaryWorkers.Select(s => new CostCenterEntry(datevExport.SicknessCostcenter, datevExport.SicknessTypeNo, s.PersonnelNumber, s.Sick));

            // URLAUB TAGE
            var ursl = temporaryWorkers.Select(s => new CostCenterEntry(datevExport.LeaveCostcenter, datevExport.LeaveTypeNo, s.PersonnelNumber, s.PaidLeave));
            // Special leave uses its own cost center and wage type, one entry per Hourly or
            // Seasonal summary.
            var srsl = temporaryWorkers.Select(
                s => new CostCenterEntry(datevExport.SpecialLeaveCostcenter, datevExport.SpecialLeaveTypeNo, s.PersonnelNumber, s.SpecialLeave));

            // BANKFEIERTAGE
            var bank = hourly.Select(s => new CostCenterEntry(datevExport.CorrectionCostCenter, datevExport.HourlyWageTypeNo, s.PersonnelNumber, s.BankHoliday));

            // BEZAHLTE STUNDEN
            var paid = isForecast ? new List<CostCenterEntry>() : hourlyOrSeasonal.Where(s => s.DecreasePaidTime == 0).Select(s => new CostCenterEntry(datevExport.CorrectionCostCenter, datevExport.PaidOvertimeTypeNo, s.PersonnelNumber, s.PaidOvertime));

            // ABZUGSTUNDEN
            var decr = hourlyOrSeasonal.Select(s => new CostCenterEntry(datevExport.CorrectionCostCenter, datevExport.HourlyWageTypeNo, s.PersonnelNumber, -s.DecreasePaidTime));

            // Mehrarbeit
            var corrOT = temporaryWorkers.Select(s => new CostCenterEntry(datevExport.CorrectionCostCenter, datevExport.HourlyWageTypeNo, s.PersonnelNumber, s.Overtime - s.CalculatedOvertime));

            // Unbezahlte Stunden
            var neup = temporaryWorkers.Where(s => s.PaidTime.HasValue).Select(s => new CostCenterEntry(datevExport.CorrectionCostCenter, datevExport.HourlyWageTypeNo, s.PersonnelNumber, -s.UnpaidTime));

            // Each Hourly or Seasonal summary yields exactly one of the correction or unpaid
            // entries, chosen by PaidTime.HasValue; paid overtime appears only outside forecasts
            // and when DecreasePaidTime is 0. Zero amounts are not filtered out, and decr is
            // concatenated after corrOT.
            return correction.Concat(sick).Concat(ursl).Concat(srsl).Concat(bank).Concat(paid).Concat(corrOT).Concat(decr).Concat(neup).ToList();
        }

        /// <summary>
        /// Groups positive time entries by day, cost center, user and personnel number, then adds
        /// one entry per group for each configured surcharge wage type, plus overtime per personnel
        /// number from the daily summaries.
        /// </summary>
        public List<CostCenterEntry> MapSurchargedWorkToCostCenterEntries(DatevExportDto datevExport, IEnumerable<IReportTimeEntry> timeEntries, IEnumerable<IReportDailySummary> specialTimes)
        {
            var entries = new List<CostCenterEntry>();
            timeEntries = timeEntries.Where(t => !String.IsNullOrEmpty(t.PersonnelNumber));
            specialTimes = specialTimes.Where(t => !String.IsNullOrEmpty(t.PersonnelNumber));
            timeEntries = timeEntries.Where(te => te.Worktime100 > 0);

            var groupedTimes = timeEntries.GroupBy(te => new
            {
                Date = te.LogonTime.Date,
                CostCenter = te.CostCenter,
                UserId = te.UserId,
                PersonnelNumber = te.PersonnelNumber
            }).ToList();

            var groupedSpecialTimes = specialTimes.GroupBy(te => new
            {
                PersonnelNumber = te.PersonnelNumber
            }).ToList();

            // Core night time falls back to NightShiftTypeNo, so with no core type both the core
            // and the regular night sums are booked under that same number.
            string bookingAccount = datevExport.NightShiftCoreTypeNo;

            if (String.IsNullOrEmpty(bookingAccount))
            {
                bookingAccount = datevExport.NightShiftTypeNo;
            }

            // The same groups are reused for every wage type; a wage type with an empty number
            // adds nothing.
            if (!string.IsNullOrEmpty(bookingAccount))
                entries.AddRange(groupedTimes.Select(entry => new CostCenterEntry(
                    entry.Key.CostCenter, bookingAccount, entry.Key.PersonnelNumber,
                    entry.Sum(t => t.NightSurchargeCoretime100))));

            bookingAccount = datevExport.NightShiftTypeNo;

            if (!string.IsNullOrEmpty(bookingAccount))
                entries.AddRange(groupedTimes.Select(entry => new CostCenterEntry(
                    entry.Key.CostCenter, bookingAccount, entry.Key.PersonnelNumber,
                    entry.Sum(t => t.NightSurchargeTime100))));

            bookingAccount = datevExport.SaturdayWorkTypeNo;

            if (!string.IsNullOrEmpty(bookingAccount))
                entries.AddRange(groupedTimes.Select(entry => new CostCenterEntry(
                    entry.Key.CostCenter, bookingAccount, entry.Key.PersonnelNumber,
                    entry.Sum(t => t.SaturdayWorktime100))));

            bookingAccount = datevExport.SundayWorkTypeNo;

            if (!string.IsNullOrEmpty(bookingAccount))
                entries.AddRange(groupedTimes.Select(entry => new CostCenterEntry(
                    entry.Key.CostCenter, bookingAccount, entry.Key.PersonnelNumber,
                    entry.Sum(t => t.SundayWorktime100))));

            bookingAccount = datevExport.OfficialBankHolidayTypeNo;

            if (!string.IsNullOrEmpty(bookingAccount))
                entries.AddRange(groupedTimes.Select(entry => new CostCenterEntry(
                    entry.Key.CostCenter, bookingAccount, entry.Key.PersonnelNumber,
                    entry.Sum(t => t.PublicHolidayWorktime100))));

            // Overtime comes from the daily summaries, grouped only by personnel number and summed
            // over AbsDailyOvertime, with no cost center.
            bookingAccount = datevExport.OvertimeTypeNo;

            if (!string.IsNullOrEmpty(bookingAccount))
                entries.AddRange(groupedSpecialTimes.Select(entry => new CostCenterEntry(
                    string.Empty, bookingAccount, entry.Key.PersonnelNumber,
                    entry.Sum(t => t.AbsDailyOvertime))));
            
            // Entries are ordered by wage type block, and within a block by first appearance of
            // each group.
            return entries;
        }
    }
}
