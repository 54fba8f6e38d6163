/*
 * One result row of GetTotalProjectTimes, tied to a project and a user by ProjectId and UserId,
 * with hour figures as doubles filled by ToProjectTimeDto; Date is optional.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;

namespace TellaLin.Core.Services.ProjectService.Dto
{
    [Serializable]
    [DataContract]
    public class ProjectTimeDto : EntityDto
    {
        [DataMember]
        public double ApprovedHours { get; set; }

        [DataMember]
        public double AvailableWork { get; set; }

        [DataMember]
        public DateTime? Date { get; set; }

        [DataMember]
        public double HoursToApprove { get; set; }

        [DataMember]
        public double HoursWorked { get; set; }

        [DataMember]
        public Guid ProjectId { get; set; }

        [DataMember]
        public double ScheduledWork { get; set; }

        [DataMember]
        public Guid UserId { get; set; }
    }
}
