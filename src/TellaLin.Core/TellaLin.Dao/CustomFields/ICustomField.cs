/*
 * Entity contract defining a custom field. It records what source data the field relates to, its
 * group, name, type and sort order, and its default value and unit. It also holds its list values
 * as one string, a deletion flag, and access and manage permission strings.
 */
using System;
using System.ComponentModel;
using PrilaVia.Data;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.Groups;
using TellaLin.Dao.Projects;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Enums.CustomFields;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using Newtonsoft.Json;

namespace TellaLin.Dao.CustomFields
{
    /// <summary>
    /// Contract of CustomField.
    /// </summary>
    public interface ICustomField : IEntity
    {
        string PropertyName { get; set; }
        SourceData RelatedTo { get; set; }
        string Group { get; set; }
        string Name { get; set; }
        CustomFieldType FieldType { get; set; }
        /// <summary>
        /// Integer sort key among custom fields.
        /// </summary>
        int Sorting { get; set; }
        string DefaultValue { get; set; }
        bool IsDeleted { get; set; }
        /// <summary>
        /// Every list option sits in a single string; any splitting is left to callers.
        /// </summary>
        string ListValues { get; set; }
        string Unit { get; set; }
        string AccessPermission { get; set; }
        string ManagePermission { get; set; }
    }
}
