using System;
using System.Collections.Generic;

namespace TellaLin.Dao.Settings
{
  /// <summary>
  /// ISearchSettings
  /// </summary>
  public interface ISearchSettings
  {
    /// <summary>
    /// Is searching more than one simultaneous by keys
    /// </summary>
    Boolean IsLookupUniqueKeys { get; set; }

    /// <summary>
    /// The current GroupKey to search
    /// </summary>
    String GroupKey { get; set; }

    /// <summary>
    /// User id to search for
    /// </summary>
    Guid? UserId { get; set; }

    /// <summary>
    /// UserIds to search for (instead of one id)
    /// </summary>
    List<Guid> UserIds { get; set; }

    /// <summary>
    /// The value to search for
    /// </summary>
    String Parameter { get; set; }

    /// <summary>
    /// A control of sorting ( ThenBy / OrderBy)
    /// </summary>
    Int32? SequenceNr { get; set; }
  }
}
