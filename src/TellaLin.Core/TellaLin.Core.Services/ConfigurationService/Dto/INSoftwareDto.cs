using System;
using System.Runtime.Serialization;
using TellaLin.Enums.Configuration;

namespace TellaLin.Core.Services.ConfigurationService.Dto
{
    /// <summary>
    /// Chooses the export format for INExportType.
    /// </summary>
    [Serializable]
    [DataContract]
    public class INSoftwareDto
    {
        /// <summary>
        /// Gets or sets the type of export
        /// </summary>
        [DataMember]
        public INExportType INExportType { get; set; }
    }
}
