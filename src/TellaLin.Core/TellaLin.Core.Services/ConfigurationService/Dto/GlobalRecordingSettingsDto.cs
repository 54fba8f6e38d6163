/*
 * Holds recording settings, an ad hoc project flag and a project name template, as a serializable
 * data contract.
 */
using System;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.ConfigurationService.Dto
{
    [Serializable]
    [DataContract]
    public class GlobalRecordingSettingsDto
    {
        [DataMember]
        public bool IsAdHocProjectCreationAllowed { get; set; }

        [DataMember]
        public string ProjectNameTemplate { get; set; }
    }
}
