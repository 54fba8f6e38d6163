/*
 * Serializable implementation of IAuditObjectModification for one changed object. It records the
 * object's type, id and display name, the modification kind, the parent data and parent object
 * ids, a user id and extra text, and its field changes.
 */
using TellaLin.Dao.Core;
using Newtonsoft.Json;
using PrilaVia.Data;
using PrilaVia.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using TellaLin.Common.DataAccess;
using TellaLin.Enums.Core;

namespace TellaLin.Dao.AuditTrail
{
    [Serializable]
    public class AuditObjectModificationStub : EntityStub, IAuditObjectModification
    {
        public Guid ParentDataId { get; set; }
        public Modification Modification { get; set; }
        public string ObjectType { get; set; }
        public Guid ObjectId { get; set; }
        public string DisplayName { get; set; }
        public string AdditionalInfo { get; set; }
        public Guid ParentObjectId { get; set; }
        public Guid UserId { get; set; }
        public string TimeEntryDescription { get; set; }
        /// <summary>
        /// This JSON string and the typed list below are separate auto-properties; nothing here
        /// keeps them in step, so whoever fills one must fill the other if both are read.
        /// </summary>
        public string FieldModificationJson { get; set; }
        public List<IAuditFieldModification> FieldModifications { get; set; }
    }
}
