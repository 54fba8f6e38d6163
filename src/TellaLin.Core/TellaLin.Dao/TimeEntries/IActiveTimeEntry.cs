using System;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.TimeEntries
{
  /// <summary>
  /// Interface für eine aktive Zeit die ihr Logoff Datum noch nicht erfahren hat
  /// und bei dem auch keine BreakTime gebucht worden ist
  /// </summary>
  public interface IActiveTimeEntry: ITimeEntryBase
  {
    /// <summary>
    /// Die BreakStartTime, default ist DateTime.MinValue
    /// </summary>
    DateTime BreakStartTime { get; set; }

    /// <summary>
    /// Die BreakEndTime, default ist DateTime.MinValue
    /// </summary>
    DateTime BreakEndTime { get; set; }

    /// <summary>
    /// Die LockTime, default ist DateTime.MinValue
    /// </summary>
    DateTime LockTime { get; set; }

    /// <summary>
    /// Liefert die Bruttoarbeitszeit, errechnet aus aktueller Zeit und Logon-Zeit<br/>
    /// Diese Eigenschaft wird nicht gespeichert (Id invalid property)
    /// </summary>
    Double CurrentWorktime100 { get; }

    /// <summary>
    /// gibt die Angebundene TimeZone an
    /// </summary>
    String TimeZone { get; set;}
  }
}
