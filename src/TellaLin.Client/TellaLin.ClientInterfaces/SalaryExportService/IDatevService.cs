/*
 * Declares a salary export service contract with one added operation, which maps report summaries
 * and export settings to cost center entries, with a flag for forecast data.
 */
using System.Collections.Generic;
using TellaLin.Core.Services.ConfigurationService.Dto;

namespace TellaLin.ClientInterfaces.SalaryExportService
{
    /// <summary>
    /// Implementations must satisfy both the general salary export contract and the base service
    /// contract.
    /// </summary>
    public interface IDatevService : ISalaryExportService, TellaLin.ClientInterfaces.Core.ITellaLinService
    {
        System.Collections.Generic.List<TellaLin.UIDataModel.Datev.CostCenterEntry> MapSummaryToCostCenterEntries(
            TellaLin.Core.Services.ConfigurationService.Dto.DatevExportDto salaryExport,
            System.Collections.Generic.IEnumerable<TellaLin.Core.Services.ReportingService.Dto.IReportSummary> summaries,
            bool isForecast);
    }
}
