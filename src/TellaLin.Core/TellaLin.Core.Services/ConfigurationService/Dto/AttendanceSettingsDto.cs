/*
 * Holds two yes/no attendance settings in a serializable data contract that services exchange as
 * one object.
 */
using System;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.ConfigurationService.Dto
{
    [Serializable]
    [DataContract]
    public class AttendanceSettingsDto
    {
        [DataMember]
        public bool FinishWorkByManuallyBooking { get; set; }

        [DataMember]
        public bool ShowStaffOnlyInCoverage { get; set; }
    }
}
