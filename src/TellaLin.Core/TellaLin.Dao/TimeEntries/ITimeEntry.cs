using System;
using TellaLin.Enums.TimeEntries;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.TimeEntries
{
  /// <summary>
  /// Interface für eine gebuchte Zeit mit Metrik
  /// </summary>
  public interface ITimeEntry : ITimeEntryBase
  {
    /// <summary>
    /// Duration in days
    /// </summary>
    double DurationAsDay { get; set; }

    /// <summary>
    /// Gibt ein vereinfachtes TimeSpan zurück (rundet auf Minutenebene um)
    /// zwecks Kompatibilität
    /// </summary>
    TimeSpan DurationTimeSpan { get; }

    /// <summary>
    /// calculates logoff time in double
    /// </summary>
    double LogoffTime100 { get; }

    /// <summary>
    /// calculates logoff date
    /// </summary>
    DateTime LogoffDate { get; }
    bool IsRemoteWork { get; }
    double RemoteWork100 { get; }
    double RemoteWorkAsDays { get; }
  }
}
