using System;
using TellaLin.Enums.Configuration;
using TellaLin.Enums.Settings;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Settings
{
  /// <summary>
  /// Interface for watcher setting
  /// </summary>
  public interface INorneRexSettings: IEntity
  {
    /// <summary>
    /// Count of minutes the user should be reminded after
    /// </summary>
    int RemaindUserAfterMinutes { get; set; }

    /// <summary>
    /// Wird keine Mausbewegung registriert, wird die letzte registrierte Mausbewegung als Arbeits<br/>
    /// Ende registriert, solange der Zeitraum seit der letzten Aktivität nicht grösser ist als der AcceptedTimeFromActivity
    /// </summary>
    double AcceptedTimeOfInactivity { get; set; }

    /// <summary>
    /// Erinnerung an TimeSpan, wenn z.B.nach x Minuten Arbeitszeit Pausenerinnerung kommen sollen
    /// </summary>
    bool RemaindUserAfterTimeSpanActivated { get; set; }

    /// <summary>
    /// Automatisches Starten und stoppen der Aufzeichnung (Laptop aufklappen => Aufzeichnung Starten, ertönt ein Sound, der mich drauf aufmerksam macht)
    /// </summary>
    bool AutomaticStartEndLogging { get; set; }

    /// <summary>
    /// Stoppen der Aufzeichnung optionen (Taste wird nicht angeboten) => kann nicht mehr selberstoppen. 
    /// </summary>
    bool PreventManualStopRecording { get; set; }

    /// <summary>
    /// Fügt boim FIRSTBREAK automatisch die andere Maschine pauseEnde + Pausebeginn als neue Aufzeichnung ein.
    /// </summary>
    bool RecordBreakTimeAsSeparateEntries { get; set; }

    /// <summary>
    /// Rundungsgenauigkeit in Minuten
    /// </summary>
    int RoundPrecisionInMinutes { get; set; }

    /// <summary>
    /// Default project id<br/>
    /// Should be automatically assigned to incoming invalid entries
    /// </summary>
    Guid DefaultProjectId { get; set; }

    /// <summary>
    /// Default task id<br/>
    /// Should be automatically assigned to incoming invalid entries
    /// </summary>
    Guid DefaultTaskId { get; set; }

    /// <summary>
    /// Eine Enumeration, die auswählt, welche Projektdefaults in die Aufzeichnung<br/>
    /// der Watcherzeiten eingetragen werden sollen
    /// </summary>
    DefaultProjectMode DefaultProjectMode { get; set; }

    /// <summary>
    /// Die Id der zugeordneten Einstellungen für User, wird als Query verwendet
    /// </summary>
    Guid UserId { get; set; }

    /// <summary>
    /// Checks if the users requests Geo tracking and informs the watcher to activate the GPS data
    /// </summary>
    GPSTracking GPSTracking { get; set; }
  }
}
