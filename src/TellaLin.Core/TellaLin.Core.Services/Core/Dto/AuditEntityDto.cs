using System;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.Core.Dto
{
    /// <summary>
    /// Adds storage timestamps to EntityDto.
    /// </summary>
    [Serializable]
    [DataContract]
    public class AuditEntityDto : EntityDto
    {
        /// <summary>
        /// contains the time when the entity was last stored to the database.
        /// This value is set by the provider and a value given by the client is ignored.
        /// </summary>
        [DataMember]
        public DateTime LastUpdate { get; set; }

        /// <summary>
        /// Order 2 places Created after LastUpdate and the base members on the wire.
        /// </summary>
        [DataMember(Order = 2)]
        public DateTime Created { get; set; }
    }
}
