/*
 * Declares a service contract that turns an export configuration plus reporting data (summaries,
 * time entries or daily special-time summaries) into lists of cost center entries. The contract
 * declares no shared state and no required call order between its mapping methods.
 */
using System.Collections.Generic;
using TellaLin.ClientInterfaces.Core;
using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.UIDataModel.Datev;

namespace TellaLin.ClientInterfaces.DatevService
{
    public interface IDatevService : ITellaLinService
    {
        List<CostCenterEntry> MapSalaryToCostCenterEntries(DatevExportDto datevExport,
            IEnumerable<IReportSummary> summaries);
        List<CostCenterEntry> MapWorkToCostCenterEntries(DatevExportDto datevExport,
            IEnumerable<IReportTimeEntry> timeEntries, IEnumerable<IReportSummary> summaries);
        List<CostCenterEntry> MapSummaryToCostCenterEntries(DatevExportDto datevExport,
            IEnumerable<IReportSummary> summaries, bool isForecast);
        /// <summary>
        /// Unlike the plain work mapping, this one pairs time entries with daily special-time
        /// summaries instead of report summaries.
        /// </summary>
        List<CostCenterEntry> MapSurchargedWorkToCostCenterEntries(DatevExportDto datevExport,
            IEnumerable<IReportTimeEntry> timeEntries, IEnumerable<IReportDailySummary> specialTimes);
    }
}
