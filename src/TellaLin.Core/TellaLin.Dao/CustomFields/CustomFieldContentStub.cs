/*
 * Serializable, audited implementation of ICustomFieldContent. It holds one value of a custom
 * field as a string in TechnicalValue, named by custom field id and name, and tied to an owning
 * record by ParentId.
 */
using TellaLin.Dao.Core;
using Newtonsoft.Json;
using PrilaVia.Data;
using System;
using System.ComponentModel;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.Groups;
using TellaLin.Dao.Projects;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Enums.CustomFields;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.CustomFields
{
    [Serializable]
    public class CustomFieldContentStub : AuditEntityStub, ICustomFieldContent
    {
        public Guid ParentId { get; set; }
        public Guid CustomFieldId { get; set; }
        public string CustomFieldName { get; set; }
        public string TechnicalValue { get; set; }
    }
}
