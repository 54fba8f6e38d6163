using System;
using TellaLin.Enums.Projects;

namespace TellaLin.Dao.Settings
{
  /// <summary>
  /// Interface for LoggingSettings
  /// </summary>
  public interface ILoggingSettings
  {
    /// <summary>
    /// Id of the Users settings
    /// </summary>
    Guid UserId { get; set; }

    /// <summary>
    /// If auto break during auto logging should happen
    /// </summary>
    bool PreventDefaultBreak { get; set; }
    ProjectSorting ProjectSorting { get; set; }
  }
}
