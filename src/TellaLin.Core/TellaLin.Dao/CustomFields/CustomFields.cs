namespace TellaLin.Dao.CustomFields
{
    using System;
    using System.ComponentModel;
    using PrilaVia.Data;
    using Common.DataAccess;
    using Dao.Groups;
    using Dao.Projects;
    using Dao.TimeEntries;
    using Dao.Users;
    using User = Dao.Users.User;
    using TellaLin.Enums.CustomFields;
    using Module.Infrastructure.DatabaseProvider;
    using Newtonsoft.Json;

    /// <summary>
    /// Custom field value for an ActiveTimeEntry. Unlike documents, no unique group applies, so
    /// nothing here stops one parent holding the same custom field twice.
    /// </summary>
    [Serializable]
    [Table("TP_ACTIVE_ENTRIES_CF")]
    public class ActiveTimeEntryCustomField : CustomFieldContent
    {
        /// <summary>
        /// Returns the concrete type so rows load as ActiveTimeEntryCustomField.
        /// </summary>
        public override IValueObject CreateNewObject() => new ActiveTimeEntryCustomField();

        /// <summary>
        /// Redeclared to attach the parent foreign key; the column name must stay PARENT_ID to
        /// match the base mapping.
        /// </summary>
        [PropertyName("PARENT_ID")]
        [Required]
        [ForeignKey(typeof(ActiveTimeEntry), Reference = nameof(ActiveTimeEntry.Id), Delete = DeleteCascade.Cascade)]
        public override Guid ParentId { get; set; }
    }

    /// <summary>
    /// Custom field values for change request time entries, removed together with the request.
    /// </summary>
    [Serializable]
    [Table("TP_CR_ENTRIES_CF")]
    public class ChangeRequestTimeEntryCustomField : CustomFieldContent
    {
        /// <summary>
        /// Returns the concrete type so rows load as ChangeRequestTimeEntryCustomField.
        /// </summary>
        public override IValueObject CreateNewObject() => new ChangeRequestTimeEntryCustomField();

        /// <summary>
        /// Cascades from the change request entry; the column name must stay PARENT_ID to match the
        /// base mapping.
        /// </summary>
        [PropertyName("PARENT_ID")]
        [Required]
        [ForeignKey(typeof(ChangeRequestTimeEntry), Reference = nameof(ChangeRequestTimeEntry.Id), Delete = DeleteCascade.Cascade)]
        public override Guid ParentId { get; set; }
    }

    /// <summary>
    /// Custom field values for customers, removed together with the customer.
    /// </summary>
    [Serializable]
    [Table("TP_CUSTOMERS_CF")]
    public class CustomerCustomField : CustomFieldContent
    {
        /// <summary>
        /// Returns the concrete type so rows load as CustomerCustomField.
        /// </summary>
        public override IValueObject CreateNewObject() => new CustomerCustomField();

        /// <summary>
        /// Cascades from the customer; the column name must stay PARENT_ID to match the base
        /// mapping.
        /// </summary>
        [PropertyName("PARENT_ID")]
        [Required]
        [ForeignKey(typeof(Customers.Customer), Reference = nameof(Customers.Customer.Id), Delete = DeleteCascade.Cascade)]
        public override Guid ParentId { get; set; }
    }

    /// <summary>
    /// Definition of a user-defined field. Deleting a definition cascades to every stored value
    /// through CustomFieldContent.CustomFieldId, so IsDeleted exists to hide a field without losing
    /// its data.
    /// </summary>
    [Serializable]
    [Table("TP_CUSTOM_FIELDS")]
    public class CustomField : Entity, ICustomField
    {
        /// <summary>
        /// Returns the concrete type so rows load as CustomField.
        /// </summary>
        public override IValueObject CreateNewObject() => new CustomField();

        /// <summary>
        /// Gets or sets the property name for this field. Must be unique
        /// </summary>
        [PropertyName("PROPERTY")]
        [Required]
        [Unique]
        public string PropertyName { get; set; }

        /// <summary>
        /// Gets or sets the source to determine the content for this field
        /// </summary>
        [PropertyName("STATIC_DATA")]
        [Required]
        public SourceData RelatedTo { get; set; }

        /// <summary>
        /// Gets or sets the group name for display purposes
        /// </summary>
        [PropertyName("GROUP")]
        [Required]
        public string Group { get; set; }

        /// <summary>
        /// Gets or sets the texte for the display name
        /// </summary>
        [PropertyName("NAME")]
        [Required]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the custom field type required to determine the UI control to display
        /// </summary>
        [PropertyName("FIELD_TYPE")]
        [Required]
        public CustomFieldType FieldType { get; set; }

        /// <summary>
        /// Gets or sets the sorting index for the display
        /// </summary>
        [PropertyName("SORTING")]
        [Required]
        public int Sorting { get; set; }

        /// <summary>
        /// Gets or sets the default value
        /// </summary>
        [PropertyName("DEFAULT_VALUE")]
        public string DefaultValue { get; set; }

        /// <summary>
        /// Gets whether the custom field is marked as deleted.
        /// </summary>
        [PropertyName("DELETED")]
        [Required]
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Gets or sets the values for multi value custom fields
        /// </summary>
        [PropertyName("MULTI_VALUES")]
        [PropertyLength(int.MaxValue)]
        public string ListValues { get; set; }

        /// <summary>
        /// Gets or sets an optional unit name for decimal custom fields.
        /// </summary>
        [PropertyName("UNIT")]
        [PropertyLength(50)]
        public string Unit { get; set; }

        /// <summary>
        /// Gets or sets the permission required to access the related field.
        /// </summary>
        [PropertyName("ACCESS_PERMISSION")]
        [System.ComponentModel.DefaultValue("core@logon")]
        [Required]
        public string AccessPermission { get; set; }

        /// <summary>
        /// Gets or sets the permission required to manage the related field.
        /// </summary>
        [PropertyName("MANAGE_PERMISSION")]
        [System.ComponentModel.DefaultValue("timeEntries@manage")]
        [Required]
        public string ManagePermission { get; set; }
    }

    /// <summary>
    /// Base for per-parent value tables. The base ParentId has no foreign key; each subclass must
    /// override it with one, or values can point at parents that no longer exist.
    /// </summary>
    [Serializable]
    public abstract class CustomFieldContent : AuditEntity, ICustomFieldContent
    {
        /// <summary>
        /// Gets or sects a value indicating the super ordinate parent id.
        /// </summary>
        [PropertyName("PARENT_ID")]
        [Required]
        public virtual Guid ParentId { get; set; }

        /// <summary>
        /// Cascade delete: removing a CustomField definition removes every value stored for it in
        /// all subclasses.
        /// </summary>
        [PropertyName("CUSTOM_FIELD_ID")]
        [Required]
        [ForeignKey(typeof(CustomField), Reference = nameof(CustomField.Id), Delete = DeleteCascade.Cascade)]
        public Guid CustomFieldId { get; set; }

        /// <summary>
        /// Filled by a join on CustomField.Name and not stored in this table, so writing to it has
        /// no effect on the saved row.
        /// </summary>
        [VirtualLink(typeof(CustomField), nameof(CustomField.Name), nameof(CustomField.Id), nameof(CustomFieldId))]
        public string CustomFieldName { get; set; }

        /// <summary>
        /// Raw value as text of at most 4000 characters, whatever the field type; longer values do
        /// not fit the column.
        /// </summary>
        [PropertyName("TECHNICAL")]
        [PropertyLength(4000)]
        public string TechnicalValue { get; set; }

        /// <summary>
        /// Uses the joined field name, so it is only filled when the row was loaded with the
        /// virtual link resolved.
        /// </summary>
        public string ToAuditString() => CustomFieldName;
    }

    /// <summary>
    /// Custom field values for users; the table name stays TP_ANWENDER_CF.
    /// </summary>
    [Serializable]
    [Table("TP_ANWENDER_CF")]
    public class EmployeeCustomField : CustomFieldContent
    {
        /// <summary>
        /// Returns the concrete type so rows load as EmployeeCustomField.
        /// </summary>
        public override IValueObject CreateNewObject() => new EmployeeCustomField();

        /// <summary>
        /// Cascades from the user; the column name must stay PARENT_ID to match the base mapping.
        /// </summary>
        [PropertyName("PARENT_ID")]
        [Required]
        [ForeignKey(typeof(User), Reference = nameof(User.Id), Delete = DeleteCascade.Cascade)]
        public override Guid ParentId { get; set; }
    }

    /// <summary>
    /// Custom field values for projects, removed together with the project.
    /// </summary>
    [Serializable]
    [Table("TP_PROJECTS_CF")]
    public class ProjectCustomField : CustomFieldContent
    {
        /// <summary>
        /// Returns the concrete type so rows load as ProjectCustomField.
        /// </summary>
        public override IValueObject CreateNewObject() => new ProjectCustomField();

        /// <summary>
        /// Cascades from the project; the column name must stay PARENT_ID to match the base
        /// mapping.
        /// </summary>
        [PropertyName("PARENT_ID")]
        [Required]
        [ForeignKey(typeof(Project), Reference = nameof(Project.Id), Delete = DeleteCascade.Cascade)]
        public override Guid ParentId { get; set; }
    }

    /// <summary>
    /// Custom field values for summaries, removed together with the summary.
    /// </summary>
    [Serializable]
    [Table("TP_SUMMARY_CF")]
    public class SummaryCustomField : CustomFieldContent
    {
        /// <summary>
        /// Returns the concrete type so rows load as SummaryCustomField.
        /// </summary>
        public override IValueObject CreateNewObject() => new SummaryCustomField();

        /// <summary>
        /// Cascades from the summary; the column name must stay PARENT_ID to match the base
        /// mapping.
        /// </summary>
        [PropertyName("PARENT_ID")]
        [Required]
        [ForeignKey(typeof(Summary), Reference = nameof(Summary.Id), Delete = DeleteCascade.Cascade)]
        public override Guid ParentId { get; set; }
    }

    /// <summary>
    /// Custom field values for tasks, removed together with the task.
    /// </summary>
    [Serializable]
    [Table("TP_TASKS_CF")]
    public class TaskCustomField : CustomFieldContent
    {
        /// <summary>
        /// Returns the concrete type so rows load as TaskCustomField.
        /// </summary>
        public override IValueObject CreateNewObject() => new TaskCustomField();

        /// <summary>
        /// Cascades from the task; the column name must stay PARENT_ID to match the base mapping.
        /// </summary>
        [PropertyName("PARENT_ID")]
        [Required]
        [ForeignKey(typeof(Task), Reference = nameof(Task.Id), Delete = DeleteCascade.Cascade)]
        public override Guid ParentId { get; set; }
    }

    /// <summary>
    /// Custom field values for booked time entries, removed together with the entry.
    /// </summary>
    [Serializable]
    [Table("TP_ENTRIES_CF")]
    public class TimeEntryCustomField : CustomFieldContent
    {
        /// <summary>
        /// Returns the concrete type so rows load as TimeEntryCustomField.
        /// </summary>
        public override IValueObject CreateNewObject() => new TimeEntryCustomField();

        /// <summary>
        /// Cascades from the time entry; the column name must stay PARENT_ID to match the base
        /// mapping.
        /// </summary>
        [PropertyName("PARENT_ID")]
        [Required]
        [ForeignKey(typeof(TimeEntry), Reference = nameof(TimeEntry.Id), Delete = DeleteCascade.Cascade)]
        public override Guid ParentId { get; set; }
    }

    /// <summary>
    /// Custom field values for user groups, removed together with the group.
    /// </summary>
    [Serializable]
    [Table("TP_USERGROUP_CF")]
    public class UserGroupCustomField : CustomFieldContent
    {
        /// <summary>
        /// Returns the concrete type so rows load as UserGroupCustomField.
        /// </summary>
        public override IValueObject CreateNewObject() => new UserGroupCustomField();

        /// <summary>
        /// Cascades from the user group; the column name must stay PARENT_ID to match the base
        /// mapping.
        /// </summary>
        [PropertyName("PARENT_ID")]
        [Required]
        [ForeignKey(typeof(UserGroup), Reference = nameof(UserGroup.Id), Delete = DeleteCascade.Cascade)]
        public override Guid ParentId { get; set; }
    }
}
