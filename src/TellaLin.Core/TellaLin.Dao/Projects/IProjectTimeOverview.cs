using System;

namespace TellaLin.Dao.Projects
{
  /// <summary>
  /// Interface für Projektübersichten
  /// </summary>
  public interface IProjectTimeOverview
  {
    /// <summary>
    /// Die Projekt-Id 
    /// </summary>
    Guid ProjectId { get; set; }
    
    /// <summary>
    /// Der Wert, der durch den Pool noch verfügbar ist
    /// </summary>
    Double SharedPool { get; set; }

    /// <summary>
    /// Der Wert, der durch den Privaten Pool noch verfügbar ist
    /// </summary>
    Double PrivatePool { get; set; }

    /// <summary>
    /// Der Wert, der für dieses Projekt gebucht ist
    /// </summary>
    Double ScheduledWork { get; set; }

    /// <summary>
    /// Die tatsächlich gearbeitete Zeit
    /// </summary>
    Double HoursWorked { get; set; }

    /// <summary>
    /// der Zeiterleichterungswert
    /// </summary>
    Double AvailableWork { get; set; }
  }
}
