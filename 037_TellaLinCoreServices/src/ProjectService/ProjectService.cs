/*
 * Exposes project create, search, save, load, delete and mark-done operations as authenticated
 * service calls that map between DTOs and business project objects. Every method first evaluates
 * the authentication against a right: "projects@manage" for changes and "projects@access" for
 * reads. If that evaluation sets a fault, the method returns at once with null or nothing.
 * Otherwise the business call runs inside ExecuteSafeCall, whose returned fault replaces the one
 * from evaluation. Results are captured in a local that the delegate sets, so a call that fails
 * part-way returns null next to its fault.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TellaLin.Business;
using TellaLin.Core.Services.AuthenticationService;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ProjectService;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.ProjectService.Mappings;
using TellaLin.Enums;

namespace TellaLin.Core.Services.ProjectService
{
    public class ProjectService : TpAuthenticationService, IProjectService
    {
        public ProjectDto CreateProject(out TpFault fault, TpAuthentication authentication)
        {
            var conn = Evaluate(authentication, out fault, "projects@manage");

            // The connection from Evaluate is used only when no fault was set; on a fault it is
            // discarded.
            if (fault != null)
                return null;

            ProjectDto res = null;

            // The fault returned here overwrites the null one from Evaluate, so callers see only
            // the outcome of the business call.
            fault = ExecuteSafeCall(delegate
            {
                var project = Factory.ProjectService.CreateProject(conn);

                res = ProjectDtoMapping.ToProjectDto(project);
            });

            return res;
        }

        public List<ProjectDto> SearchActiveProjects(out TpFault fault, TpAuthentication authentication, ProjectSearchDto searchCriteria)
        {
            var conn = Evaluate(authentication, out fault, "projects@access");

            if (fault != null)
                return null;

            List<ProjectDto> res = null;

            fault = ExecuteSafeCall(delegate
            {
                var projectSearch = ProjectSearchDtoMapping.ToProjectSearch(searchCriteria);

                var result = Factory.ProjectService.SearchActiveProjects(conn, projectSearch);

                // A null search result is passed on as a null list, not an empty one, with no
                // fault set.
                if (result != null)
                    res = result.Select(project => ProjectDtoMapping.ToProjectDto(project)).ToList();
            });

            return res;
        }

        public List<ProjectDto> SearchProjects(out TpFault fault, TpAuthentication authentication, ProjectSearchDto searchCriteria)
        {
            var conn = Evaluate(authentication, out fault, "projects@access");

            if (fault != null)
                return null;

            List<ProjectDto> res = null;

            fault = ExecuteSafeCall(delegate
            {
                var projectSearch = ProjectSearchDtoMapping.ToProjectSearch(searchCriteria);
                var searchResult = Factory.ProjectService.SearchProjects(conn, projectSearch);

                if (searchResult != null)
                    res = searchResult.Select(project => ProjectDtoMapping.ToProjectDto(project)).ToList();
            });

            return res;
        }

        public ProjectDto SaveProject(out TpFault fault, TpAuthentication authentication, ProjectDto project)
        {
            var conn = Evaluate(authentication, out fault, "projects@manage");

            if (fault != null)
                return null;

            ProjectDto res = null;

            fault = ExecuteSafeCall(delegate
            {
                // Saving works as an upsert. If no stored project has the DTO's Id, LoadProject
                // yields null and a fresh project from CreateProject is filled from the DTO before
                // it is saved.
                var eProject = Factory.ProjectService.LoadProject(conn, project.Id, false)
                               ?? Factory.ProjectService.CreateProject(conn);

                eProject = ProjectDtoMapping.Update(eProject, project);

                var saved = Factory.ProjectService.SaveProject(conn, eProject, null);

                // The DTO is built from the object SaveProject returns, not from the edited one,
                // so whatever the save changed is reflected.
                res = ProjectDtoMapping.ToProjectDto(saved);
            });

            return res;
        }

        public ProjectDto LoadProject(out TpFault fault, TpAuthentication authentication, Guid projectId)
        {
            var conn = Evaluate(authentication, out fault, "projects@access");

            if (fault != null)
                return null;

            ProjectDto res = null;

            fault = ExecuteSafeCall(delegate
            {
                // A missing project is not an error: res stays null and the fault comes only from
                // ExecuteSafeCall.
                var project = Factory.ProjectService.LoadProject(conn, projectId, false);

                if (project != null)
                    res = ProjectDtoMapping.ToProjectDto(project);
            });

            return res;
        }

        public void DeleteProject(out TpFault fault, TpAuthentication authentication, Guid projectId)
        {
            var conn = Evaluate(authentication, out fault, "projects@manage");

            if (fault != null)
                return;

            fault = ExecuteSafeCall(delegate
                {
                    Factory.ProjectService.DeleteProject(conn, projectId);
                });
        }

        public void MarkProjectsAsDone(out TpFault fault, TpAuthentication authentication, Guid[] projectIds)
        {
            var conn = Evaluate(authentication, out fault, "projects@manage");

            if (fault != null)
                return;

            fault = ExecuteSafeCall(delegate
                {
                    // The id array is passed through unchanged; how null or duplicate ids are
                    // handled rests with the business service.
                    Factory.ProjectService.MarkProjectsAsDone(conn, projectIds);
                });
        }
    }
}
