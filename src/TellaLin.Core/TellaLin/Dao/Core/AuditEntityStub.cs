using System;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Core
{
    /// <summary>
    /// Audit fields are plain storage. Nothing here fills CreatedBy, Created, LastUpdateBy or
    /// LastUpdate, and they stay Guid.Empty and DateTime.MinValue until set.
    /// </summary>
    [Serializable]
    public class AuditEntityStub : EntityStub, IAuditEntity
    {
        private Guid createdBy;
        /// <summary>
        /// Id du profil ayant créé le poste.
        /// </summary>
        public Guid CreatedBy
        {
            get => createdBy;
            set => createdBy = value;
        }

        private DateTime created;
        /// <summary>
        /// Enthält das Erstellungsdatum.
        /// </summary>
        public DateTime Created
        {
            get => created;
            set => created = value;
        }

        private Guid lastUpdateBy;
        /// <summary>
        /// Id du profil ayant modifié le poste.
        /// </summary>
        public Guid LastUpdateBy
        {
            get => lastUpdateBy;
            set => lastUpdateBy = value;
        }

        private DateTime lastUpdate;
        /// <summary>
        /// letzte Änderung.
        /// </summary>
        public DateTime LastUpdate
        {
            get => lastUpdate;
            set => lastUpdate = value;
        }

        public ICoreUser CreatedByUser { get; set; }

        public ICoreUser LastUpdateByUser { get; set; }
    }
}
