/*
 * Defines a persisted project task mapped to table TP_TASKS, with one property per column named by
 * its PropertyName attribute. Setters normalize text values as they are stored: trimming, turning
 * empties into null or an empty string, and upper-casing the code. The constructor sets the usage
 * and the three factors to the same values their DefaultValue attributes declare. CreateNewObject
 * and ToAuditString give the data-access base a fresh instance and the text used in audits.
 */
namespace TellaLin.Dao.Projects
{
    using System;
    using System.ComponentModel;

    using PrilaVia.Data;

    using TellaLin.Enums.Projects;

    using TellaLin.Common.DataAccess;
    using TellaLin.Enums.TimeEntries;

    [Serializable]
    [Table("TP_TASKS")]
    [WeakReferenced]
    public class Task : TellaLin.Common.DataAccess.AuditEntity, ITask, TellaLin.Module.Infrastructure.DatabaseProvider.IAuditEntity
    {
        
        /// <summary>
        /// Group number shared by the Unique attributes on Description and ProjectId; changing it
        /// on only one would put them in separate groups.
        /// </summary>
        private const int DESC_UNIQUE_GROUP = 1;

        private string taskNameId;
        private string taskCode;
        private string description = string.Empty;

        public Task()
        {
            // These assignments give an instance created in code the same values its DefaultValue
            // attributes declare.
            this.Usage = TimeEntryType.WorkTime;
            this.CostFactor = 1;
            this.WorktimeFactor = 1;
            this.BudgetFactor = 1;
        }

        [PropertyName("TASK")]
        public string TaskNameId
        {
            get
            {
                return this.taskNameId;
            }

            set
            {
                // Null or empty becomes null; otherwise the value is trimmed, so " A1 " is stored
                // as "A1", while whitespace-only "   " becomes an empty string rather than null.
                this.taskNameId = string.IsNullOrEmpty(value) ? null : value.Trim();
            }
        }

        [PropertyName("DESCRIPTION"), Unique(DESC_UNIQUE_GROUP)]
        public string Description
        {
            get
            {
                return this.description;
            }

            set
            {
                // Unlike TaskNameId, null or empty maps to string.Empty, so with the field
                // initializer Description is never null.
                this.description = string.IsNullOrEmpty(value) ? string.Empty : value.Trim();
            }
        }

        // Lifecycle
        [PropertyName("LIFE_CYCLE"), DefaultValue(TaskLifeCycle.Never), Required]
        public TaskLifeCycle TaskLifeCycle { get; set; }

        [PropertyName("BACKGROUND_COLOR"), DefaultValue(0)]
        public long TaskBackgroundColor { get; set; }

        // Lifecycle in relation to Project

        [ForeignKey(typeof(Project), "Id", DeleteCascade.SimpleCascade)]
        [PropertyName("DELETED")]
        public bool IsDeleted { get; set; }

        [PropertyName("PROJECTID"), Unique(DESC_UNIQUE_GROUP)]
        public Guid ProjectId { get; set; }

        /// <summary>
        /// Holds the literal "ProjectId" for referring to the property by name.
        /// </summary>
        public const string PropProjectId = nameof(ProjectId);

        [DefaultValue(TimeEntryType.WorkTime)]
        [PropertyName("USAGETYPE")]
        public TimeEntryType Usage { get; set; }

        /// <summary>
        /// Kostenfaktor
        /// </summary>
        [PropertyName("COSTFACTOR"), DefaultValue(1.0), Required]
        public double CostFactor { get; set; }

        /// <summary>
        /// Arbeitsfaktor
        /// </summary>
        [PropertyName("WORKFACTOR"), DefaultValue(1.0), Required]
        public double WorktimeFactor { get; set; }

        /// <summary>
        /// Budgetfaktor
        /// </summary>
        [PropertyName("BUDGETFACTOR"), DefaultValue(1.0), Required]
        public double BudgetFactor { get; set; }

        // Sonderarbeits- und Sonderabwesenheitstypen

        [PropertyName("WORK_TYPE_NO"), PropertyLength(32)]
        public string WorkTypeNo { get; set; }

        [PropertyName("OTHER_TYPE_NO"), PropertyLength(32)]
        public string OtherTypeNo { get; set; }

        // internal code
        [PropertyName("INT_CODE"), PropertyLength(32)]
        public string TaskCode
        {
            get
            {
                // A whitespace-only code is kept by the setter but read back as null here.
                return string.IsNullOrWhiteSpace(this.taskCode) ? null : this.taskCode;
            }

            set
            {
                // "ab1" is stored as "AB1"; null stays null.
                this.taskCode = value?.ToUpperInvariant();
            }
        }

        // restriction type on task level
        [PropertyName("RESTRICTION"), DefaultValue(TimeRestriction.OnlyWorkingTimeAllowed)]
        public TimeRestriction WorkTimeRestriction { get; set; }

        [PropertyName("MAX_WORKING_TIME")]
        public double? MaxTaskWorkingTimePerDay { get; set; }

        /// <summary>
        /// Goes through the constructor, so the returned object carries its defaults.
        /// </summary>
        public override IValueObject CreateNewObject() { return new Task(); }

        public string ToAuditString()
        {
            // The audit text is the description, which the setter keeps trimmed and non-null.
            return this.Description;
        }
    }
}
