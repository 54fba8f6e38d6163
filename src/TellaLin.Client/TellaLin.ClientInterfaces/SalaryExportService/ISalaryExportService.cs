/*
 * Maps report data for one cost center export into lists of cost center entries, with each method
 * taking the export settings plus summaries, time entries or daily special times.
 */
using System.Collections.Generic;
using TellaLin.ClientInterfaces.Core;
using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.UIDataModel.Datev;

namespace TellaLin.ClientInterfaces.SalaryExportService
{
    public interface ISalaryExportService : ITellaLinService
    {
        List<CostCenterEntry> MapSalaryToCostCenterEntries(CostCenterDto salaryExport, IEnumerable<IReportSummary> summaries);
        List<CostCenterEntry> MapWorkToCostCenterEntries(CostCenterDto salaryExport, IEnumerable<IReportTimeEntry> timeEntries, IEnumerable<IReportSummary> summaries);
        List<CostCenterEntry> MapSummaryToCostCenterEntries(CostCenterDto salaryExport, IEnumerable<IReportSummary> summaries, bool isForecast);
        /// <summary>
        /// Pairs time entries with daily special-time summaries instead of the overall summaries.
        /// </summary>
        List<CostCenterEntry> MapSurchargedWorkToCostCenterEntries(CostCenterDto salaryExport, IEnumerable<IReportTimeEntry> timeEntries, IEnumerable<IReportDailySummary> specialTimes);
    }
}
