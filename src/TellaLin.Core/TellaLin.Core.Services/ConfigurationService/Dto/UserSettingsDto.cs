using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using TellaLin.Enums.Projects;
using TellaLin.Enums.Settings;

namespace TellaLin.Core.Services.ConfigurationService.Dto
{

    /// <summary>
    /// Company-wide settings for what users may do.
    /// </summary>
    [Serializable]
    [DataContract]
    public class UserSettingsDto
    {
        /// <summary>
        /// Defines if accounting tags (accounting data) can be set over core time (overlapping).
        /// </summary>
        [DataMember]
        public bool IsAllowedToOverwriteBreaks { get; set; }

        ///<summary>
        /// Gets or sets the organization setting, which defines whether users can manage their 
        /// own project access list.
        /// 0 - Disallow
        /// 1 - Allow
        /// </summary>
        [DefaultValue(true)]
        [DataMember]
        public bool IsAllowedToManageProjectAccess { get; set; }

        /// <summary>
        /// Holds the value of the setting 'user may create masterdata' during the import.
        /// </summary>
        [DataMember]
        public bool DisableCreationOfMasterdataDuringImport { get; set; }

        /// <summary>
        /// Holds the default structure active state.
        /// </summary>
        [DataMember(Order = 490)]
        public ProjectAvailability ProjectAvailabilityForNewProjects { get; set; }

        /// <summary>
        /// Order 520 places this after all other members.
        /// </summary>
        [DataMember(Order = 520)]
        public FullNameMode FullNameMode { get; set; }
        [DataMember]
        public Guid OnboardingProjectId { get; set; }

        [DataMember]
        public Guid OnboardingTaskId { get; set; }
    }

}
