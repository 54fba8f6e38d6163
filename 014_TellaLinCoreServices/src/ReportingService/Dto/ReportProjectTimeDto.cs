using System;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.ReportingService.Dto
{
    [Serializable]
    [DataContract]
    public class ReportProjectTimeDto : ReportAuditEntityDto, IReportProjectTime
    {
        [DataMember]
        public double? ChargingJourneyTime { get; set; }

        [DataMember]
        public DateTime? Date { get; set; }

        [DataMember]
        public double HoursWorked { get; set; }

        [DataMember]
        public double? MaxWorkingTime { get; set; }

        [DataMember]
        public string PoolType { get; set; }

        [DataMember]
        public double PricePerHour { get; set; }

        [DataMember]
        public ReportProjectDto Project { get; set; }

        [DataMember]
        public ReportProjectUserDto ProjectUser { get; set; }

        [DataMember]
        public double ScheduledWork { get; set; }

        [DataMember]
        public ReportUserDto User { get; set; }

        [DataMember]
        public double UserAvailableWork { get; set; }

        [DataMember]
        public double UserHoursWorked { get; set; }

        [DataMember]
        public double UserScheduledWork { get; set; }

        public Guid ProjectId => Project?.ProjectId ?? Guid.Empty;

        public Guid UserId => User?.UserId ?? Guid.Empty;

        public System.Collections.Generic.List<ReportTaskDto> TaskList => Project?.TaskList;
    }
}
