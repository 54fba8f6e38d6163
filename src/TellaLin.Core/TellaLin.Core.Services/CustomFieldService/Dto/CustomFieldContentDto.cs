using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Enums.CustomFields;

namespace TellaLin.Core.Services.CustomFieldService.Dto
{
    /// <summary>
    /// Stored value of one custom field for one parent entity, kept as text.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CustomFieldContentDto : EntityDto
    {
        [DataMember]
        public Guid ParentId { get; set; }
        [DataMember]
        public Guid CustomFieldId { get; set; }

        /// <summary>
        /// Null until TechnicalValue is first set, so that first assignment does not count as a
        /// change.
        /// </summary>
        private bool? changed;

        /// <summary>
        /// The technical value sets HasChanged if it changes.
        /// So be aware to set this over the object mapper IF you want to keep a changed flag
        /// </summary>
        private string technicalValue;
        [DataMember]
        public string TechnicalValue
        {
            get => technicalValue;
            set
            {
                // The first assignment sets changed to false; any later assignment with a
                // different value, or null over null, sets it to true. Assigning the same non-null
                // value leaves it as it is.
                if (technicalValue != value || (technicalValue == null && value == null)){
                    changed = changed.HasValue;
                }
                technicalValue = value;
            }
        }

        [IgnoreDataMember]
        public bool HasChanged => changed.GetValueOrDefault();

        /// <summary>
        /// Call after saving so later assignments are tracked against the stored value.
        /// </summary>
        public void ResetChanged()
        {
            changed = false;
        }
    }
}
