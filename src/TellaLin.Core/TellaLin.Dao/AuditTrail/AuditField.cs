/*
 * Holds one changed property within an audited object: old and new raw values, display values,
 * names, and foreign-key details. It is not mapped to a table. AuditObject stores a list of these
 * as compact JSON under the short keys set by JsonProperty.
 */
using System;
using PrilaVia.Data;
using Newtonsoft.Json;
using TellaLin.Common.DataAccess;
using TellaLin.Enums.Core;

namespace TellaLin.Dao.AuditTrail
{
    [Serializable]
	[JsonObject]
    public class AuditField : Entity, IAuditFieldModification
    {
        public override IValueObject CreateNewObject()
        {
            return new AuditField();
        }

        /// <summary>
        /// The short JSON keys are the stored format in AuditObject.FieldModificationJson. Renaming
        /// a key leaves rows already saved unable to fill that property when they are read back.
        /// </summary>
        [JsonProperty("mod")]
        public Modification Modification { get; set; }

        [JsonProperty("ov")]
        public string OldValue { get; set; }

        [JsonProperty("nv")]
        public string NewValue { get; set; }

        [JsonProperty("odv")]
        public string OldDisplayValue { get; set; }

        [JsonProperty("ndv")]
        public string NewDisplayValue { get; set; }

        [JsonProperty("pn")]
        public string PropertyName { get; set; }

        [JsonProperty("dn")]
        public string DisplayName { get; set; }

        [JsonProperty("tn")]
        public string TypeName { get; set; }

        /// <summary>
        /// IsForeignKey and ForeignType together record whether the values refer to another entity,
        /// and of what type.
        /// </summary>
        [JsonProperty("fk")]
        public bool IsForeignKey { get; set; }

        [JsonProperty("ft")]
        public string ForeignType { get; set; }

    }
}
