/*
 * Full read model of a time entry: the save members plus audit data, display names, colors and the
 * split of time into work, leave, sick, driving, on-call and taken overtime. TimeEntryMapping
 * fills every time from the entity's matching *100 member, but its reverse map has explicit rules
 * only for BreakTime, CutTime, Duration and WorkTime. The KnownType on TimeEntrySaveDto lets an
 * instance travel where the save type is declared.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Core.Services.TimeEntryService.Dto
{
    [Serializable]
    [DataContract]
    public class TimeEntryDto : TimeEntrySaveDto
    {
        [DataMember]
        public DateTime LastUpdate { get; set; }

        /// <summary>
        /// Order = 2 places Created after every member without an explicit order in the serialized
        /// data contract, whatever its name.
        /// </summary>
        [DataMember(Order = 2)]
        public DateTime Created { get; set; }

        [DataMember]
        public long BackgroundColor { get; set; }

        [DataMember]
        public TellaLin.Core.Services.AuthenticationService.Dto.UserProfileDto CreatedBy { get; set; }

        [DataMember]
        public string CustomerName { get; set; }

        [DataMember]
        public string CustomerRefNr { get; set; }

        [DataMember]
        public double DrivingTime { get; set; }

        [DataMember]
        public double DurationAsDay { get; set; }

        [DataMember]
        public bool IsVirtual { get; set; }

        /// <summary>
        /// Filled from LastUpdateByUser through ToUserProfileDto, while CreatedBy has no rule of
        /// its own in the mapping.
        /// </summary>
        [DataMember]
        public TellaLin.Core.Services.AuthenticationService.Dto.UserProfileDto LastUpdatedBy { get; set; }

        [DataMember]
        public double Leave { get; set; }

        [DataMember]
        public string LogoffOrigin { get; set; }

        [DataMember]
        public string LogonOrigin { get; set; }

        [DataMember]
        public double OnCallServiceTime { get; set; }

        [DataMember]
        public string ProjectDescription { get; set; }

        [DataMember]
        public string ProjectName { get; set; }

        [DataMember]
        public double Sick { get; set; }

        [DataMember]
        public double TakenOvertime { get; set; }

        [DataMember]
        public string TaskDescription { get; set; }

        [DataMember]
        public string TaskName { get; set; }

        [DataMember]
        public string TaskNameId { get; set; }

        [DataMember]
        public string TechnicalTags { get; set; }

        [DataMember]
        public long TextColor { get; set; }

        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public double WorkTime { get; set; }
    }
}
