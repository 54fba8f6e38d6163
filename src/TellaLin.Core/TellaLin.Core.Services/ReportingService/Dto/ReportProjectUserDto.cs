/*
 * Holds one user's relation to one project, with price, journey time, maximum working time and
 * customer as nullable members; ReportProjectTimeDto exposes these through IReportProjectUser.
 */
using System;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.ReportingService.Dto
{
    [Serializable]
    [DataContract]
    public class ReportProjectUserDto : ReportAuditEntityDto, IReportProjectUser
    {
        /// <summary>
        /// This is nullable, so null stays distinct from false, and ReportProjectTimeDto passes it
        /// on unchanged.
        /// </summary>
        [DataMember]
        public bool? IsAllowedToUseProject { get; set; }

        [DataMember]
        public Guid ProjectUserId { get; set; }

        [DataMember]
        public double? UserChargingJourneyTime { get; set; }

        [DataMember]
        public Guid? UserCustomerId { get; set; }

        [DataMember]
        public double? UserMaxWorkingTime { get; set; }

        [DataMember]
        public double? UserPricePerHour { get; set; }

        [DataMember]
        public Guid UserProjectId { get; set; }
    }
}
