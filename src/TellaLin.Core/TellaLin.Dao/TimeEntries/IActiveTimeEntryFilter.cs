using System;
using System.Collections.Generic;
using TellaLin.Dao.Core;
using TellaLin.Dao.Projects;
using TellaLin.Dao.Users;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.TimeEntries
{
  /// <summary>
  /// Interface für einen Zeitenqueryfilter
  /// </summary>
  public interface IActiveTimeEntryFilter : IEntity, IPagingContext, ISearchCriteria
  {
    /// <summary>
    /// Gefilterte Projekte
    /// </summary>
    List<IProject> FilteredProjects { get; set; }

    /// <summary>
    /// Gefilterte Tasks
    /// </summary>
    List<ITask> FilteredTasks { get; set; }

    /// <summary>
    /// Gefilterte User
    /// </summary>
    List<IUser> FilteredUsers { get; set; }

    /// <summary>
    /// ob mach Projekten gefiltert werden soll
    /// </summary>
    Boolean FilterProjects { get; set; }

    /// <summary>
    /// ob nach Tasks gefiltert werden soll
    /// </summary>
    Boolean FilterTasks { get; set; }

    /// <summary>
    /// ob nach Usern gefiltert werden soll
    /// </summary>
    Boolean FilterUsers { get; set; }

    /// <summary>
    /// die Id des Users, nachdem gesucht werden soll
    /// </summary>
    Guid UserId { get; set; }

    /// <summary>
    /// die Id des Projects, nachdem gesucht werden soll
    /// </summary>
    Guid ProjectId { get; set; }

    /// <summary>
    /// die Id des Tasks, nachdem gesucht werden soll
    /// </summary>
    Guid TaskId { get; set; }
  }
}
