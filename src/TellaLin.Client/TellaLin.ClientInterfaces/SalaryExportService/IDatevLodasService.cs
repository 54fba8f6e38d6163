/*
 * Salary export contract whose implementers map report data to cost center entries.
 */
using System.Collections.Generic;
using TellaLin.ClientInterfaces.Core;
using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.UIDataModel.Datev;

namespace TellaLin.ClientInterfaces.SalaryExportService
{
    public interface IDatevLodasService : ISalaryExportService, ITellaLinService
    {
        /// <summary>
        /// Same signature as the inherited member, so one implementing method serves both
        /// interfaces.
        /// </summary>
        List<CostCenterEntry> MapSummaryToCostCenterEntries(CostCenterDto salaryExport, IEnumerable<IReportSummary> summaries, bool isForecast);
    }
}
