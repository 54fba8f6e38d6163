/*
 * Declares project operations: creating, searching, saving, loading, copying and deleting
 * projects, plus lookups of the projects a user used last. Projects are identified by Guid
 * throughout. CreateProject alone takes no connection, and SaveProject is the member that receives
 * a Project to store.
 */
using System;
using System.Collections.Generic;
using TellaLin.Dao;
using TellaLin.Dao.SearchCriterias;
using TellaLin.Dao.Projects;
using TellaLin.Interfaces.Core;

namespace TellaLin.Interfaces
{
    public interface IProjectService : ITellaLinService
    {
        Project CreateProject();
        List<Project> SearchActiveProjects(TellaLinConnection connection, ProjectSearch searchCriteria);
        List<Project> SearchProjects(TellaLinConnection connection, ProjectSearch projectSearch);
        List<LastUsedProject> SearchProjectsLastUsedByUser(TellaLinConnection connection, Guid userId, int backDateDays);
        void SaveProject(TellaLinConnection connection, Project project);
        Project LoadProject(TellaLinConnection connection, Guid projectId);
        LastUsedProject GetLastProjectUsedByUser(TellaLinConnection connection, Guid userId);
        void DeleteProject(TellaLinConnection connection, Guid projectId);
        string GetProjectName(TellaLinConnection connection, Guid projectId);
        /// <summary>
        /// Only the new name is supplied, so the returned Guid is the caller's only handle on the
        /// copy.
        /// </summary>
        Guid CopyProject(TellaLinConnection connection, Guid projectId, string copiedProjectName);
        Guid GetDefaultProjectId(TellaLinConnection connection);
    }
}
