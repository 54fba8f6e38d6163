using System;
using PrilaVia.Data;

namespace TellaLin.Common.DataAccess
{
    [Serializable]
    public abstract class Entity : IValueObject, ICreateObject, IEntity
    {
        protected Entity() { }

        public const string PropId = nameof(Id);
        #region IValueObject Members

        /// <summary>
        /// The explicit interface property shares the boxed backing field with Id, so the mapper's
        /// untyped key and the typed Guid always agree.
        /// </summary>
        object IValueObject.Id { get { return id; } set { id = value; } }

        #endregion IValueObject Members

        [PrimaryKey]
        public virtual Guid Id { get { return (Guid)id; } set { id = value; } }

        /// <summary>
        /// Each instance gets a fresh key at construction, so a new entity has an Id before it is
        /// first saved.
        /// </summary>
        private object id = Guid.NewGuid();

        [Ignore]
        public Guid InternalId { get { return Id; } }

        /// <summary>
        /// Gets or sets the flag value that determines wether or not the current
        /// entity instance is a new instance or not.
        /// </summary>
        [Ignore]
        public bool IsNew { get { return isNew; } set { isNew = value; } }

        /// <summary>
        /// New instances start as new; the flag is ignored by the mapper and must be cleared once
        /// the record is loaded or stored.
        /// </summary>
        private bool isNew = true;

        public abstract IValueObject CreateNewObject();
    }
}
