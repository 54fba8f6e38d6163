/*
 * Serialisable record of a change to a single field, linked to its parent
 * ReportAuditObjectModificationDto. It keeps old and new values both raw and in display form, the
 * property and type names, the field's display name, the kind of change as a Modification value,
 * and the IsForeignKey flag with ForeignType.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Enums.Core;

namespace TellaLin.Core.Services.ReportingService.Dto
{
    [Serializable]
    [DataContract]
    public class ReportAuditFieldModificationDto : ReportAuditEntityDto
    {
        [DataMember]
        public ReportAuditObjectModificationDto AuditObjectModification { get; set; }

        [DataMember]
        public string FieldDisplayName { get; set; }

        [DataMember]
        public Modification FieldModification { get; set; }

        [DataMember]
        public string ForeignType { get; set; }

        [DataMember]
        public bool IsForeignKey { get; set; }

        [DataMember]
        public string NewDisplayValue { get; set; }

        [DataMember]
        public string NewValue { get; set; }

        [DataMember]
        public string OldDisplayValue { get; set; }

        [DataMember]
        public string OldValue { get; set; }

        [DataMember]
        public string PropertyName { get; set; }

        [DataMember]
        public string TypeName { get; set; }
    }
}
