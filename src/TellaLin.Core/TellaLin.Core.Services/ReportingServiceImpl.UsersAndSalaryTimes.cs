/*
 * Builds the user list and salary time data for reports, and loads the lookup dictionaries that go
 * with time entries. GetReportUsers evaluates authentication, finds the users the principal
 * covers, then pages over exactly that set and joins groups, salary exports, logon views, summary
 * locks and country data onto each user. GetSalaryTimes and ExportSalaryTimes both delegate to
 * PrivateGetSalaryExportTimes. ExportSalaryTimes also wraps the call in an audit region and saves
 * the mapped result as a salary export. Each public method returns null when authentication yields
 * a fault; otherwise it returns its result and reports failures through the fault that
 * ExecuteSafeCall returns.
 */
namespace TellaLin.Core.Services
{
  #region usings

  using TellaLin.Core.Services.ReportingService.Mappings;
  using System;
  using System.Collections.Concurrent;
  using System.Collections.Generic;
  using System.Linq;


  using MoreLinq;

  using TellaLin.Core.Services.AuthenticationService.Dto;
  using TellaLin.Core.Services.AuthenticationService.Mappings;
  using TellaLin.Core.Services.Core;
  using TellaLin.Core.Services.Resources;

  using TellaLin.Core.Services.ReportingService;
  using TellaLin.Dao.AuditTrail;
  using TellaLin.Dao.Customers;
  using TellaLin.Dao.Groups;
  using TellaLin.Dao.Projects;
  using TellaLin.Dao.Settings;
  using TellaLin.Dao.TimeEntries;
  using TellaLin.Enums.Configuration;
  using TellaLin.Enums.Projects;
  using TellaLin.Enums.Users;
  using TellaLin.Module.Infrastructure.Core;
  using TellaLin.Module.Infrastructure.DatabaseProvider;
  using TellaLin.Module.Infrastructure.Events;

  using PrilaVia.Model.PublicHolidays;

  using TellaLin.Core.Services.ReportingService.Dto;
  using TellaLin.Core.Services.ReportingService.Events;
  using TellaLin.Dao.Users.Events;

  using PrilaVia.Utils;

  using TellaLin.Dao.Reporting;
  using TellaLin.Dao.Users;
  using TellaLin.Enums.Reporting;

  #endregion

