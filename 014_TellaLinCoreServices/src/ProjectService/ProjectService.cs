/*
 * Exposes project operations as service methods that all share one two-step pattern. First,
 * Evaluate turns the caller's authentication and a required right string into a connection and an
 * out fault: projects@access for reads, projects@manage for writes. Only when no fault was
 * produced does a delegate run through ExecuteSafeCall, calling Factory.ProjectService and mapping
 * between business projects and ProjectDto. The fault returned by ExecuteSafeCall overwrites the
 * one from Evaluate. Callers therefore read the outcome from the out parameter, since a null or
 * false return alone does not separate failure from an empty answer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using TellaLin.Business;
using TellaLin.Core.Services.AuthenticationService;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.ProjectService.Mappings;
using TellaLin.Dao;

namespace TellaLin.Core.Services.ProjectService
{
    /// <summary>
    /// Holds no fields of its own and relies on the inherited Evaluate, ExecuteSafeCall and
    /// Factory, so each call depends only on its arguments and the connection Evaluate returns.
    /// </summary>
    public class ProjectService : TpAuthenticationService, IProjectService
    {
        #region IProjectService Members

        /// <summary>
        ///  Creates a project.
        /// </summary>
        /// <returns> 
        ///  Returns a <see cref="ProjectDto"/> which contains the id and other fields 
        ///  which may be filled by the backend.
        /// </returns>
        public ProjectDto CreateProject(out TpFault fault, TpAuthentication authentication)
        {
            // Creating needs projects@manage; the early return keeps the backend untouched when
            // Evaluate reports a fault, and connection is only used after this check.
            ITellaLinConnection connection = Evaluate(authentication, out fault, "projects@manage");
            if (fault != null)
            {
                return null;
            }
            // Captured by the delegate and assigned only at its last step, so it stays null if the
            // delegate stops before the mapping line.
            ProjectDto result = null;
            fault = ExecuteSafeCall(delegate
            {
                // The backend-built project is mapped straight back, carrying whatever id and
                // fields the backend filled; this method makes no SaveProject call.
                var p = Factory.ProjectService.CreateProject(connection);
                result = ProjectDtoMapping.ToProjectDto(p);
            });
            return result;
        }

        /// <summary>
        ///  Performs an advanced search for projects.
        /// </summary>
        /// <returns>
        ///  Returns a list of <see cref="ProjectDto"/>.
        /// </returns>
        public List<ProjectDto> SearchActiveProjects(out TpFault fault, TpAuthentication authentication, ProjectSearchDto searchCriteria)
        {
            ITellaLinConnection connection = Evaluate(authentication, out fault, "projects@access");
            if (fault != null)
            {
                return null;
            }
            // SearchActiveProjects and SearchProjects differ only in which backend search they
            // call; both need projects@access and handle null the same way.
            List<ProjectDto> result = null;
            fault = ExecuteSafeCall(delegate
                                        {
                                            // The DTO criteria are converted to the business
                                            // search type before the backend call, and
                                            // searchCriteria reaches the mapping without any null
                                            // check here.
                                            var p = ProjectSearchDtoMapping.ToProjectSearch(searchCriteria);
                                            var t = Factory.ProjectService.SearchActiveProjects(connection, p);
                                            // A null backend list leaves result null rather than
                                            // an empty list, so callers must handle both null and
                                            // empty.
                                            if (t != null)
                                            {
                                                result = t.Select(project => ProjectDtoMapping.ToProjectDto(project)).
                                                    ToList();
                                            }
                                        });
            return result;
        }

        /// <summary>
        ///  Performs an advanced search for projects.
        /// </summary>
        /// <returns>
        ///  Returns a list of <see cref="ProjectDto"/>.
        /// </returns>
        public List<ProjectDto> SearchProjects(out TpFault fault, TpAuthentication authentication, ProjectSearchDto searchCriteria)
        {
            ITellaLinConnection connection = Evaluate(authentication, out fault, "projects@access");
            if (fault != null)
            {
                return null;
            }
            List<ProjectDto> result = null;
            fault = ExecuteSafeCall(delegate
                                        {
                                            var p = ProjectSearchDtoMapping.ToProjectSearch(searchCriteria);
                                            var t = Factory.ProjectService.SearchProjects(connection, p);
                                            if (t != null)
                                            {
                                                result = t.Select(project => ProjectDtoMapping.ToProjectDto(project)).
                                                    ToList();
                                            }
                                        });
            return result;
        }


        /// <summary>
        ///  Saves a project.
        /// </summary>
        public ProjectDto SaveProject(out TpFault fault, TpAuthentication authentication, ProjectDto project)
        {
            // Saving needs projects@manage, the same right as creating and deleting.
            ITellaLinConnection connection = Evaluate(authentication, out fault, "projects@manage");
            if (fault != null)
            {
                return null;
            }
            ProjectDto result = null;
            fault = ExecuteSafeCall(delegate
            {
                // Works as an upsert: the project is loaded by the DTO's Id, and when that load
                // returns null a fresh object from CreateProject is used instead.
                var p = Factory.ProjectService.LoadProject(connection, project.Id, false) ?? Factory.ProjectService.CreateProject(connection);
                // The return value of Update replaces p, so whichever object Update returns is the
                // one passed to SaveProject.
                p = ProjectDtoMapping.Update(p, project);
                // The object returned by SaveProject, not the input, is mapped back, so the DTO
                // reflects what the backend returned from the save.
                var t = Factory.ProjectService.SaveProject(connection, p, null);
                result = ProjectDtoMapping.ToProjectDto(t);
            });
            return result;
        }

        /// <summary>
        ///  Load a project.
        /// </summary>
        public ProjectDto LoadProject(out TpFault fault, TpAuthentication authentication, Guid projectId)
        {
            ITellaLinConnection connection = Evaluate(authentication, out fault, "projects@access");
            if (fault != null)
            {
                return null;
            }
            ProjectDto result = null;
            fault = ExecuteSafeCall(delegate
            {
                var t = Factory.ProjectService.LoadProject(connection, projectId, false);
                // A project that does not exist is not treated as an error here; result simply
                // stays null.
                if (t != null)
                {
                    result = ProjectDtoMapping.ToProjectDto(t);
                }
            });
            return result;
        }

        /// <summary>
        ///  Delete a project.
        /// </summary>
        /// <param name="projectId">The unique identifier of the project entity to delete.</param>
        public void DeleteProject(out TpFault fault, TpAuthentication authentication, Guid projectId)
        {
            ITellaLinConnection connection = Evaluate(authentication, out fault, "projects@manage");
            if (fault != null)
            {
                return;
            }
            // Void operations report their outcome only through fault; there is no return value to
            // inspect.
            fault = ExecuteSafeCall(delegate
                                        {
                                            Factory.ProjectService.DeleteProject(connection, projectId);
                                        });
        }

        /// <summary>
        ///  Marks the projects specified as done.
        /// </summary>
        /// <param name="projectIds">
        ///  A list of <see cref="Guid"/> containing the ids of the projects to mark as finished.
        /// </param>
        public void MarkProjectsAsDone(out TpFault fault, TpAuthentication authentication, Guid[] projectIds)
        {
            ITellaLinConnection connection = Evaluate(authentication, out fault, "projects@manage");
            if (fault != null)
            {
                return;
            }
            // The whole id array goes to the backend in one call; no checks for null, empty or
            // duplicate ids happen here.
            fault = ExecuteSafeCall(delegate
                                        {
                                            Factory.ProjectService.MarkProjectsAsDone(connection, projectIds);
                                        });
        }

        /// <summary>
        /// Gets a value indicating whether [active projects available].
        /// </summary>
        /// <param name="fault">The fault.</param>
        /// <param name="authentication">The authentication.</param>
        public bool ActiveProjectsAvailable(out TpFault fault, TpAuthentication authentication)
        {
            ITellaLinConnection connection = Evaluate(authentication, out fault, "projects@access");
            if (fault != null)
            {
                // Returns false on an authorization fault, the same value as when no active
                // project exists, so the fault must be checked to tell the two apart.
                return false;
            }
            bool result = false;
            fault = ExecuteSafeCall(delegate
            {
                result = Factory.ProjectService.ActiveProjectsAvailable(connection);
            });
            return result;
        }

        #endregion
    }
}
