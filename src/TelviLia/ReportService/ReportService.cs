/*
 * Builds a configured RDLC LocalReport and fills it with data from remote reporting, configuration
 * and custom-field services. A caller creates the report with CreateReport and then calls
 * InitializeReport. That call loads the report definition and its subreports, sets the parameters
 * the definition declares, and picks one service query by report type. It turns the DTOs into
 * report row objects, fetches any missing parent projects, and adds custom fields to every row
 * that implements the matching interface before it registers the data sources. ExportToExcel then
 * renders a filled report to a file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Reporting.WinForms;
using MoreLinq;
using TellaLin.Business.Client;
using TellaLin.Core.Services;
using TellaLin.Core.Services.CustomFieldService;
using TellaLin.Core.Services.CustomFieldService.Dto;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.CustomerService.Dto;
using TellaLin.Enums.CustomFields;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Reports;
using TellaLin.UIDataModel.Reports;
using TellaLin.UIDataModel.Settings;
using TellaLin.Wpf.Common.UI.Controls.CustomFieldsControl;
using TellaLin.Core.Services.AuthenticationService.Dto;
using CustomFieldHelper = TellaLin.Wpf.Common.UI.Controls.CustomFieldHelper;
using TellaLin.Enums.Settings;
using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Core.Wcf.Client.ReportingService;
using TellaLin.Core.Wcf.Client;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Wcf.Client.ConfigurationService;
using TellaLin.Core.Wcf.Client.CustomFieldService;
using TellaLin.Core.Wcf.Client.AuthenticationService;
using System.ServiceModel;
using PrilaVia.Utils;

namespace TellaLin.TelviLia.ReportService
{
    using Core = TellaLin.Core;
    public class ReportService : ClientServiceBase, IReportService
    {
        /// <summary>
        /// Each of these factories resolves a service delegate from the IoC kernel when it is
        /// invoked, so nothing is resolved when the object is built.
        /// </summary>
        private readonly Func<ReportingServiceDelegate> reportingService = () => IoC.Kernel.Get<ReportingServiceDelegate>();
        private readonly Func<ConfigurationServiceDelegate> configurationService = () => IoC.Kernel.Get<ConfigurationServiceDelegate>();
        private readonly Func<CustomFieldServiceDelegate> customFieldService = () => IoC.Kernel.Get<CustomFieldServiceDelegate>();

        /// <summary>
        /// Calls the factory on every access; callers invoke the returned delegate with a lambda
        /// that receives the service proxy.
        /// </summary>
        public ReportingServiceDelegate ReportingService => reportingService();

        public ConfigurationServiceDelegate ConfigurationService => configurationService();

        public CustomFieldServiceDelegate CustomFieldService => customFieldService();

        /// <summary>
        /// Returns a report that InitializeReport can fill. Expressions run in the sandbox app
        /// domain with an unrestricted permission set, and external images are allowed.
        /// </summary>
        public LocalReport CreateReport()
        {
            var report = new LocalReport();
            report.SetBasePermissionsForSandboxAppDomain(new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted));
            report.EnableExternalImages = true;
            return report;
        }

        /// <summary>
        /// Fills the report for reportElement.Type and may change filterCriteria along the way
        /// (audit-trail flag, and FilteredUsers for project-based reports). Every remote call goes
        /// through SecuredWebCall followed by EvaluateFault. Whenever EvaluateFault returns false,
        /// the error text is thrown as a FaultException and the report stays partly initialised.
        /// </summary>
        public void InitializeReport(TpAuthentication authentication, ReportElement reportElement, LocalReport report, TimeEntrySearchDto filterCriteria)
        {
            // error and fault are shared by every service call in this method; each call writes
            // them through out or ref.
            string error = null;
            TpFault fault = null;

            // Only users with this permission get audit-trail data added to the time-entry
            // queries, because the flag is set on the caller's filter object.
            if (authentication.Permissions.Contains("lastUpdate@access"))
            {
                filterCriteria.EnhanceWithAuditTrail = true;
            }

            using (new ProfileRegion("InitializeReport"))
            {
                report.EnableExternalImages = true;
                // The main definition must be loaded before the subreports and before
                // GetParameters, which reads the parameters this definition declares.
                report.LoadReportDefinition(ReportsFactory.GetReport(reportElement));

                foreach (var subReport in ReportsFactory.GetSubReports(reportElement))
                {
                    report.LoadSubreportDefinition(subReport.Key, subReport.Value);
                }

                CalculationInternalsDto internals = null;

                var configurationCall = false;
                // Loads calculation internals first because the night-shift parameters below read
                // internals; a failed call throws before any data is fetched.
                ConfigurationService(service => configurationCall = StaticServiceCallHelper.SecuredWebCall
                    (service as ICommunicationObject, out error, () => internals = service.LoadCalculationInternals(out fault, authentication)));

                if (!StaticServiceCallHelper.EvaluateFault(fault, configurationCall, ref error))
                {
                    throw new FaultException(error);
                }

                // The settings supply the viewing system, footer and colour flag, and every
                // ReportTimeEntry built below also receives them.
                var clientSettings = ClientFactory.TelviLiaProvider.LoadRegTpClientSettings();
                var viewingSystem = clientSettings.ViewingSystem;

                // Each parameter is set only when the loaded definition declares it, so one method
                // can serve report definitions with different parameter sets.
                if (report.GetParameters().FirstOrDefault(rp => rp.Name == "ViewingSystem") != null)
                {
                    report.SetParameters(new Microsoft.Reporting.WinForms.ReportParameter("ViewingSystem", viewingSystem.ToString()));
                }

                // DateTime.MinValue is treated like a missing value, and .Date drops the time of
                // day: a LogonTime at 14:30 becomes midnight of the same day.
                var reportPeriodStart = filterCriteria.LogonTime == DateTime.MinValue ? (DateTime?)null : filterCriteria.LogonTime?.Date;
                var reportPeriodEnd = filterCriteria.LogoffTime == DateTime.MinValue ? (DateTime?)null : filterCriteria.LogoffTime?.Date;

                if (report.GetParameters().FirstOrDefault(rp => rp.Name == "ReportingStart") != null)
                {
                    // With no start date, today's date in short format is passed in its place;
                    // ReportingEnd below does the same.
                    report.SetParameters(new Microsoft.Reporting.WinForms.ReportParameter("ReportingStart", reportPeriodStart?.ToShortDateString() ?? PrilaVia.Utils.TimeHelper.Today.ToShortDateString()));
                }

                if (report.GetParameters().FirstOrDefault(rp => rp.Name == "ReportingEnd") != null)
                {
                    report.SetParameters(new Microsoft.Reporting.WinForms.ReportParameter("ReportingEnd", reportPeriodEnd?.ToShortDateString() ?? PrilaVia.Utils.TimeHelper.Today.ToShortDateString()));
                }

                if (report.GetParameters().FirstOrDefault(rp => rp.Name == "NightShiftStart") != null)
                {
                    // The night-shift TimeSpan is added to today's date and formatted with the UI
                    // culture, so an offset of 22:00 shows as today at 22:00 in that culture's
                    // format.
                    report.SetParameters(new Microsoft.Reporting.WinForms.ReportParameter("NightShiftStart", DateTime.Today.Add(internals.NightShiftStartTime).ToString(Thread.CurrentThread.CurrentUICulture)));
                }

                if (report.GetParameters().FirstOrDefault(rp => rp.Name == "NightShiftEnd1") != null)
                {
                    report.SetParameters(new Microsoft.Reporting.WinForms.ReportParameter("NightShiftEnd1", DateTime.Today.Add(internals.NightShiftEndTime1).ToString(Thread.CurrentThread.CurrentUICulture)));
                }

                if (report.GetParameters().FirstOrDefault(rp => rp.Name == "NightShiftEnd2") != null)
                {
                    report.SetParameters(new Microsoft.Reporting.WinForms.ReportParameter("NightShiftEnd2", DateTime.Today.Add(internals.NightShiftEndTime2).ToString(Thread.CurrentThread.CurrentUICulture)));
                }

                if (report.GetParameters().FirstOrDefault(rp => rp.Name == "ReportFooter") != null)
                {
                    report.SetParameters(new Microsoft.Reporting.WinForms.ReportParameter("ReportFooter", clientSettings.ReportFooter));
                }

                if (report.GetParameters().FirstOrDefault(rp => rp.Name == "UseColors") != null)
                {
                    report.SetParameters(new Microsoft.Reporting.WinForms.ReportParameter("UseColors", clientSettings.ReportUseColors.ToString()));
                }

                // These lists stay null unless the chosen case fills them. The null ones are still
                // passed to custom-field building, which treats them as empty, and are registered
                // as data sources at the end.
                List<IReportProject> projectsPrequel = null;
                List<ReportTimeEntry> timeEntries = null;
                List<ReportUser> users = null;
                List<Core.Services.ReportingService.Dto.ReportProjectTimeDto> projectTimesResult = null;
                List<ReportProjectTime> reportProjectTimes = null;
                List<ReportSummary> summaries = null;
                List<ReportDailySummary> dailySummaries = null;
                List<ReportCustomer> customers = null;
                List<ReportTask> tasks = null;
                List<ReportAttendance> reportAttendance = null;
                List<ReportSalary> reportSalary = null;
                List<ReportProject> reportProjects = null;

                List<Core.Services.ReportingService.Dto.ReportTimeEntryDto> timeEntryResult = null;
                List<Core.Services.ReportingService.Dto.ReportSummaryDto> monthlyResult = null;
                List<Core.Services.ReportingService.Dto.ReportDailySummaryDto> dailyResult = null;
                List<Core.Services.ReportingService.Dto.ReportDSGVOInfoDto> dsgvoResult = null;
                List<Core.Services.ReportingService.Dto.ReportProjectDto> projectResult = null;
                ProjectSearchDto projectSearch = null;
                ProjectSearchDto projectSearchDto = null;
                List<Core.Services.ReportingService.Dto.ReportCustomerDto> customerResult = null;
                CustomerSearchDto customerSearchDto = null;
                List<Core.Services.ReportingService.Dto.ReportUserDto> userResult = null;
                List<Core.Services.ReportingService.Dto.ReportAttendanceDto> attendanceResult = null;
                var call = false;

                // Built before the switch for the cases that filter by user; FilteredUsers must be
                // non-null here because ToArray is called on it.
                UserSearchDto userSearchDto = new UserSearchDto
                {
                    IsUserDeleted = false,
                    UserFiltering = Enums.Users.UserFiltering.Both,
                    UserIds = filterCriteria.FilteredUsers.ToArray(),
                    UsePaging = false
                };

                List<Core.Services.ReportingService.Dto.ReportSalaryTimeDto> salaryTimeResult = null;

                switch (reportElement.Type)
                {
                    case ReportType.SalaryExport:
                        // Salary times are requested for a single date: LogonTime, or today when
                        // LogonTime is null.
                        ReportingService(service => call = StaticServiceCallHelper.SecuredWebCall
                        (service as ICommunicationObject, out error, () => salaryTimeResult = service.GetSalaryTimes(out fault, authentication, filterCriteria.LogonTime ?? DateTime.Today,  userSearchDto)?.ToList()));

                        if (!StaticServiceCallHelper.EvaluateFault(fault, call, ref error))
                        {
                            throw new FaultException(error);
                        }

                        // DistinctBy keeps the first row per user id, and rows with an empty user
                        // id are dropped after deduplication.
                        users = salaryTimeResult.DistinctBy(u => u.User.UserId).Where(u => u.User.UserId != Guid.Empty).Select(u => new ReportUser(u.User)).ToList();
                        reportSalary = salaryTimeResult.Select(s => new ReportSalary(s)).ToList();
                        break;
                    case ReportType.UserBased:
                        ReportingService(service => call = StaticServiceCallHelper.SecuredWebCall
                            (service as ICommunicationObject, out error, () => timeEntryResult = service.GetReportTimeEntriesUserBased(out fault, authentication, filterCriteria)?.ToList()));

                        if (!StaticServiceCallHelper.EvaluateFault(fault, call, ref error))
                        {
                            throw new FaultException(error);
                        }

                        // Takes the first row per project id and keeps only those rows whose type
                        // implements IReportProject; any other type is dropped silently by OfType.
                        projectsPrequel = timeEntryResult.DistinctBy(p => p.ProjectId).Where(p => p.ProjectId != Guid.Empty).OfType<IReportProject>().ToList();
                        timeEntries = timeEntryResult.Select(t => new ReportTimeEntry(t, viewingSystem, clientSettings)).ToList();
                        users = timeEntryResult.DistinctBy(u => u.UserId).Where(u => u.UserId != Guid.Empty).Select(u => new ReportUser(u.User)).ToList();
                        // Each project's parent is looked up among the same list and is null when
                        // it is absent; parents missing here are fetched after the switch. No
                        // project times are attached in this case.
                        reportProjects = projectsPrequel.Select(p => new ReportProject(p, projectsPrequel.FirstOrDefault(pp => pp.Id == p.ParentProjectId), null)).ToList();
                        customers = timeEntryResult.DistinctBy(c => c.CustomerId).Where(c => c.CustomerId != Guid.Empty).Select(c => new ReportCustomer(c)).ToList();
                        // Deduplicating by project before SelectMany takes each project's task
                        // list once, from the first row of that project that has a list.
                        tasks = timeEntryResult.Where(t => t.TaskList != null).DistinctBy(t => t.ProjectId).SelectMany(p => p.TaskList).Select(p => new ReportTask(p)).ToList();
                        break;
                    case ReportType.ProjectBased:
                        // Clears the user filter on the caller's object before the query so that
                        // project-based data is not limited to selected users. userSearchDto
                        // already copied the ids, and any later call that reuses filterCriteria
                        // sees the cleared filter.
                        filterCriteria.FilteredUsers = null;
                        // This query returns time entries and, through the out parameter,
                        // per-project times, which is why projects and tasks below come from
                        // projectTimesResult.
                        ReportingService(service => call = StaticServiceCallHelper.SecuredWebCall
                            (service as ICommunicationObject, out error, () => timeEntryResult = service.GetReportTimeEntriesProjectBased(out fault, out projectTimesResult, authentication, filterCriteria)?.ToList()));

                        if (!StaticServiceCallHelper.EvaluateFault(fault, call, ref error))
                        {
                            throw new FaultException(error);
                        }

                        projectsPrequel = projectTimesResult.DistinctBy(p => p.ProjectId).Where(p => p.ProjectId != Guid.Empty).OfType<IReportProject>().ToList();
                        reportProjectTimes = projectTimesResult.Select(pt => new ReportProjectTime(pt)).ToList();
                        // Each project gets its parent from the same list plus the project-time
                        // rows with its id; ReportProjectTime objects are matched by ProjectId.
                        reportProjects = projectsPrequel.Select(p => new ReportProject(p, projectsPrequel.FirstOrDefault(pp => pp.Id == p.ParentProjectId), reportProjectTimes.Where(pt => pt.ProjectId == p.ProjectId))).ToList();
                        users = projectTimesResult.DistinctBy(u => u.UserId).Where(u => u.UserId != Guid.Empty).Select(u => new ReportUser(u.User)).ToList();
                        timeEntries = timeEntryResult.Select(t => new ReportTimeEntry(t, viewingSystem, clientSettings)).ToList();
                        customers = timeEntryResult.DistinctBy(c => c.CustomerId).Where(c => c.CustomerId != Guid.Empty).Select(c => new ReportCustomer(c)).ToList();
                        tasks = projectTimesResult.Where(t => t.TaskList != null).DistinctBy(t => t.ProjectId).SelectMany(p => p.TaskList).Select(p => new ReportTask(p)).ToList();
                        break;
                    case ReportType.ProjectUserBased:
                        // Same query as ProjectBased, but the user filter is kept and projects are
                        // taken from the time entries, not from the project-time rows.
                        ReportingService(service => call = StaticServiceCallHelper.SecuredWebCall
                            (service as ICommunicationObject, out error, () => timeEntryResult = service.GetReportTimeEntriesProjectBased(out fault, out projectTimesResult, authentication, filterCriteria)?.ToList()));

                        if (!StaticServiceCallHelper.EvaluateFault(fault, call, ref error))
                        {
                            throw new FaultException(error);
                        }

                        projectsPrequel = timeEntryResult.DistinctBy(p => p.ProjectId).Where(p => p.ProjectId != Guid.Empty).OfType<IReportProject>().ToList();
                        reportProjectTimes = projectTimesResult.Select(pt => new ReportProjectTime(pt)).ToList();
                        timeEntries = timeEntryResult.Select(t => new ReportTimeEntry(t, viewingSystem, clientSettings)).ToList();
                        users = timeEntryResult.DistinctBy(u => u.UserId).Where(u => u.UserId != Guid.Empty).Select(u => new ReportUser(u.User)).ToList();
                        reportProjects = projectsPrequel.Select(p => new ReportProject(p, projectsPrequel.FirstOrDefault(pp => pp.Id == p.ParentProjectId), reportProjectTimes.Where(pt => pt.ProjectId == p.ProjectId))).ToList();
                        customers = timeEntryResult.DistinctBy(c => c.CustomerId).Where(c => c.CustomerId != Guid.Empty).Select(c => new ReportCustomer(c)).ToList();
                        tasks = projectTimesResult.Where(t => t.TaskList != null).DistinctBy(t => t.ProjectId).SelectMany(p => p.TaskList).Select(p => new ReportTask(p)).ToList();
                        break;
                    case ReportType.ProjectTimesBased:
                        // Only the project filter is used here; dates and users in filterCriteria
                        // do not reach this query.
                        projectSearch = new ProjectSearchDto
                        {
                            ProjectIds = filterCriteria.FilteredProjects
                        };

                        // Paging is switched off so the service returns all matching project times
                        // at once.
                        projectSearch.UsePaging = false;

                        ReportingService(service => call = StaticServiceCallHelper.SecuredWebCall
                            (service as ICommunicationObject, out error, () => projectTimesResult = service.GetReportProjectTimes(out fault, authentication, projectSearch)?.ToList()));

                        if (!StaticServiceCallHelper.EvaluateFault(fault, call, ref error))
                        {
                            throw new FaultException(error);
                        }

                        projectsPrequel = projectTimesResult.DistinctBy(p => p.ProjectId).Where(p => p.ProjectId != Guid.Empty).OfType<IReportProject>().ToList();
                        reportProjectTimes = projectTimesResult.Select(pt => new ReportProjectTime(pt)).ToList();
                        reportProjects = projectsPrequel.Select(p => new ReportProject(p, projectsPrequel.FirstOrDefault(pp => pp.Id == p.ParentProjectId), reportProjectTimes.Where(pt => pt.ProjectId == p.ProjectId))).ToList();
                        users = projectTimesResult.DistinctBy(u => u.UserId).Where(u => u.UserId != Guid.Empty).Select(u => new ReportUser(u.User)).ToList();
                        // Unlike the time-entry cases, the task lists of every row that has one
                        // are used, without deduplicating by project first.
                        tasks = projectTimesResult.Where(t => t.TaskList != null).SelectMany(p => p.TaskList).Select(p => new ReportTask(p)).ToList();
                        break;
                    case ReportType.SummaryBased:
                        // Both LogonTime and LogoffTime must have values because .Value is read;
                        // the bounds pass through FirstDateInMonth and LastDateInMonth before they
                        // are sent.
                        ReportingService
                            (service => call = StaticServiceCallHelper.SecuredWebCall(service as ICommunicationObject, out error, () => monthlyResult = service.GetMonthlySummaries(out fault, authentication, filterCriteria.LogonTime.Value.FirstDateInMonth(), filterCriteria.LogoffTime.Value.LastDateInMonth(), userSearchDto)?.ToList()));

                        if (!StaticServiceCallHelper.EvaluateFault(fault, call, ref error))
                        {
                            throw new FaultException(error);
                        }

                        // Users are deduplicated by id without filtering out empty ids, unlike the
                        // time-entry cases.
                        users = monthlyResult.DistinctBy(u => u.UserId).Select(u => new ReportUser(u.User)).ToList();
                        summaries = monthlyResult.Select(u => new ReportSummary(u)).ToList();
                        break;
                    case ReportType.SummaryDetailBased:
                        ReportingService
                            (service => call = StaticServiceCallHelper.SecuredWebCall(service as ICommunicationObject, out error, () => dailyResult = service.GetDailySummaries(out fault, authentication, filterCriteria.LogonTime.Value.FirstDateInMonth(), filterCriteria.LogoffTime.Value.LastDateInMonth(), userSearchDto).ToList()));

                        if (!StaticServiceCallHelper.EvaluateFault(fault, call, ref error))
                        {
                            throw new FaultException(error);
                        }

                        users = dailyResult.DistinctBy(u => u.UserId).Select(u => new ReportUser(u.User)).ToList();
                        // Monthly summaries are derived from daily rows by keeping the first row
                        // per user, month and year: thirty daily rows of one user in one month
                        // yield one ReportSummary.
                        summaries = dailyResult.DistinctBy(d => new { d.UserId, d.Month, d.Year }).Select(s => new ReportSummary(s)).ToList();
                        dailySummaries = dailyResult.Select(s => new ReportDailySummary(s)).ToList();
                        break;
                    case ReportType.AnonymizedSummaryDetailBased:
                        // Same flow as SummaryDetailBased but uses the anonymized daily-summaries
                        // query.
                        ReportingService
                            (service => call = StaticServiceCallHelper.SecuredWebCall(service as ICommunicationObject, out error, () => dailyResult = service.GetDailySummariesAnonymized(out fault, authentication, filterCriteria.LogonTime.Value.FirstDateInMonth(), filterCriteria.LogoffTime.Value.LastDateInMonth(), userSearchDto)?.ToList()));

                        if (!StaticServiceCallHelper.EvaluateFault(fault, call, ref error))
                        {
                            throw new FaultException(error);
                        }

                        users = dailyResult.DistinctBy(u => u.UserId).Select(u => new ReportUser(u.User)).ToList();
                        summaries = dailyResult.DistinctBy(d => new { d.UserId, d.Month, d.Year }).Select(s => new ReportSummary(s)).ToList();
                        dailySummaries = dailyResult.Select(s => new ReportDailySummary(s)).ToList();
                        break;
                    case ReportType.DSGVO:
                        ReportingService
                            (service => call = StaticServiceCallHelper.SecuredWebCall(service as ICommunicationObject, out error, () => dsgvoResult = service.GetReportDSGVOInfo(out fault, authentication, userSearchDto)?.ToList()));

                        if (!StaticServiceCallHelper.EvaluateFault(fault, call, ref error))
                        {
                            throw new FaultException(error);
                        }

                        // This case adds its own two data sources directly; the shared lists stay
                        // null and are registered empty-handed at the end.
                        List<ReportDSGVOInfo> dsgvo = dsgvoResult.Select(info => new ReportDSGVOInfo(info)).ToList();
                        // Leading users of every DSGVO row are flattened into a single list.
                        List<ReportLeadingUser> leadingUsers = dsgvoResult.SelectMany(r => r.LeadingUsers).Select(u => new ReportLeadingUser(u)).ToList();
                        report.DataSources.Add(new ReportDataSource("DSGVO", dsgvo));
                        report.DataSources.Add(new ReportDataSource("LeadingUsers", leadingUsers));
                        break;
                    case ReportType.ProjectMasterdata:
                        // Master data is limited to active projects and filtered by the selected
                        // projects and tasks.
                        projectSearchDto = new ProjectSearchDto
                        {
                            ProjectLifeCycle = Enums.Projects.ProjectLifeCycle.Active,
                            ProjectIds = filterCriteria.FilteredProjects,
                            TaskIds = filterCriteria.FilteredTasks
                        };

                        projectSearchDto.UsePaging = false;

                        ReportingService
                            (service => call = StaticServiceCallHelper.SecuredWebCall(service as ICommunicationObject, out error, () => projectResult = service.GetReportProjects(out fault, authentication, projectSearchDto)));

                        if (!StaticServiceCallHelper.EvaluateFault(fault, call, ref error))
                        {
                            throw new FaultException(error);
                        }

                        // Each project's parent is looked up among the returned DTOs themselves,
                        // not among the wrapped ReportProject objects.
                        reportProjects = projectResult.Select(p => new ReportProject(p, projectResult.FirstOrDefault(pp => pp.Id == p.ParentProjectId), null)).ToList();
                        // One customer per customer id, built from the customer carried on the
                        // first project row with that id.
                        customers = projectResult.Where(c => c.CustomerId != Guid.Empty).DistinctBy(c => c.CustomerId).Select(p => new ReportCustomer(p.Customer)).ToList();
                        tasks = projectResult.Where(t => t.TaskList != null).SelectMany(p => p.TaskList).Select(p => new ReportTask(p)).ToList();
                        break;
                    case ReportType.CustomerMasterdata:
                        // Requests all non-deleted customers matching the selected ids without
                        // paging.
                        customerSearchDto = new CustomerSearchDto
                        {
                            IsCustomerDeleted = false,
                            UsePaging = false,
                            CustomerIds = filterCriteria.FilteredCustomers
                        };
                        ReportingService
                            (service => call = StaticServiceCallHelper.SecuredWebCall(service as ICommunicationObject, out error, () => customerResult = service.GetReportCustomers(out fault, authentication, customerSearchDto)));

                        if (!StaticServiceCallHelper.EvaluateFault(fault, call, ref error))
                        {
                            throw new FaultException(error);
                        }

                        customers = customerResult.Select(c => new ReportCustomer(c)).ToList();
                        break;
                    case ReportType.UserMasterdata:
                        // Replaces the user search with an identical one; it is rebuilt from
                        // FilteredUsers, which must be non-null.
                        userSearchDto = new TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto
                        {
                            IsUserDeleted = false,
                            UserFiltering = Enums.Users.UserFiltering.Both,
                            UsePaging = false,
                            UserIds = filterCriteria.FilteredUsers.ToArray()
                        };
                        ReportingService
                            (service => call = StaticServiceCallHelper.SecuredWebCall(service as ICommunicationObject, out error, () => userResult = service.GetReportUsers(out fault, authentication, userSearchDto)));

                        if (!StaticServiceCallHelper.EvaluateFault(fault, call, ref error))
                        {
                            throw new FaultException(error);
                        }

                        users = userResult.Select(c => new ReportUser(c)).ToList();
                        break;
                    case ReportType.UserAttendance:
                        userSearchDto = new TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto
                        {
                            IsUserDeleted = false,
                            UserFiltering = Enums.Users.UserFiltering.Both,
                            UsePaging = false,
                            UserIds = filterCriteria.FilteredUsers.ToArray()
                        };
                        // Each attendance row carries its user, time entry, daily summary,
                        // project, customer and task, and the lists below are derived from those
                        // nested objects.
                        ReportingService
                            (service => call = StaticServiceCallHelper.SecuredWebCall(service as ICommunicationObject, out error, () => attendanceResult = service.GetUserAttendance(out fault, authentication, userSearchDto)));

                        if (!StaticServiceCallHelper.EvaluateFault(fault, call, ref error))
                        {
                            throw new FaultException(error);
                        }

                        // Rows without a project are skipped and each project is taken once, from
                        // the project object nested in its first row.
                        projectsPrequel = attendanceResult.Where(p => p.ProjectId != Guid.Empty).DistinctBy(p => p.ProjectId).Select(p => p.Project).OfType<IReportProject>().ToList();
                        // Every attendance row becomes one ReportAttendance, including rows with
                        // no project.
                        reportAttendance = attendanceResult.Select(c => new ReportAttendance(c.User, c, c.TimeEntry, c.DailySummary)).ToList();
                        reportProjects = projectsPrequel.Select(p => new ReportProject(p, projectsPrequel.FirstOrDefault(pp => pp.Id == p.ParentProjectId), null)).ToList();
                        customers = attendanceResult.Where(c => c.CustomerId != Guid.Empty).DistinctBy(c => c.CustomerId).Select(p => new ReportCustomer(p.Customer)).ToList();
                        tasks = attendanceResult.Where(t => t.TaskId != Guid.Empty).DistinctBy(t => t.TaskId).Select(t => new ReportTask(t.Task)).ToList();
                        users = attendanceResult.Where(t => t.UserId != Guid.Empty).DistinctBy(u => u.UserId).Select(t => new ReportUser(t.User)).ToList();
                        // Summaries are taken from rows with a summary id, one per user, month and
                        // year, built from the row's daily summary.
                        summaries = attendanceResult.Where(s => s.SummaryId != Guid.Empty).DistinctBy(d => new { d.UserId, d.Month, d.Year }).Select(s => new ReportSummary(s.DailySummary)).ToList();
                        // Every row that has a daily summary contributes one daily entry; they are
                        // not deduplicated.
                        dailySummaries = attendanceResult.Where(s => s.DailySummary != null).Select(s => new ReportDailySummary(s.DailySummary)).ToList();
                        break;
                    default:
                        // Any report type without a case here stops initialisation before data
                        // sources are added.
                        throw new ArgumentOutOfRangeException();
                }

                // Only for users with project access, and only when a case built a project list:
                // parent projects referenced but absent are fetched so the report can show the
                // hierarchy.
                if (authentication.Permissions.Contains("projects@access") && reportProjects != null)
                {
                    List<Core.Services.ReportingService.Dto.ReportProjectDto> missingParentProjects = null;
                    // Collects parent ids that no project in the list carries. If two siblings
                    // share a missing parent, the id appears twice.
                    var parentProjectIds = reportProjects.Where(rp => rp.ParentProjectId != Guid.Empty && reportProjects.All(p => p.ProjectId != rp.ParentProjectId)).Select(rp => rp.ParentProjectId).ToList();

                    if (parentProjectIds.Any())
                    {
                        // Both archived and active parents are requested, unlike the active-only
                        // master-data query.
                        projectSearchDto = new ProjectSearchDto
                        {
                            ProjectLifeCycle = Enums.Projects.ProjectLifeCycle.Archived | Enums.Projects.ProjectLifeCycle.Active,
                            ProjectIds = parentProjectIds,
                            UsePaging = false
                        };

                        ReportingService
                            (service => call = StaticServiceCallHelper.SecuredWebCall(service as ICommunicationObject, out error, () => missingParentProjects = service.GetReportProjects(out fault, authentication, projectSearchDto)));

                        if (!StaticServiceCallHelper.EvaluateFault(fault, call, ref error))
                        {
                            throw new FaultException(error);
                        }

                        // Fetched parents are appended with no parent and no times. The appended
                        // projects are not checked again, so only one missing level is resolved.
                        reportProjects.AddRange(missingParentProjects.Select(mp => new ReportProject(mp, null, null)));
                    }
                }

                // Report elements with details need time entries; when the chosen case produced
                // none, user-based entries are loaded with the same filterCriteria, including any
                // changes made above.
                if (reportElement.Details && timeEntries == null)
                {
                    ReportingService
                        (service => call = StaticServiceCallHelper.SecuredWebCall(service as ICommunicationObject, out error, () => timeEntryResult = service.GetReportTimeEntriesUserBased(out fault, authentication, filterCriteria).ToList()));

                    if (!StaticServiceCallHelper.EvaluateFault(fault, call, ref error))
                    {
                        throw new FaultException(error);
                    }

                    timeEntries = timeEntryResult.Select(t => new ReportTimeEntry(t, viewingSystem, clientSettings)).ToList();
                }

                // Each BuildAdditionalCustomFields call gathers, across all lists, the row objects
                // that implement the given interface. AddCustomFields then queries the
                // custom-field service once per source type that has rows and appends the fields
                // to those same objects.
                var customFieldCustomers = BuildAdditionalCustomFields<IReportCustomer>(timeEntries, users, reportProjects, tasks, summaries, dailySummaries, reportProjectTimes, customers, reportAttendance, reportSalary);
                AddCustomFields(authentication, SourceData.Customer, customFieldCustomers, e => e.CustomerId);

                var customFieldUsers = BuildAdditionalCustomFields<IReportUser>(timeEntries, users, reportProjects, tasks, summaries, dailySummaries, reportProjectTimes, customers, reportAttendance, reportSalary);
                // The same user-typed rows receive fields for user, team, department and branch,
                // each keyed by a different id.
                AddCustomFields(authentication, SourceData.User, customFieldUsers, e => e.UserId);
                AddCustomFields(authentication, SourceData.Team, customFieldUsers, e => e.TeamId);
                AddCustomFields(authentication, SourceData.Department, customFieldUsers, e => e.DepartmentId);
                AddCustomFields(authentication, SourceData.Branch, customFieldUsers, e => e.BranchId);

                var customFieldProjects = BuildAdditionalCustomFields<IReportProject>(timeEntries, users, reportProjects, tasks, summaries, dailySummaries, reportProjectTimes, customers, reportAttendance, reportSalary);
                AddCustomFields(authentication, SourceData.Project, customFieldProjects, e => e.ProjectId);

                var customFieldTasks = BuildAdditionalCustomFields<IReportTask>(timeEntries, users, reportProjects, tasks, summaries, dailySummaries, reportProjectTimes, customers, reportAttendance, reportSalary);
                AddCustomFields(authentication, SourceData.Task, customFieldTasks, e => e.TaskId);

                var customFieldTimeEntries = BuildAdditionalCustomFields<IReportTimeEntry>(timeEntries, users, reportProjects, tasks, summaries, dailySummaries, reportProjectTimes, customers, reportAttendance, reportSalary);
                AddCustomFields(authentication, SourceData.TimeEntries, customFieldTimeEntries, e => e.TimeEntryId);

                var customFieldSummaries = BuildAdditionalCustomFields<IReportSummary>(timeEntries, users, reportProjects, tasks, summaries, dailySummaries, reportProjectTimes, customers, reportAttendance, reportSalary);
                AddCustomFields(authentication, SourceData.Summary, customFieldSummaries, e => e.SummaryId);

                // The names must match the dataset names in the loaded definitions; lists left
                // null by the chosen case are registered as well.
                report.DataSources.Add(new ReportDataSource("Attendance", reportAttendance));
                report.DataSources.Add(new ReportDataSource("TimeEntries", timeEntries));
                report.DataSources.Add(new ReportDataSource("Users", users));
                report.DataSources.Add(new ReportDataSource("Projects", reportProjects));
                report.DataSources.Add(new ReportDataSource("Tasks", tasks));
                report.DataSources.Add(new ReportDataSource("Summaries", summaries));
                report.DataSources.Add(new ReportDataSource("DailySummaries", dailySummaries));
                report.DataSources.Add(new ReportDataSource("ProjectTimes", reportProjectTimes));
                report.DataSources.Add(new ReportDataSource("Customers", customers));
                report.DataSources.Add(new ReportDataSource("Salaries", reportSalary));
            }
        }

        /// <summary>
        /// Appends one CustomField per defined field to each entity; an empty or null sequence
        /// returns before any service call. Entities is enumerated several times, and with the lazy
        /// sequence from BuildAdditionalCustomFields each pass walks the same underlying objects,
        /// so the additions persist.
        /// </summary>
        private void AddCustomFields<T>(TpAuthentication authentication, SourceData sourceData, IEnumerable<T> entities, Func<T, Guid> getId)
        {
            if (entities == null || !entities.Any())
            {
                return;
            }

            // Only distinct, non-empty ids are sent; entities with an empty id are still visited
            // below and get content only if a row has that parent id.
            var sourceIds = entities.Select(rc => getId(rc)).Where(id => id != Guid.Empty).Distinct().ToList();
            GetCustomFieldsForReporting(authentication, sourceData, out List<CustomFieldDto> customFields, out List<CustomFieldContentDto> customFieldContent, sourceIds);

            foreach (var entity in entities)
            {
                foreach (var field in customFields)
                {
                    // Content is matched by field id and by the entity's id. The linear scan costs
                    // entities × fields × content rows, and a missing match passes null to
                    // GetFieldValue.
                    var content = customFieldContent.FirstOrDefault(fc => fc.CustomFieldId == field.Id && fc.ParentId == getId(entity));

                    // Each field gets a fresh id, and its value comes from
                    // CustomFieldHelper.GetFieldValue on the matched content. Every entity must
                    // implement ICustomFields, or the cast below throws InvalidCastException.
                    var customField = new CustomField(Guid.NewGuid(), field.AccessPermission, true, field.Group, field.Name, field.PropertyName, CustomFieldHelper.ConvertCustomFieldType(field.FieldType),
                        CustomFieldHelper.GetFieldValue(field, content), field.FieldType);

                    ((ICustomFields)entity).CustomFields.Add(customField);

                    // Auto-completer and tree-view fields get a second entry whose Name and
                    // PropertyName end in "Key" and whose value is the raw content object: a field
                    // "Region" yields "Region" and "RegionKey".
                    if (field.FieldType == CustomFieldType.TpAutoCompleter || field.FieldType == CustomFieldType.TpTreeView)
                    {
                        customField = new CustomField(Guid.NewGuid(), field.AccessPermission, true, field.Group, field.Name + "Key", field.PropertyName + "Key", CustomFieldHelper.ConvertCustomFieldType(field.FieldType),
                            content, field.FieldType);
                        ((ICustomFields)entity).CustomFields.Add(customField);
                    }
                }
            }
        }

        /// <summary>
        /// Wraps the custom-field service call. Unlike the reporting calls, the fault is the
        /// method's return value, and fields and contents come back through out parameters.
        /// </summary>
        private void GetCustomFieldsForReporting(TpAuthentication authentication, SourceData sourceData, out List<CustomFieldDto> customFields, out List<CustomFieldContentDto> customFieldContent, List<Guid> sourceIds)
        {
            var call = false;
            var error = string.Empty;
            TpFault fault = null;
            List<CustomFieldContentDto> cfc = null;
            List<CustomFieldDto> cf = null;

            // The lambda writes into locals cfc and cf because out parameters cannot be captured
            // by a lambda; they are copied out only after the fault check passes.
            CustomFieldService(service => call = StaticServiceCallHelper.SecuredWebCall(service as ICommunicationObject, out error, () =>
                fault = service.ReportCustomFields(authentication, sourceData, sourceIds, out cfc, out cf)));

            if (!StaticServiceCallHelper.EvaluateFault(fault, call, ref error))
            {
                throw new FaultException(error);
            }

            customFieldContent = cfc;
            customFields = cf;
        }

        /// <summary>
        /// Renders the filled report in the "Excel" format with no device info and writes the bytes
        /// to excelFile. FileMode.Create replaces an existing file, and the MIME type, streams and
        /// warnings from Render are discarded.
        /// </summary>
        public void ExportToExcel(string excelFile, LocalReport report)
        {
            // Byte-Array des gewünschten Excel-Formats erstellen
            var bytes = report.Render("Excel", null, out string mimeType, out string encoding, out string extension, out string[] streams, out Warning[] warnings);

            // Neue Datei erstellen
            using (var fileStream = new FileStream(excelFile, FileMode.Create))
            {
                // Excel-Datei schreiben
                fileStream.Write(bytes, 0, bytes.Length);
                fileStream.Close();
            }
        }

        /// <summary>
        /// Concatenates, in a fixed order, every element of the ten lists whose runtime type
        /// implements T: time entries, users, projects, tasks, monthly summaries, daily summaries,
        /// project times, customers, attendance, salary. The result is lazy, so the lists are read
        /// only when the caller enumerates it.
        /// </summary>
        internal static IEnumerable<T> BuildAdditionalCustomFields<T>(IEnumerable<ReportTimeEntry> reportTimeEntries, IEnumerable<ReportUser> reportUsers, IEnumerable<ReportProject> reportProjects, IEnumerable<ReportTask> reportTasks, IEnumerable<ReportSummary> reportSummaries, IEnumerable<ReportDailySummary> reportDailySummaries, IEnumerable<ReportProjectTime> reportProjectTimes, IEnumerable<ReportCustomer> reportCustomers, IEnumerable<ReportAttendance> reportAttendance, IEnumerable<ReportSalary> reportSalary)
        {
            // OfType never returns null, so the check below only replaces a null input list with
            // an empty one; each following block repeats this pattern.
            IEnumerable<T> timeEntries = reportTimeEntries != null ? reportTimeEntries.OfType<T>() : null;

            if (timeEntries == null)
            {
                timeEntries = new List<T>();
            }

            IEnumerable<T> users = reportUsers != null ? reportUsers.OfType<T>() : null;

            if (users == null)
            {
                users = new List<T>();
            }

            // For example, with three ReportUser objects implementing T and every other list null
            // or of non-matching types, the final sequence yields exactly those three users.
            var upToUsers = timeEntries.Concat(users);
            IEnumerable<T> projects = reportProjects != null ? reportProjects.OfType<T>() : null;

            if (projects == null)
            {
                projects = new List<T>();
            }

            var upToProjects = upToUsers.Concat(projects);
            IEnumerable<T> tasks = reportTasks != null ? reportTasks.OfType<T>() : null;

            if (tasks == null)
            {
                tasks = new List<T>();
            }

            var upToTasks = upToProjects.Concat(tasks);
            IEnumerable<T> monthlySummaries = reportSummaries != null ? reportSummaries.OfType<T>() : null;

            if (monthlySummaries == null)
            {
                monthlySummaries = new List<T>();
            }

            var upToMonthlySummaries = upToTasks.Concat(monthlySummaries);
            IEnumerable<T> dailySummaries = reportDailySummaries != null ? reportDailySummaries.OfType<T>() : null;

            if (dailySummaries == null)
            {
                dailySummaries = new List<T>();
            }

            var upToDailySummaries = upToMonthlySummaries.Concat(dailySummaries);
            IEnumerable<T> projectTimes = reportProjectTimes != null ? reportProjectTimes.OfType<T>() : null;

            if (projectTimes == null)
            {
                projectTimes = new List<T>();
            }

            var upToProjectTimes = upToDailySummaries.Concat(projectTimes);
            IEnumerable<T> customers = reportCustomers != null ? reportCustomers.OfType<T>() : null;

            if (customers == null)
            {
                customers = new List<T>();
            }

            var upToCustomers = upToProjectTimes.Concat(customers);
            IEnumerable<T> attendance = reportAttendance != null ? reportAttendance.OfType<T>() : null;

            if (attendance == null)
            {
                attendance = new List<T>();
            }

            var upToAttendance = upToCustomers.Concat(attendance);
            IEnumerable<T> salary = reportSalary != null ? reportSalary.OfType<T>() : null;

            if (salary == null)
            {
                salary = new List<T>();
            }

            // An object whose type implements T appears once for each list it belongs to; the same
            // instance listed twice would be yielded twice.
            return upToAttendance.Concat(salary);
        }
    }
}
