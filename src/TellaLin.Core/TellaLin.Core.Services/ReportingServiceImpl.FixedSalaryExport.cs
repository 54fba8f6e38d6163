/*
 * Builds monthly salary export rows from report summaries, keeping only fixed-salary contracts
 * whose salary is positive and stamping every row with the given start date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Enums.Reporting;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.Events;

namespace TellaLin.Core.Services
{
    public partial class ReportingServiceImpl : BaseServiceImpl,
        TellaLin.Core.Services.ReportingService.IReportingService,
        IDisposable,
        IHandleBackendMessage<TellaLin.Dao.AuditTrail.AuditObjectModificationEvent>,
        IHandleBackendMessage<List<TellaLin.Dao.AuditTrail.AuditObjectModificationEvent>>,
        IHandleBackendMessage<ReportingService.Events.SetUserAttendanceEvent>,
        IHandleBackendMessage<TellaLin.Dao.Users.Events.RemoveUserFromCache>
    {
        /// <summary>
        /// Returns a new list; an empty or fully filtered input yields an empty list rather than
        /// null.
        /// </summary>
        private List<ReportSalaryTimeDto> ExportFixedSalary(DateTime startDate,
            IEnumerable<ReportSummaryDto> summaries)
        {
            // A summary with Salary 0 produces no row even on a fixed-salary contract, and each
            // kept summary maps to exactly one row with SalaryType.Monthly.
            return summaries.Where(up => up.WorkContract == WorkContract.FixedSalary && up.Salary > 0)
                .Select(us => TellaLin.Core.Services.ReportingService.ReportServiceFactory.CreateReportSalaryTimeDto(us.User, startDate, SalaryType.Monthly, string.Empty, us.FixedSalaryTypeNo, us.PersonnelNumber, us.Salary, null,
                    us.EstimatedWorkdaysPerMonth)).ToList();
        }
    }
}
