/*
 * Declares reporting storage. It fetches time entries for a set of users between a start and an
 * end time, and writes, loads and searches salary exports that hang off a salary export history
 * record.
 */
using System;
using System.Collections.Generic;
using TellaLin.Dao.Reporting;
using TellaLin.Dao.TimeEntries;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.DataAccess
{
    public interface IReportingStorage
    {
        List<ITimeEntry> GetSurchargedCoreTimes(ITellaLinConnection connection, List<Guid> userIds, DateTime startTime, DateTime endTime);

        List<ISalaryExport> LoadSalaryExport(ITellaLinConnection connection, Guid salaryExportHistoryId);

        /// <summary>
        /// The history record and its export rows go in together. LoadSalaryExport later reads the
        /// rows back by that history record's id.
        /// </summary>
        void SaveSalaryExport(ITellaLinConnection connection, ISalaryExportHistory salaryExportHistory, List<ISalaryExport> salaryExports);

        List<ISalaryExportHistory> SearchSalaryExportHistory(ITellaLinConnection connection, ISalaryExportHistory historySearch);

    }
}
