/*
 * Per-user logging settings as the client sees them. GetLoggingContext and SearchLoggingSettings
 * build it from stored settings, the user, the retroactive project assignment and the stored
 * logging settings. SaveLoggingSettings splits it back into two records saved for the caller.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Enums.Projects;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Enums.Settings;
using TellaLin.Enums.Configuration;

namespace TellaLin.Core.Services.TimeEntryLoggingService.Dto
{
    [Serializable]
    [DataContract]
    public class LoggingSettingsDto
    {
        [DataMember]
        public Guid? DefaultProjectId { get; set; }

        /// <summary>
        /// Only the Fixed and LastUsedProject modes lead to a proposed project in
        /// GetLoggingContext, and StartWorkTimeLogging takes the stored default project and task
        /// only in Fixed mode.
        /// </summary>
        [DataMember]
        public DefaultProjectMode DefaultProjectMode { get; set; }

        /// <summary>
        /// DefaultProjectName and DefaultTaskName are filled only by GetLoggingContext, with empty
        /// strings when the project or task is not found.
        /// </summary>
        [DataMember]
        public string DefaultProjectName { get; set; }

        [DataMember]
        public Guid? DefaultTaskId { get; set; }

        [DataMember]
        public string DefaultTaskName { get; set; }

        [DataMember]
        public GPSTracking GPSTracking { get; set; }

        [DataMember]
        public bool InstantLogging { get; set; }

        [DataMember]
        public double MaxTimeOfInactivity { get; set; }

        [DataMember]
        public bool PreventDefaultBreak { get; set; }

        [DataMember]
        public ProjectSorting ProjectSorting { get; set; }

        [DataMember]
        public RecordingMode RecordingMode { get; set; }

        [DataMember]
        public int RemaindUserAfterMinutes { get; set; }

        [DataMember]
        public RetroactiveProjectAssignmentDto RetroactiveProjectAssignment { get; set; }

        [DataMember]
        public int TimeRecordingPrecision { get; set; }

        [DataMember]
        public UserProfileDto UserProfile { get; set; }
    }
}