  public partial class ReportingServiceImpl : BaseServiceImpl, IReportingService, IHandleBackendMessage<AuditObjectModificationEvent>,
    IHandleBackendMessage<List<AuditObjectModificationEvent>>, IHandleBackendMessage<SetUserAttendanceEvent>, IHandleBackendMessage<RemoveUserFromCache>
  {
    #region Private Properties


    #endregion

    #region Methods

    /// <summary>
    /// Resolves everything a list of time entries refers to into dictionaries keyed by id, plus
    /// workdays keyed by (user, date). Callers must use these dictionaries to look up related data,
    /// because the project DTOs are returned with their customer and task links cleared.
    /// </summary>
    private void GetAdditionalTimeEntryDtos(ITellaLinConnection connection,
      IEnumerable<ITimeEntryBase> timeEntries,
      List<Guid> userIds,
      out Dictionary<Tuple<Guid, DateTime>, ReportWorkdayDto> workdayDtos,
      out Dictionary<Guid, ReportCustomerDto> customerDtos,
      out Dictionary<Guid, ReportProjectDto> projectDtos,
      out Dictionary<Guid, ReportTaskDto> taskDtos, out Dictionary<Guid, IMergedSalaryExport> calculationInternals)
    {
      // Loaded before the empty check, so calculation internals are filled for the given users
      // even when there are no time entries.
      calculationInternals = ConfigurationProviderBl.LoadCalculationInternalsByUser(connection, userIds);

      // Every out parameter must be assigned before returning, so the empty case hands back empty
      // dictionaries rather than nulls.
      if (!timeEntries.Any())
      {
        workdayDtos = new Dictionary<Tuple<Guid, DateTime>, ReportWorkdayDto>();
        customerDtos = new Dictionary<Guid, ReportCustomerDto>();
        projectDtos = new Dictionary<Guid, ReportProjectDto>();
        taskDtos = new Dictionary<Guid, ReportTaskDto>();
        return;
      }

      // Guid.Empty marks an entry without a project or task and is dropped before searching.
      var distinctProjects = timeEntries.Select(t => t.ProjectId).Distinct().Where(t => t != Guid.Empty).ToList();
      var distinctTasks = timeEntries.Select(t => t.TaskId).Distinct().Where(t => t != Guid.Empty).ToList();

      // Tasks are needed for the task dictionary built below, and ProjectLifeCycle.All keeps
      // projects that are no longer active.
      var tFilteredProjects = ProjectServiceBl.SearchProjects(connection, new ProjectSearchStub
      {
        ProjectIds = distinctProjects,
        EnrichWithTasks = true,
        EnrichWithUserDefinedCustomer = false,
        EnrichWithUserRelations = false,
        ProjectLifeCycle = ProjectLifeCycle.All
      });

      // DateTime.MinValue means no logon date. If no entry has one, both bounds fall back to
      // today. Example: logons on the 3rd and the 17th give a workday range from the 3rd to the
      // 17th.
      bool loginsExisting = timeEntries.Any(t => t.LogonDate > DateTime.MinValue);
      DateTime tMinLoginDate = loginsExisting ? timeEntries.Where(t => t.LogonDate > DateTime.MinValue).Min(t => t.LogonDate) : DateTime.Today;
      DateTime tMaxLoginDate = loginsExisting ? timeEntries.Where(t => t.LogonDate > DateTime.MinValue).Max(t => t.LogonDate) : DateTime.Today;

      // try to take very most workdays... because workday summary page needs it...
      workdayDtos =
        WorkModelServiceBl.GetWorkdays(connection, userIds, tMinLoginDate, tMaxLoginDate)
          .Select(m => new { Dto = ReportServiceFactory.CreateReportWorkdayDto(m.Value), Key = m.Key })
          .ToDictionary(m => m.Key, m => m.Dto);

      // Customers come from the projects' owners as well as from the entries themselves, so an
      // entry without a project can still resolve its customer.
      var tCustomerIds = tFilteredProjects.Select(p => p.CustomerId).Concat(timeEntries.Select(t => t.CustomerId)).Distinct()
        .Where(t => t != Guid.Empty).ToList();

      var tCustomers = CustomerServiceBl.SearchCustomers(connection, new CustomerSearchStub
      {
        CustomerIds = tCustomerIds
      });

      // ToDictionary throws if the search returns the same CustomerId twice.
      customerDtos = tCustomers.Select(ReportServiceFactory.CreateReportCustomerDto)
        .ToDictionary(c => c.CustomerId, c => c);

      var visualSettings = ConfigurationProviderBl.LoadVisualSettings(connection);

      // Out parameters cannot be captured inside a lambda, so the projection below reads customers
      // through this local copy.
      var internalCustomerDtos = customerDtos;

      projectDtos = tFilteredProjects.Select(p =>
      {
        ReportCustomerDto tReportCustomer = null;

        // A project without a customer, or whose customer was not found, is built with a null
        // customer.
        if (p.CustomerId != Guid.Empty)
        {
          internalCustomerDtos.TryGetValue(p.CustomerId, out tReportCustomer);
        }

        return ReportServiceFactory.CreateReportProjectDto(p, tReportCustomer, null, null, visualSettings);
      }).ToDictionary(p => p.ProjectId, p => p);

      // Common tasks are always included, but project tasks only when some entry references them.
      // A TaskId that appears both as a common task and as a project task makes ToDictionary
      // throw.
      taskDtos = ProjectServiceBl.GetAllCommonTasks(connection).Concat(tFilteredProjects.SelectMany(p => p.TaskList).Where(t => distinctTasks.Contains(t.Id))).Select(t =>  ReportServiceFactory.CreateReportTaskDto(t)).ToDictionary(t => t.TaskId, t => t);

      // Runs after the task and customer dictionaries are built, so clearing these links loses
      // nothing that the separate dictionaries do not hold.
      foreach (var tDto in projectDtos)
      {
        tDto.Value.TaskList = null;
        tDto.Value.Customer = null;
      }
    }


    #endregion

    #region Service Contract Implementation

    #region IReportService Members

    public List<ReportUserDto> GetReportUsers(out TpFault fault, TpAuthentication authentication, UserSearchDto searchDto)
    {
      // Requires the userProfiles@access permission. On failure the method returns null and the
      // fault explains why.
      var connection = Authentication.Evaluate(authentication, out fault, "userProfiles@access");
      if (fault != null)
      {
        return null;
      }

      var result = new List<ReportUserDto>();

      fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(ReportingServiceImpl), exc), () =>
        {
          using (new ProfileRegion("GetReportUsers"))
          {
            var tUserSearchDao = UserSearchMapping.ToUserSearch(searchDto, Authentication.PrincipalId);
            // Covered users are the full set the principal may see. It is searched before paging,
            // so the paged search below is limited to this set.
            var coveredUsers = UserServiceBl.SearchCoveredUsers(connection, tUserSearchDao);
            var userIds = coveredUsers.Select(u => u.UserId).ToList();

            // With no covered users the method returns an empty list, not null.
            if (!coveredUsers.Any())
            {
              return;
            }

            // this is necessary because otherwise the paging is not searched on the comprehensive list
            // meaning, the listed users are too less, if there are users within a user group not being covered.
            tUserSearchDao.FilteredUserIds = userIds.ToArray();
            tUserSearchDao.UserFiltering = UserFiltering.Users;

            var users = UserServiceBl.SearchUsers(connection, tUserSearchDao);
            // usersIds holds only the users returned by the paged search, while userIds holds
            // every covered user. Group assignments are loaded for the paged users only; salary
            // exports, logon views and summary locks are loaded for all covered users.
            var usersIds = users.Select(u => u.UserId).ToList();

            var userGroups = LoadGroupAssignments(connection, usersIds);

            ReportingSalaryExport salaryExport = LoadUserSalaryExports(connection, userIds);

            var tLogonViewSearch = new UserSearchStub { UserFiltering = UserFiltering.Users, FilteredUserIds = userIds.ToArray(), IsUserDeleted =  searchDto.IsUserDeleted};
            var logonViews = UserServiceBl.SearchUserLogonViews(connection, tLogonViewSearch).ToDictionary(k => k.Id, v => v);

            var summaryLocks =
              SummaryServiceBl.GetSummaryLocks(connection, userIds).ToDictionary(k => k.Item1, v => v.Item2);

            result =
              users.Select(
                u =>
                {
                  // Users missing from the logon, lock or specific salary export lookups get null
                  // for that value.
                  logonViews.TryGetValue(u.UserId, out var tLogonView);
                  summaryLocks.TryGetValue(u.UserId, out var tSummaryLock);
                  salaryExport.UserSalaryExports.TryGetValue(u.UserId, out var specificSalaryExport);
                  return ReportServiceFactory.CreateReportUserDto(u, coveredUsers.Any(c => c.UserId == u.UserId),
                    userGroups.Contains(u.UserId) ? userGroups[u.UserId] : null,
                    salaryExport.GlobalSalaryExports, specificSalaryExport, tLogonView, tSummaryLock);
                })
                  .ToList();

            // Countries and districts are looked up by Id and applied after all user DTOs exist.
            var countryCollection = HolidayServiceBl.GetCountryCollection(connection).ToDictionary(c => c.Id, c => c);
            var districtCollection =
              HolidayServiceBl.GetDistrictCollection(connection).ToDictionary(d => d.Id, d => d);

            ApplyCountryInformation(result, countryCollection, districtCollection);
          }
        });

