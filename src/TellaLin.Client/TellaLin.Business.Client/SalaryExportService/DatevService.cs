/*
 * Turns one month of per-person report summaries into cost-center entries for a salary export.
 * `InitBinding` registers the service once as a singleton in the IoC container. The mapping method
 * filters summaries by work contract and builds one entry list per wage category. Each entry pairs
 * a cost center and wage type number from the export settings with one person's hours. The
 * overload that takes the base export type casts it and delegates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.ClientInterfaces.SalaryExportService;
using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Enums.Users;
using TellaLin.UIDataModel.Datev;

namespace TellaLin.Business.Client.SalaryExportService
{
    public class DatevService : SalaryExportBaseService, IDatevService
    {
        /// <summary>
        /// Makes repeated `InitBinding` calls return early, so the binding is registered only once.
        /// </summary>
        static bool isInitialized = false;

        public static void InitBinding()
        {
            if (isInitialized)
                return;

            IoC.Kernel.Bind<IDatevService>().To<DatevService>().InSingletonScope();

            isInitialized = true;
        }

        public List<CostCenterEntry> MapSummaryToCostCenterEntries(DatevExportDto datevExport, IEnumerable<IReportSummary> summaries, bool isForecast)
        {
            if (datevExport == null)
                throw new ArgumentNullException(nameof(datevExport));

            // A null sequence is treated as empty, so the result is an empty list rather than an
            // error.
            if (summaries == null)
                summaries = new List<ReportSummaryDto>();

            // Materialized because the sequence is enumerated again by each filter below.
            summaries = summaries.ToList();
            // All summaries must fall in one calendar month: dates on the 3rd and 28th of a month
            // map to the same first day and pass, while an empty list also passes.
            if (summaries.Select(t => TimeHelper.FirstDateInMonth(t.Date)).Distinct().Count() > 1)
                throw new ArgumentOutOfRangeException(nameof(summaries), "Summaries must be from the same date");

            // Entries without a personnel number are dropped only after the month check, so they
            // still count toward it.
            summaries = summaries.Where(up => !string.IsNullOrEmpty(up.PersonnelNumber)).ToList();

            // `scModels` holds internal, freelancer and marginally employed staff, `mModels` omits
            // internal staff, and `scManu` keeps only freelancers.
            var scModels = summaries.Where(up => up.WorkContract == WorkContract.Internal || up.WorkContract == WorkContract.Freelancer||up.WorkContract == WorkContract.MarginalEmployed).ToList();

            var mModels = scModels.Where(up => up.WorkContract == WorkContract.Freelancer || up.WorkContract == WorkContract.MarginalEmployed).ToList();
            var scManu = mModels.Where(up => up.WorkContract == WorkContract.Freelancer).ToList();

            // Only people without `PaidTime` get their overtime booked negated; `bszResults`
            // covers the rest of `mModels`.
            List<CostCenterEntry> fzResults = mModels.Where(s => s.PaidTime == null).Select(s => new CostCenterEntry(
                datevExport.CorrectionCostCenter,
                datevExport.HourlyWageTypeNo,
                s.PersonnelNumber,
                -s.Overtime,
                s.HourlyWage)).ToList();

            List<CostCenterEntry> krResults = mModels.Select(s => new CostCenterEntry(
                datevExport.SicknessCostcenter,
                datevExport.SicknessTypeNo,
                s.PersonnelNumber,
                s.PaidSick)).ToList();

            List<CostCenterEntry> laResults = mModels.Select(s => new CostCenterEntry(
                datevExport.LeaveCostcenter,
                datevExport.LeaveTypeNo,
                s.PersonnelNumber,
                s.PaidLeave)).ToList();

            List<CostCenterEntry> saResults = mModels.Select(s => new CostCenterEntry(
                datevExport.SpecialLeaveCostcenter,
                datevExport.SpecialLeaveTypeNo,
                s.PersonnelNumber,
                s.SpecialLeave)).ToList();

            List<CostCenterEntry> feResults = scManu.Select(s => new CostCenterEntry(
                datevExport.CorrectionCostCenter,
                datevExport.HourlyWageTypeNo,
                s.PersonnelNumber,
                s.PaidBankHoliday,
                s.HourlyWage)).ToList();

            // Forecasts book no paid overtime; otherwise only people whose `DecreasePaidTime` is
            // exactly zero do.
            List<CostCenterEntry> msResults = isForecast ? new List<CostCenterEntry>() : scModels.Where(s => s.DecreasePaidTime == 0).Select(s => new CostCenterEntry(
                datevExport.CorrectionCostCenter,
                datevExport.PaidOvertimeTypeNo,
                s.PersonnelNumber,
                s.PaidOvertime,
                s.HourlyWage)).ToList();

            // Books the decrease negated for all three contract types, so 5 hours becomes -5.
            List<CostCenterEntry> lsoResults = scModels.Select(s => new CostCenterEntry(
                datevExport.CorrectionCostCenter,
                datevExport.HourlyWageTypeNo,
                s.PersonnelNumber,
                -s.DecreasePaidTime,
                s.HourlyWage)).ToList();

            List<CostCenterEntry> lmkResults = mModels.Select(s => new CostCenterEntry(
                datevExport.CorrectionCostCenter,
                datevExport.HourlyWageTypeNo,
                s.PersonnelNumber,
                s.Overtime - s.CalculatedOvertime,
                s.HourlyWage)).ToList();

            // Counterpart of `fzResults`: each `mModels` person lands in exactly one of the two
            // lists.
            List<CostCenterEntry> bszResults = mModels.Where(s => s.PaidTime != null).Select(s => new CostCenterEntry(
                datevExport.CorrectionCostCenter,
                datevExport.HourlyWageTypeNo,
                s.PersonnelNumber,
                -s.UnpaidTime,
                s.HourlyWage)).ToList();


            // Concatenated in this category order, with `lmkResults` before `lsoResults`;
            // zero-hour entries are kept.
            return fzResults.Concat(krResults).Concat(laResults).Concat(saResults).Concat(feResults)
                .Concat(msResults).Concat(lmkResults).Concat(lsoResults).Concat(bszResults).ToList();
        }

        /// <summary>
        /// A null export passes the cast and reaches the null check, while any other
        /// non-`DatevExportDto` throws `InvalidCastException`.
        /// </summary>
        public List<CostCenterEntry> MapSummaryToCostCenterEntries(SalaryExportDto salaryExport, IEnumerable<IReportSummary> summaries, bool isForecast)
        {
            return MapSummaryToCostCenterEntries((DatevExportDto)salaryExport, summaries, isForecast);
        }
    }
}
