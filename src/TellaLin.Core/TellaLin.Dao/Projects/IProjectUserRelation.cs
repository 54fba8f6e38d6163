using System;
using TellaLin.Enums.Projects;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Projects
{
  /// <summary>
  /// Interface für das Relationing User-Id / Project-Id
  /// </summary>
  public interface IProjectUserRelation : IAuditEntity, IEntity
  {
    /// <summary>
    /// die Projekt-Id 
    /// </summary>
    Guid ProjectId { get; set; }

    /// <summary>
    /// die User-Id
    /// </summary>
    Guid UserId { get; set; }

    /// <summary>
    /// gibt an, ob der User dieses Projekt benutzen darf
    /// </summary>
    Boolean? IsAllowedToUseProject { get; set; }

    /// <summary>
    /// der Preis für eine Arbeitsstunde
    /// </summary>
    Double? PricePerHour { get; set; }

    /// <summary>
    /// maximale tägliche Arbeitszeit in Verbindung mit der Zuordnung von Usern
    /// </summary>
    Double? MaxWorkingTime { get; set; }

    /// <summary>
    /// id vom Kunde für eine anderweitige Abrechnung (Premiuminstallation)
    /// </summary>
    Guid? CustomerId { get; set; }

    /// <summary>
    /// charging time for a journey (only save, not included in time calculation)
    /// </summary>
    Double? ChargingJourneyTime { get; set; }

    /// <summary>
    /// Die Bedeutung des Projektmitglieds
    /// </summary>
    ProjectMemberType MemberType { get; set; }
    DateTime? EndDate { get; set; }
    DateTime? StartDate { get; set; }
  }
}
