/*
 * Defines one custom field for transfer as a data contract. It carries what the field relates to,
 * its group, name and property name, field type and sort position, a default value, an optional
 * map of list values, a unit, and access and manage permissions. The Id inherited from EntityDto
 * gets a new Guid when an instance is constructed.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Enums.CustomFields;

namespace TellaLin.Core.Services.CustomFieldService.Dto
{
    [Serializable]
    [DataContract]
    public class CustomFieldDto : EntityDto
    {
        [DataMember]
        public SourceData RelatedTo { get; set; }
        [DataMember]
        public string Group { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string PropertyName { get; set; }
        [DataMember]
        public CustomFieldType FieldType { get; set; }
        [DataMember]
        public int Sorting { get; set; }
        /// <summary>
        /// The default value is kept as text whatever FieldType says.
        /// </summary>
        [DataMember]
        public string DefaultValue { get; set; }
        [DataMember]
        public bool IsDeleted { get; set; }
        [DataMember]
        public Dictionary<string, string> ListValues { get; set; }
        [DataMember]
        public string Unit { get; set; }
        [DataMember]
        public string AccessPermission { get; set; }
        [DataMember]
        public string ManagePermission { get; set; }
    }
}
