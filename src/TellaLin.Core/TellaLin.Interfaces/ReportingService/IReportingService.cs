/*
 * Loads and saves salary exports tied to an export history, searches that history, and reports
 * whether devices are in sync.
 */
using System;
using System.Collections.Generic;

using TellaLin.Dao.Groups;
using TellaLin.Dao.Reporting;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.Reporting;
using TellaLin.Interfaces.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Interfaces.ReportingService
{
    public interface IReportingService : ITellaLinService
    {
        List<ISalaryExport> LoadSalaryExport(ITellaLinConnection connection, Guid salaryExportHistoryId);
        /// <summary>
        /// Saves the exports for one group under a SalaryExportHistoryType and returns a Guid, the
        /// same type LoadSalaryExport takes as salaryExportHistoryId.
        /// </summary>
        Guid SaveSalaryExport(ITellaLinConnection connection, SalaryExportHistoryType exportHistoryType, Guid groupId, List<ISalaryExport> salaryExports);
        bool DevicesAreInSync(ITellaLinConnection connection);
        /// <summary>
        /// The search criteria are passed as an ISalaryExportHistory.
        /// </summary>
        List<ISalaryExportHistory> SearchSalaryExportHistory(ITellaLinConnection connection, ISalaryExportHistory historySearch);
    }
}
