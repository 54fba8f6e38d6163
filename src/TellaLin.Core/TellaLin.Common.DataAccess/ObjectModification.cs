/*
 * Captures what changed on one persistent object for the audit trail. It records the kind of
 * change and a list of field modifications built from the object's field properties.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Data;
using PrilaVia.Data.Fields;
using PrilaVia.Data.Internal;
using TellaLin.Common.DataAccess.AuditTrail;
using TellaLin.Enums.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Common.DataAccess
{
    public class ObjectModification : IObjectModification
    {
        /// <summary>
        /// New and deleted objects list all their fields, saved ones only the modified fields.
        /// </summary>
        public ObjectModification(PersistentObject persistentObject, IAuditEntity auditEntity)
        {
            Object = auditEntity;
            // New is checked before deleted, so an object that is both new and deleted is recorded
            // as New.
            Modification = persistentObject.IsNew ? Modification.New : persistentObject.IsDeleted ? Modification.Delete : Modification.Save;
            Modifications = persistentObject.Properties.FieldProperties.Cast<IModification>()
                .Where(f => Modification != Modification.Save || f.IsModified)
                .Select(f => f is Field field ? new FieldModification(field) : new FieldModification((AuditField)f))
                .ToList();
        }

        public IAuditEntity Object { get; }
        public Modification Modification { get; }
        public IEnumerable<IFieldModification> Modifications { get; }
    }
}
