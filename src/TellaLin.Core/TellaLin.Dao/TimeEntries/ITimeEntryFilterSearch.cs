using System;
using TellaLin.Dao.Core;
using TellaLin.Enums.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.TimeEntries
{
  /// <summary>
  /// Used to query only corresponding timeentries. This entity is used to create the same IQueryable as ITimeEntryFilter in order
  /// to search a combined set of timeentries and subelements at once in a non-bursting database query
  /// </summary>
  public interface ITimeEntryFilterSearch : IEntity, ISearchCriteria
  {
    /// <summary>
    /// the actual user to search timeentries for
    /// </summary>
    Guid UserId { get; set; }

    /// <summary>
    /// confidentiality of time entries, if used with EF2 enum values, full unsecured / must be converted in EF1
    /// </summary>
    Confidentiality Confidentiality { get; set; }

    /// <summary>
    /// deep load related entities (audit trail, etc.)
    /// </summary>
    bool DeepLoad { get; set; }
  }
}
