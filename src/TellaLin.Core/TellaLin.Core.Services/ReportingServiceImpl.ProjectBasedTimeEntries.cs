/*
 * Builds a project-based time report: it returns one report row per time entry and, through an out
 * parameter, the booked time per user and project. After an access check, the work runs inside a
 * guarded call that logs any exception and turns it into the returned fault. Inside, users are
 * loaded first, then active projects, and the search filter is narrowed to both before time
 * entries are fetched. Workdays, bank holidays, customers, tasks, project overviews and
 * calculation settings are loaded into dictionaries, and each entry or project time is joined
 * against them. Rows whose lookups fail are dropped.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Module.Infrastructure.Events;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core;
using PrilaVia.Utils;
using TellaLin.Core.Services.ReportingService;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Services.TimeEntryService.Mappings;
using TellaLin.Dao.AuditTrail;
using TellaLin.Dao.Core;
using TellaLin.Dao.Customers;
using TellaLin.Dao.Groups;
using TellaLin.Dao.Projects;
using TellaLin.Dao.Settings;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Dao.Users.Events;
using MoreLinq;
using System.IO;
using System.Linq;
using System.Linq;
using System.Collections.Generic;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Core.Services.ReportingService.Events;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Dao.AuditTrail;
using TellaLin.Dao.Customers;
using TellaLin.Dao.Projects;
using TellaLin.Dao.Settings;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.Projects;

namespace TellaLin.Core.Services
{
    public partial class ReportingServiceImpl
    {
        public List<ReportTimeEntryDto> GetReportTimeEntriesProjectBased(out TpFault fault, TpAuthentication authentication, out List<ReportProjectTimeDto> projectTimes, TimeEntrySearchDto searchDto)
        {
            // The out parameter must be assigned before the early return, so a failed access check
            // yields null for both results.
            projectTimes = null;
            // Requires the "projects@access" right; if the check sets a fault, nothing else runs.
            var connection = Authentication.Evaluate(authentication, out fault, "projects@access");
            if (fault != null) return null;

            // Replaced with an empty list so later code can read it without a null check; it is
            // overwritten once users are resolved.
            if (searchDto.FilteredUsers.IsNullOrEmpty())
                searchDto.FilteredUsers = new List<Guid>();

			// A requested audit-trail enhancement is kept only if the current principal has the
			// "lastUpdate@access" role; a request that is off is never switched on here.
			if (searchDto.EnhanceWithAuditTrail)
				searchDto.EnhanceWithAuditTrail = Thread.CurrentPrincipal.IsInRole("lastUpdate@access");

            // Both results start empty and are only replaced inside the guarded call, so if it
            // fails early, empty lists are returned together with the fault.
            List<ReportTimeEntryDto> resultDto = new List<ReportTimeEntryDto>();
            List<ReportProjectTimeDto> projectTimesResultDto = new List<ReportProjectTimeDto>();
            fault = ServiceHelper.ExecuteSafeCall(exc => { TechLogService.LogException(typeof(ReportingServiceImpl), exc); }, () =>
            {
                using (new ProfileRegion("GetReportTimeEntriesProjectBased"))
                {
                    #region Load User

                    // An empty user filter means no user restriction (ShowAll); the project filter
                    // still narrows the users returned.
                    IUserSearch userSearch =
						new UserSearchStub()
                        {
							FilteredUserIds = searchDto.FilteredUsers?.Any() == true ? searchDto.FilteredUsers.ToArray() : null,
							UserFiltering = searchDto.FilteredUsers?.Any() == true ? UserFiltering.FilterUsers : UserFiltering.ShowAll,
							FilteredProjectIds = searchDto.FilteredProjects?.Any() == true ? searchDto.FilteredProjects.ToArray() : null,
							IsUserDeleted = null,
                        };

                    // These users become the report's user DTOs, while the covered users below
                    // drive salary exports, logon views and summary locks.
                    List<IUser> users = UserServiceBl.SearchUsers(connection, userSearch);
                    List<Guid> userIds = users.Select(u => u.Id).ToList();

                    List<IUser> coveredUsers = UserServiceBl.SearchCoveredUsers(connection, userSearch);
                    List<Guid> coveredUserIds = coveredUsers.Select(u => u.Id).ToList();

                    // Groups are looked up per user id; users without groups get null in the DTO
                    // factory call below.
                    ILookup<Guid, IUserGroupMemberProjection> userGroups = LoadGroupAssignments(connection, userIds);

                    ReportingSalaryExport salaryExport = LoadUserSalaryExports(connection, coveredUserIds);

                    IUserSearch logonUserSearch =
                        new UserSearchStub()
                        {
                            FilteredUserIds = coveredUserIds.ToArray(),
                            UserFiltering = UserFiltering.FilterUsers,
                        };
                    // Keyed by user id; a duplicate id here would make ToDictionary throw and fail
                    // the whole call.
                    Dictionary<Guid, IUserLogonView> logonViews = UserServiceBl.SearchUserLogonViews(connection, logonUserSearch).ToDictionary(k => k.Id, v => v);
                    Dictionary<Guid, DateTime?> summaryLocks = SummaryServiceBl.GetSummaryLocks(connection, coveredUserIds).ToDictionary(k => k.Item1, v => v.Item2);

                    // A user missing from the logon views, summary locks or salary exports still
                    // gets a DTO, with null passed for that piece.
                    Dictionary<Guid, ReportUserDto> userDtos =
                        users.ToDictionary(u => u.UserId,
                                           u =>
                                           {
                                               IUserLogonView view;
                                               logonViews.TryGetValue(u.UserId, out view);
                                               DateTime? summaryLock;
                                               summaryLocks.TryGetValue(u.UserId, out summaryLock);
                                               IMergedSalaryExport export;
                                               salaryExport.UserSalaryExports.TryGetValue(u.UserId, out export);
                                               // The covered flag is true when the same UserId also
                                               // appears in the covered users list.
                                               return ReportServiceFactory.CreateReportUserDto(u, coveredUsers.Any(c => c.UserId == u.UserId), userGroups.Contains(u.UserId) ? userGroups[u.UserId] : null, salaryExport.GlobalSalaryExports, export, view, summaryLock);
                                           });

                    // We only want to receive data crossed users
                    searchDto.FilteredUsers = userDtos.Select(u => u.Value.UserId).Distinct().ToList();

                    #endregion Load User

                    #region Load Projects

                    // Only active projects are loaded, with their tasks and user relations,
                    // because both are needed later for task and project-user lookups.
                    List<IProject> projects = ProjectServiceBl.SearchReportingProjects(
                        connection,
                        new ProjectSearchStub()
                        {
                            ProjectIds = searchDto.FilteredProjects,
                            EnrichWithTasks = true,
                            EnrichWithUserRelations = true,
                            ProjectLifeCycle = ProjectLifeCycle.Active
                        });

                    // Projects named "NN" are dropped here, before their ids go into the filter,
                    // so their entries are not loaded.
                    projects.RemoveAll(project => project.ProjectName == "NN");

                    // The project filter is replaced by the surviving project ids, so the entry
                    // search only covers active projects that were not removed.
                    searchDto.FilteredProjects = projects.Select(p => p.ProjectId).ToList();

                    #endregion Load Projects


                    // Load Time Entries

                    ITimeEntryFilter filterDto = TimeEntryFilterMapping.ToTimeEntryFilter(searchDto, Authentication.PrincipalId);
                    // Data preview is switched off on the mapped filter before the entry search
                    // runs.
                    filterDto.PreventDataPreview = true;

                    List<ITimeEntry> entries = TimeEntryServiceBl.SearchTimeEntries(connection, filterDto);

                    // Empty ids are removed so that lookups for project times and overviews only
                    // get real projects.
                    List<Guid> distinctProjectIds = projects.Select(t => t.ProjectId).Distinct().Where(t => t != Guid.Empty).ToList();
                    List<Guid> distinctTasks = entries.Select(t => t.TaskId).Distinct().Where(t => t != Guid.Empty).ToList();

                    // Project times are loaded for the same projects, independent of which entries
                    // were found.
                    List<IProjectTime> projectTimesResult = ProjectServiceBl.GetProjectTimes(connection, distinctProjectIds, null, false);

                    // The workday range covers the earliest to the latest entry date; with no
                    // entries both ends fall back to today.
                    DateTime entryStart = entries.Count > 0 ? entries.Min(t => t.LogonDate) : DateTime.Today;
                    DateTime entryEnd = entries.Count > 0 ? entries.Max(t => t.LogonDate) : DateTime.Today;

                    // Workdays are keyed by (user, date); an entry whose user and logon date have
                    // no workday is dropped later.
                    Dictionary<Tuple<Guid, DateTime>, ReportWorkdayDto> workdayDtos = WorkModelServiceBl.GetWorkdays(connection, searchDto.FilteredUsers, entryStart, entryEnd).Select(m => new
                            { Value = ReportServiceFactory.CreateReportWorkdayDto(m.Value), Key = m.Key })
                        .ToDictionary(
                            m => m.Key,
                            m => m.Value);

                    // One set of bank holidays is loaded per user from that user's range data; a
                    // user id that appears twice in the range data makes ToDictionary throw.
                    var rangeData = TimeEntryServiceBl.GetTimeEntryRange(connection, filterDto);
                    Dictionary<Guid, List<ITimeEntry>>? holidayDtos = rangeData.ToDictionary(
                        rangeProjection => rangeProjection.UserId,
                        rangeProjection => HolidayServiceBl.GetBankHolidays(connection,
                            rangeProjection.UserId,
                            rangeProjection.LogonTime,
                            rangeProjection.LogoffTime));

                    // Customers are collected from both projects and entries, so an entry whose
                    // customer differs from its project's customer can still be resolved.
                    List<Guid> distinctCustomerIds = projects.Select(p => p.CustomerId).Concat(entries.Select(t => t.CustomerId)).Distinct().Where(t => t != Guid.Empty).ToList();
                    List<ICustomer> customers = CustomerServiceBl.SearchCustomers(connection,
                        new CustomerSearchStub
                        {
                            CustomerIds = distinctCustomerIds,
                        });

                    var customerDtosresult = customers.Select(c => ReportServiceFactory.CreateReportCustomerDto(c));

                    Dictionary<Guid, ReportCustomerDto> customerDtos = customerDtosresult.ToDictionary(c => c
                        .CustomerId);

                    // A project without an overview gets null passed to the project DTO factory.
                    Dictionary<Guid, IProjectTimeOverview> projectTimeOverviews = ProjectServiceBl.GetProjectTimeOverview(connection, distinctProjectIds).ToDictionary(po => po.ProjectId, po => po);

                    IVisualSettings visualSettings = ConfigurationProviderBl.LoadVisualSettings(connection);

                    Dictionary<Guid, ReportProjectDto> projectDtos =
                        projects.Select(p =>
                                        {
                                            ReportCustomerDto customer = null;
                                            if (p.CustomerId != Guid.Empty)
                                                customerDtos.TryGetValue(p.CustomerId, out customer);

                                            IProjectTimeOverview overview;
                                            projectTimeOverviews.TryGetValue(p.ProjectId, out overview);

                                            // Every project DTO is built with the same current
                                            // time and the same visual settings loaded above.
                                            return ReportServiceFactory.CreateReportProjectDto(p, customer, overview, DateTime.Now, visualSettings);
                                        })
                                .ToDictionary(
                                    p => p.ProjectId,
                                    p => p);

                    // Common tasks are merged with the project tasks that entries actually use; a
                    // task id occurring twice would make ToDictionary throw.
                    Dictionary<Guid, ReportTaskDto> taskDtos =
                        ProjectServiceBl.GetAllCommonTasks(connection)
                            .Concat(projects.SelectMany(p => p.TaskList)
                                .Where(t => distinctTasks.Contains(t.Id)))
                            .Select(ReportServiceFactory.CreateReportTaskDto).ToDictionary(t => t.TaskId, t => t);

					// Read by indexer below, so every user that ends up with a report row needs an
					// entry here, otherwise the lookup throws and the call returns a fault.
					Dictionary<Guid, IMergedSalaryExport> calculationInternals = ConfigurationProviderBl.LoadCalculationInternalsByUser(connection, searchDto.FilteredUsers);

                    // The project DTOs are shared by all rows, and they go out without task lists
                    // or customers; each row carries its customer separately.
                    foreach (KeyValuePair<Guid, ReportProjectDto> p in projectDtos)
                    {
                        p.Value.TaskList = null;
                        p.Value.Customer = null;
                    }

                    // Holds the entries already turned into rows for each (user, date). Because
                    // entries are sorted by user and then logon time, each row sees only the
                    // earlier entries of its day. For example, three entries of one user on one
                    // day at 08:00, 12:00 and 15:00 pass zero, one and two earlier entries.
                    var entriesPerUserAndDay = new Dictionary<Tuple<Guid, DateTime>, List<ITimeEntryBase>>();
                    resultDto =
                        entries.OrderBy(t => t.UserId)
                            .ThenBy(t => t.LogonTime)
                            .Select(t =>
                            {
                                ReportUserDto reportUserDto;
                                // A row is dropped if its user, a non-empty project, task or
                                // customer, or its workday cannot be resolved. Dropped entries are
                                // also not recorded as same-day entries.
                                if (!userDtos.TryGetValue(t.UserId, out reportUserDto)) return null;

                                ReportProjectDto reportProjectDto = null;
                                if (t.ProjectId != Guid.Empty && !projectDtos.TryGetValue(t.ProjectId, out reportProjectDto)) return null;

                                ReportTaskDto reportTaskDto = null;
                                if (t.TaskId != Guid.Empty && !taskDtos.TryGetValue(t.TaskId, out reportTaskDto)) return null;

                                ReportCustomerDto reportCustomerDto = null;
                                if (t.CustomerId != Guid.Empty && !customerDtos.TryGetValue(t.CustomerId, out reportCustomerDto)) return null;

                                ReportWorkdayDto? reportWorkdayDto = null;
                                // Workdays are matched on the exact logon date, so an entry is
                                // dropped if its day lies outside the loaded workday data.
                                if (t.UserId != Guid.Empty && !workdayDtos.TryGetValue(Tuple.Create(t.UserId, t.LogonDate), out reportWorkdayDto))
                                    return null;

                                ITimeEntry? holiday = null;
                                ITimeEntry? holidayTomorrow = null;
                                // Holidays are matched on the entry's logon date and on the day
                                // after, for example a 24th and a 25th.
                                if (holidayDtos.TryGetValue(t.UserId, out var holidays))
                                {
                                    holiday = holidays.FirstOrDefault(h => h.LogonDate == t.LogonDate);

                                    var tomorrow = t.LogonDate.AddDays(1);
                                    holidayTomorrow = holidays.FirstOrDefault(h => h.LogonDate == tomorrow);
                                }

                                var id = Tuple.Create(t.UserId, t.LogonDate);
                                // The first entry of a day gets a fresh empty list that is not
                                // stored; later entries get the stored list itself, to which the
                                // current entry is appended afterwards.
                                if (!entriesPerUserAndDay.TryGetValue(id, out var sameDayEntries))
                                    sameDayEntries = new List<ITimeEntryBase>();

                                var valueReportTimeEntryDto = ReportServiceFactory.CreateReportTimeEntryDto(
                                    t,
                                    reportUserDto,
                                    reportProjectDto,
                                    reportTaskDto,
                                    reportCustomerDto,
                                    reportWorkdayDto,
                                    holiday,
                                    calculationInternals[reportUserDto.Id],
                                    holidayTomorrow,
                                    sameDayEntries
                                    );

                                // The entry is recorded only after its row was created, so it
                                // never appears in its own same-day list.
                                if (entriesPerUserAndDay.TryGetValue(id, out sameDayEntries))
                                {
                                    sameDayEntries.Add(t);
                                }
                                else
                                {
                                    entriesPerUserAndDay.Add(id, new List<ITimeEntryBase> { t });
                                }

                                return valueReportTimeEntryDto;
                            }).Where(t => t != null).ToList();

                    // The key is an anonymous type, which compares by value, so the lookup below
                    // can build a new instance to match; a duplicate user relation would make
                    // ToDictionary throw.
                    var projectUserRelationDtos = projects.SelectMany(p => p.UserRelations)
                        .Select(ur => ReportServiceFactory.CreateReportProjectUserDto(ur)).ToDictionary(ur => new { ur.ProjectUserId, ur.UserProjectId }, ur => ur);

                    projectTimesResultDto =
                        projectTimesResult.Select(pt =>
                        {
                            ReportUserDto? reportUserDto;
                            // Project times follow the same rule as the rows: an unknown user or a
                            // non-empty project that was filtered out drops the record.
                            if (!userDtos.TryGetValue(pt.UserId, out reportUserDto)) return null;

                            ReportProjectDto? reportProjectDto = null;
                            if (pt.ProjectId != Guid.Empty && !projectDtos.TryGetValue(pt.ProjectId, out reportProjectDto)) return null;

                            ReportProjectUserDto? reportProjectUserDto = null;
                            // The user is always resolved at this point, and the project is null
                            // only for an empty project id; a missing relation passes null to the
                            // factory.
                            if (reportUserDto != null && reportProjectDto != null)
                                projectUserRelationDtos.TryGetValue(new { ProjectUserId = reportUserDto.UserId, UserProjectId = reportProjectDto.ProjectId }, out reportProjectUserDto);

                            return ReportServiceFactory.CreateReportProjectTimeDto(
                                pt,
                                reportProjectDto,
                                reportProjectUserDto,
                                reportUserDto);
                        }).Where(t => t != null).ToList();
                }
            });
            // The out value and the return value are assigned after the guarded call, so they hold
            // whatever was built before any failure.
            projectTimes = projectTimesResultDto;
            return resultDto;
        }

    }
}