      return result;
    }

    public List<ReportSalaryTimeDto> GetSalaryTimes(out TpFault fault, TpAuthentication authentication,
      DateTime monthToExport, UserSearchDto searchDto)
    {
      // Salary times need the salaryExport@access permission, which differs from the user
      // listing's permission.
      var connection = Authentication.Evaluate(authentication, out fault, "salaryExport@access");
      if (fault != null)
      {
        return null;
      }

      var result = new List<ReportSalaryTimeDto>();

      fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(ReportingServiceImpl), exc), () =>
        {
          using (new ProfileRegion("GetSalaryTimes"))
          {
            // result is replaced only if this call completes; otherwise the method returns the
            // empty list created above.
            result = PrivateGetSalaryExportTimes(connection, monthToExport, searchDto);
          }
        });

      return result;
    }


    public List<ReportSalaryTimeDto> ExportSalaryTimes(out TpFault fault, TpAuthentication authentication,
      DateTime monthToExport, Guid userGroupId)
    {
      // Exporting requires salary@export, which is a stronger permission than viewing salary
      // times.
      var connection = Authentication.Evaluate(authentication, out fault, "salary@export");
      if (fault != null)
      {
        return null;
      }

      // The audit entry records the month and group. Its hint text chooses between "all users" and
      // "one group" based on whether userGroupId is Guid.Empty.
      using (var tAuditRegion = new AuditRegion(connection, authentication.Origin, AuditType.ExportSalaryTimes, monthToExport,
        () => AuditResource.RS_ExportSalaryTimes,
        () => userGroupId == Guid.Empty
          ? AuditResource.RS_ExportSalaryTimes_HintAll
          : AuditResource.RS_ExportSalaryTimes_HintGroup, Authentication.PrincipalId, monthToExport, userGroupId))
      {
        var result = new List<ReportSalaryTimeDto>();

        // The same fault is passed to the audit region and to the caller, so the audit records
        // whether the export failed.
        tAuditRegion.Fault = fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(ReportingServiceImpl), exc), () =>
          {
            using (new ProfileRegion("ExportSalaryTimes"))
            {
              // Exports cover all users without paging. A group filter is added only when a real
              // group id is given.
              var tUserSearch = new UserSearchDto { UserFiltering = UserFiltering.All,
                UsePaging = false };

              if (userGroupId != Guid.Empty)
              {
                tUserSearch.IsInGroupIds = new[] { userGroupId };
              }

              result = PrivateGetSalaryExportTimes(connection, monthToExport, tUserSearch);

                // Stamp export settings always record the export as Datev. Otherwise, exporting
                // the current month records it as ProgressData and exporting any earlier month
                // records it as History.
                var tExportType = ConfigurationProviderBl.LoadDatevExportSettings(connection).ExportType == SalaryExportType.Stamp
        ? SalaryExportHistoryType.Datev
        : monthToExport == CurrentMonth
          ? SalaryExportHistoryType.ProgressData
          : SalaryExportHistoryType.History;

              // The export is saved even when result is empty, so an export with no rows still
              // produces a history record.
              ReportingServiceBl.SaveSalaryExport(connection, tExportType,
                              userGroupId,
                              result.Select(r => SalaryExportMapping.ToSalaryExport(r)).ToList());
            }
          });

        // Returning inside the using disposes the audit region after the work and its fault are
        // known.
        return result;
      }
    }

    #endregion

    #endregion
  }
}
