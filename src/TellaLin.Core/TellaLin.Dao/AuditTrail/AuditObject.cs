/*
 * Maps one audited object change onto TP_AUDIT_OBJECTS, as a child of an AuditData row through
 * PARENT_ID. The object's field changes are not kept in separate rows. They are serialized as a
 * JSON array of AuditField into the unbounded CHANGES column and deserialized again when
 * FieldModifications is read. UserId and TimeEntryDescription are not persisted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Data;
using PrilaVia.Utils;
using Newtonsoft.Json;
using TellaLin.Common.DataAccess;
using TellaLin.Enums.Core;

namespace TellaLin.Dao.AuditTrail
{
    [Serializable]
    [Table("TP_AUDIT_OBJECTS")]
    public class AuditObject : Entity, IAuditObjectModification
    {
        public override IValueObject CreateNewObject()
        {
            return new AuditObject();
        }

        /// <summary>
        /// DeleteCascade.DeleteChildren removes these rows when their parent AuditData row is
        /// deleted.
        /// </summary>
        [PropertyName("PARENT_ID")]
        [Required]
        [ForeignKey(typeof(AuditData), "Id", DeleteCascade.DeleteChildren)]
        public Guid ParentDataId { get; set; }

        [PropertyName("MODIFICATION")]
        public Modification Modification { get; set; }

        [PropertyName("OBJECT_TYPE")]
        public string ObjectType { get; set; }

        [PropertyName("OBJECTID")]
        public Guid ObjectId { get; set; }

        [PropertyName("DISPLAY_NAME")]
        public string DisplayName { get; set; }
        
        [PropertyName("ADDITIONAL")]
        public string AdditionalInfo { get; set; }
        
        [PropertyName("PARENT_OBJECTID")]
        public Guid ParentObjectId { get; set; }

        [Ignore]
        public Guid UserId { get; set; }

        [Ignore]
        public string TimeEntryDescription { get; set; }

        /// <summary>
        /// Marked int.MaxValue long because it holds the whole serialized field list.
        /// </summary>
        [PropertyName("CHANGES")]
        [PropertyLength(int.MaxValue)]
        public string FieldModificationJson { get; set; }

        /// <summary>
        /// Ignored by the mapper; CHANGES is persisted only through FieldModificationJson.
        /// </summary>
        [Ignore]
        public List<IAuditFieldModification> FieldModifications
        {
            get
            {
                // A null column value gives a null list, not an empty one.
                if (this.FieldModificationJson == null)
                    return null;
                // The JSON is parsed again on every read, so each read returns a new list. Adding
                // to or editing that list does not change the stored JSON unless the list is
                // assigned back through the setter.
                var fieldModifications= JsonConvert.DeserializeObject< List<AuditField>>(this.FieldModificationJson);
				// The JSON text "null" deserializes to null and is passed on as null.
				if(fieldModifications==null)
					return null;
	            return fieldModifications.ToList<IAuditFieldModification>();
            }
            set
            {
                if (value != null)
                {
                    // Items may be any IAuditFieldModification implementation. Copying them into
                    // AuditField makes the JSON hold the concrete type that the getter
                    // deserializes.
                    var afs = value.CloneCollection<AuditField, IAuditFieldModification>();
                    // Formatting.None writes compact JSON without indentation.
                    this.FieldModificationJson = JsonConvert.SerializeObject(
                        afs, new JsonSerializerSettings {Formatting = Formatting.None});
                }
                else
                {
                    // Assigning null clears the stored JSON, so the getter then returns null.
                    this.FieldModificationJson = null;
                }
            }
        }
    }
}
