using System;

namespace TellaLin.Dao.Settings
{
  /// <summary>
  /// Interface für die Suche nach Groupkey
  /// </summary>
  public interface ISearchExtensions
  {
    /// <summary>
    /// ob innerhalb der Suche auf mehrere groupKeys zugegriffen werden soll
    /// </summary>
    Boolean IsLookupUniqueKeys { get; set; }

    /// <summary>
    /// Gibt den aktuell gesuchten GroupKey für die Suche an
    /// </summary>
    String GroupKey { get; set; }

    /// <summary>
    /// Query ID
    /// </summary>
    Guid? UserId { get; set; }

    /// <summary>
    /// Query Id
    /// </summary>
    Guid? ProjectId { get; set; }

    /// <summary>
    /// Query Id
    /// </summary>
    Guid? TaskId { get; set; }

    /// <summary>
    /// Query ID
    /// </summary>
    Guid? CustomerId { get; set; }

    /// <summary>
    /// Query Id
    /// </summary>
    Guid? TimeEntryId { get; set; }

    /// <summary>
    /// Query ID
    /// </summary>
    Guid? OtherId { get; set; }

    /// <summary>
    /// Parameter
    /// </summary>
    String Parameter { get; set; }

    /// <summary>
    /// Mit ThenBy zu sortierende Nummerierung
    /// </summary>
    Int32? SequenceNr { get; set; }
  }
}
