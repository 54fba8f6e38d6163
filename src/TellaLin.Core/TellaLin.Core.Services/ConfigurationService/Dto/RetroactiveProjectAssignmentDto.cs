/*
 * Carries retroactive project assignment settings as a data contract; the reminder and project
 * lead day counts are nullable, so either can be left without a value.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.ConfigurationService;

namespace TellaLin.Core.Services.ConfigurationService.Dto
{
    [Serializable]
    [DataContract]
    public class RetroactiveProjectAssignmentDto
    {
        [DataMember(Order = 510)]
        public Guid DefaultAccountingProjectId { get; set; }

        [DataMember(Order = 510)]
        public int DaysForRetroactiveAssignment { get; set; }

        [DataMember(Order = 510)]
        public int? RemindUserAfterDays { get; set; }

        [DataMember(Order = 510)]
        public int? InformProjectLeadAfterDays { get; set; }

        [DataMember(Order = 510)]
        public int MinimumUnassignedTimeInMinutes { get; set; }
        /// <summary>
        /// Having no Order, this member is serialized before the Order = 510 members.
        /// </summary>
        [DataMember]
        public bool IsDefaultBreakProjectAllowed { get; set; }
    }
}
