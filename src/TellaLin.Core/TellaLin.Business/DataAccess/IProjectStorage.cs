/*
 * Declares the storage contract for projects and their tasks. It covers loading tasks and projects
 * by id, reading project times, time overviews and project users, replacing a project's tasks and
 * user relations, flat saves, and searches by criteria, usage frequency or time entry type. Every
 * member takes the ITellaLinConnection supplied by the caller, and the interface itself holds no
 * state.
 */
using System;
using System.Collections.Generic;
using TellaLin.Dao.Projects;
using TellaLin.Enums.TimeEntries;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.DataAccess
{
    public interface IProjectStorage
    {
        List<ITask> LoadTasksById(ITellaLinConnection connection, IEnumerable<Guid> taskIds);

        List<IProject> LoadProjectsById(ITellaLinConnection connection, IEnumerable<Guid> projectIds);

        List<IProject> GetAllProjects(ITellaLinConnection connection);

        /// <summary>
        /// Filters on two id sets at once, projects and users. The optional forceResult flag is
        /// false unless the caller passes it.
        /// </summary>
        List<IProjectTime> GetProjectTimes(ITellaLinConnection connection, IEnumerable<Guid> projectIds, IEnumerable<Guid> userIds,
            bool forceResult = false);

        List<IProjectTimeOverview> GetProjectTimeOverview(ITellaLinConnection connection, List<Guid> projectIds);

        List<IProjectUser> GetProjectUsers(ITellaLinConnection connection, List<Guid> projectIds);

        /// <summary>
        /// Both child collections of a project, tasks here and user relations below, are updated
        /// with the same call shape: project id, full list, deleteUnreferenced flag. Both hand back
        /// a list of the element type.
        /// </summary>
        List<ITask> UpdateTasks(ITellaLinConnection connection, Guid projectId, List<ITask> tasks, bool deleteUnreferenced);

        List<IProjectUserRelation> UpdateUserRelations(ITellaLinConnection connection, Guid projectId,
            List<IProjectUserRelation> userRelations, bool deleteUnreferenced);

        IProjectUserRelation GetProjectUserRelation(ITellaLinConnection connection, Guid projectId, Guid userId);

        /// <summary>
        /// Speichert die angegebenen Projekte, ohne nochmal deren Untertabellen (Tasks) mitzuspeichern.
        /// Das ist hauptsächlich für den ProjectEditor, da der die Untertabellen schon gesondert behandelt.
        /// </summary>
        void SaveFlatProjects(ITellaLinConnection connection, List<IProject> projects);

        /// <summary>
        /// Task counterpart to SaveFlatProjects. Like it, it returns nothing, so callers keep their
        /// own references to the saved objects.
        /// </summary>
        void SaveFlatTasks(ITellaLinConnection connection, List<ITask> tasks);

        List<IProject> SearchProjects(ITellaLinConnection connection, ProjectSearch projectSearch);

        /// <summary>
        /// The look-back window is a plain day count as an int. The signature sets no range on it.
        /// </summary>
        List<IProjectUsingFrequency> GetProjectUsingFrequency(ITellaLinConnection connection, int days);
        
        List<ITask> SearchTasksByUsage(ITellaLinConnection connection, TimeEntryType usage);

    }
}
