using System;
using TellaLin.Enums.Projects;

namespace TellaLin.Dao.Projects
{
  /// <summary>
  /// Basis-Interface für Zeiten der Projekte
  /// </summary>
  public interface IProjectUser
  {
    /// <summary>
    /// die User-Id
    /// </summary>
    Guid UserId { get; set; }

    /// <summary>
    /// die Projekt-Id 
    /// </summary>
    Guid ProjectId { get; set; }

    /// <summary>
    /// der geplante, verfügbare Zeitwert
    /// </summary>
    Double ScheduledWork { get; set; }

    /// <summary>
    /// Der Poolname
    /// </summary>
    String PoolType { get; set; }

    /// <summary>
    /// Die Bedeutung des Projektmitglieds
    /// </summary>
    ProjectMemberType MemberType { get; set; }
  }
}
