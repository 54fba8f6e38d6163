/*
 * WCF contract for projects: creation, four searches, loading and saving, life-cycle changes,
 * imports by part, export of user relations, and member and time queries. Queries return their
 * data and pass failure through a leading out TpFault. Commands such as the life-cycle and import
 * operations return the TpFault itself, where null means no fault. The four searches share
 * ProjectSearchDto and differ in which projects they consider and which right the implementation
 * demands.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Enums.Projects;

namespace TellaLin.Core.Services.ProjectService
{
    [ServiceContract]
    public interface IProjectService
    {
        [OperationContract]
        ProjectDto CreateProject(out TpFault fault, TpAuthentication authentication, string projectName, string projectDescription, string projectCode, Guid? parentProjectId);

        [OperationContract]
        List<ProjectDto> SearchActiveProjects(out TpFault fault, TpAuthentication authentication, ProjectSearchDto searchCriteria);

        [OperationContract]
        List<ProjectDto> SearchProjects(out TpFault fault, TpAuthentication authentication, ProjectSearchDto searchCriteria);

        [OperationContract]
        List<ProjectDto> SearchAuthorizedProjects(out TpFault fault, TpAuthentication authentication, ProjectSearchDto searchDto);

        [OperationContract]
        List<ProjectDto> SearchReportingProjects(out TpFault fault, TpAuthentication authentication, ProjectSearchDto searchDto);

        [OperationContract]
        ProjectDto SaveProject(out TpFault fault, TpAuthentication authentication, ProjectDto project);

        [OperationContract]
        ProjectDto LoadProject(out TpFault fault, TpAuthentication authentication, Guid projectId);

        /// <summary>
        /// In the implementation shown, this is shorthand for SetProjectLifeCycle with Done.
        /// </summary>
        [OperationContract]
        TpFault MarkProjectsAsDone(TpAuthentication authentication, List<Guid> projectIds);

        [OperationContract]
        TpFault SetProjectLifeCycle(TpAuthentication authentication, List<Guid> projectIds, ProjectLifeCycle lifeCycle);

        [OperationContract]
        TpFault ImportProjects(TpAuthentication authentication, List<ProjectDto> projects);

        /// <summary>
        /// Tasks and user relations are imported apart from projects and refer to them by project
        /// name, so the projects must exist before their tasks or relations arrive.
        /// </summary>
        [OperationContract]
        TpFault ImportProjectTasks(TpAuthentication authentication, List<ProjectTaskDto> tasks);

        [OperationContract]
        TpFault ImportProjectUserRelations(TpAuthentication authentication, List<ProjectUserRelationDto> relations);

        [OperationContract]
        List<ProjectUserRelationDto> ExportProjectUserRelations(out TpFault fault, TpAuthentication authentication, ProjectSearchDto searchDto);

        [OperationContract]
        List<ProjectUserDto> GetProjectUsers(out TpFault fault, TpAuthentication authentication, List<Guid> projectIds);

        [OperationContract]
        List<ProjectTimeDto> GetTotalProjectTimes(out TpFault fault, TpAuthentication authentication, List<Guid> projectIds, List<Guid> userIds);

        /// <summary>
        /// The only operation without authentication.
        /// </summary>
        [OperationContract]
        DateTime Sanity(out TpFault fault);
    }
}
