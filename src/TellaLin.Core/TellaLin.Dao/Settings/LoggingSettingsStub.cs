/*
 * Serializable per-user logging settings: whether the default break is prevented and how projects
 * are sorted.
 */
using System;
using TellaLin.Enums.Projects;

namespace TellaLin.Dao.Settings
{
    [Serializable]
    public class LoggingSettingsStub : ILoggingSettings
    {
        public Guid UserId { get; set; }
        public bool PreventDefaultBreak { get; set; }
        public ProjectSorting ProjectSorting { get; set; }
    }
}
