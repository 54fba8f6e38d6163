/*
 * Plain serializable holder implementing IUserSettings, with no logic. It holds seven
 * auto-properties: break overwriting, project access management, master-data creation during
 * import, availability of new projects, the full-name mode, and an onboarding project id and task
 * id.
 */
using System;
using TellaLin.Enums.Projects;
using TellaLin.Enums.Settings;

namespace TellaLin.Dao.Settings
{
    [Serializable]
    public class UserSettingsStub : IUserSettings
    {
        public bool IsAllowedToOverwriteBreaks { get; set; }
        public bool IsAllowedToManageProjectAccess { get; set; }
        public bool DisableCreationOfMasterdataDuringImport { get; set; }
        public ProjectAvailability ProjectAvailabilityForNewProjects { get; set; }
        public FullNameMode FullNameMode { get; set; }
        public string OnboardingProjectId { get; set; }
        public string OnboardingTaskId { get; set; }
    }
}
