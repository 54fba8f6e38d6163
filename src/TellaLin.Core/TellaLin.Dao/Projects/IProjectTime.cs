using System;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Projects
{
  /// <summary>
  /// Interface für Projektzeiten
  /// </summary>
  public interface IProjectTime: IProjectUser, IEntity
  {
    /// <summary>
    /// Zu welchem Datum die Zeiten angefallen sind 
    /// </summary>
    DateTime? Date { get; set; }

    /// <summary>
    /// Die tatsächlich gearbeitete Zeit an diesem Tag
    /// </summary>
    Double HoursWorked { get; set; }

    /// <summary>
    /// der Zeitleichterungswert zu diesem Tag
    /// </summary>
    Double AvailableWork { get; set; }

    double ApprovedHours { get; set; }

    double HoursToApprove { get; set; }
  }
}
