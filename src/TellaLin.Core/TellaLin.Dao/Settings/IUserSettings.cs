using System;
using TellaLin.Enums.Projects;
using TellaLin.Enums.Settings;

namespace TellaLin.Dao.Settings
{
  /// <summary>
  /// Interface for UserSettings
  /// </summary>
  public interface IUserSettings
  {
    /// <summary>
    /// UsersSettings allow editable breaks
    /// </summary>
    bool IsAllowedToOverwriteBreaks { get; set; }

    /// <summary>
    /// UserSettings allow assigning users to projects without beeing a project lead
    /// </summary>
    bool IsAllowedToManageProjectAccess { get; set; }

    /// <summary>
    /// Prevents creating master data during an import
    /// </summary>
    bool DisableCreationOfMasterdataDuringImport { get; set; }

    /// <summary>
    /// If new created projects should be assigned to new created users
    /// </summary>
    ProjectAvailability ProjectAvailabilityForNewProjects { get; set; }

    /// <summary>
    /// Users Settings name policy
    /// </summary>
    FullNameMode FullNameMode { get; set; }
    string OnboardingProjectId { get; set; }
    string OnboardingTaskId { get; set; }
  }
}
