using Microsoft.Reporting.WinForms;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.UIDataModel.Reports;

namespace TellaLin.TelviLia.ReportService
{
    /// <summary>
    /// Builds local reports from the reporting service's data for a time-entry filter and exports them.
    /// </summary>
    public interface IReportService
    {
        LocalReport CreateReport();

        void InitializeReport(TpAuthentication authentication, ReportElement reportElement, LocalReport report, TimeEntrySearchDto filterCriteria);

        void ExportToExcel(string excelFile, LocalReport report);
    }
}
