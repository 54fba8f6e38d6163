/*
 * Declares report handling on the WinForms LocalReport type. By signature, a report from
 * CreateReport can be filled for a user, a project and a time-entry filter, and then exported to
 * an Excel file.
 */
using System.Collections.Generic;
using Microsoft.Reporting.WinForms;
using TellaLin.Dao;
using TellaLin.Dao.SearchCriterias;
using TellaLin.Dao.Reports;
using TellaLin.Interfaces.Core;

namespace TellaLin.Interfaces
{
    public interface IReportService : ITellaLinService
    {
        LocalReport CreateReport();
        void InitializeReport(TellaLinConnection connection, ReportElement reportElement, LocalReport report, System.Guid userId, System.Guid projectId, TimeEntryFilter filterCriteria);
        void ExportToExcel(string excelFile, LocalReport report);
        string GetReportName(ReportElement reportElement);
        List<ReportElement> SearchReports();
    }
}
