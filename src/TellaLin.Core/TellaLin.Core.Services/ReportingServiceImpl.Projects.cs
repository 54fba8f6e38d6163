/*
 * Builds reporting views of projects and of booked project times for a caller who passes the
 * "projects@access" check. Both methods authenticate first, then do their work inside
 * ServiceHelper.ExecuteSafeCall under a ProfileRegion, with exceptions handed to TechLogService
 * and the call's outcome stored in the out fault. Each searches authorized projects enriched with
 * customers, tasks and user relations, then loads customers, time overviews and visual settings
 * into id-keyed lookups that ReportServiceFactory uses to build DTOs. GetReportProjectTimes also
 * gathers users, covered users, groups, salary exports, logon views and summary locks, then joins
 * each project time to its user, project and project-user relation.
 */
#region
using PrilaVia.Utils;
using System.ServiceModel;
using Ninject;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.ProjectService.Mappings;
using TellaLin.Core.Services.ReportingService;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Core.Services.ReportingService.Events;
using TellaLin.Dao.AuditTrail;
using TellaLin.Dao.Customers;
using TellaLin.Dao.Groups;
using TellaLin.Dao.Projects;
using TellaLin.Dao.Settings;
using TellaLin.Dao.Users;
using TellaLin.Enums.Projects;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Module.Infrastructure.Events;
using TellaLin.Dao.Users.Events;
#endregion
namespace TellaLin.Core.Services
{
  public partial class ReportingServiceImpl : BaseServiceImpl, ReportingService.IReportingService, IDisposable,
    IHandleBackendMessage<AuditObjectModificationEvent>, IHandleBackendMessage<List<AuditObjectModificationEvent>>,
    IHandleBackendMessage<SetUserAttendanceEvent>,
    IHandleBackendMessage<RemoveUserFromCache>
  {
    #region IProjectService
    /// <summary>
    /// Returns null with fault set when authentication fails; if the safe call fails before the
    /// final assignment, the empty list created below is returned alongside the fault.
    /// </summary>
    public List<ReportProjectDto> GetReportProjects(out TpFault fault, TpAuthentication authentication,
      ProjectSearchDto searchDto)
    {
      ITellaLinConnection connection = Authentication.Evaluate(authentication, out fault, "projects@access");
      if (fault != null)
        return null;

      List<ReportProjectDto> result = new List<ReportProjectDto>();

      fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(ReportingServiceImpl), exc), () =>
      {
        using (new ProfileRegion("GetReportProjects"))
        {
          IProjectSearch projectSearch = ProjectSearchDtoMapping.ToProjectSearch(searchDto);
          projectSearch.EnrichWithUserDefinedCustomer = true;
          projectSearch.EnrichWithTasks = true;
          projectSearch.EnrichWithUserRelations = true;

          List<IProject> authorizedProjects = ProjectServiceBl.SearchAuthorizedProjects(connection, projectSearch);
          // Ids are taken before the "NN" removal below, so time overviews are loaded for those
          // projects too; the later lookup is by id and simply never reads them.
          List<Guid> projectIds = authorizedProjects.Select(p => p.ProjectId).Distinct().ToList();

          List<ITask> commonTasks = ProjectServiceBl.GetCommonTasks(connection);
          // Only common tasks are narrowed by TaskIds; a null or empty TaskIds keeps every common
          // task, and project-specific tasks are not filtered here.
          if ((searchDto.TaskIds != null) && searchDto.TaskIds.Any())
          {
            commonTasks = commonTasks.Where(ct => searchDto.TaskIds.Contains(ct.Id)).ToList();
          }

          if (authorizedProjects.Count > 1)
          {
            // The "NN" project is dropped only when other projects exist: [A, NN] becomes [A], but
            // a lone [NN] stays so the result is not emptied.
            authorizedProjects.RemoveAll(p => p.ProjectName == "NN");
          }

          // Projects without a customer carry Guid.Empty, which is excluded so no lookup is made
          // for it.
          List<Guid> customerIds = authorizedProjects.Select(p => p.CustomerId).Distinct()
            .Where(t => t != Guid.Empty).ToList();
          List<ICustomer> customers = CustomerServiceBl.SearchCustomers(connection,
            new CustomerSearchStub
            {
              CustomerIds = customerIds,
            });

          IEnumerable<ReportCustomerDto> customerDtos = customers.Select(c =>
            ReportServiceFactory.CreateReportCustomerDto(c));
          // ToDictionary throws on a duplicate CustomerId, which would end the call with a fault
          // instead of a result.
          Dictionary<Guid, ReportCustomerDto> customerDtosById =
            customerDtos.ToDictionary(c => c.CustomerId);

          IVisualSettings visualSettings = ConfigurationProviderBl.LoadVisualSettings(connection);

          Dictionary<Guid, IProjectTimeOverview> projectTimeOverviews = ProjectServiceBl.GetProjectTimeOverview(connection, projectIds)
            .ToDictionary(po => po.ProjectId);

          result = authorizedProjects.Select(p =>
          {
            ReportCustomerDto customerDto = null;
            // customerDto stays null for projects without a customer or whose customer was not
            // returned by the search.
            if (p.CustomerId != Guid.Empty)
              customerDtosById.TryGetValue(p.CustomerId, out customerDto);

            IProjectTimeOverview to;
            // to stays null when no overview exists for the project.
            projectTimeOverviews.TryGetValue(p.ProjectId, out to);

            // Mutates the project's own TaskList: draft tasks are removed, then the shared
            // commonTasks instances are put in front (index 0) unless the project opts out.
            p.TaskList = p.TaskList.Where(t => t.TaskLifeCycle != TaskLifeCycle.Draft).ToList();
            
            if (!p.DontInheritCommonTasks)
              p.TaskList.InsertRange(0, commonTasks);

            // DateTime.Now is read once per project, so projects built across a clock tick can see
            // slightly different times.
            return ReportServiceFactory.CreateReportProjectDto(p, customerDto, to, DateTime.Now, visualSettings);
          }).ToList();
        }
      });

