/*
 * Declares a service contract for reports: it creates a Microsoft Reporting LocalReport, fills it
 * for a report element from a connection and time-entry filter, exports it to Excel, and names and
 * lists reports.
 */
namespace TellaLin.Xtras.ReportService
{
    #region

    using Dao;
    using Dao.TimeEntries;
    using Microsoft.Reporting.WinForms;
    using ClientInterfaces.Core;
    using UIDataModel.Reports;

    #endregion

    public interface IReportService : ITellaLinService
    {
        LocalReport CreateReport();

        /// <summary>
        /// The report argument has the same LocalReport type that CreateReport returns.
        /// </summary>
        void InitializeReport(
            ITellaLinConnection connection,
            ReportElement reportElement,
            LocalReport report,
            ITimeEntryFilter filterCriteria
            );

        void ExportToExcel(string excelFile, LocalReport report);
        string GetReportName(ReportElement reportElement);
        System.Collections.Generic.List<ReportElement> SearchReports();
    }
}
