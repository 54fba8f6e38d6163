using System;
using System.Runtime.Serialization;
using TellaLin.Enums.Settings;

namespace TellaLin.Core.Services.ConfigurationService.Dto
{
    /// <summary>
    /// Defaults for how time entries are shown.
    /// </summary>
    [Serializable]
    [DataContract]
    public class VisualSettingsDto
    {
        /// <summary>
        /// Holds the information, which fields in the time entry are displayed as checkboxes.
        /// </summary>
        [DataMember(Order = 490)]
        public TimeEntryCheckbox TimeEntryCheckboxes { get; set; }

        /// <summary>
        /// Holds the value if the accounting data view by default is extended.
        /// </summary>
        [DataMember(Order = 490)]
        public bool DefaultShowAccountingDetails { get; set; }

        /// <summary>
        /// Holds the value if the description field is mandatory as default.
        /// </summary>
        [DataMember(Order = 510)]
        public bool DefaultIsDescriptionMandatory { get; set; }
    }
}
