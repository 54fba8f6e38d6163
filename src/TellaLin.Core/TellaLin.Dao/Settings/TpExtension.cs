using System;
using PrilaVia.Data;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.Projects;
using TellaLin.Dao.TimeEntries;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Settings
{
    /// <summary>
    /// Class for extension fields
    /// </summary>
    [PrilaVia.Data.Table("TP_EXTENSIONS")]
    [Serializable]
    public class TpExtension : Entity, ITpExtension, IEntity
    {
        /// <summary>
        /// Unique Group with GroupKey, UserId, ProjectId, TaskId, CustomerId, TimeEntryId, OtherId, Parameter and SequenceNr is Key
        /// </summary>
        const int UNIQUE_GROUP = 123;

        /// <summary>
        /// Creates new instance of <see cref="TpExtension"/>
        /// </summary>
        /// <returns>New instance of <see cref="TpExtension"/> as <see cref="IValueObject"/>.</returns>
        public override IValueObject CreateNewObject()
        {
            // Persistence calls this to create empty rows when loading, so it must return this
            // exact type.
            return new TpExtension();
        }

        /// <summary>
        /// Gets or sets the group key.
        /// </summary>
        /// <value>The group key.</value>
        [PrilaVia.Data.Required]
        [PrilaVia.Data.Unique(UNIQUE_GROUP)]
        [PrilaVia.Data.PropertyName("GROUPKEY")]
        [PrilaVia.Data.PropertyLength(255)]
        public string GroupKey { get; set; }

        /// <summary>
        /// Gets or sets the TellaLin user identifier.
        /// </summary>
        /// <value>
        /// The TellaLin user identifier.
        /// </value>
        [PrilaVia.Data.PropertyName("USER_ID")]
        [PrilaVia.Data.ForeignKey(typeof(User), "Id", PrilaVia.Data.DeleteCascade.NotSet)]
        [Unique(UNIQUE_GROUP)]
        public Guid? UserId { get; set; }

        /// <summary>
        /// Gets or sets the project identifier.
        /// </summary>
        /// <value>
        /// The project identifier.
        /// </value>
        [PropertyName("PROJECT_ID")]
        [ForeignKeyAttribute(typeof(Project), "Id", DeleteCascade.NotSet)]
        [PrilaVia.Data.Unique(UNIQUE_GROUP)]
        public Guid? ProjectId { get; set; }
        
        /// <summary>
        /// Gets or sets the task identifier.
        /// </summary>
        /// <value>
        /// The task identifier.
        /// </value>
        [PrilaVia.Data.PropertyName("TASK_ID")]
        [PrilaVia.Data.ForeignKey(typeof(Task), "Id", PrilaVia.Data.DeleteCascade.NotSet)]
        [PrilaVia.Data.Unique(UNIQUE_GROUP)]
        public Guid? TaskId { get; set; }

        /// <summary>
        /// Gets or sets the customer identifier.
        /// </summary>
        /// <value>
        /// The customer identifier.
        /// </value>
        [PrilaVia.Data.PropertyName("CUSTOMER_ID")]
        [PrilaVia.Data.ForeignKey(typeof (TellaLin.Dao.Customers.Customer), "Id", PrilaVia.Data.DeleteCascade.NotSet)]
        [PrilaVia.Data.Unique(UNIQUE_GROUP)]
        public Guid? CustomerId { get; set; }

        /// <summary>
        /// Gets or sets the time entry identifier.
        /// </summary>
        /// <value>
        /// The time entry identifier.
        /// </value>
        [PrilaVia.Data.PropertyName("TIMEENTRY_ID")]
        [PrilaVia.Data.ForeignKey(typeof(TimeEntry), "Id", PrilaVia.Data.DeleteCascade.NotSet)]
        [PrilaVia.Data.Unique(UNIQUE_GROUP)]
        public Guid? TimeEntryId { get; set; }

        /// <summary>
        /// Gets or sets the other identifier.
        /// </summary>
        /// <value>
        /// The other identifier.
        /// </value>
        [PrilaVia.Data.PropertyName("OTHER_ID")]
        [PrilaVia.Data.Unique(UNIQUE_GROUP)]
        public Guid? OtherId { get; set; }

        /// <summary>
        /// Gets or sets the parameter name.
        /// </summary>
        /// <value>The parameter name.</value>
        [PrilaVia.Data.Required]
        [PrilaVia.Data.Unique(UNIQUE_GROUP)]
        [PrilaVia.Data.PropertyName("PARAMETER_NAME")]
        public string Parameter { get; set; }


        /// <summary>
        /// Gets / Sets the sequence number. This is to be able to have a parameter multiple times.
        /// </summary>
        /// <value>The sequence number.</value>
        [PrilaVia.Data.Required]
        [PrilaVia.Data.Unique(UNIQUE_GROUP)]
        [PrilaVia.Data.PropertyName("SEQ_NR")]
        [System.ComponentModel.DefaultValue(0)]
        public int SequenceNr { get; set; }

        /// <summary>
        /// Gets or sets the string value.
        /// </summary>
        /// <value>The string value.</value>
        [PrilaVia.Data.PropertyName("STR_VALUE")]
        public string StringValue { get; set; }

        /// <summary>
        /// Gets or sets the int value.
        /// </summary>
        /// <value>The int value.</value>
        [PrilaVia.Data.PropertyName("INT_VALUE")]
        public int? IntValue { get; set; }

        /// <summary>
        /// Gets or sets the date time value.
        /// </summary>
        /// <value>The date time value.</value>
        [PrilaVia.Data.PropertyName("DAT_VALUE")]
        public DateTime? DateTimeValue { get; set; }

        /// <summary>
        /// Gets or sets the double value.
        /// </summary>
        /// <value>The double value.</value>
        [PrilaVia.Data.PropertyName("DBL_VALUE")]
        public double? DoubleValue { get; set; }

        /// <summary>
        /// Gets or sets the TimeSpan value.
        /// </summary>
        /// <value>The TimeSpan value.</value>
        [PrilaVia.Data.PropertyName("TSP_VALUE")]
        public TimeSpan? TimeSpanValue { get; set; }

        /// <summary>
        /// Gets or sets the boolean value.
        /// </summary>
        /// <value>The boolean value.</value>
        [PrilaVia.Data.PropertyName("BOL_VALUE")]
        public bool? BooleanValue { get; set; }
    }
}