      return result;
    }

    /// <summary>
    /// Returns one row per project time the caller may see, or null with fault set when
    /// authentication fails.
    /// </summary>
    public List<ReportProjectTimeDto> GetReportProjectTimes(out TpFault fault, TpAuthentication authentication, ProjectSearchDto searchDto)
    {
      ITellaLinConnection connection = Authentication.Evaluate(authentication, out fault, "projects@access");
      if (fault != null)
        return null;

      List<ReportProjectTimeDto> result = new List<ReportProjectTimeDto>();

      fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(ReportingServiceImpl), exc), () =>
      {
        using (new ProfileRegion("GetReportProjectTimes"))
        {
          IProjectSearch projectSearch = ProjectSearchDtoMapping.ToProjectSearch(searchDto);
          projectSearch.EnrichWithUserDefinedCustomer = true;
          projectSearch.EnrichWithTasks = true;
          projectSearch.EnrichWithUserRelations = true;

          List<IProject> authorizedProjects = ProjectServiceBl.SearchAuthorizedProjects(connection, projectSearch);
          List<Guid> projectIds = authorizedProjects.Select(p => p.ProjectId).Distinct().ToList();

          var projectTimes = ProjectServiceBl.GetProjectTimes(connection, projectIds, null, false);

          // Users come from both project relations and booked times, so a user who booked time but
          // is no longer related still resolves; the same search is reused for covered users.
          IUserSearch userSearch = new UserSearchStub
          {
            FilteredUserIds = authorizedProjects.SelectMany(p => p.UserRelations).Select(ur => ur.UserId)
              .Concat(projectTimes.Select(pt => pt.UserId)).Distinct().ToArray(),
            UserFiltering = UserFiltering.Unfiltered,
            IsUserDeleted = null,
          };

          List<IUser> users = UserServiceBl.SearchUsers(connection, userSearch);
          List<Guid> userIds = users.Select(u => u.UserId).ToList();

          // Salary exports, logon views and summary locks are loaded only for covered users, so
          // uncovered users get null for these in their DTO.
          var coveredUsers = UserServiceBl.SearchCoveredUsers(connection, userSearch);
          var coveredUserIds = coveredUsers.Select(u => u.UserId).ToList();

          var userGroups = LoadGroupAssignments(connection, userIds);
          var salaryExport = LoadUserSalaryExports(connection, coveredUserIds);

          UserSearchStub logonSearch = new UserSearchStub
          {
            UserFiltering = UserFiltering.Unfiltered,
            FilteredUserIds = coveredUserIds.ToArray(),
          };
          // ToDictionary throws if the logon views repeat an id.
          var logonViews = UserServiceBl.SearchUserLogonViews(connection, logonSearch).ToDictionary(k => k.Id, v => v);

          var summaryLocks = SummaryServiceBl.GetSummaryLocks(connection, coveredUserIds)
          .ToDictionary(k => k.Item1, v => v.Item2);

          var userDtos = users.ToDictionary(u => u.UserId, u =>
          {
            IUserLogonView logonView;
            logonViews.TryGetValue(u.UserId, out logonView);

            DateTime? summaryLock;
            summaryLocks.TryGetValue(u.UserId, out summaryLock);

            IMergedSalaryExport merged;
            salaryExport.UserSalaryExports.TryGetValue(u.UserId, out merged);

            // Covered status is found by scanning coveredUsers for each user; a user without group
            // assignments receives null groups.
            var userDto = ReportServiceFactory.CreateReportUserDto(u, coveredUsers.Any(c => c.UserId == u.UserId),
              userGroups.Contains(u.UserId) ? userGroups[u.UserId] : null,
              salaryExport.GlobalSalaryExports, merged, logonView, summaryLock);

            return userDto;
          });

          List<Guid> customerIds = authorizedProjects.Select(p => p.CustomerId).Distinct()
            .Where(t => t != Guid.Empty).ToList();

          List<ICustomer> customers = CustomerServiceBl.SearchCustomers(connection,
            new CustomerSearchStub
            {
              CustomerIds = customerIds,
            });

          var customerDtos = customers.Select(c => ReportServiceFactory.CreateReportCustomerDto(c))
            .ToDictionary(c => c.CustomerId);

          Dictionary<Guid, IProjectTimeOverview> projectTimeOverviews = ProjectServiceBl.GetProjectTimeOverview(connection, projectIds)
            .ToDictionary(po => po.ProjectId);

          IVisualSettings visualSettings = ConfigurationProviderBl.LoadVisualSettings(connection);
          var projectDtos = authorizedProjects.Select(p =>
          {
            ReportCustomerDto customerDto = null;
            if (p.CustomerId != Guid.Empty)
              customerDtos.TryGetValue(p.CustomerId, out customerDto);

            IProjectTimeOverview to;
            projectTimeOverviews.TryGetValue(p.ProjectId, out to);

            return ReportServiceFactory.CreateReportProjectDto(p, customerDto, to, DateTime.Now, visualSettings);
          }).ToDictionary(p => p.ProjectId);

          // Anonymous-type keys compare by property values, so the lookup below matches as long as
          // it uses the same property names and order; duplicate relations would throw here.
          var projectUserRelationDtos = authorizedProjects.SelectMany(p => p.UserRelations)
          .Select(ReportServiceFactory.CreateReportProjectUserDto)
          .ToDictionary(ur => new { ur.ProjectUserId, ur.UserProjectId });

          // build result
          foreach (var projectDto in projectDtos)
          {
            // Task lists and user relations are cleared from project DTOs before they are attached
            // to time rows; the relation lookup was already built from the projects, so it is
            // unaffected.
            projectDto.Value.TaskList = null;
            projectDto.Value.UserRelations = null;
          }

          result = projectTimes.Select(pt =>
          {
            ReportUserDto userDto;
            // A time whose user is outside userDtos becomes null and is removed by the final
            // Where.
            if (!userDtos.TryGetValue(pt.UserId, out userDto))
              return null; // does not give access to user

            ReportProjectDto projectDto = null;
            // A time with Guid.Empty as project is kept with a null project; a time for a
            // non-empty project outside projectDtos is dropped, e.g. an unauthorized project id
            // yields null.
            if ((pt.ProjectId != Guid.Empty) && !projectDtos.TryGetValue(pt.ProjectId, out projectDto))
              return null; // does not give access to project

            ReportProjectUserDto userProjectRelationDto = null;
            // The relation stays null when the time has no project or the user has no relation to
            // it.
            if ((userDto != null) && (projectDto != null))
              projectUserRelationDtos.TryGetValue(new { ProjectUserId = userDto.UserId, UserProjectId = projectDto.ProjectId }, out userProjectRelationDto);

            return ReportServiceFactory.CreateReportProjectTimeDto(pt, projectDto, userProjectRelationDto, userDto);
          }).Where(t => t != null).ToList();
        }
      });

      return result;
    }
    #endregion
  }
}
