/*
 * Audited entity contract for one stored custom field value. It carries the custom field's id and
 * name, the owning record's ParentId, and the value itself as a TechnicalValue string.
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
    /// Contract of CustomFieldContent.
    /// </summary>
    public interface ICustomFieldContent : IAuditEntity
    {
        Guid ParentId { get; set; }
        Guid CustomFieldId { get; set; }
        string CustomFieldName { get; set; }
        string TechnicalValue { get; set; }
    }
}
