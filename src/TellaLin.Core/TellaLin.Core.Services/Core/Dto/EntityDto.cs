using System;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.Core.Dto
{
    /// <summary>
    /// EntityDto contains an Id
    /// </summary>
    /// <remarks>
    /// Since Id has a data contract attribute, it can be used in a wcf service.
    /// </remarks>
    [Serializable]
    [DataContract]
    public class EntityDto
    {
        /// <inheritdoc />
        protected EntityDto()
        {
            // A fresh Guid for each new object. DataContractSerializer does not run constructors,
            // so deserialized objects keep the transferred Id.
            Id = Guid.NewGuid();
        }

        /// <summary>
        /// Holds the unique reference in the database
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }
    }
}
