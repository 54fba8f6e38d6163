/*
 * Exposes one task's data read-only for reports by wrapping an IReportTask and forwarding every
 * property getter to it. The class adds no logic or state of its own beyond that wrapped instance.
 * Most properties carry UIDescription attributes. These tie each property to a key in
 * ReportTaskRes, a display group (BasicData, FactorGroup, ContractGroup, Restrictions or
 * TechGroup) and, for some, a default flag and a number format.
 */
using System;
using TellaLin.Core.Services.CustomFieldService;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Enums.Core;
using TellaLin.Enums.Projects;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.UIDataModel.Reports
{
    [Serializable]
    public class ReportTask : ReportEntity, IReportTask, ICustomFields
    {
        /// <summary>
        /// The wrapped task that every getter reads from. It is readonly and set only by the
        /// constructor that takes an IReportTask.
        /// </summary>
        private readonly IReportTask task;

        /// <summary>
        /// Leaves the wrapped task null. Because every getter reads through it, property access
        /// needs an instance built with the other constructor.
        /// </summary>
        public ReportTask()
        {

        }

        public ReportTask(IReportTask task)
        {
            this.task = task;
        }

        /// <summary>
        /// Overrides the ReportEntity identifier so that an entity's identity comes from the
        /// wrapped task.
        /// </summary>
        public override Guid Id
        {
            get
            {
                return this.task.Id;
            }
        }

        public Guid ProjectId
        {
            get
            {
                return this.task.ProjectId;
            }
        }

        public Guid TaskId
        {
            get
            {
                return this.task.TaskId;
            }
        }

        public bool IsTaskDeleted
        {
            get
            {
                return this.task.IsTaskDeleted;
            }
        }

        /// <summary>
        /// The first attribute argument names ReportTaskRes. Its generated class has properties for
        /// both this key and the group names used here.
        /// </summary>
        [UIDescription(typeof(ReportTaskRes), "TaskNameId", "commonTasks@access", Group = "BasicData", IsDefault = true)]
        public string TaskNameId
        {
            get
            {
                return this.task.TaskNameId;
            }
        }

        [UIDescription(typeof(ReportTaskRes), "TaskName", "commonTasks@access", Group = "BasicData", IsDefault = true)]
        public string TaskName
        {
            get
            {
                return this.task.TaskName;
            }
        }

        /// <summary>
        /// Carries no UIDescription attribute, though ReportTaskRes does hold a TaskDescription
        /// key.
        /// </summary>
        public string TaskDescription
        {
            get
            {
                return this.task.TaskDescription;
            }
        }

        [UIDescription(typeof(ReportTaskRes), "Usage", "commonTasks@access", Group = "BasicData", IsDefault = true)]
        public TimeEntryType Usage
        {
            get
            {
                return this.task.Usage;
            }
        }

        /// <summary>
        /// StringFormat "{0:0.00}" always shows two decimals, so 1.5 displays as 1.50 and 2 as
        /// 2.00.
        /// </summary>
        [UIDescription(typeof(ReportTaskRes), "CostFactor", "commonTasks@access", Group = "FactorGroup", IsDefault = true, StringFormat = "{0:0.00}")]
        public double CostFactor
        {
            get
            {
                return this.task.CostFactor;
            }
        }

        [UIDescription(typeof(ReportTaskRes), "WorktimeFactor", "commonTasks@access", Group = "FactorGroup", IsDefault = true, StringFormat = "{0:0.00}")]
        public double WorktimeFactor
        {
            get
            {
                return this.task.WorktimeFactor;
            }
        }

        /// <summary>
        /// Unlike the BasicData, FactorGroup, Restrictions and TechGroup properties, the
        /// ContractGroup properties do not set IsDefault.
        /// </summary>
        [UIDescription(typeof(ReportTaskRes), "WorkTypeNo", "commonTasks@access", Group = "ContractGroup")]
        public string WorkTypeNo
        {
            get
            {
                return this.task.WorkTypeNo;
            }
        }

        [UIDescription(typeof(ReportTaskRes), "OtherTypeNo", "commonTasks@access", Group = "ContractGroup")]
        public string OtherTypeNo
        {
            get
            {
                return this.task.OtherTypeNo;
            }
        }

        [UIDescription(typeof(ReportTaskRes), "WorkTimeRestriction", "commonTasks@access", Group = "Restrictions", IsDefault = true)]
        public TimeRestriction WorkTimeRestriction
        {
            get
            {
                return this.task.WorkTimeRestriction;
            }
        }

        /// <summary>
        /// Nullable, so a task without a daily limit passes null straight through.
        /// </summary>
        [UIDescription(typeof(ReportTaskRes), "MaxTaskWorkingTimePerDay", "commonTasks@access", Group = "Restrictions", IsDefault = true)]
        public double? MaxTaskWorkingTimePerDay
        {
            get
            {
                return this.task.MaxTaskWorkingTimePerDay;
            }
        }

        [UIDescription(typeof(ReportTaskRes), "TaskCode", "commonTasks@access", Group = "TechGroup", IsDefault = true)]
        public string TaskCode
        {
            get
            {
                return this.task.TaskCode;
            }
        }
    }
}
