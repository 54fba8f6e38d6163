/*
 * Maps a row of the TP_JOINED table that pairs an Id with a GROUP Guid. It exposes IValueObject.Id
 * and IEntity.IsNew through explicit interface members that forward to the public properties.
 * Members marked Ignore are not mapped to columns.
 */
using System;
using PrilaVia.Data;
using TellaLin.Module.Infrastructure.DatabaseProvider;

// ReSharper disable once CheckNamespace
namespace TellaLin.Common.DataAccess
{
    [Serializable]
    [Table("TP_JOINED")]
    public class JoinId : IValueObject, ICreateObject, IEntity
    {
        public IValueObject CreateNewObject()
        {
            return new JoinId();
        }

        [PropertyName("Id")]
        [Required]
        public Guid Id { get; set; }
        bool IEntity.IsNew
        {
            get { return IsNew; }
            set { IsNew = value; }
        }
        [Ignore]
        public Guid InternalId => internalId;
        [Ignore]
        public bool IsNew { get; set; }
        [PropertyName("GROUP")]
        [Required]
        public Guid GroupId { get; set; }

        object IValueObject.Id
        {
            get { return Id; }
            // Casting any value that is not a boxed Guid throws InvalidCastException.
            set { Id = (Guid)value; }
        }

        /// <summary>
        /// Generated once when the instance is constructed and never reassigned. It is kept
        /// separate from the persisted Id.
        /// </summary>
        private Guid internalId = Guid.NewGuid();
    }
}
