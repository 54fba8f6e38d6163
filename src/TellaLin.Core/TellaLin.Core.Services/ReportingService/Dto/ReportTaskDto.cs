/*
 * Carries one task's reporting data through data-contract serialization, adding project and task
 * identity, usage type and several factors to the audited base DTO. The constructor seeds
 * defaults, and TaskName is computed from two serialized fields instead of being stored.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.CustomFieldService;
using TellaLin.Enums.Projects;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Core.Services.ReportingService.Dto
{
    [DataContract(IsReference = true)]
    [Serializable]
    public class ReportTaskDto : ReportAuditEntityDto, IReportTask
    {
        /// <summary>
        /// Without these defaults a new instance would count as a factor of 0 with the enum's
        /// default usage; here it counts as work with an unscaled factor of 1.
        /// </summary>
        public ReportTaskDto()
        {
            CostFactor = 1;
            Usage = TimeEntryType.Work;
        }

        [DataMember]
        public Guid ProjectId { get; set; }

        [DataMember]
        public Guid TaskId { get; set; }

        [DataMember]
        public string TaskNameId { get; set; }

        [DataMember]
        public string TaskDescription { get; set; }

        [DataMember]
        public bool IsTaskDeleted { get; set; }

        [DataMember]
        public TimeEntryType Usage { get; set; }

        [DataMember]
        public double CostFactor { get; set; }

        /// <summary>
        /// Not serialized and rebuilt on each read: id "T12" with description "Design" gives "T12,
        /// Design", while a null or empty id gives only the description.
        /// </summary>
        [IgnoreDataMember]
        public string TaskName
        {
            get
            {
                if (string.IsNullOrEmpty(TaskNameId))
                {
                    return TaskDescription;
                }
                return TaskNameId + ", " + TaskDescription;
            }
        }

        [DataMember]
        public string TaskCode { get; set; }

        /// <summary>
        /// With Order set, these members serialize after all members that have no Order.
        /// </summary>
        [DataMember(Order = 350)]
        public double WorktimeFactor { get; set; }

        [DataMember(Order = 350)]
        public string WorkTypeNo { get; set; }

        [DataMember(Order = 350)]
        public string OtherTypeNo { get; set; }

        [DataMember(Order = 370)]
        public TimeRestriction WorkTimeRestriction{ get; set; }

        [DataMember(Order = 370)]
        public double? MaxTaskWorkingTimePerDay { get; set; }
        [DataMember]
        public double BudgetFactor { get; set; }

        [DataMember]
        public long TaskBackgroundColor { get; set; }

        [DataMember]
        public TaskLifeCycle TaskLifeCycle { get; set; }
    }
}
