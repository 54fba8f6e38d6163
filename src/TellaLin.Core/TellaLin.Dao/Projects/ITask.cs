using System;
using TellaLin.Enums.Projects;
using TellaLin.Enums.TimeEntries;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Projects
{
  /// <summary>
  /// Interface für einen Task auf einem Projekt
  /// </summary>
  public interface ITask : IAuditEntity, IEntity, IAuditDisplay
  {
    /// <summary>
    /// Eine fachliche Bezeichnung zB.: Testing, Maintal
    /// </summary>
    String TaskNameId { get; set; }

    /// <summary>
    /// eine fachliche Bezeichnung
    /// </summary>
    String TaskCode { get; set; }

    /// <summary>
    /// Die Beschreibung
    /// </summary>
    String Description { get; set; }

    /// <summary>
    /// Markiert einen Task als gelöscht
    /// </summary>
    Boolean IsDeleted { get; set; }

    /// <summary>
    /// Die Projekt-Id
    /// </summary>
    Guid ProjectId { get; set; }

    /// <summary>
    /// Für was dieser Task gedacht ist
    /// </summary>
    TimeEntryType Usage { get; set; }

    /// <summary>
    /// Ein Kostenfaktor<br/>
    /// Wenn dieser Task in einer Zeit benutzt wird, soll für jede Minute x Minuten in der Spalte der Kosten dieser Zeit<br/>
    /// gearbeitet werden. Das ist z.B. Interessant, wenn ein Mitarbeiter ein Fahrzeug mit einmal 25% mehr<br/>
    /// oder 15% weniger Kosten fährt.
    /// </summary>
    Double CostFactor { get; set; }

    /// <summary>
    /// Ein Arbeitszeitfaktor<br/>
    /// Wenn dieser Task in einer Zeit benutzt wird, soll für jede Minute, oder einen bruchteil an Minuten einbar  <br/>
    /// gearbeitet werden.
    /// </summary>
    Double WorktimeFactor { get; set; }

    /// <summary>
    /// Zusätzliche, fachliche Zuordnung, zB.: zur Abrechnung
    /// für die Sonderleistung
    /// </summary>
    String WorkTypeNo { get; set; }

    /// <summary>
    /// Zusätzliche, fachliche Zuordnung, zB.: zur Abrechnung
    /// für Fehlzeiten
    /// </summary>
    String OtherTypeNo { get; set; }

    /// <summary>
    /// Einschränkungen auf der Zeit, bis zu der User-Zeiten erfasst werden können.
    /// </summary>
    TimeRestriction WorkTimeRestriction { get; set; }    
    
    /// <summary>
    /// maximum working time per day on this task
    /// </summary>
    double? MaxTaskWorkingTimePerDay { get; set; }
    double BudgetFactor { get; set; }
    long TaskBackgroundColor { get; set; }
    TaskLifeCycle TaskLifeCycle { get; set; }
  }
}
