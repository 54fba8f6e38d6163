/*
 * Holds two month-end closing flags, one for attendance and one for project time approval, as a
 * data contract.
 */
using System;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.ConfigurationService.Dto
{
    [Serializable]
    [DataContract]
    public class MonthEndClosingSettingsDto
    {
        [DataMember]
        public bool HasGlobalAttendanceTimesApproval { get; set; }

        [DataMember]
        public bool HasGlobalProjectTimesApproval { get; set; }
    }
}
