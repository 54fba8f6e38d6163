/*
 * Implements the project WCF contract as one shared instance that serves calls in parallel, so
 * per-call data lives in locals. Each operation first asks Authentication.Evaluate for a
 * connection under a named right and returns at once if a fault comes back. Changing operations
 * then open an AuditRegion. The work runs inside ServiceHelper.ExecuteSafeCall with LogException,
 * and the fault it returns becomes the operation's fault and, where audited, the audit's outcome.
 * Data comes from ProjectServiceBl, UserServiceBl and CustomerServiceBl and is mapped to DTOs;
 * imports first resolve project and user names to ids.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.ServiceModel;
using PrilaVia.Utils;
using PrilaVia.Utils.Logging;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.ProjectService.Mappings;
using TellaLin.Core.Services.Resources;
using TellaLin.Dao.AuditTrail;
using TellaLin.Dao.Projects;
using TellaLin.Dao.Users;
using TellaLin.Enums.Projects;
using TellaLin.Interfaces.CustomerService;
using TellaLin.Interfaces.ProjectService;
using TellaLin.Interfaces.UserService;
using TellaLin.Module.Infrastructure.Core;

namespace TellaLin.Core.Services
{
    [ServiceBehavior(AddressFilterMode = AddressFilterMode.Any, ConcurrencyMode = ConcurrencyMode.Multiple, InstanceContextMode = InstanceContextMode.Single)]
    public class ProjectServiceImpl : BaseServiceImpl, ProjectService.IProjectService
    {
        /// <summary>
        /// Gives the type a parameterless constructor, which hands null for every dependency to the
        /// constructor below.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public ProjectServiceImpl() : this(null, null, null, null, null) { }

        /// <summary>
        /// IProjectService here is the business-side interface from the
        /// TellaLin.Interfaces.ProjectService using, not the WCF contract this class implements.
        /// The base gets these services and the tech log in their positional slots, with null
        /// elsewhere.
        /// </summary>
        public ProjectServiceImpl(IInternalAuthentication internalAuthentication, IProjectService projectService, IUserService userService, ICustomerService customerService, ITechLogService techLogService)
            : base(internalAuthentication, null, null, userService, projectService, customerService, null, null, null, null, null, null, null, null, null, null, null, null, null, techLogService, null, null) { }

        /// <summary>
        /// Passed to every ExecuteSafeCall as the exception callback, logged under this type.
        /// </summary>
        private void LogException(Exception exception) => TechLogService.LogException(typeof(ProjectServiceImpl), exception);

        public ProjectDto CreateProject(out TpFault fault, TpAuthentication authentication, string projectName, string projectDescription, string projectCode, Guid? parentProjectId)
        {
            // Needs projects@manage; on a fault no audit is written and null is returned.
            var connection = Authentication.Evaluate(authentication, out fault, "projects@manage");
            if (fault != null)
                return null;

            // Disposed when the method returns, which is after audit.Fault has been assigned
            // below, so the audit sees the outcome.
            using var audit = new AuditRegion(connection, authentication.Origin, AuditType.Create, () => AuditResource.PS_CreateProject, () => AuditResource.PS_CreateProjectHint, Authentication.PrincipalId, projectName);
            ProjectDto result = null;
            // The same fault goes to the caller and to the audit; result stays null if the call
            // fails.
            audit.Fault = fault = ServiceHelper.ExecuteSafeCall(LogException, () =>
            {
                var project = ProjectServiceBl.CreateProject(connection);
                project.ProjectName = projectName;
                project.ProjectDescription = projectDescription;
                project.ProjectCode = projectCode;
                // A null parent id is stored as Guid.Empty because ParentProjectId is not
                // nullable.
                project.ParentProjectId = parentProjectId ?? Guid.Empty;
                // The reply is mapped from what SaveProject returns, not from the inputs.
                result = ProjectServiceBl.SaveProject(connection, project, null, null).ToProjectDto();
            });
            return result;
        }

        public List<ProjectDto> SearchActiveProjects(out TpFault fault, TpAuthentication authentication, ProjectSearchDto searchCriteria)
        {
            // Overwrites any life cycle the caller set, on the caller's own object, then searches
            // like SearchAuthorizedProjects. A null criteria object throws here, before
            // authentication and outside the safe call.
            searchCriteria.ProjectLifeCycle = ProjectLifeCycle.Active;
            return Search(out fault, authentication, "projects@access", searchCriteria, ProjectServiceBl.SearchAuthorizedProjects);
        }

        public List<ProjectDto> SearchProjects(out TpFault fault, TpAuthentication authentication, ProjectSearchDto searchCriteria)
        {
            return Search(out fault, authentication, "projects@access", searchCriteria, ProjectServiceBl.SearchProjects);
        }

        public List<ProjectDto> SearchAuthorizedProjects(out TpFault fault, TpAuthentication authentication, ProjectSearchDto searchDto)
        {
            return Search(out fault, authentication, "projects@access", searchDto, ProjectServiceBl.SearchAuthorizedProjects);
        }

        public List<ProjectDto> SearchReportingProjects(out TpFault fault, TpAuthentication authentication, ProjectSearchDto searchDto)
        {
            // Reporting has its own right and business search; the other three searches use
            // projects@access.
            return Search(out fault, authentication, "projects@report", searchDto, ProjectServiceBl.SearchReportingProjects);
        }

        /// <summary>
        /// Shared by all searches; only the right and the business search function vary.
        /// </summary>
        private List<ProjectDto> Search(out TpFault fault, TpAuthentication authentication, string neededRight, ProjectSearchDto searchDto, Func<Module.Infrastructure.DatabaseProvider.ITellaLinConnection, IProjectSearch, List<IProject>> search)
        {
            var connection = Authentication.Evaluate(authentication, out fault, neededRight);
            if (fault != null)
                return null;

            List<ProjectDto> result = null;
            fault = ServiceHelper.ExecuteSafeCall(LogException, () =>
            {
                using (new ProfileRegion("SearchProjects"))
                {
                    var projects = search(connection, searchDto.ToProjectSearch());
                    // Customers are loaded only on request, in one call, for the distinct
                    // non-empty ids. With customer ids A, A and empty, only A is loaded, and the
                    // third project gets no customer.
                    var customers = searchDto.EnrichWithUserDefinedCustomer && projects != null
                        ? CustomerServiceBl.LoadCustomers(connection, projects.Select(p => p.CustomerId).Where(id => id != Guid.Empty).Distinct()).ToDictionary(c => c.Id)
                        : null;
                    // A null project list from the search gives a null result rather than an empty
                    // list.
                    result = projects?.Select(p => p.ToProjectDto(customers != null && customers.TryGetValue(p.CustomerId, out var customer) ? customer : null)).ToList();
                }
            });
            return result;
        }

        /// <summary>
        /// Saves onto the stored project, or onto a new one when the id is unknown; tasks and user
        /// relations stay as stored.
        /// </summary>
        public ProjectDto SaveProject(out TpFault fault, TpAuthentication authentication, ProjectDto project)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "projects@manage");
            if (fault != null)
                return null;

            using var audit = new AuditRegion(connection, authentication.Origin, AuditType.Saving, () => AuditResource.PS_SaveProject, () => AuditResource.PS_SaveProjectHint, Authentication.PrincipalId, project.ProjectName);
            ProjectDto result = null;
            audit.Fault = fault = ServiceHelper.ExecuteSafeCall(LogException, () =>
            {
                // An empty id, or an id that no longer loads, falls back to a newly created
                // project, so saving an unknown project creates one.
                var stored = (project.Id != Guid.Empty ? ProjectServiceBl.LoadProject(connection, project.Id, TaskLifeCycle.None) : null) ?? ProjectServiceBl.CreateProject(connection);
                // The stored or new object and the DTO both go to ProjectDtoMapping.Update, and
                // its result is what gets saved.
                result = ProjectServiceBl.SaveProject(connection, ProjectDtoMapping.Update(stored, project), null, null).ToProjectDto();
            });
            return result;
        }

        public ProjectDto LoadProject(out TpFault fault, TpAuthentication authentication, Guid projectId)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "projects@access");
            if (fault != null)
                return null;

            ProjectDto result = null;
            fault = ServiceHelper.ExecuteSafeCall(LogException, () =>
            {
                // Returns null both when no project has this id and when the call faults.
                result = ProjectServiceBl.LoadProject(connection, projectId, TaskLifeCycle.None)?.ToProjectDto();
            });
            return result;
        }

        public TpFault MarkProjectsAsDone(TpAuthentication authentication, List<Guid> projectIds)
        {
            // Goes through SetProjectLifeCycle, so it needs the same right and writes the same
            // audit.
            return SetProjectLifeCycle(authentication, projectIds, ProjectLifeCycle.Done);
        }

        public TpFault SetProjectLifeCycle(TpAuthentication authentication, List<Guid> projectIds, ProjectLifeCycle lifeCycle)
        {
            var connection = Authentication.Evaluate(authentication, out var fault, "projects@manage");
            if (fault != null)
                return fault;

            // projectIds.Count is read here, before the safe call, so a null list throws outside
            // it.
            using var audit = new AuditRegion(connection, authentication.Origin, AuditType.Update, () => AuditResource.PS_SetProjectLifeCycle, () => AuditResource.PS_SetProjectLifeCycleHint, Authentication.PrincipalId, projectIds.Count, lifeCycle);
            // The assignment stores the fault in the audit and returns it in one step.
            return audit.Fault = ServiceHelper.ExecuteSafeCall(LogException, () => ProjectServiceBl.SetProjectLifeCycle(connection, projectIds, lifeCycle));
        }

        public TpFault ImportProjects(TpAuthentication authentication, List<ProjectDto> projects)
        {
            var connection = Authentication.Evaluate(authentication, out var fault, "projects@import");
            if (fault != null)
                return fault;

            using var audit = new AuditRegion(connection, authentication.Origin, AuditType.UpdateData, () => AuditResource.PS_ImportProjects, () => AuditResource.PS_ImportProjectsHint, Authentication.PrincipalId, projects.Count);
            // Each DTO becomes a full project stub, and ImportProjectPart.Project selects the
            // project part of the import.
            return audit.Fault = ServiceHelper.ExecuteSafeCall(LogException, () =>
                ProjectServiceBl.ImportProjects(connection, ImportProjectPart.Project, projects.Select(p => (IProject)p.ToProjectStub()).ToList()));
        }

        /// <summary>
        /// Rows name their project; rows of an unknown project are left out.
        /// </summary>
        public TpFault ImportProjectTasks(TpAuthentication authentication, List<ProjectTaskDto> tasks)
        {
            var connection = Authentication.Evaluate(authentication, out var fault, "projects@import");
            if (fault != null)
                return fault;

            // Recorded with the same audit texts as a project import, counting task rows.
            using var audit = new AuditRegion(connection, authentication.Origin, AuditType.UpdateData, () => AuditResource.PS_ImportProjects, () => AuditResource.PS_ImportProjectsHint, Authentication.PrincipalId, tasks.Count);
            return audit.Fault = ServiceHelper.ExecuteSafeCall(LogException, () =>
            {
                var projectIds = ProjectIdsByName(connection);
                // Rows with an unknown project name are dropped, and the rest form one stub per
                // project carrying only its id and tasks. Rows (P1,a), (P2,b), (P1,c), (X,d) with
                // X unknown give P1 with a and c and P2 with b, and d is lost. A null Project name
                // makes ContainsKey throw, which ends the whole import inside the safe call.
                var projects = tasks.Where(t => projectIds.ContainsKey(t.Project)).GroupBy(t => projectIds[t.Project]).Select(g => (IProject)new ProjectStub
                {
                    Id = g.Key,
                    TaskList = g.Select(t =>
                    {
                        var task = t.ToTaskStub();
                        // Each task is tied to the resolved project id, since the row only named
                        // it.
                        task.ProjectId = g.Key;
                        return (ITask)task;
                    }).ToList()
                }).ToList();
                // ImportProjectPart.Task selects the task part of the import for these stubs.
                ProjectServiceBl.ImportProjects(connection, ImportProjectPart.Task, projects);
            });
        }

        /// <summary>
        /// Rows name project and user; rows naming an unknown one are left out.
        /// </summary>
        public TpFault ImportProjectUserRelations(TpAuthentication authentication, List<ProjectUserRelationDto> relations)
        {
            var connection = Authentication.Evaluate(authentication, out var fault, "projects@import");
            if (fault != null)
                return fault;

            using var audit = new AuditRegion(connection, authentication.Origin, AuditType.UpdateData, () => AuditResource.PS_SaveProjectUserRelations, () => AuditResource.PS_SaveProjectUserRelationsHint, Authentication.PrincipalId, relations.Count);
            return audit.Fault = ServiceHelper.ExecuteSafeCall(LogException, () =>
            {
                var projectIds = ProjectIdsByName(connection);
                // All users returned by an empty search, keyed by SaveAsName; when two users share
                // a name, the first one returned wins.
                var userIds = UserServiceBl.SearchUsers(connection, new UserSearchStub()).GroupBy(u => u.SaveAsName).ToDictionary(g => g.Key, g => g.First().Id);
                // A row is kept only when both its project name and its user name resolve; kept
                // rows are grouped per project as in the task import.
                var projects = relations.Where(r => projectIds.ContainsKey(r.Project) && userIds.ContainsKey(r.SaveAsName)).GroupBy(r => projectIds[r.Project]).Select(g => (IProject)new ProjectStub
                {
                    Id = g.Key,
                    UserRelations = g.Select(r => r.ToProjectUserRelation(g.Key, userIds[r.SaveAsName])).ToList()
                }).ToList();
                ProjectServiceBl.ImportProjects(connection, ImportProjectPart.ProjectUser, projects);
            });
        }

        private Dictionary<string, Guid> ProjectIdsByName(Module.Infrastructure.DatabaseProvider.ITellaLinConnection connection)
        {
            // Keyed by exact, case-sensitive project name. Grouping first keeps duplicate names
            // from making ToDictionary throw, and the first project returned for a name wins.
            return ProjectServiceBl.SearchProjects(connection, new ProjectSearchStub()).GroupBy(p => p.ProjectName).ToDictionary(g => g.Key, g => g.First().Id);
        }

        public List<ProjectUserRelationDto> ExportProjectUserRelations(out TpFault fault, TpAuthentication authentication, ProjectSearchDto searchDto)
        {
            // Needs projects@export and writes no audit.
            var connection = Authentication.Evaluate(authentication, out fault, "projects@export");
            if (fault != null)
                return null;

            List<ProjectUserRelationDto> result = null;
            fault = ServiceHelper.ExecuteSafeCall(LogException, () =>
            {
                var search = searchDto.ToProjectSearch();
                // Set before the search, whose projects' UserRelations are flattened below.
                search.EnrichWithUserRelations = true;
                var projects = ProjectServiceBl.SearchAuthorizedProjects(connection, search);
                // Each relation is paired with its project so the row can name the project.
                var relations = projects.SelectMany(p => p.UserRelations, (p, r) => new { Project = p, Relation = r }).ToList();
                // Users, and customers on the next line, are each loaded in one call for distinct
                // ids; relations without a customer id skip the customer lookup.
                var users = UserServiceBl.LoadUsers(connection, relations.Select(r => r.Relation.UserId).Distinct().ToList()).ToDictionary(u => u.Id);
                var customers = CustomerServiceBl.LoadCustomers(connection, relations.Where(r => r.Relation.CustomerId.HasValue).Select(r => r.Relation.CustomerId.Value).Distinct()).ToDictionary(c => c.Id);
                // A user or customer that did not load maps as null instead of dropping the row,
                // so every relation of a found project is exported.
                result = relations.Select(r => r.Relation.ToProjectUserRelationDto(r.Project, users.TryGetValue(r.Relation.UserId, out var user) ? user : null,
                    r.Relation.CustomerId.HasValue && customers.TryGetValue(r.Relation.CustomerId.Value, out var customer) ? customer : null)).ToList();
            });
            return result;
        }

        public List<ProjectUserDto> GetProjectUsers(out TpFault fault, TpAuthentication authentication, List<Guid> projectIds)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "projects@access");
            if (fault != null)
                return null;

            List<ProjectUserDto> result = null;
            fault = ServiceHelper.ExecuteSafeCall(LogException, () =>
            {
                // Links, users and projects are loaded in three calls and joined through
                // dictionaries keyed by id.
                var projectUsers = ProjectServiceBl.GetProjectUsers(connection, projectIds);
                var users = UserServiceBl.LoadUsers(connection, projectUsers.Select(pu => pu.UserId).Distinct().ToList()).ToDictionary(u => u.Id);
                var projects = ProjectServiceBl.SearchProjects(connection, new ProjectSearchStub { ProjectIds = projectIds }).ToDictionary(p => p.Id);
                // A link whose user or project did not load is left out rather than mapped with a
                // gap.
                result = projectUsers.Where(pu => users.ContainsKey(pu.UserId) && projects.ContainsKey(pu.ProjectId))
                    .Select(pu => pu.ToProjectUserDto(users[pu.UserId], projects[pu.ProjectId])).ToList();
            });
            return result;
        }

        public List<ProjectTimeDto> GetTotalProjectTimes(out TpFault fault, TpAuthentication authentication, List<Guid> projectIds, List<Guid> userIds)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "projects@access");
            if (fault != null)
                return null;

            List<ProjectTimeDto> result = null;
            fault = ServiceHelper.ExecuteSafeCall(LogException, () =>
            {
                // Both id lists go to the business layer unchanged; each time record becomes one
                // ProjectTimeDto.
                result = ProjectServiceBl.GetProjectTimes(connection, projectIds, userIds).Select(t => t.ToProjectTimeDto()).ToList();
            });
            return result;
        }

        public virtual DateTime Sanity(out TpFault fault)
        {
            // Needs no authentication and never faults; it only reports the server's current time
            // in UTC.
            fault = null;
            return TimeHelper.Now().ToUniversalTime();
        }
    }
}
