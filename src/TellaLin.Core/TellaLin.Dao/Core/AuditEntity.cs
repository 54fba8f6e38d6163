/*
 * Abstract base for entities that record who created and last changed a row, and when. It extends
 * Entity, so subclasses still get a Guid Id and an IsNew flag and must implement CreateNewObject.
 * All four stored audit values are marked Required, and the two user Ids are foreign keys to
 * User.Id.
 */
using PrilaVia.Data;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using System;

namespace TellaLin.Common.DataAccess
{
    [Serializable]
    public abstract class AuditEntity : Entity, IMarkedValueObject, IAuditEntity
    {
        /// <summary>
        /// The user keys are the stored columns; the ICoreUser fields beside them are ignored by the
        /// mapper and filled separately.
        /// </summary>
        private Guid createdBy;
        private DateTime created;
        private Guid lastUpdateBy;
        private DateTime lastUpdate;
        private ICoreUser createdByUser;
        private ICoreUser lastUpdateByUser;

        /// <summary>
        /// Nothing is set here, so the audit Guids start as Guid.Empty and the dates as
        /// DateTime.MinValue until a caller fills them.
        /// </summary>
        protected AuditEntity()
        {
        }

        [Required, ForeignKey(typeof(User), "Id"), PropertyName("CREATED_BY")]
        public Guid CreatedBy { get { return createdBy; } set { createdBy = value; } }

        [Required, PropertyName("CREATED")]
        public DateTime Created { get { return created; } set { created = value; } }

        [Required, ForeignKey(typeof(User), "Id"), PropertyName("LASTUPDATE_BY")]
        public Guid LastUpdateBy { get { return lastUpdateBy; } set { lastUpdateBy = value; } }

        [Required, PropertyName("LASTUPDATE")]
        public DateTime LastUpdate { get { return lastUpdate; } set { lastUpdate = value; } }

        [Ignore]
        public ICoreUser CreatedByUser { get { return createdByUser; } set { createdByUser = value; } }

        [Ignore]
        public ICoreUser LastUpdateByUser { get { return lastUpdateByUser; } set { lastUpdateByUser = value; } }
    }

}
