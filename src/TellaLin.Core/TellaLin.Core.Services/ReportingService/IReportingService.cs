/*
 * Declares the WCF service contract for reporting. Each operation returns a list of report DTOs:
 * users, user groups, customers, projects, project times, time entries, salary times, attendance,
 * active time entries, audit field modifications, or daily, monthly and yearly summaries. Each
 * operation reports problems through an out TpFault parameter, so callers check it as well as the
 * returned list. Nearly all operations take a TpAuthentication and narrow their results with the
 * search DTO passed in. Summary operations also take start and end dates.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuditTrailService.Dto;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.CustomerService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Services.UserGroupService.Dto;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Core.Services.ReportingService
{
    [ServiceContract]
    public interface IReportingService
    {
        [OperationContract]
        List<ReportUserDto> GetReportUsers(out TpFault fault, TpAuthentication authentication, UserSearchDto searchDto);

        [OperationContract]
        List<ReportSalaryTimeDto> GetSalaryTimes(out TpFault fault, TpAuthentication authentication, DateTime monthToExport, UserSearchDto searchDto);

        /// <summary>
        /// ExportSalaryTimes selects by a single user group id, not a UserSearchDto as
        /// GetSalaryTimes does. Both take the month as a DateTime.
        /// </summary>
        [OperationContract]
        List<ReportSalaryTimeDto> ExportSalaryTimes(out TpFault fault, TpAuthentication authentication, DateTime monthToExport, Guid userGroupId);

        [OperationContract]
        List<ReportAttendanceDto> GetUserAttendance(out TpFault fault, TpAuthentication authentication, UserSearchDto searchDto);

        [OperationContract]
        List<ReportUserGroupDto> GetReportUserGroups(out TpFault fault, TpAuthentication authentication, UserGroupSearchDto searchDto);

        [OperationContract]
        List<ReportYearlySummaryDto> GetYearlySummaries(out TpFault fault, TpAuthentication authentication, DateTime startDate, DateTime endDate, UserSearchDto userSearchDto);

        /// <summary>
        /// QueryUserAttendance takes an ITellaLinConnection directly. It has neither a fault
        /// out-parameter nor authentication, so the caller supplies the connection.
        /// </summary>
        [OperationContract]
        List<ReportAttendanceDto> QueryUserAttendance(Module.Infrastructure.DatabaseProvider.ITellaLinConnection connection, UserSearchDto searchDto);

        /// <summary>
        /// Sanity takes no TpAuthentication and returns only a DateTime alongside the fault, so it
        /// can be called without credentials.
        /// </summary>
        [OperationContract]
        DateTime Sanity(out TpFault fault);

        [OperationContract]
        List<ReportAuditFieldModificationDto> GetAuditFieldModifications(out TpFault fault, TpAuthentication authentication, AuditDataSearchDto searchDto);

        [OperationContract]
        List<ReportDailySummaryDto> GetDailySummaries(out TpFault fault, TpAuthentication authentication, DateTime startDate, DateTime endDate, UserSearchDto userSearchDto);

        /// <summary>
        /// GetDailySummariesAnonymized has the same parameters and return type as
        /// GetDailySummaries. The caller picks the anonymized form by choosing this operation, not
        /// by passing a flag.
        /// </summary>
        [OperationContract]
        List<ReportDailySummaryDto> GetDailySummariesAnonymized(out TpFault fault, TpAuthentication authentication, DateTime startDate, DateTime endDate, UserSearchDto userSearchDto);

        [OperationContract]
        List<ReportSummaryDto> GetMonthlySummaries(out TpFault fault, TpAuthentication authentication, DateTime startDate, DateTime endDate, UserSearchDto userSearchDto);

        [OperationContract]
        List<ReportActiveTimeEntryDto> GetReportActiveTimeEntries(out TpFault fault, TpAuthentication authentication, UserSearchDto searchDto);

        [OperationContract]
        List<ReportCustomerDto> GetReportCustomers(out TpFault fault, TpAuthentication authentication, CustomerSearchDto customerSearchDto);

        [OperationContract]
        List<ReportDSGVOInfoDto> GetReportDSGVOInfo(out TpFault fault, TpAuthentication authentication, UserSearchDto userSearchDto);

        [OperationContract]
        List<ReportProjectDto> GetReportProjects(out TpFault fault, TpAuthentication authentication, ProjectSearchDto searchDto);

        [OperationContract]
        List<ReportProjectTimeDto> GetReportProjectTimes(out TpFault fault, TpAuthentication authentication, ProjectSearchDto searchDto);

        /// <summary>
        /// Besides the returned entries, the project times come back in the same call through a
        /// second out parameter.
        /// </summary>
        [OperationContract]
        List<ReportTimeEntryDto> GetReportTimeEntriesProjectBased(out TpFault fault, TpAuthentication authentication, out List<ReportProjectTimeDto> projectTimes, TimeEntrySearchDto searchDto);

        [OperationContract]
        List<ReportTimeEntryDto> GetReportTimeEntriesUserBased(out TpFault fault, TpAuthentication authentication, TimeEntrySearchDto searchDto);
    }
}
