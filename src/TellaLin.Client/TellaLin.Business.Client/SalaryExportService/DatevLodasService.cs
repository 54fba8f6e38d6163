/*
 * Turns one month of report summaries into DATEV LODAS cost-center entries, and registers the
 * service in the IoC kernel. MapSummaryToCostCenterEntries checks that all summaries share a month
 * and drops those without a personnel number. It then splits the rest by work contract into three
 * nested groups, builds one entry list per wage category from the group that category applies to,
 * and joins the lists in a fixed order. InitBinding uses a static flag so that the singleton
 * binding is made only once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.ClientInterfaces;
using TellaLin.ClientInterfaces.Core;
using TellaLin.ClientInterfaces.SalaryExportService;
using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Enums.Users;
using TellaLin.UIDataModel.Datev;

namespace TellaLin.Business.Client.SalaryExportService
{
    public class DatevLodasService : SalaryExportBaseService, IDatevLodasService
    {
        /// <summary>
        /// Shared by every caller of InitBinding; once set, later calls return before binding
        /// again.
        /// </summary>
        private static bool isInitialized;

        public static void InitBinding()
        {
            if (isInitialized)
            {
                return;
            }

            IoC.Kernel.Bind<IDatevLodasService>().To<DatevLodasService>().InSingletonScope();

            isInitialized = true;
        }

        public List<CostCenterEntry> MapSummaryToCostCenterEntries(CostCenterDto datevExport,
            IEnumerable<IReportSummary> summaries, bool isForecast)
        {
            #region InParameter-Checks

            if (datevExport == null)
            {
                throw new ArgumentNullException(nameof(datevExport));
            }

            // A null sequence counts as empty, and an empty input passes the month check (zero
            // distinct months) and yields an empty result.
            summaries = (summaries ?? new List<ReportSummaryDto>()).ToList();

            // Dates are reduced to the first of their month, so 3 March and 28 March both give 1
            // March and pass, while a February date added makes the count 2 and throws.
            if (summaries
                    .Select(t => t.Date.FirstDateInMonth())
                    .Distinct()
                    .Count()
                > 1)
            {
                throw new ArgumentOutOfRangeException(nameof(summaries), "Summaries must be from the same date");
            }

            #endregion

            // Mind. 1 PersonalNummer muss gegeben sein, ansonsten kann kein Eintrag vereinigt werden!
            summaries = from up in summaries
                where !string.IsNullOrEmpty(up.PersonnelNumber)
                select up;

            // Widest group: tariff payment plus both minijob-apprentice contracts; only paid
            // overtime and decreased paid time are built from it.
            var tariffPaymentSummaries = summaries
                .Where(up => up.WorkContract == WorkContract.MinijobApprenticeStudentCommercial ||
                             up.WorkContract == WorkContract.MinijobApprenticeStudentIndustrial ||
                             up.WorkContract == WorkContract.TariffPayment
                ).ToList();

            // Both minijob-apprentice contracts only, without tariff payment; most categories
            // below use this group.
            var tariffSummaries = tariffPaymentSummaries
                .Where(up => up.WorkContract == WorkContract.MinijobApprenticeStudentCommercial ||
                             up.WorkContract == WorkContract.MinijobApprenticeStudentIndustrial
                ).ToList();

            // Commercial minijob-apprentice only, used just for bank-holiday entries.
            var minijobSummaries = tariffPaymentSummaries
                .Where(up => up.WorkContract == WorkContract.MinijobApprenticeStudentCommercial).ToList();

            // Only where PaidTime is null; overtime is booked negated, so Overtime 5 becomes a
            // quantity of -5 at the hourly wage.
            var overtimeDeducted = tariffSummaries
                .Where(s => s.PaidTime == null)
                .Select(s => new CostCenterEntry(datevExport.CorrectionCostCenter, s.HourlyWageTypeNo,
                    s.PersonnelNumber,
                    -s.Overtime, s.HourlyWage))
                .ToList();

            // Sickness, leave and special leave entries carry no hourly wage and each go to their
            // own configured cost center.
            var sicknessExports = tariffSummaries
                .Select(s => new CostCenterEntry(datevExport.SicknessCostcenter, s.SicknessTypeNo, s.PersonnelNumber,
                    s.PaidSick))
                .ToList();
            var leaveExports = tariffSummaries
                .Select(s => new CostCenterEntry(datevExport.LeaveCostcenter, s.LeaveTypeNo, s.PersonnelNumber,
                    s.PaidLeave))
                .ToList();
            var specialLeaveExports = tariffSummaries
                .Select(s => new CostCenterEntry(datevExport.SpecialLeaveCostCenter, s.SpecialLeaveTypeNo,
                    s.PersonnelNumber,
                    s.SpecialLeave))
                .ToList();
            var bankHolidayExports = minijobSummaries
                .Select(s => new CostCenterEntry(datevExport.CorrectionCostCenter, s.HourlyWageTypeNo, s.PersonnelNumber,
                    s.PaidBankHoliday, s.HourlyWage))
                .ToList();
            // A forecast gets no paid overtime at all; otherwise only summaries with
            // DecreasePaidTime exactly 0 contribute.
            var paidOvertimeExports = isForecast
                ? new List<CostCenterEntry>()
                : tariffPaymentSummaries
                    .Where(s => s.DecreasePaidTime == 0)
                    .Select(s => new CostCenterEntry(datevExport.CorrectionCostCenter, s.PaidOvertimeTypeNo,
                        s.PersonnelNumber,
                        s.PaidOvertime, s.HourlyWage))
                    .ToList();
            // No filter: every summary in the widest group gets an entry, even when
            // DecreasePaidTime is 0.
            var decreasePaidTimeExports = tariffPaymentSummaries
                .Select(s => new CostCenterEntry(datevExport.CorrectionCostCenter, s.HourlyWageTypeNo,
                    s.PersonnelNumber,
                    -s.DecreasePaidTime, s.HourlyWage))
                .ToList();
            // Books the gap between overtime and calculated overtime, e.g. 8 and 6 give 2, or -2
            // if reversed.
            var calculatedOvertimeExports = tariffSummaries
                .Select(s => new CostCenterEntry(datevExport.CorrectionCostCenter, s.HourlyWageTypeNo,
                    s.PersonnelNumber,
                    s.Overtime - s.CalculatedOvertime, s.HourlyWage))
                .ToList();
            // Counterpart of the first list: only where PaidTime is set, with UnpaidTime negated.
            var decreaseUnpaidTimeExports = tariffSummaries
                .Where(s => s.PaidTime != null)
                .Select(s => new CostCenterEntry(datevExport.CorrectionCostCenter, s.HourlyWageTypeNo,
                    s.PersonnelNumber, -s.UnpaidTime, s.HourlyWage))
                .ToList();
            // Uses no cost center from datevExport, unlike every other category.
            var shortTimeWorkExports = tariffSummaries
                .Select(s => new CostCenterEntry(string.Empty,
                    s.ShortTimeWorkTypeNo, s.PersonnelNumber, s.ShortTimeWork, s.HourlyWage))
                .ToList();

            // The concatenation fixes the output order, which differs from declaration order:
            // calculated overtime comes before decreased paid time.
            return overtimeDeducted
                .Concat(sicknessExports)
                .Concat(leaveExports)
                .Concat(specialLeaveExports)
                .Concat(bankHolidayExports)
                .Concat(paidOvertimeExports)
                .Concat(calculatedOvertimeExports)
                .Concat(decreasePaidTimeExports)
                .Concat(decreaseUnpaidTimeExports)
                .Concat(shortTimeWorkExports)
                .ToList();
        }
    }
}
