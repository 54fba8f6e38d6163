/*
 * Maps one audit event onto TP_AUDIT_DATA: when it happened, the period it covers, and who acted,
 * as both a principal and an identity. It also holds the optional title, description, group,
 * origin and fault. The event's child AuditObject rows load through a one-to-many relation keyed
 * by their ParentDataId. AuditType is not persisted, and Fault is passed through Limit(250) when
 * it is set.
 */
using System;
using System.Collections.Generic;
using PrilaVia.Data;
using PrilaVia.Data.Repository.EntityRelation;
using PrilaVia.Utils;
using TellaLin.Common.DataAccess;
using TellaLin.Enums.Users;

namespace TellaLin.Dao.AuditTrail
{
    [Serializable]
    [Table("TP_AUDIT_DATA")]
    public class AuditData : Entity, IAuditData
    {
        /// <summary>
        /// Backing field for Fault; it holds the value only after Limit has been applied.
        /// </summary>
        private string fault;

        public override IValueObject CreateNewObject()
        {
            return new AuditData();
        }

        [PropertyName("CREATED")]
        [Required]
        public DateTime Time { get; set; }

        /// <summary>
        /// Besides the column name, CHANGE_ID is also given to SelectFunction, which changes how
        /// the framework selects this value.
        /// </summary>
        [PropertyName("CHANGE_ID")]
        [Required]
        [SelectFunction("CHANGE_ID")]
        public int ChangeId { get; set; }

        [PropertyName("START_DATE")]
        [Required]
        public DateTime StartDate { get; set; }

        [PropertyName("END_DATE")]
        [Required]
        public DateTime EndDate { get; set; }

        [PropertyName("ACCOUNTTYPE")]
        [Required]
        public UserAccountType UserAccountType { get; set; }

        [PropertyName("PRINCIPAL_ID")]
        [Required]
        public Guid PrincipalId { get; set; }

        [PropertyName("PRINCIPAL_NAME")]
        [Required]
        public string PrincipalName { get; set; }

        [PropertyName("IDENTITY_ID")]
        [Required]
        public Guid IdentityId { get; set; }

        [PropertyName("IDENTITY_NAME")]
        [Required]
        public string IdentityName { get; set; }

        [PropertyName("TITLE")]
        public string Title { get; set; }

        [PropertyName("DESCRIPTION")]
        [PropertyLength(4000)]
        public string Description { get; set; }

        [PropertyName("GROUP_ID")]
        public Guid? GroupId { get; set; }

        [PropertyName("ORIGIN")]
        public string Origin { get; set; }

        /// <summary>
        /// FAULT has no PropertyLength attribute, so the setter is the only place that bounds the
        /// stored text.
        /// </summary>
        [PropertyName("FAULT")]
        public string Fault
        {
            get { return this.fault; }
            // Null stays null; any other value is passed through Limit(250) before it is stored,
            // so the getter returns the limited text.
            set { this.fault = value != null ? value.Limit(250) : null; }
        }

        /// <summary>
        /// Marked Ignore, so the value is lost once the entity is saved and loaded again.
        /// </summary>
        [Ignore]
        public AuditType AuditType { get; set; }

        /// <summary>
        /// Loaded with OrmType.Select from AuditObject rows whose ParentDataId matches this entity;
        /// BindPropertyTo ties the interface-typed list to the AuditObject type.
        /// </summary>
        [OneToMany(typeof(AuditObject), "ParentDataId", OrmType.Select)]
        [BindPropertyTo(typeof(AuditObject))]
        public List<IAuditObjectModification> ObjectModifications
        {
            get { return this.objectModifications; }
            set { this.objectModifications = value; }
        }

        /// <summary>
        /// Starts as an empty list, so the getter returns non-null until someone assigns null.
        /// </summary>
        private List<IAuditObjectModification> objectModifications = new List<IAuditObjectModification>();
    }
}
