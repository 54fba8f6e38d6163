/*
 * One task as carried inside ProjectDto.TaskList: factors for budget, cost and working time, code
 * and description, colour, life cycle, usage and time restriction. It shares most fields with
 * ProjectTaskDto. Instead of a project name it has Grouping and SaveAsName, since it travels
 * nested under its project.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Enums.Projects;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Core.Services.ProjectService.Dto
{
    [Serializable]
    [DataContract]
    public class TaskDto : AuditEntityDto
    {
        [DataMember]
        public double BudgetFactor { get; set; }

        [DataMember]
        public double CostFactor { get; set; }

        [DataMember]
        public string Grouping { get; set; }

        [DataMember]
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Nullable, so a task can leave its daily limit unset.
        /// </summary>
        [DataMember]
        public double? MaxTaskWorkingTimePerDay { get; set; }

        [DataMember]
        public string OtherTypeNo { get; set; }

        [DataMember]
        public string SaveAsName { get; set; }

        [DataMember]
        public long TaskBackgroundColor { get; set; }

        [DataMember]
        public string TaskCode { get; set; }

        [DataMember]
        public string TaskDescription { get; set; }

        [DataMember]
        public TaskLifeCycle TaskLifeCycle { get; set; }

        [DataMember]
        public string TaskNameId { get; set; }

        [DataMember]
        public TimeEntryType Usage { get; set; }

        [DataMember]
        public TimeRestriction WorkTimeRestriction { get; set; }

        [DataMember]
        public string WorkTypeNo { get; set; }

        [DataMember]
        public double WorktimeFactor { get; set; }
    }
}
